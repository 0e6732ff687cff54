/*
 * Moves the object along a chain of curves from PathMaker at a speed that eases toward a target
 * speed. When progress passes 1 it advances to the next curve and carries the leftover time over,
 * then places the object at the curve point and optionally rotates it to face the direction of
 * travel.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour
{
    public PathMakerScript PathMaker;
    [SerializeField] private Character character = default;
    public float baseSpeed;
    public float currentSpeed;
    public float targetSpeed;
    private float speedAcceleration;
    public float progress;
    public float targetCamDistance;
    [SerializeField] Transform targetCam = default;

    public bool lookForward = true;

    private void Start()
    {
        baseSpeed = ConfigScript.MenuSpeed;
        speedAcceleration = ConfigScript.SpeedAcceleration;

        character.InitTrail();
    }

    private void Update()
    {
        // The gain stops growing once timePlayed reaches 100; for example, timePlayed 150 with an
        // acceleration of 0.1 gives 100 * 0.1 = 10.
        float speedGain = Mathf.Min(GameManager.timePlayed, 100) * speedAcceleration;
        targetSpeed = (baseSpeed + speedGain) * PathMaker.GetCurrentCurve().speed;

        // Speeds up toward the target at rate 5 per second and slows down at rate 8, so slowing
        // down settles faster.
        if (currentSpeed < targetSpeed)
        {
            currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, 5 * Time.deltaTime);
        }
        else
        {
            currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, 8 * Time.deltaTime);
        }

        // Turns world speed into a rate of the curve parameter by dividing by the velocity
        // magnitude at the current parameter.
        float progressSpeed = currentSpeed / PathMaker.GetCurrentCurve().GetVelocity(progress).magnitude;

        float dt = Time.deltaTime;

        float timeToCurveEnd = 0;
        if (progress + progressSpeed * dt > 1f)
        {
            // Each pass uses up the time needed to finish the current curve and starts the next
            // one at 0. With progress 0.9, rate 2 and dt 0.1, 0.05 s ends the curve and 0.05 s is
            // left for the next one.
            while (progress + progressSpeed * dt >1f)
            {
                timeToCurveEnd = (1 - progress) / progressSpeed;
                PathMaker.Next();
                progressSpeed = currentSpeed / PathMaker.GetCurrentCurve().GetVelocity(0f).magnitude;
                progress = 0;

                dt -= timeToCurveEnd;
            }
            // The leftover time becomes progress on the curve that was reached.
            progress = dt * progressSpeed;
        }
        else
        {
            progress += progressSpeed * dt;
        }

        transform.localPosition = PathMaker.GetCurrentCurve().GetPoint(progress);

        if (lookForward)
        {
            float angle = Vector2.SignedAngle(Vector2.up, PathMaker.GetCurrentCurve().GetVelocity(progress));
            transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

}
