/*
 * Holds the three local control points of one quadratic Bezier and answers world-space point,
 * velocity and direction queries through the object's transform. It also redraws the curve into a
 * LineRenderer every frame.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour
{
    private int SEGMENT_COUNT = 50;

    public Vector2[] points;
    public LineRenderer lineRenderer;
    public float speed = 1;

    private int layerOrder;

    public bool isFollowedByTargetCamera = true;
    public bool isPlayable = true;

    /// <summary>
    /// Unity calls Reset in the editor, and it places three default points along the x axis; every
    /// method here needs at least three entries.
    /// </summary>
    public void Reset()
    {
        points = new Vector2[]
        {
            new Vector2(1f, 0f),
            new Vector2(2f, 0f),
            new Vector2(3f, 0f),
        };
    }

    public Vector2 GetPoint(float t)
    {
        return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], t));
    }

    public Vector2 GetVelocity(float t)
    {
        // Transforming the derivative as a point and then subtracting the position cancels the
        // translation, leaving only rotation and scale applied to the vector.
        return
            transform.TransformPoint(Bezier.GetFirstDerivative(points[0], points[1], points[2], t)) -
            transform.position;
    }

    public Vector2 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    public float GetLength()
    {
        // Returns half the perimeter of the triangle formed by the control points in local space;
        // for (1,0), (2,0), (3,0) that is (1 + 1 + 2) / 2 = 2.
        return (Vector2.Distance(points[0], points[1]) + Vector2.Distance(points[1], points[2]) + Vector2.Distance(points[2], points[0])) / 2;
    }

    void Start()
    {
        if(!lineRenderer)
        {
            lineRenderer = GetComponent<LineRenderer>();
        }

        lineRenderer.sortingLayerID = layerOrder;
    }

    void Update()
    {
        DrawCurve();
    }

    private void DrawCurve()
    {
        // 50 segments give 51 positions at t = 0, 0.02, … 1, and unlike GetPoint these use the
        // points without TransformPoint.
        lineRenderer.positionCount = SEGMENT_COUNT+1;
        for (int i = 0; i <= SEGMENT_COUNT; i++)
        {
            float t = i / (float)SEGMENT_COUNT;

            Vector3 pixel = Bezier.GetPoint(points[0], points[1], points[2], t);
            lineRenderer.SetPosition(i, pixel);
        }
    }
}
