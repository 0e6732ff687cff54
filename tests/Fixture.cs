/*
 * Gives each test a fresh save folder and the character's static flags as they were when the
 * fixture was first used. Its helpers build and run the game scene frame by frame, press its
 * buttons and read private fields by reflection. StartGame builds, loads and runs one frame, so it
 * must come before any helper that reads scene, and time moves only in whole frames of Dt.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's game scene on the engine stand-in, saving to a temporary folder.
/// </summary>
public abstract class Fixture : IDisposable
{
    protected const float Dt = 1 / 60f;
    // The character's statics as a fresh program has them, given back to every test.
    private static readonly bool freshBerzerk = Character.isBerzerk;
    private static readonly bool freshBerzerkEnded = Character.berzerkEnded;
    /// <summary>
    /// A folder unique to each fixture instance; the constructor points PLAYERPREFS_DIR at it, and
    /// because that variable and the character statics are process-wide, tests run one at a time.
    /// </summary>
    private readonly string prefs = Path.Combine(Path.GetTempPath(), "runner-tests-" + Guid.NewGuid());
    protected GameScene scene;

    protected Fixture()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefs);
        Character.isBerzerk = freshBerzerk;
        Character.berzerkEnded = freshBerzerkEnded;
    }

    public void Dispose()
    {
        if (Directory.Exists(prefs))
        {
            Directory.Delete(prefs, true);
        }
    }

    protected PathMakerScript PathMaker { get { return scene.pathMaker; } }
    protected Character Hero { get { return scene.character; } }
    protected bool Left { get { return Hero.transform.localScale.x < 0; } }

    protected GameScene StartGame()
    {
        scene = GameScene.Build();
        Engine.Load(scene.roots);
        Engine.Frame(Dt);
        return scene;
    }

    protected static void Wait(float seconds)
    {
        // Rounding keeps 3 seconds at exactly 180 frames, where truncating a float quotient that
        // lands just under 180 would give 179.
        for (int i = 0; i < Math.Round(seconds / Dt); i++)
        {
            Engine.Frame(Dt);
        }
    }

    protected static bool WaitFor(Func<bool> condition, float seconds = 10)
    {
        // The condition is tested before each frame, so one that is already true runs no frames;
        // the default of 10 seconds allows at most 600.
        for (int i = 0; i < seconds / Dt && !condition(); i++)
        {
            Engine.Frame(Dt);
        }
        return condition();
    }

    protected static void Tap()
    {
        Engine.Tap();
        Engine.Frame(Dt);
    }

    protected void Press(string path)
    {
        SceneBuilder.Find(scene.roots, path).GetComponent<Button>().Press();
    }

    protected static T Field<T>(object target, string name)
    {
        // Only fields declared on the runtime type itself are found, public or not; for a missing
        // name GetField returns null and GetValue then throws.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    /// <summary>
    /// Places one of the path maker's own items ahead of the walker, by curve parameter.
    /// </summary>
    protected T PlaceAhead<T>(string prefab, float ahead, bool left, bool listed = true) where T : MonoBehaviour
    {
        int curve = PathMaker.currentCurveIndex;
        float pos = scene.walker.progress + ahead;
        // Carries a position past the end of the current curve onto the following ones: progress
        // 0.9 plus 0.2 gives 1.1, which is placed at about 0.1 on the next curve, while exactly 1
        // stays on the current one.
        for (; pos > 1; pos--)
        {
            curve++;
        }
        // Spikes go into the path maker's spike list and every other kind into its coin list; when
        // listed is false, no list is passed.
        var list = listed ? Field<System.Collections.Generic.List<T>>(PathMaker, prefab == "spike" ? "spikes" : "coins") : null;
        return PathMaker.PlaceItem(Field<T>(PathMaker, prefab), curve, pos, left, list);
    }

    protected static bool HasItems(BezierCurve curve)
    {
        return curve.transform.Cast<Transform>().Any();
    }
}
