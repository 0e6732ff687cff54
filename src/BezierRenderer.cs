/*
 * Draws a chain of quadratic Bezier curves through the world positions of control-point
 * transforms, three per curve, resampling every frame into one LineRenderer.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class BezierRenderer : MonoBehaviour
{
    private int SEGMENT_COUNT = 50;

    public Transform[] controlPoints;
    public LineRenderer lineRenderer;

    private int curveCount;
    private int layerOrder;

    // Start is called before the first frame update
    void Start()
    {
        if (!lineRenderer)
        {
            lineRenderer = GetComponent<LineRenderer>();
        }

        lineRenderer.sortingLayerID = layerOrder;

        // Integer division ignores leftover points, so seven transforms give two curves.
        curveCount = controlPoints.Length / 3;
    }

    void Update()
    {
        DrawCurve();
    }

    private void DrawCurve()
    {
        for (int j = 0; j < curveCount; j++)
        {

            // Sampling starts at i = 1, so each curve contributes t = 0.02 … 1 and its own start
            // point at t = 0 is not drawn.
            for (int i = 1; i <= SEGMENT_COUNT; i++)
            {
                float t = i / (float)SEGMENT_COUNT;
                int nodeIndex = j * 3;
                Vector2 pixel = Bezier.GetPoint(controlPoints[nodeIndex].position, controlPoints[nodeIndex + 1].position, controlPoints[nodeIndex + 2].position, t);
                // The position count grows with each sample, so the write index j·50 + i − 1 is
                // always the last valid slot; curve 1, sample 1 writes index 50.
                lineRenderer.positionCount = (j * SEGMENT_COUNT) + i;
                lineRenderer.SetPosition((j * SEGMENT_COUNT) + (i - 1), pixel);
            }
        }
    }
}
