using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;
using PatternType = PathMakerScript.PatternType;

/// <summary>
/// The game scene as the editor holds it, with blank placeholder sprites and materials.
/// </summary>
public class GameScene
{
    // How far the character and the items sit to either side of the path.
    public const float Side = 0.5f;

    public static readonly Color[] Palette = { Color.white, new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };

    public GameObject[] roots;
    public GameManager manager;
    public PathMakerScript pathMaker;
    public SplineWalker walker;
    public Character character;
    public SpriteRenderer wheel;
    public SpriteRenderer hero;
    public TrailRenderer trail;
    public BackgroundScript background;
    public GameObject shop;

    public static GameScene Build()
    {
        var scene = new GameScene();
        Material standardTrail = Asset<Material>("standard trail");
        var assets = new GameAssets
        {
            WheelSkinSprites = Assets<Sprite>("wheel"),
            WheelSkinSpritesColor = Palette,
            trailMaterial = Assets<Material>("trail"),
            trailMaterialColor = Palette,
            HeroSkinSprite = Assets<Sprite>("hero"),
            HeroSkinSpritesColor = Palette,
        };

        GameObject walkerGo = Make("Walker");
        scene.walker = walkerGo.AddComponent<SplineWalker>();
        GameObject characterGo = Make("Character", walkerGo, Side);
        characterGo.tag = "Player";
        Collider(characterGo, 0, 0.2f);
        GameObject graphics = Make("Graphics", characterGo);
        scene.wheel = Make("Wheel", graphics, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        scene.hero = Make("Hero", graphics, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        GameObject trailGo = Make("Trail", null, 0, 0, typeof(TrailRenderer));
        scene.trail = trailGo.GetComponent<TrailRenderer>();
        Add<CameraScript>(trailGo, "ObjectToFollow", characterGo.transform, "isSmooth", false);
        scene.character = Add<Character>(characterGo, "splinewalker", scene.walker, "trail", scene.trail,
            "berzerkTrail", Asset<Material>("berzerk trail"), "standardTrail", standardTrail,
            "berzerkParticle", Make("BerzerkParticle", characterGo, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>(),
            "DeathParticle", Make("DeathParticle", characterGo, 0, 0, typeof(ParticleSystem)).GetComponent<ParticleSystem>(),
            "Graphics", graphics, "BerzerkColor", new Color(1, 0.3f, 0), "wheelSpriteRenderer", scene.wheel,
            "HeroSpriteRenderer", scene.hero);

        GameObject pathGo = Make("Path");
        scene.pathMaker = Add<PathMakerScript>(pathGo, "spike", SpikePrefab(), "coin", CoinPrefab(), "berzerkCoin", BerzerkCoinPrefab(),
            "switcher", SwitcherPrefab(), "line", LinePrefab(), "splineWalker", scene.walker, "character", scene.character,
            "normalLine", Asset<Material>("normal line"), "bonusLine", Asset<Material>("bonus line"),
            "unplayableLine", Asset<Material>("unplayable line"), "switchLine", Asset<Material>("switch line"),
            "m_patterns", Patterns(), "path", new List<BezierCurve>());

        GameObject cameraGo = Make("Main Camera", null, 0, 0, typeof(Camera));
        Add<CameraScript>(cameraGo, "ObjectToFollow", walkerGo.transform, "rigidity", 50f, "depth", -10f, "YAdjust", 2f);
        Set(scene.walker, "PathMaker", scene.pathMaker, "character", scene.character, "targetCam", cameraGo.transform);

        Sprite normalBg = Asset<Sprite>("background");
        GameObject backgroundGo = Make("Background", null, 0, 0, typeof(Image), typeof(Animator));
        backgroundGo.GetComponent<Image>().sprite = normalBg;
        scene.background = Add<BackgroundScript>(backgroundGo, "NormalBg", normalBg, "BerzerkBg", Asset<Sprite>("berzerk background"),
            "FlashBg", Make("Flash", backgroundGo, 0, 0, typeof(Image)).GetComponent<Image>());

        GameObject canvas = Make("Canvas", null, 0, 0, typeof(RectTransform));
        scene.shop = Make("Shop", canvas, 0, 0, typeof(RectTransform));
        scene.shop.SetActive(false);
        ShopPanel shopPanel = BuildShop(scene.shop);
        Make("ShopButton", canvas, 0, 0, typeof(RectTransform), typeof(Button)).GetComponent<Button>()
            .onClick.AddListener(() => scene.shop.SetActive(true));

        scene.manager = Add<GameManager>(Make("GameManager"), "gameAssets", assets, "pathMaker", scene.pathMaker,
            "splineWalker", scene.walker, "character", scene.character, "background", scene.background, "shopPanel", shopPanel);
        scene.roots = new[] { scene.manager.gameObject, pathGo, walkerGo, trailGo, cameraGo, backgroundGo, canvas };
        return scene;
    }

    private static T[] Assets<T>(string kind) where T : UnityEngine.Object, new()
    {
        var assets = new T[Palette.Length];
        for (int i = 0; i < assets.Length; i++)
        {
            assets[i] = Asset<T>(kind + i);
        }
        return assets;
    }

    /// <summary>
    /// Every pattern over a score window (time played × 10), harder ones later.
    /// </summary>
    public static PathMakerScript.Pattern[] Patterns()
    {
        return new[]
        {
            Pattern(PatternType.TURN, 0, 600, 3), Pattern(PatternType.STRAIGHT, 0, int.MaxValue, 3),
            Pattern(PatternType.LINERESETED, 0, int.MaxValue, 1), Pattern(PatternType.SWITCHER2, 0, int.MaxValue, 2),
            Pattern(PatternType.BONUS, 50, int.MaxValue, 1), Pattern(PatternType.BERZERK, 100, int.MaxValue, 2),
            Pattern(PatternType.HARDSTRAIGHT, 150, int.MaxValue, 2), Pattern(PatternType.DOUBLEBONUS, 150, int.MaxValue, 1),
            Pattern(PatternType.SWITCHER3, 200, int.MaxValue, 2), Pattern(PatternType.SWITCHER4, 200, int.MaxValue, 2),
            Pattern(PatternType.SWITCHER, 300, int.MaxValue, 1), Pattern(PatternType.LOOP, 300, int.MaxValue, 1),
            Pattern(PatternType.LOOP2, 400, int.MaxValue, 1),
        };
    }

    public static PathMakerScript.Pattern Pattern(PatternType type, int minScore, int maxScore, int weight)
    {
        return new PathMakerScript.Pattern { type = type, minScore = minScore, maxScore = maxScore, weight = weight };
    }

    private static BezierCurve LinePrefab()
    {
        GameObject go = Make("Line", null, 0, 0, typeof(LineRenderer));
        return Add<BezierCurve>(go, "points", new Vector2[3], "lineRenderer", go.GetComponent<LineRenderer>());
    }

    // Items stand on the path turned toward their side, so their colliders sit one Side up.
    private static SpikeScript SpikePrefab()
    {
        Sprite sprite = Asset<Sprite>("spike");
        GameObject go = Make("Spike", null, 0, 0, typeof(SpriteRenderer), typeof(ParticleSystem));
        go.GetComponent<SpriteRenderer>().sprite = sprite;
        Collider(go, Side, 0.2f);
        return Add<SpikeScript>(go, "spriteRenderer", go.GetComponent<SpriteRenderer>(), "standardSprite", sprite,
            "deathSprite", Asset<Sprite>("dead spike"), "PSystem", go.GetComponent<ParticleSystem>());
    }

    // The parent's collider spans both sides, so passing by on either side enters and leaves it.
    private static CoinScript Coin(GameObject parent, Color color)
    {
        GameObject go = Make("Coin", parent, 0, Side, typeof(SpriteRenderer));
        go.GetComponent<SpriteRenderer>().color = color;
        Collider(go, 0, 0.2f);
        Collider(parent, 0, 0.9f);
        return go.AddComponent<CoinScript>();
    }

    private static CoinParentScript CoinPrefab()
    {
        GameObject go = Make("CoinParent");
        return Add<CoinParentScript>(go, "coin", Coin(go, new Color(1, 238 / 255f, 9 / 255f)));
    }

    private static BerzerkCoinScript BerzerkCoinPrefab()
    {
        GameObject go = Make("BerzerkCoin", null, 0, 0, typeof(LineRenderer));
        go.GetComponent<LineRenderer>().enabled = false;
        return Add<BerzerkCoinScript>(go, "berzerkCoin", Coin(go, new Color(1, 0.4f, 0)),
            "hexNormalCoin", new Color(1, 238 / 255f, 9 / 255f));
    }

    private static SwitcherScript SwitcherPrefab()
    {
        GameObject go = Make("Switcher", null, 0, 0, typeof(Animator));
        Collider(go, 0, 0.9f);
        return go.AddComponent<SwitcherScript>();
    }

    /// <summary>
    /// The shop: coin and price texts, buy and close buttons, a tab and a card list for wheels,
    /// trails and heroes.
    /// </summary>
    private static ShopPanel BuildShop(GameObject shop)
    {
        string[] lists = { "Wheels", "Trails", "Heroes" };
        var tabs = new ShopTabButton[3];
        var parents = new RectTransform[3];
        var scrolls = new ScrollRect[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject tab = Make(lists[i] + "Tab", shop, 0, 0, typeof(RectTransform), typeof(Button));
            tabs[i] = Add<ShopTabButton>(tab, "m_selectButton", tab.GetComponent<Button>());
            GameObject list = Make(lists[i], shop, 0, 0, typeof(RectTransform));
            var viewport = (RectTransform)list.transform;
            viewport.rect = new Rect(0, 0, 300, 400);
            parents[i] = (RectTransform)Make("Content", list, 0, 0, typeof(RectTransform)).transform;
            scrolls[i] = Add<ScrollRect>(list, "content", parents[i], "viewport", viewport);
        }
        Make("Close", shop, 0, 0, typeof(RectTransform), typeof(Button)).GetComponent<Button>()
            .onClick.AddListener(() => shop.SetActive(false));

        GameObject card = Make("Card", null, 0, 0, typeof(RectTransform), typeof(Button), typeof(Image), typeof(Outline));
        Add<ShopCard>(card, "m_selectButton", card.GetComponent<Button>(),
            "m_skinImage", Make("Skin", card, 0, 0, typeof(RectTransform), typeof(Image)).GetComponent<Image>(),
            "m_selectTickMark", Make("Tick", card, 0, 0, typeof(RectTransform)), "m_lock", Make("Lock", card, 0, 0, typeof(RectTransform)),
            "m_background", card.GetComponent<Image>(), "m_backgroundOutline", card.GetComponent<Outline>(),
            "m_unlockedBackgroundColor", Color.white, "m_backgroundOutlineColor", new Color(0.5f, 0.5f, 0.5f),
            "m_selectedBackgroundOutlineColor", new Color(1, 0.8f, 0), "m_baseTrailSprite", Asset<Sprite>("trail"));

        return Add<ShopPanel>(shop, "m_coinsText", Make("Coins", shop, 0, 0, typeof(RectTransform), typeof(Text)).GetComponent<Text>(),
            "m_priceText", Make("Price", shop, 0, 0, typeof(RectTransform), typeof(Text)).GetComponent<Text>(),
            "m_buyButton", Make("Buy", shop, 0, 0, typeof(RectTransform), typeof(Button)).GetComponent<Button>(),
            "m_tabButtons", tabs, "m_shopCardPrefab", card.GetComponent<ShopCard>(), "m_shopCardParents", parents,
            "m_shopScrollRects", scrolls);
    }
}
