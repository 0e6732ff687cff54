using UnityEngine;
using static SceneBuilder;

/// <summary>
/// The standalone components: camera resizer, Bezier renderer, waypoint mover and the two tween
/// samples.
/// </summary>
public class ComponentScene
{
    public GameObject[] roots;
    public Camera camera;
    public LineRenderer curve;
    public Transform player;
    public Transform cubeA;
    public Transform cubeB;
    public Transform target;

    public static ComponentScene Build()
    {
        var scene = new ComponentScene();
        // A 4:3 screen for a camera made for 16:9.
        Engine.SetScreen(1024, 768);
        GameObject cameraGo = Make("Main Camera", null, 0, 0, typeof(Camera));
        scene.camera = cameraGo.GetComponent<Camera>();
        Add<Camera2DResizer>(cameraGo, "targetOrthographicSize", 5f, "largestResizeMode", Camera2DResizer.ResizeMode.Zoom,
            "narrowResizeMode", Camera2DResizer.ResizeMode.Crop);

        GameObject curveGo = Make("Curve", null, 0, 0, typeof(LineRenderer));
        scene.curve = curveGo.GetComponent<LineRenderer>();
        var points = new Transform[6];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Make("Point" + i, curveGo, i, i % 3 == 1 ? 2 : 0).transform;
        }
        Add<BezierRenderer>(curveGo, "controlPoints", points);

        GameObject targets = Make("Targets");
        var waypoints = new[] { Make("A", targets, 2, 0).transform, Make("B", targets, 2, 2).transform, Make("C", targets, 0, 2).transform };
        GameObject playerGo = Make("Player");
        scene.player = playerGo.transform;
        Add<PlayerScript>(playerGo, "target", waypoints, "speed", 2f);

        scene.cubeA = Make("CubeA", null, 0, 0).transform;
        scene.cubeB = Make("CubeB", null, 1, 0).transform;
        GameObject basics = Make("Basics");
        Add<Basics>(basics, "cubeA", scene.cubeA, "cubeB", scene.cubeB);

        scene.target = Make("Cube").transform;
        GameObject sequences = Make("Sequences");
        Add<Sequences>(sequences, "target", scene.target);

        scene.roots = new[] { cameraGo, curveGo, targets, playerGo, scene.cubeA.gameObject, scene.cubeB.gameObject, basics,
            scene.target.gameObject, sequences };
        return scene;
    }
}
