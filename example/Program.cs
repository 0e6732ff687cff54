using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: loads the game scene, or the component scene with the argument "components", runs
/// frames of 1/60 s and reads commands from standard input, printing the screen after each, until
/// the input ends and the application quits.
/// </summary>
public static class Program
{
    private const float FrameTime = 1 / 60f;

    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameObject[] roots;
        Func<string> screen;
        if (args.Length > 0 && args[0] == "components")
        {
            ComponentScene scene = ComponentScene.Build();
            roots = scene.roots;
            screen = () => Describe(scene);
        }
        else
        {
            GameScene scene = GameScene.Build();
            roots = scene.roots;
            screen = () => Describe(scene);
        }
        Engine.Load(roots);
        Engine.Frame(FrameTime);
        Console.WriteLine(screen());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "tap")
            {
                Engine.Tap();
                Engine.Frame(FrameTime);
            }
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
            {
                for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                {
                    Engine.Frame(FrameTime);
                }
            }
            else if (words[0] == "press" && words.Length == 2)
            {
                Button button = SceneBuilder.Find(roots, words[1])?.GetComponent<Button>();
                if (button == null)
                {
                    Console.WriteLine("no button at " + words[1]);
                    continue;
                }
                button.Press();
            }
            else
            {
                Console.WriteLine("unknown command: " + line.Trim());
                continue;
            }
            Console.WriteLine(screen());
        }
        Engine.Quit();
    }

    private static string Describe(GameScene s)
    {
        Character c = s.character;
        var text = new StringBuilder();
        text.AppendFormat("t={0:0.00}s {1} played={2:0.0}s coins={3} curve={4}/{5} walker={6} side={7} {8} {9}",
            Time.time, GameManager.isPlaying ? "run" : "menu", GameManager.timePlayed, GameManager.datas.coins,
            s.pathMaker.currentCurveIndex, s.pathMaker.path.Count, (Vector2)s.walker.transform.position,
            c.transform.localScale.x > 0 ? "right" : "left", c.isDead ? "dead" : "alive", Character.isBerzerk ? "berzerk" : "normal");
        text.AppendFormat("\n  wheel={0} {1} hero={2} {3} trail={4}", s.wheel.sprite.name, s.wheel.color, s.hero.sprite.name,
            s.hero.color, s.trail.sharedMaterial.GetColor("_TintColor"));
        text.Append("\n  ahead:").Append(Ahead(s));
        if (s.shop.activeSelf)
        {
            GameObject list = new[] { "Wheels", "Trails", "Heroes" }.Select(n => SceneBuilder.Child(s.shop, n)).First(l => l.activeSelf);
            text.AppendFormat("\n  shop: coins={0} price={1} buy={2} tab={3} cards:", Text(s.shop, "Coins"), Text(s.shop, "Price"),
                SceneBuilder.Child(s.shop, "Buy").GetComponent<Button>().interactable ? "on" : "off", list.name);
            int i = 0;
            foreach (Transform card in SceneBuilder.Child(list, "Content").transform)
            {
                text.AppendFormat(" {0}={1}", i++, CardState(card.gameObject));
            }
        }
        return text.ToString();
    }

    /// <summary>
    /// The items within eight units ahead of the walker, nearest first, with their side.
    /// </summary>
    private static string Ahead(GameScene s)
    {
        Transform walker = s.walker.transform;
        Vector2 heading = walker.rotation * new Vector3(0, 1, 0);
        var items = new System.Collections.Generic.List<(float distance, string text)>();
        PathMakerScript path = s.pathMaker;
        for (int i = path.currentCurveIndex; i < Math.Min(path.path.Count, path.currentCurveIndex + 3); i++)
        {
            foreach (Transform item in path.path[i].transform)
            {
                string kind = item.GetComponent<SpikeScript>() ? "spike" : item.GetComponent<BerzerkCoinScript>() ? "berzerk"
                    : item.GetComponent<SwitcherScript>() ? "switcher" : item.GetComponent<CoinScript>() || item.Cast<Transform>().Any() ? "coin" : null;
                Vector2 at = item.GetComponent<CoinScript>() ? item.position : item.TransformPoint(new Vector3(0, GameScene.Side, 0));
                Vector2 offset = at - (Vector2)walker.position;
                float distance = offset.x * heading.x + offset.y * heading.y;
                if (kind != null && distance > -0.3f && offset.magnitude < 8)
                {
                    string side = kind == "switcher" ? "" : heading.x * offset.y - heading.y * offset.x > 0 ? " left" : " right";
                    items.Add((distance, string.Format(" {0}{1} {2:0.0}", kind, side, distance)));
                }
            }
        }
        return string.Join(",", items.OrderBy(i => i.distance).Take(8).Select(i => i.text));
    }

    public static string CardState(GameObject card)
    {
        return SceneBuilder.Child(card, "Tick").activeSelf ? "selected" : SceneBuilder.Child(card, "Lock").activeSelf ? "locked" : "unlocked";
    }

    private static string Text(GameObject parent, string name)
    {
        return SceneBuilder.Child(parent, name).GetComponent<Text>().text;
    }

    private static string Describe(ComponentScene s)
    {
        var text = new StringBuilder();
        text.AppendFormat("t={0:0.00}s camera rect={1} size={2:0.00} curve points={3}", Time.time, s.camera.rect,
            s.camera.orthographicSize, s.curve.positionCount);
        foreach (Transform t in new[] { s.player, s.cubeA, s.cubeB, s.target })
        {
            text.AppendFormat("\n  {0}: position={1} rotation={2} scale={3}", t.gameObject.name, t.position,
                t.rotation.eulerAngles, t.localScale);
        }
        return text.ToString();
    }
}
