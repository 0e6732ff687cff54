/*
 * Checks the cameras, the line drawing of curves, the player's walk through its targets and the
 * tweens by running whole frames and comparing what the objects hold at set times. The game scene
 * comes from StartGame and the component scene from Components, and Wait turns seconds into whole
 * frame counts, so every expected value belongs to a fixed elapsed time.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The cameras, curve drawing and the standalone components of the component scene.
/// </summary>
public class ComponentTests : Fixture
{
    private static ComponentScene Components()
    {
        // Builds a fresh component scene and hands its roots to the engine; the fixture's scene
        // field is left as it was.
        ComponentScene s = ComponentScene.Build();
        Engine.Load(s.roots);
        return s;
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // Positions come from stepped frames, so they are compared by distance with a tolerance of
        // 0.05 rather than by exact equality.
        Assert.True((expected - actual).magnitude < 0.05f, "expected " + expected + " but was " + actual);
    }

    [Fact]
    public void CamerasFollowAndResize()
    {
        StartGame();
        Tap();
        // The fifth root of the game scene is read as the following camera: after 180 frames it
        // must have moved more than 10 units and sit within 1.5 of a point 2 above the walker, at
        // depth -10.
        Transform cam = scene.roots[4].transform;
        Vector3 start = cam.position;
        Wait(3);
        Assert.True(Vector2.Distance(cam.position, start) > 10);
        Assert.True(Vector2.Distance(cam.position, scene.walker.transform.position + new Vector3(0, 2, 0)) < 1.5f);
        Assert.Equal(-10, cam.position.z, 1);
        Assert.Equal(Hero.transform.position, scene.trail.transform.position);

        ComponentScene s = Components();
        Assert.Equal(new Rect(0, 0.125f, 1, 0.75f).ToString(), s.camera.rect.ToString());
        Assert.Equal(5, s.camera.orthographicSize);
        Engine.SetScreen(2000, 1000);
        Engine.Frame(Dt);
        Assert.Equal(new Rect(0, 0, 1, 1).ToString(), s.camera.rect.ToString());
        // The expected size is 5 × (16/9) / 2 ≈ 4.44, which keeps the half-width of about 8.89
        // that size 5 gives at 16:9 on a screen of aspect 2.
        Assert.Equal(5 * (16 / 9f) / 2, s.camera.orthographicSize, 3);
    }

    [Fact]
    public void CurvesAreDrawnIntoTheirLineRenderers()
    {
        StartGame();
        Engine.Frame(Dt);
        BezierCurve curve = PathMaker.path[5];
        LineRenderer line = curve.GetComponent<LineRenderer>();
        // The 51 points sample the curve parameter in steps of 1/50, so index 25 is t = 0.5 and
        // index 50 is the end point.
        Assert.Equal(51, line.positionCount);
        Near(curve.points[0], line.GetPosition(0));
        Near(Bezier.GetPoint(curve.points[0], curve.points[1], curve.points[2], 0.5f), line.GetPosition(25));
        Near(curve.points[2], line.GetPosition(50));

        ComponentScene s = Components();
        Wait(0.1f);
        Assert.Equal(100, s.curve.positionCount);
        Near(new Vector3(2, 0, 0), s.curve.GetPosition(49));
        Near(new Vector3(4, 1, 0), s.curve.GetPosition(74));
        Near(new Vector3(5, 0, 0), s.curve.GetPosition(99));
    }

    [Fact]
    public void PlayerMovesThroughItsTargetsAndStops()
    {
        ComponentScene s = Components();
        Wait(0.5f);
        Near(new Vector3(1, 0, 0), s.player.position);
        Wait(1);
        Near(new Vector3(2, 1, 0), s.player.position);
        Wait(5);
        Near(new Vector3(0, 2, 0), s.player.position);
    }

    [Fact]
    public void TweensMoveThereAndBack()
    {
        ComponentScene s = Components();
        Wait(1);
        Near(new Vector3(-2, 2, 0), s.cubeA.position);
        Near(new Vector3(-1, 2, 0), s.cubeB.position);
        Near(new Vector3(2, 2, 0), s.target.position);
        Near(new Vector3(0, 135, 0), s.target.rotation.eulerAngles);
        Wait(1);
        Near(new Vector3(0, 0, 0), s.cubeA.position);
        Near(new Vector3(4, 2, 0), s.target.position);
        Near(new Vector3(1, 0.2f, 1), s.target.localScale);
        // The waits add up, so the checks fall at 1, 2, 4, 5 and 11 seconds after loading, and by
        // 11 the cubes and target are back at their start values.
        Wait(2);
        Near(new Vector3(0, 0, 0), s.target.position);
        Wait(1);
        Near(new Vector3(2, 2, 0), s.target.position);
        Wait(6);
        Near(new Vector3(-2, 2, 0), s.cubeA.position);
        Near(new Vector3(0, 0, 0), s.target.position);
        Near(new Vector3(1, 1, 1), s.target.localScale);
    }
}
