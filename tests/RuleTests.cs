/*
 * Tests the rules under the game's jobs one at a time by setting private state directly: the
 * pattern list and time played for the draw, repeated path building for the turn limits, the coin
 * count for the shop, and a failed link for the berzerk chain. Each test still begins with
 * StartGame, so it runs on the full loaded game scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using PatternType = PathMakerScript.PatternType;

/// <summary>
/// The rules that the jobs rest on: the pattern draw, the turn limits, the shop's prices and
/// refusals, and the berzerk chain.
/// </summary>
public class RuleTests : Fixture
{
    [Fact]
    public void PatternDrawKeepsToScoreWindowsWeightsAndNoRepeats()
    {
        StartGame();
        GameManager.isPlaying = true;
        SceneBuilder.Set(PathMaker, "m_patterns", new[] { GameScene.Pattern(PatternType.BERZERK, 0, 100, 1) });
        PathMaker.MakePath();
        Assert.Contains(PathMaker.path, c => c.transform.Cast<Transform>().Any(t => t.GetComponent<BerzerkCoinScript>() != null));

        SceneBuilder.Set(PathMaker, "m_patterns", new[]
        {
            GameScene.Pattern(PatternType.TURN, 0, 10, 5), GameScene.Pattern(PatternType.STRAIGHT, 10, 20, 3),
            GameScene.Pattern(PatternType.LOOP, 10, 20, 0),
        });
        int total = 0;
        // A score window includes its lower bound and excludes its upper one: at 10, TURN (0 to
        // 10) is left out while STRAIGHT and LOOP (10 to 20) are kept, for a total weight of 3 + 0
        // = 3.
        Assert.Equal(new[] { PatternType.STRAIGHT, PatternType.LOOP }, PathMaker.getPatterns(10, ref total).Select(p => p.type));
        Assert.Equal(3, total);

        // The test expects 1.9 seconds played to fall in the 10 to 20 window, where STRAIGHT is
        // the only pattern with any weight.
        GameManager.timePlayed = 1.9f;
        PathMaker.MakePath();
        Assert.Equal(PatternType.STRAIGHT, Field<PatternType>(PathMaker, "pattern"));
        // STRAIGHT may not follow itself and LOOP weighs nothing, so nothing is drawn.
        PathMaker.MakePath();
        Assert.Equal(PatternType.NONE, Field<PatternType>(PathMaker, "pattern"));
    }

    [Fact]
    public void MenuTurnsStayWithinTheLimits()
    {
        StartGame();
        for (int i = 0; i < 300; i++)
        {
            PathMaker.MakePath();
        }

        float[] headings = PathMaker.path.Select(c => Vector2.SignedAngle(Vector2.up, c.points[2] - c.points[1])).ToArray();
        Assert.All(headings, h => Assert.InRange(h, -81.01f, 81.01f));
        // A turn of a degree or less is one trimmed at the heading limit, whatever side it asked.
        int run = 0;
        int side = 0;
        for (int i = 1; i < headings.Length; i++)
        {
            float turn = headings[i] - headings[i - 1];
            // Turns of 1.01 degrees or less count as side 0 and reset the run, so turns of +5, +5,
            // +5, +0.5, +5 give runs of 1, 2, 3, 0, 1.
            int s = System.Math.Abs(turn) > 1.01f ? System.Math.Sign(turn) : 0;
            run = s == 0 ? 0 : s == side ? run + 1 : 1;
            side = s;
            Assert.True(run <= 3, "four turns to one side at curve " + i);
        }
    }

    [Fact]
    public void ShopChargesAGrowingPriceAndRefusesWhatItCannotSell()
    {
        StartGame();
        GameManager.datas.coins = 149;
        Press("Canvas/ShopButton");
        Press("Canvas/Shop/Buy");
        // 149 coins is one short of the first price of 150, so nothing is bought and only the
        // default wheel stays owned.
        Assert.Equal(149, GameManager.datas.coins);
        Assert.Equal(1, GameManager.datas.unlockedWheelSkinCount);

        Press("Canvas/Shop/Wheels/Content/2");
        Assert.Equal(0, GameManager.datas.selectedWheelId);
        Assert.Equal("locked", Program.CardState(SceneBuilder.Find(scene.roots, "Canvas/Shop/Wheels/Content/2")));

        GameManager.datas.coins = 1000;
        for (int i = 0; i < 4; i++)
        {
            Press("Canvas/Shop/Buy");
        }
        // Three buys succeed at 150, 200 and 250, leaving 400; the fourth finds every wheel owned
        // and the Buy button not interactable, so Button.Press does nothing.
        Assert.Equal(1000 - 150 - 200 - 250, GameManager.datas.coins);
        Assert.Equal(4, GameManager.datas.unlockedWheelSkinCount);
        var buy = SceneBuilder.Find(scene.roots, "Canvas/Shop/Buy").GetComponent<UnityEngine.UI.Button>();
        Assert.False(buy.interactable);
        Press("Canvas/Shop/TrailsTab");
        // Whether Buy can be pressed follows the open tab: the trails list still has skins to
        // sell.
        Assert.True(buy.interactable);
        Press("Canvas/Shop/WheelsTab");
        Assert.False(buy.interactable);
    }

    [Fact]
    public void BrokenBerzerkChainTurnsOnlyTheLinksAfterIntoPlainCoins()
    {
        StartGame();
        var links = new[] { (0.2f, true), (0.4f, false), (0.6f, false) }
            .Select(l => PlaceAhead<BerzerkCoinScript>("berzerkCoin", l.Item1, l.Item2, false)).ToArray();
        links[0].NextBerzerkCoinParent = links[1];
        links[1].NextBerzerkCoinParent = links[2];
        var coins = links.Select(l => Field<CoinScript>(l, "berzerkCoin")).ToArray();
        Color berzerkColor = coins[0].GetComponent<SpriteRenderer>().color;
        Engine.Frame(Dt);

        // Failing the middle link removes it and the link after it, gives their coins the plain
        // colour and moves them under the first link's parent, while the first link keeps its
        // berzerk colour.
        links[1].Fail();
        Engine.Frame(Dt);
        Assert.True(links[0] && !links[1] && !links[2]);
        Assert.Equal(berzerkColor, coins[0].GetComponent<SpriteRenderer>().color);
        Assert.All(coins.Skip(1), c => Assert.Equal(links[0].hexNormalCoin, c.GetComponent<SpriteRenderer>().color));
        Assert.All(coins.Skip(1), c => Assert.Same(links[0].transform.parent, c.transform.parent));

        // The first link is passed on the other side, and the plain coins after it are collected.
        Assert.True(WaitFor(() => !coins[2], 5));
        Assert.False(links[0]);
        // Only the two plain coins count, and because the first link is missed, berzerk never
        // starts.
        Assert.Equal(2, GameManager.datas.coins);
        Assert.False(Character.isBerzerk);
    }
}
