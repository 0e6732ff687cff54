/*
 * Drives the game scene through its jobs the way a player would, with taps, frames and shop button
 * presses, while items are placed straight onto the path through PlaceAhead and private state is
 * read through Field. Each test starts from a fresh scene, and time moves only through Wait,
 * WaitFor or a single Engine.Frame, so each assertion reads the state at a known frame. Restart
 * runs the built example program as a child process on the same save folder, so data written by
 * one run is read by the next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game scene, driven by taps, frames and button presses.
/// </summary>
public class JobTests : Fixture
{
    private static float Heading(BezierCurve c)
    {
        // The heading is the curve's end tangent, from its second to its third control point,
        // measured from straight up; SignedAngle is positive counterclockwise, so a left turn
        // raises it.
        return Vector2.SignedAngle(Vector2.up, c.points[2] - c.points[1]);
    }

    [Fact]
    public void StartPathIsTheStartLineAndSevenTurns()
    {
        StartGame();

        Assert.Equal(8, PathMaker.path.Count);
        Assert.Equal(4, PathMaker.currentCurveIndex);
        Assert.Equal(new Vector2(0, 10), PathMaker.path[0].points[2]);
        var turns = Enumerable.Range(1, 7).Select(i => Heading(PathMaker.path[i]) - Heading(PathMaker.path[i - 1])).ToArray();
        // Left, right, right, then four lefts of which the fourth is flipped. At the heading limit
        // a turn shrinks to nothing; the clamp truncates, so it is off by up to one degree.
        int[] sides = { 1, -1, -1, 1, 1, 1, -1 };
        Assert.All(Enumerable.Range(0, 7), i => Assert.True(turns[i] * sides[i] > -1.01f));
        // The flipped seventh turn must be a real right turn of more than two degrees, not one
        // trimmed to nothing.
        Assert.True(turns[6] < -2);
        Assert.All(PathMaker.path, c => Assert.InRange(Heading(c), -81.01f, 81.01f));
    }

    [Fact]
    public void MenuPathGrowsWithoutItemsAndDropsOldCurves()
    {
        StartGame();
        BezierCurve first = PathMaker.path[0];

        // Twenty seconds is 1200 frames with no tap, so the game stays in the menu while the path
        // moves past its first curve.
        Wait(20);

        Assert.False(GameManager.isPlaying);
        Assert.True(first == null);
        Assert.Equal(4, PathMaker.currentCurveIndex);
        Assert.True(PathMaker.path.Count >= 7);
        Assert.DoesNotContain(PathMaker.path, HasItems);
    }

    [Fact]
    public void TapStartsARunWithItsStartRoad()
    {
        StartGame();
        int before = PathMaker.path.Count;

        Tap();

        Assert.True(GameManager.isPlaying);
        Assert.Equal(ConfigScript.BaseSpeed, scene.walker.baseSpeed);
        // A single tap adds more than ten curves at once, with at least one switcher, spike and
        // coin among their children.
        Assert.True(PathMaker.path.Count > before + 10);
        var items = PathMaker.path.SelectMany(c => c.transform.Cast<Transform>()).ToList();
        Assert.Contains(items, t => t.GetComponent<SwitcherScript>() != null);
        Assert.Contains(items, t => t.GetComponent<SpikeScript>() != null);
        Assert.Contains(items, t => t.GetComponent<CoinParentScript>() != null);
    }

    [Fact]
    public void WalkerFollowsTheCurvesAtTheRunSpeed()
    {
        StartGame();
        BezierCurve start = PathMaker.GetCurrentCurve();
        Tap();
        Wait(3);
        SplineWalker w = scene.walker;
        BezierCurve curve = PathMaker.GetCurrentCurve();

        Assert.Equal(3, GameManager.timePlayed, 1);
        Assert.NotSame(start, curve);
        Assert.True(Vector2.Distance(w.transform.position, curve.GetPoint(w.progress)) < 1e-3f);
        Assert.True(Vector2.Distance(w.transform.rotation * new Vector3(0, 1, 0), curve.GetDirection(w.progress)) < 1e-3f);
        // With 250 seconds played, the expected target speed still uses a factor of 100 in the
        // acceleration term, multiplied by the current curve's own speed.
        GameManager.timePlayed = 250;
        Engine.Frame(Dt);
        Assert.Equal((ConfigScript.BaseSpeed + 100 * ConfigScript.SpeedAcceleration) * PathMaker.GetCurrentCurve().speed, w.targetSpeed, 3);

        // A long frame that ends three quarters along the next curve.
        curve = PathMaker.GetCurrentCurve();
        BezierCurve next = PathMaker.GetCurve(PathMaker.currentCurveIndex + 1);
        w.currentSpeed = (w.baseSpeed + 100 * ConfigScript.SpeedAcceleration) * curve.speed;
        // The time left on this curve is estimated as the remaining parameter times the local
        // curve speed, divided by the walker's speed; the frame adds the time for 0.75 of the next
        // curve at its start velocity, so one frame must carry the walker across the join.
        float toEnd = (1 - w.progress) * curve.GetVelocity(w.progress).magnitude / w.currentSpeed;
        Engine.Frame(toEnd + 0.75f * next.GetVelocity(0).magnitude / w.currentSpeed);
        Assert.Same(next, PathMaker.GetCurrentCurve());
        Assert.Equal(0.75f, w.progress, 3);
    }

    [Fact]
    public void TapsSwitchSidesOnlyInARunOnPlayableCurves()
    {
        StartGame();
        Tap();
        // The first tap only starts the run and does not switch sides.
        Assert.False(Left);

        Tap();
        Wait(1);
        Assert.True(Left);
        Assert.Equal(-GameScene.Side, Hero.transform.localPosition.x, 2);

        // A tap on a curve marked not playable is ignored; the flag is then set back so the run
        // can go on.
        PathMaker.GetCurrentCurve().isPlayable = false;
        Tap();
        Assert.True(Left);
        PathMaker.GetCurrentCurve().isPlayable = true;

        PlaceAhead<SwitcherScript>("switcher", 0.2f, true, false);
        Assert.True(WaitFor(() => !Left, 3));
    }

    [Fact]
    public void CoinsAreCollectedOnlyByTheLivingCharacter()
    {
        StartGame();
        // There is no tap here, so the coin is collected during the menu walk.
        var coin = PlaceAhead<CoinParentScript>("coin", 0.2f, false);
        var coins = Field<List<CoinParentScript>>(PathMaker, "coins");

        Assert.True(WaitFor(() => GameManager.datas.coins == 1, 5));
        // One more frame lets the collected coin lose its child and leave the coin list.
        Engine.Frame(Dt);
        Assert.True(Field<CoinScript>(coin, "coin") == null);
        Assert.DoesNotContain(coin, coins);

        Hero.Die();
        // While the character is dead, this coin is passed without being collected, so the count
        // stays at 1 and the coin keeps its child.
        var missed = PlaceAhead<CoinParentScript>("coin", 0.1f, false);
        Assert.True(WaitFor(() => !Hero.isDead, 3));
        Assert.Equal(1, GameManager.datas.coins);
        Assert.True(Field<CoinScript>(missed, "coin") != null);
    }

    [Fact]
    public void SpikeKillsAndEndsTheRunThenTheCharacterRevives()
    {
        StartGame();
        Tap();
        // The count is set before the death so that the save made on dying can be checked against
        // it.
        GameManager.datas.coins = 7;
        PlaceAhead<SpikeScript>("spike", 0.2f, false);

        Assert.True(WaitFor(() => Hero.isDead, 5));
        Engine.Frame(Dt);
        Assert.False(GameManager.isPlaying);
        Assert.Equal(0, GameManager.timePlayed);
        Assert.Equal(ConfigScript.MenuSpeed, scene.walker.baseSpeed);
        Assert.True(Field<ParticleSystem>(Hero, "DeathParticle").isPlaying);
        Assert.False(Field<GameObject>(Hero, "Graphics").activeSelf);
        Assert.DoesNotContain(PathMaker.path, HasItems);
        Assert.Equal(7, GameDatas.LoadDatas().coins);

        Wait(2);
        Assert.False(Hero.isDead);
        Assert.True(Field<GameObject>(Hero, "Graphics").activeSelf);
        Tap();
        Assert.True(GameManager.isPlaying);
    }

    [Fact]
    public void BerzerkChainStartsBerzerkThatEndsOnTime()
    {
        StartGame();
        // Three chained berzerk links go on the right outside the coin list, and a listed coin
        // goes 1.5 ahead on the left, on a later curve, to check how coins already placed are
        // recoloured.
        var links = new[] { 0.2f, 0.4f, 0.6f }.Select(a => PlaceAhead<BerzerkCoinScript>("berzerkCoin", a, false, false)).ToArray();
        links[0].NextBerzerkCoinParent = links[1];
        links[1].NextBerzerkCoinParent = links[2];
        var coin = PlaceAhead<CoinParentScript>("coin", 1.5f, true);
        Engine.Frame(Dt);

        Assert.True(WaitFor(() => Character.isBerzerk, 5));
        Assert.Equal(ConfigScript.BaseSpeed * 1.5f, scene.walker.baseSpeed);
        Assert.Equal(Field<Material>(Hero, "berzerkTrail"), scene.trail.material);
        Assert.True(Field<ParticleSystem>(Hero, "berzerkParticle").isPlaying);
        Assert.Equal(Field<Color>(Hero, "BerzerkColor"), scene.wheel.color);
        Assert.Equal(Field<Color>(coin, "berzerkColor"), Field<CoinScript>(coin, "coin").GetComponent<SpriteRenderer>().color);
        Assert.Equal(Field<Sprite>(scene.background, "BerzerkBg"), scene.background.GetComponent<UnityEngine.UI.Image>().sprite);

        var spike = PlaceAhead<SpikeScript>("spike", 0.2f, false);
        var late = PlaceAhead<CoinParentScript>("coin", 1, true);
        Wait(1);
        Assert.False(Hero.isDead);
        Assert.Null(spike.GetComponent<SpriteRenderer>().sprite);

        // Berzerk must end within its configured duration; berzerkEnded turns true only half a
        // second later, and after that a spike kills again.
        Assert.True(WaitFor(() => !Character.isBerzerk, ConfigScript.BerzerkDuration));
        Assert.Equal(Field<Sprite>(scene.background, "NormalBg"), scene.background.GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Equal(Color.white, scene.wheel.color);
        Assert.Same(GameManager.assets.trailMaterial[0], scene.trail.material);
        Assert.Equal(Field<Color>(late, "standardColor"), Field<CoinScript>(late, "coin").GetComponent<SpriteRenderer>().color);
        Assert.False(Character.berzerkEnded);
        Wait(0.5f);
        Assert.True(Character.berzerkEnded);
        PlaceAhead<SpikeScript>("spike", 0.2f, false);
        Assert.True(WaitFor(() => Hero.isDead, 3));
    }

    [Fact]
    public void ShopListsSkinsBuysAndSelects()
    {
        StartGame();
        GameManager.datas.coins = 400;
        Press("Canvas/ShopButton");
        GameObject shop = scene.shop;

        Assert.Equal("400", SceneBuilder.Child(shop, "Coins").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("150", SceneBuilder.Child(shop, "Price").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(new[] { "selected", "locked", "locked", "locked" }, Cards("Wheels"));

        Press("Canvas/Shop/TrailsTab");
        Assert.True(SceneBuilder.Child(shop, "Trails").activeSelf);
        Assert.False(SceneBuilder.Child(shop, "Wheels").activeSelf);
        // Buying on the trails tab spends the shown price of 150, raises the next price to 200,
        // selects the new trail and saves it.
        Press("Canvas/Shop/Buy");

        Assert.Equal(250, GameManager.datas.coins);
        Assert.Equal("200", SceneBuilder.Child(shop, "Price").GetComponent<UnityEngine.UI.Text>().text);
        int bought = GameManager.datas.selectedTrailId;
        Assert.NotEqual(0, bought);
        Assert.Equal("selected", Cards("Trails")[bought]);
        Assert.Equal(bought, GameDatas.LoadDatas().selectedTrailId);

        Press("Canvas/Shop/Trails/Content/0");
        Assert.Equal(0, GameManager.datas.selectedTrailId);
        Assert.Equal("unlocked", Cards("Trails")[bought]);
    }

    private string[] Cards(string list)
    {
        // A card's index in the result is its position under Content, which these tests use as the
        // skin id.
        return SceneBuilder.Find(scene.roots, "Canvas/Shop/" + list + "/Content").transform.Cast<Transform>()
            .Select(c => Program.CardState(c.gameObject)).ToArray();
    }

    [Fact]
    public void CharacterWearsTheSelectedSkins()
    {
        // The skins are saved before the scene is built, so the game starts wearing them, each
        // tinted with the palette entry of its id.
        var saved = new GameDatas { selectedWheelId = 2, selectedTrailId = 3 };
        saved.UnlockWheelSkin(2);
        saved.UnlockTrailSkin(3);
        saved.coins = 200;
        saved.SaveDatas();
        StartGame();

        Assert.Equal("wheel2", scene.wheel.sprite.name);
        Assert.Equal(GameScene.Palette[2], scene.wheel.color);
        Assert.Same(GameManager.assets.trailMaterial[3], scene.trail.sharedMaterial);
        Assert.Equal(GameScene.Palette[3], scene.trail.sharedMaterial.GetColor("_TintColor"));
        Assert.Equal("hero0", scene.hero.sprite.name);

        Press("Canvas/ShopButton");
        Press("Canvas/Shop/HeroesTab");
        Press("Canvas/Shop/Buy");
        int hero = GameManager.datas.selectedHeroId;
        Assert.Equal("hero" + hero, scene.hero.sprite.name);
        Assert.Equal(GameScene.Palette[hero], scene.hero.color);
        Press("Canvas/Shop/TrailsTab");
        Press("Canvas/Shop/Trails/Content/0");
        Assert.Equal(GameScene.Palette[0], scene.trail.sharedMaterial.GetColor("_TintColor"));
    }

    [Fact]
    public void SavedDataSurvivesARestart()
    {
        StartGame();
        GameManager.datas.coins = 500;
        Press("Canvas/ShopButton");
        Press("Canvas/Shop/Buy");
        int wheel = GameManager.datas.selectedWheelId;

        string screen = Restart("press Canvas/ShopButton", "press Canvas/Shop/Wheels/Content/0");
        Assert.Contains("coins=350", screen);
        Assert.Contains("wheel=wheel" + wheel, screen);
        Assert.Contains(" " + wheel + "=selected", screen);

        // The first restart selected wheel 0 and saved that choice, so the second starts wearing
        // it while the bought wheel stays owned.
        screen = Restart("press Canvas/ShopButton");
        Assert.Contains("wheel=wheel0", screen);
        Assert.Contains("cards: 0=selected", screen);
        Assert.Contains(" " + wheel + "=unlocked", screen);
    }

    /// <summary>
    /// Runs the example program on the same saved data with the given commands, until its input ends.
    /// </summary>
    private static string Restart(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using Process program = Process.Start(start);
        foreach (string command in commands)
        {
            // The child inherits this process's environment, so PLAYERPREFS_DIR leads it to the
            // same save folder.
            program.StandardInput.WriteLine(command);
        }
        // Closing input ends the program's commands, and output is read to its end before waiting
        // for exit, so the child is not left blocked writing to standard output.
        program.StandardInput.Close();
        string screen = program.StandardOutput.ReadToEnd();
        program.WaitForExit();
        return screen;
    }

    [Fact]
    public void BackgroundFollowsBerzerkAndFlashes()
    {
        StartGame();
        var image = scene.background.GetComponent<UnityEngine.UI.Image>();
        var animator = scene.background.GetComponent<Animator>();

        Hero.StartBerzerk();
        Assert.Equal(Field<Sprite>(scene.background, "BerzerkBg"), image.sprite);
        Assert.True(animator.GetBool("onBerzerkStart"));
        Hero.StopBerzerk();
        Assert.Equal(Field<Sprite>(scene.background, "NormalBg"), image.sprite);
        Wait(0.5f);

        Assert.False(animator.GetBool("LowLife"));
        scene.background.Flash();
        // Flash sets the animator's LowLife flag, which was clear beforehand.
        Assert.True(animator.GetBool("LowLife"));
    }
}
