using UnityEngine;

/// <summary>
/// Starts and ends runs, turns taps into side switches, keeps the path growing ahead of the walker
/// and passes the shop's choices to the character.
/// </summary>
public class GameManager : MonoBehaviour
{
    // The path keeps this many curves ahead of the walker, and as many behind it.
    private const int CurvesAhead = 3;
    private const int CurvesBehind = 4;

    public static bool isPlaying;
    public static float timePlayed;
    public static GameAssets assets;
    public static GameDatas datas;

    [SerializeField]
    private GameAssets gameAssets;

    [SerializeField]
    private PathMakerScript pathMaker;

    [SerializeField]
    private SplineWalker splineWalker;

    [SerializeField]
    private Character character;

    [SerializeField]
    private BackgroundScript background;

    [SerializeField]
    private ShopPanel shopPanel;

    private float berzerkTimeLeft;

    private void Awake()
    {
        assets = gameAssets;
        datas = GameDatas.LoadDatas();
        isPlaying = false;
        timePlayed = 0;
    }

    private void Start()
    {
        character.onDie += OnDie;
        character.onBerzerkStart += OnBerzerkStart;
        character.onBerzerkEnd += OnBerzerkEnd;
        shopPanel.onChangeWheel += character.ChangeWheel;
        shopPanel.onChangeTrail += character.ChangeTrail;
        shopPanel.onChangeHero += character.ChangeHero;
    }

    private void Update()
    {
        // Berzerk ends here rather than in a coroutine, before MakePath places new coins that
        // have not run Start yet.
        if (Character.isBerzerk && (berzerkTimeLeft -= Time.deltaTime) <= 0)
        {
            character.StopBerzerk();
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (!isPlaying)
            {
                StartRun();
            }
            else if (pathMaker.GetCurrentCurve().isPlayable)
            {
                character.Click();
            }
        }

        if (isPlaying)
        {
            timePlayed += Time.deltaTime;
        }

        if (pathMaker.path.Count - 1 - pathMaker.currentCurveIndex < CurvesAhead)
        {
            pathMaker.MakePath();
        }
        if (pathMaker.currentCurveIndex > CurvesBehind)
        {
            pathMaker.RemoveFirstCurve();
        }
    }

    private void StartRun()
    {
        isPlaying = true;
        timePlayed = 0;
        splineWalker.baseSpeed = ConfigScript.BaseSpeed;
        pathMaker.GenerateStartRoad();
    }

    private void OnDie()
    {
        isPlaying = false;
        timePlayed = 0;
        splineWalker.baseSpeed = ConfigScript.MenuSpeed;
        pathMaker.DestroyAllChilds();
        datas.SaveDatas();
    }

    private void OnApplicationQuit()
    {
        datas.SaveDatas();
    }

    private void OnBerzerkStart()
    {
        berzerkTimeLeft = ConfigScript.BerzerkDuration;
        pathMaker.OnBerzerkStart();
        background.SetBerzerkBackground(true);
    }

    private void OnBerzerkEnd()
    {
        pathMaker.OnBerzerkEnd();
        background.SetBerzerkBackground(false);
    }
}
