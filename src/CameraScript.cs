/*
 * Makes this object follow a target, offset by depth on z and YAdjust on y. It either snaps each
 * frame or eases with a factor that grows with the distance to the target and with how far the
 * target just moved.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    [SerializeField]
    private Transform ObjectToFollow;

    [SerializeField]
    private float rigidity;

    [SerializeField]
    private float depth;
    [SerializeField]
    private float YAdjust;

    private Vector2 m_lastTargetPosition;
    public bool follow = true;
    public bool isSmooth = true;

    void Start()
    {
        // The chained assignment yields the Vector2, so the camera starts at the target's x and y
        // with z 0.
        transform.position = m_lastTargetPosition = ObjectToFollow.position;
    }
    void Update()
    {
        if (follow)
        {
            Vector3 target = new Vector3(ObjectToFollow.position.x,  ObjectToFollow.position.y+YAdjust, ObjectToFollow.position.z + depth);

            if (isSmooth)
            {
                // Lerp clamps its factor to 0..1; rigidity 2, delta 0.02, distance 5 and target
                // movement 0.5 give 0.1, a tenth of the way. A still target gives 0, and the
                // camera stops.
                transform.position = Vector3.Lerp(transform.position, target, rigidity * Time.deltaTime * Vector2.Distance(transform.position, target) * Vector2.Distance(ObjectToFollow.position, m_lastTargetPosition));
                m_lastTargetPosition = ObjectToFollow.position;
            }
            else
            {
                transform.position = target;
            }
        }
    }
}
