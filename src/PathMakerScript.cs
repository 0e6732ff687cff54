/*
 * Builds an endless road out of three-point curve segments, each anchored at the previous
 * segment's end, and places spikes, coins, berzerk coins and switchers along them. Start seeds one
 * upward segment and seven turns. Each MakePath call then draws a weighted random pattern whose
 * score window contains the current score, appends its segments, and finishes with a short
 * straight and three turns. Callers walk the road through currentCurveIndex, Next and
 * RemoveFirstCurve. Spikes and coins are kept in lists so berzerk mode can be switched on them,
 * and the lists are pruned through static destroy events subscribed in Start and removed in
 * OnDestroy.
 */
using Game.Helpers;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathMakerScript : MonoBehaviour
{
    [SerializeField]
    private SpikeScript spike;

	[SerializeField]
	private CoinParentScript coin;

	[SerializeField]
	private BerzerkCoinScript berzerkCoin;

	[SerializeField]
	private SwitcherScript switcher;

	[SerializeField]
	private BezierCurve line;

	[SerializeField]
	private SplineWalker splineWalker;

	[SerializeField]
	private Character character;

	[SerializeField]
	private UnityEngine.Material normalLine;

    [SerializeField]
	private UnityEngine.Material bonusLine;

    [SerializeField]
	private UnityEngine.Material unplayableLine;

    [SerializeField]
	private UnityEngine.Material switchLine;

	/// <summary>
	/// One weighted entry in the pattern table; it is eligible when minScore &lt;= score &lt;
	/// maxScore, so maxScore is exclusive.
	/// </summary>
	[Serializable]
    public class Pattern
    {
        public PatternType type;
        public int minScore;
        public int maxScore;
        public int weight;
    }

    private List<SpikeScript> spikes = new List<SpikeScript>();

	private List<CoinParentScript> coins = new List<CoinParentScript>();

	public bool isFirstBerzerkEncounter = true;

	public enum PatternType
	{
		NONE = -1,
		LINERESETED,
		TURN,
		STRAIGHT,
		HARDSTRAIGHT,
		BONUS,
		DOUBLEBONUS,
		SWITCHER,
		SWITCHER2,
		SWITCHER3,
		SWITCHER4,
		LOOP,
		LOOP2,
		BERZERK
	}
	
	/// <summary>
	/// Pattern drawn by the last MakePath call; getPatterns leaves it out of the next draw.
	/// </summary>
	private PatternType pattern = PatternType.NONE;

	public List<BezierCurve> path;

	/// <summary>
	/// Index into path of the curve being walked; RemoveFirstCurve decrements it so it keeps naming
	/// the same curve after the head is trimmed.
	/// </summary>
	public int currentCurveIndex;

	/// <summary>
	/// Default segment length for straights and patterns; TurnLine falls back to
	/// ConfigScript.BaseChangingPathDistance instead.
	/// </summary>
	public float changingPathDistance;

	/// <summary>
	/// Count of further turns in a row to lastTurnDirection, used by TurnPattern to cap same-side
	/// streaks.
	/// </summary>
	private int consecutiveTurn;

	private bool lastTurnDirection;

	[SerializeField]
	private Pattern[] m_patterns;

	// Use this for initialization
	private void Start()
    {
        // Static events; unsubscribed in OnDestroy so they don't keep calling into a destroyed
        // maker.
        SpikeScript.onSpikeDestroyed += OnSpikeDestroyed;
        CoinParentScript.onCoinDestroyed += OnCoinDestroyed;

        changingPathDistance = ConfigScript.BaseChangingPathDistance;

		BezierCurve startLine = UnityEngine.Object.Instantiate(line, Vector3.zero, Quaternion.identity, transform);
		// First segment runs straight up, so the first turn measures its heading from Vector2.up.
		startLine.points = new [] {new Vector2(0, 0), new Vector2(0, 5), new Vector2(0, 10)};

		path.Add(startLine);

		// Start builds eight curves in all, and walking begins at the fifth of them.
		currentCurveIndex = 4;

		// With lastTurnDirection starting false, the streak rule in TurnPattern flips the seventh
		// call: the fourth left in a row becomes a right turn.
		TurnPattern(true);
        TurnPattern(false);
        TurnPattern(false);
        TurnPattern(true);
        TurnPattern(true);
        TurnPattern(true);
        TurnPattern(true);
    }

	public BezierCurve GetCurrentCurve()
	{
		return path [currentCurveIndex];
	}

	public BezierCurve GetCurve(int i)
    {
		return path[i];
    }

	public BezierCurve GetLastCurve()
	{
		return path[path.Count - 1];
	}

	public BezierCurve GetFirstCurve()
	{
		return path[0];
	}

	/// <summary>
	/// The curve's GameObject is destroyed together with the items PlaceItem parented to it.
	/// </summary>
	public void RemoveFirstCurve()
    {
        if (path.Count > 0)
        {
            Destroy(path[0].gameObject);
            path.RemoveAt(0);
			currentCurveIndex--;
        }
    }

	/// <summary>
	/// Drops the newest segment and leaves currentCurveIndex unchanged.
	/// </summary>
	public void RemoveNewCurve()
	{
		if (path.Count > 0) {
			Destroy (path [path.Count - 1].gameObject);
			path.RemoveAt (path.Count - 1);
		}
	}

	public void Next()
	{
		currentCurveIndex = currentCurveIndex + 1;
	}

	/// <summary>
	/// Adds the weights of the eligible patterns to total rather than setting it, so callers must
	/// pass it in as 0.
	/// </summary>
	public List<Pattern> getPatterns(int score, ref int total)
    {
		List<Pattern> list = new List<Pattern>();
        for(int i = 0; i < m_patterns.Length; i++)
        {
            if (pattern != m_patterns[i].type && m_patterns[i].minScore <= score && score < m_patterns[i].maxScore)
            {
				list.Add(m_patterns[i]);
                total += m_patterns[i].weight;
            }
        }
		return list;
    }
    public void MakePath()
	{
		// Before play, only random turns are added; TurnPattern places no items then.
		if (!GameManager.isPlaying) {
			TurnPattern(UnityEngine.Random.Range(0, 2) > 0);
			return;
		}
		int total = 0;
        // The cast applies to timePlayed before the multiply, so 12.7 seconds gives a score of 12
        // * 10 = 120.
        List<Pattern> list = getPatterns((int)GameManager.timePlayed * 10, ref total);

        // Weighted draw: with weights 3, 1, 2 the total is 6; for rand = 3 the sums are 3 (not
        // above 3) and then 4, so the second pattern is chosen. With an empty list pattern stays
        // NONE and only the trailing pieces below are added.
        int rand = UnityEngine.Random.Range(0, total);
        int sum = 0;
		pattern = PatternType.NONE;
		for (int i = 0; i < list.Count && pattern == PatternType.NONE; i++)
		{
            sum += list[i].weight;
            if (rand < sum)
            {
                pattern = list[i].type;
            }
        }
        // TURN, NONE and any unlisted type add nothing here; LOOP and LOOP2 both build the same
        // loop.
        switch (pattern)
		{
			case PatternType.LINERESETED:
				ReturnStraightLine();
				break;

			case PatternType.STRAIGHT:
				StraightPattern();
				break;

			case PatternType.HARDSTRAIGHT:
				StraightHardcorePattern();
				break;

			case PatternType.BONUS:
				BonusPattern(UnityEngine.Random.Range(0, 2) > 0);
				break;

			case PatternType.DOUBLEBONUS:
				DoubleBonusPattern();
				break;

			case PatternType.SWITCHER:
				SwitchPattern();
				break;

            case PatternType.SWITCHER2:
				EasySwitchPattern();
				break;
                
            case PatternType.SWITCHER3:
				Switch3Pattern();
				break;

            case PatternType.SWITCHER4:
				Switch4Pattern();
				break;

			case PatternType.LOOP:
				LoopPattern();
				break;

			case PatternType.LOOP2:
				LoopPattern();
				break;

			case PatternType.BERZERK:
				BerzerkPattern();
				break;
		}

		// Every pattern ends with a quarter-length straight and three random turns, the first at
		// full changingPathDistance.
		StraightLine(changingPathDistance / 4f);
		TurnPattern(UnityEngine.Random.Range(0, 2) > 0, changingPathDistance);
		TurnPattern(UnityEngine.Random.Range(0, 2) > 0);
		TurnPattern(UnityEngine.Random.Range(0, 2) > 0);
	}

	private void CreateLine()
	{
		// Points are local offsets, so the new segment's transform sits at the previous position
		// plus its end point; callers then overwrite points[1] and points[2].
		Vector3 point = (Vector2)path[path.Count - 1].transform.position + path[path.Count - 1].points[2];
		BezierCurve newLine = UnityEngine.Object.Instantiate(line, point, Quaternion.identity, transform);
		path.Add(newLine);
	}

	/// <summary>
	/// Appends segments until the heading no longer points down: a downward heading gets one
	/// horizontal segment of half changingPathDistance, keeping its x direction, whose level end
	/// makes the next pass add an upward segment and stop. So two segments are added when heading
	/// down, one otherwise.
	/// </summary>
	public void ReturnStraightLine()
	{
		bool stop = false;
		while(!stop)
		{
			CreateLine();
			Vector2[] points = path[path.Count - 1].points;
			Vector2[] prevPoints = path[path.Count - 2].points;

			// Carries on along the previous segment's end tangent, not normalised.
			points[1] = prevPoints[2] - prevPoints[1];

			if (prevPoints[1].y > prevPoints[2].y)
			{
				if (prevPoints[1].x > prevPoints[2].x)
				{
					points[2] = new Vector2(points[1].x - changingPathDistance / 2, points[1].y);
				}
				else
				{
					points[2] = new Vector2(points[1].x + changingPathDistance / 2, points[1].y);
				}
			}
			else
			{
				points[2] = new Vector2(points[1].x, points[1].y + changingPathDistance);
				stop = true;
			}
		}
	}

	/// <summary>
	/// A length of 0 means changingPathDistance; points[1] follows the previous end tangent at that
	/// length and points[2] doubles it, keeping the same heading.
	/// </summary>
	private void StraightLine(float length = 0)
	{
		if (length == 0) {
			length = changingPathDistance;
		}

		CreateLine();
		Vector2[] points = path[path.Count - 1].points;
		Vector2[] prevPoints = path[path.Count - 2].points;

		points[1] = (prevPoints[2] - prevPoints[1]).normalized * length;
		points[2] = 2 * points[1];
	}

	/// <summary>
	/// The end tangent is the first leg rotated by angle, so the heading changes by angle across
	/// the segment.
	/// </summary>
	private void TurnLine(int angle, float length = 0)
	{
		CreateLine();
		Vector2[] points = path[path.Count - 1].points;
		Vector2[] prevPoints = path[path.Count - 2].points;

		if (length == 0) {
			length = ConfigScript.BaseChangingPathDistance;		
		}

		points[1] = (prevPoints[2] - prevPoints[1]).normalized * length;
		points[2] = points[1] + GeometryHelper.Rotate(points[1] - points[0], angle);
	}

	public void GenerateStartRoad()
	{
        TurnPattern(true, ConfigScript.BaseChangingPathDistance * 2);
        EasySwitchPattern();
        StraightLine(0);
		TurnPattern(UnityEngine.Random.Range(0, 2) > 0, ConfigScript.BaseChangingPathDistance * 2);
		BonusPattern(UnityEngine.Random.Range(0, 2) > 0);
	}

	/// <summary>
	/// combo 0 means a random 2 to 5, plus one, giving 3 to 6 segments; each has two spikes on one
	/// side and three coins on the other, and the sides swap every segment.
	/// </summary>
	private void StraightPattern(int combo = 0)
	{
		if (combo == 0) {
			combo = UnityEngine.Random.Range(2, 6);
		}

        combo++;
		bool side = UnityEngine.Random.Range(0, 2) > 0;
		for (int i = 0; i < combo; i++) {
			StraightLine();
			PlaceItem(spike,path.Count - 1, 0.55f, side, spikes);
            PlaceItem(spike, path.Count - 1, 0.45f, side, spikes);
            PlaceItem(coin, path.Count - 1, 0.5f, !side, coins);
			PlaceItem(coin, path.Count - 1, 0.4f, !side, coins);
			PlaceItem(coin, path.Count - 1, 0.6f, !side, coins);
			side = !side;
		}
	}

	
	/// <summary>
	/// Loop runs from 1, so the default combo of 3 gives three shortened segments, each with three
	/// spikes facing three coins.
	/// </summary>
	private void StraightHardcorePattern(int combo = 0)
	{
		if (combo == 0) {
			combo = 3;
		}

        combo++;
		bool side = UnityEngine.Random.Range(0, 2) > 0;
		for (int i = 1;i < combo; i++) {
			StraightLine(ConfigScript.BaseChangingPathDistance  / 1.5f);
			
			PlaceItem(spike,path.Count - 1, 0.4f, side, spikes);
            PlaceItem(spike, path.Count - 1, 0.5f, side, spikes);
            PlaceItem(spike, path.Count - 1, 0.6f, side, spikes);
			
			PlaceItem(coin, path.Count - 1, 0.4f, !side, coins);
			PlaceItem(coin, path.Count - 1, 0.5f, !side, coins);
			PlaceItem(coin, path.Count - 1, 0.6f, !side, coins);

			side = !side;
		}
	}

	/// <summary>
	/// A fourth request in a row for the same side is turned to the other side and the streak is
	/// reset.
	/// </summary>
	private void TurnPattern(bool isLeft, float length = 0)
	{
		if (lastTurnDirection == isLeft) {
			consecutiveTurn++;
		} else {
			lastTurnDirection = isLeft;
			consecutiveTurn = 0;
		}

		if (consecutiveTurn > 2) {
			isLeft = !isLeft;
			lastTurnDirection = isLeft;
			consecutiveTurn = 0;
		}

		// Turn is 20 to 69 degrees, then trimmed so the new heading stays within MaximumLineAngle
		// of up; for example with a maximum of 80, a heading of 40 and a left turn of 60 give 100,
		// so the turn is cut by 20 to 40.
		int turn = UnityEngine.Random.Range (20, 70);
		float angle = Vector2.SignedAngle(Vector2.up, path[path.Count - 1].points[2] - path[path.Count - 1].points[1]) + (isLeft ? turn : -turn);
		if (angle > ConfigScript.MaximumLineAngle) {
			turn -= (int)angle - ConfigScript.MaximumLineAngle;
		} else if (angle < -ConfigScript.MaximumLineAngle) {
			turn += (ConfigScript.MaximumLineAngle + (int)angle);
		}

		TurnLine(isLeft ? turn : -turn, length);

		if (GameManager.isPlaying) {

            PlaceItem(spike, path.Count - 1, 0.5f, UnityEngine.Random.Range(0, 2) > 0, spikes);

            // Coins run backwards from the segment end in steps of 0.1; a combo of 3 puts them at
            // 1.0, 0.9 and 0.8.
            int combo = (int)UnityEngine.Random.Range(1, ConfigScript.ComboPiece + 1f);
			bool side = UnityEngine.Random.Range(0, 2) > 0;
			
			for (int j = 0; j < combo; j++)
			{
				PlaceItem(coin, path.Count - 1, 1 - j / 10f, side, coins);

			}
		}
	}

	/// <summary>
	/// Chains berzerk coins through NextBerzerkCoinParent. With 10 coins spaced 0.25 they land at
	/// 0, 0.25, 0.5, 0.75 and 1 on one straight, 0.25 to 1 on the next, and 0.25 on a third,
	/// because the wrap only runs when the position goes past 1. They are not added to the coins
	/// list, so OnBerzerkStart and OnBerzerkEnd skip them.
	/// </summary>
	private void BerzerkPattern(int numberCombo = 0, float spaceBetweenCoins = 0)
	{
		if (numberCombo == 0) {
			numberCombo = 10;		
		}

		StraightLine();
		StraightLine();

		var previousBerzerkCoin = PlaceItem(berzerkCoin, path.Count - 1, 0, UnityEngine.Random.Range(0, 2) > 0);

		if (spaceBetweenCoins == 0) {
			spaceBetweenCoins = 0.25f;
		}

		var curvePos = 0f;
		for (int i = 1;i < numberCombo; i++) {
			
			curvePos += spaceBetweenCoins;

			while (curvePos > 1)
			{
				StraightLine();
				curvePos--;
			}

			var nextBerzerkCoin = PlaceItem(berzerkCoin, path.Count - 1, curvePos, UnityEngine.Random.Range(0, 2) > 0);

			previousBerzerkCoin.NextBerzerkCoinParent = nextBerzerkCoin;

			previousBerzerkCoin = nextBerzerkCoin;
		}
	}

	private void SwitchPattern(int combo = 0)
	{
		if (combo == 0) {
			combo = 4;
		}

        StraightLine(ConfigScript.BaseChangingPathDistance  / 3);

        StraightLine(ConfigScript.BaseChangingPathDistance  / 3);
        
		// The second lead-in straight is slowed and marked unplayable before the switcher rounds.
		path[path.Count - 1].speed = ConfigScript.BonusSpeedModifier;
        path[path.Count - 1].GetComponent<LineRenderer>().material = unplayableLine;
        path[path.Count - 1].isPlayable = false;
        
		bool side = UnityEngine.Random.Range(0, 2) > 0;

        PlaceItem(spike, path.Count - 1, 0.8f, !side, spikes);

        PlaceItem(spike, path.Count - 1, 0.2f, !side, spikes);

        // Default combo of 4 gives five rounds, each a switcher segment and a straight shrunk to a
        // third. Both are slowed and unplayable, and the unplayable material replaces the one
        // PlaceSwitcher set.
        combo++;
		for (int i = 0; i < combo; i++) {
			PlaceSwitcher();
			path[path.Count - 1].isPlayable = false;
			path[path.Count - 1].speed = ConfigScript.BonusSpeedModifier;
            path[path.Count - 1].GetComponent<LineRenderer>().material = unplayableLine;
			StraightLine();
			path[path.Count - 1].isPlayable = false;
			path[path.Count - 1].speed = ConfigScript.BonusSpeedModifier;
            path[path.Count - 1].GetComponent<LineRenderer>().material = unplayableLine;

            path[path.Count - 1].points[1] = path[path.Count - 1].points[1] / 3;
            path[path.Count - 1].points[2] = path[path.Count - 1].points[2] / 3;
            
			PlaceItem(coin, path.Count - 1, 0.35f, !side, coins);
			PlaceItem(coin, path.Count - 1, 0.65f, !side, coins);

			PlaceItem(spike, path.Count - 1, 0.5f, side, spikes);
			side = !side;
		}
        StraightLine(ConfigScript.BaseChangingPathDistance * 1.5f);
	}

	/// <summary>
	/// Puts one coin before and one after a single switcher, on the same side.
	/// </summary>
	private void EasySwitchPattern()
    {
		bool side = UnityEngine.Random.Range(0, 2) > 0;
		StraightLine();
		PlaceItem(coin, path.Count - 1, 0.7f, !side, coins);
		PlaceSwitcher();
		StraightLine();
		PlaceItem(coin, path.Count - 1, 0.3f, !side, coins);
    }
    
	/// <summary>
	/// Places a switcher between two straights, each with a centred spike on one side and a coin on
	/// the other.
	/// </summary>
	private void Switch3Pattern()
	{
		bool side = UnityEngine.Random.Range(0, 2) > 0;
		StraightLine();

		PlaceItem(spike, path.Count - 1, 0.5f, side, spikes);
		
		PlaceItem(coin, path.Count - 1, 0.5f, !side, coins);
		
		PlaceSwitcher();
		
		StraightLine();
		
		PlaceItem(spike, path.Count - 1, 0.5f, side, spikes);
		
		PlaceItem(coin, path.Count - 1, 0.5f, !side, coins);
	}

	private void Switch4Pattern()
	{
		bool side = UnityEngine.Random.Range(0, 2) > 0;
		
		StraightLine();

		PlaceItem(spike, path.Count - 1, 0.5f, side, spikes);
		
		PlaceItem(coin, path.Count - 1, 0.5f, !side, coins);

        PlaceSwitcher();

        StraightLine();
		
		PlaceItem(spike, path.Count - 1, 0.5f, side, spikes);
		
		PlaceItem(coin, path.Count - 1, 0.5f, !side, coins);
	}

	/// <summary>
	/// Switch segment is a straight shrunk to an eighth. Its switcher sits at the midpoint and is
	/// not tracked in any list.
	/// </summary>
	private void PlaceSwitcher()
	{
		StraightLine();
		path[path.Count - 1].GetComponent<LineRenderer>().material = switchLine;
        path[path.Count - 1].points[1] = path[path.Count - 1].points[1] / 8;
        path[path.Count - 1].points[2] = path[path.Count - 1].points[2] / 8;
		PlaceItem(switcher, path.Count - 1, 0.5f, true); 
    }
    
	/// <summary>
	/// Adds three quarter turns the same way with camera following off, then a short straight and a
	/// fourth quarter turn. Coins at 0.4 and 0.6 go on the first and third turns, a spike on the
	/// second, and coins on the last turn.
	/// </summary>
	private void LoopPattern()
	{
		var side = UnityEngine.Random.Range(0, 2) > 0;
		var inverted = UnityEngine.Random.Range(0, 2) > 0;
		StraightLine();

		var length = changingPathDistance / 1.5f;
		
		for (int i = 0; i < 3; i++) {
			TurnLine((inverted ? 90 : -90), length);

			path [path.Count - 1].isFollowedByTargetCamera = false;
		}

		for (int i = 2; i < 4; i ++) {
			PlaceItem (coin, path.Count - 3, 0.2f * i, side, coins);
		}

		PlaceItem(spike, path.Count - 2, 0.5f, side, spikes);

		for (int i = 2; i < 4; i ++) {
			PlaceItem (coin, path.Count - 1, 0.2f * i, side, coins);
		}

		StraightLine(ConfigScript.BaseChangingPathDistance * 0.7f);
		TurnLine((inverted ? 90 : -90), changingPathDistance);

		for (int i = 2; i < 4; i ++) {
			PlaceItem (coin, path.Count - 1, 0.2f * i, side, coins);
		}
	}

	/// <summary>
	/// side only chooses the coin side; the four half-length turns always use +90.
	/// </summary>
	private void BonusPattern(bool side)
	{
        StraightLine();

		float lineLength = changingPathDistance / 2;

        for (int i = 0; i < 4; i++)
        {
			TurnLine(90, lineLength);
			path[path.Count - 1].speed = ConfigScript.BonusSpeedModifier;
            path[path.Count - 1].GetComponent<LineRenderer>().material = bonusLine;
			path [path.Count - 1].isFollowedByTargetCamera = false;
        }

        StraightLine(ConfigScript.BaseChangingPathDistance * 1.5f);
        // After the closing straight, Count-5 to Count-2 are the four turn segments, each getting
        // coins at 0, 1/3 and 2/3.
        for (int j = 0; j < 4; j++)
        {
            for (int i = 0; i < 3; i++)
            {
                PlaceItem(coin, path.Count - 5 + j, i / 3f, side, coins);
            }
        }
    }

	/// <summary>
	/// Adds nine segments: straight, three +90 turns, straight, three -90 turns, straight. Count-8
	/// to Count-6 are the first turns, which get left-side coins, and Count-4 to Count-2 the second
	/// turns, which get right-side coins, at 0 and 0.5.
	/// </summary>
	private void DoubleBonusPattern()
	{
		StraightLine();

		float lineLength = changingPathDistance / 4;


		for (int i = 0; i < 3; i++)
		{
			TurnLine(90, lineLength);
        }

        StraightLine(changingPathDistance / 1.5f);

		for (int i = 0; i < 3; i++)
		{
			TurnLine(-90, lineLength);
		}

		StraightLine();

		for (int j = 1; j < 4; j++)
		{
			for (int i = 0; i < 2; i++)
			{
				PlaceItem(coin, path.Count - 9 + j, i / 2f, false, coins);
            }
        }

        for (int j = 1; j < 4; j++)
        {
            for (int i = 0; i < 2; i++)
            {
                PlaceItem(coin, path.Count - 5 + j, i / 2f, true, coins);
            }
        }
    }

    /// <summary>
    /// The item faces sideways from the curve heading, +90 for left, sits at z 1, and is parented
    /// to the curve so it is destroyed with that curve. When a list is given the clone is also
    /// registered in it.
    /// </summary>
    public T PlaceItem<T>(T item, int curveID, float pos, bool isLeft, List<T> itemList = null) where T: MonoBehaviour
    {
        BezierCurve curve = path[curveID];
        Vector3 position = new Vector3(curve.GetPoint(pos).x, curve.GetPoint(pos).y, 1);
        Quaternion rotation = Quaternion.Euler(0, 0, Vector2.SignedAngle(Vector2.up, curve.GetDirection(pos)) + (isLeft ? 90 : -90));
        var itemCreated = UnityEngine.Object.Instantiate(item, position, rotation, curve.transform);
		if (itemList != null) itemList.Add(itemCreated);
		return itemCreated;
    }

	/// <summary>
	/// Affects only spikes and coins still in the lists.
	/// </summary>
	public void OnBerzerkStart() {
		foreach (var spk in spikes) {
			spk.SetBerzerk (true);
		}

		foreach (var cn in coins) {
			cn.SetBerzerk (true);
		}
	}

	public void OnBerzerkEnd() {
		foreach (var spk in spikes) {
			spk.SetBerzerk (false);
		}

		foreach (var cn in coins) {
			cn.SetBerzerk (false);
		}
	}

	/// <summary>
	/// Clears every item on the road but keeps the curves themselves.
	/// </summary>
	public void DestroyAllChilds()
	{
		foreach (var item in path)
		{
			foreach (Transform child in item.transform) {
				GameObject.Destroy (child.gameObject);
			}
		}
	}

    /// <summary>
    /// Keeps the lists free of destroyed spikes and coins.
    /// </summary>
    private void OnSpikeDestroyed(SpikeScript spike)
    {
        spikes.Remove(spike);
    }

    private void OnCoinDestroyed(CoinParentScript coin)
    {
        coins.Remove(coin);
    }

    private void OnDestroy()
    {
        SpikeScript.onSpikeDestroyed -= OnSpikeDestroyed;
        CoinParentScript.onCoinDestroyed -= OnCoinDestroyed;
    }
}
