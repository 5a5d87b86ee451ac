/*
 * Runs one round of a hexagon-hopping game. It builds two interleaved sets of row objects and
 * scrolls the play area down every frame. Rows that fall below a threshold go into pools and are
 * placed again above the topmost row. Taps reach Destination, which applies the move cooldown and
 * status effects (freeze, crawl, forced direction), then starts StartMoving to raycast along the
 * move and judge it from the colour levels of the hexagons it hits. Other objects reach this class
 * through Messenger events registered in Awake and through the static instance. Lose freezes time
 * and saves best scores, Revive undoes a loss, and every scene load first calls Messenger.Cleanup
 * and resets the time scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class GamePlayManager : MonoBehaviour
{
	/// <summary>
	/// Awake sets this back to 3 before Start reads it, so Start and Lose take their challenge-mode
	/// branches.
	/// </summary>
	public int GameMode = 3;//1=race //2=classic //3=challenge

	public GameObject Player;
	public GameObject Game;
	public GameObject Vertical;
	public GameObject Stage;
	public GameObject Frog;
	public GameObject Climb;
	public GameObject Jump;
	public GameObject Snake;
	public GameObject Mask;
	public GameObject MoveToStart;
	public GameObject CandyRewardText;
	public GameObject Bubble;
	public GameObject StartSnake;
	public GameObject CandyToContinue;
	public GameObject VideoToContinue;
	public GameObject LastHexagon;
	public GameObject ReLoad;
	public GameObject End_Rectangle;
	public GameObject End_Home;
	public GameObject End_Restart;
	public GameObject Saw;
	public GameObject Saw2;
	public GameObject leftedge;
	public GameObject rightedge;
	public Transform ClearOldRowCollider;
	public Transform DeathCollider;
	public Vector3 startPoint;
	public Vector3 endPoint;
	public string ios_zone_id;
	public string android_zone_id;
	/// <summary>
	/// Row_pool holds recycled odd rows and Row_pool_Even holds recycled even rows. Row_Even and
	/// Row_Odd are the active rows, ordered from bottom to top: Start adds them in ascending order,
	/// SpawnNewRow appends at the top and Revive inserts at index 0.
	/// </summary>
	public List<GameObject> Row_pool = new List<GameObject>();
	public List<GameObject> Row_pool_Even = new List<GameObject>();
	public List<GameObject> Row_Even = new List<GameObject>();
	public List<GameObject> Row_Odd = new List<GameObject>();
	public List<UIAtlas> Jump_Atlas = new List<UIAtlas>();
	public List<UIAtlas> Climb_Atlas = new List<UIAtlas>();
	public TweenColor invalid;
	public AnimationCurve NormalCurve;
	public AnimationCurve candycurve;
	public AnimationCurve forceforwardcurve;
	public AnimationCurve ShakeCurve;
	public AnimationCurve ParabolaCurve;
    public List<Color> LightColor = new List<Color>();
    public List<Color> BottomColor = new List<Color>();
    public List<Color> DarkColor = new List<Color>();
    public UILabel Score_Label;
	public UILabel TimeScore_Label;
	public UILabel Bestscore_Label;
	public UILabel Race_Result;
	public UILabel End_Score_Label;
	public LayerMask ignoreLayer;
	/// <summary>
	/// These mirror the NetworkReachability values. ConnectionStatus maps the current reachability
	/// onto them and returns -1 for anything else.
	/// </summary>
	public const int NotReachable = 0;
	public const int ReachableViaLocalAreaNetwork = 1;
	public const int ReachableViaCarrierDataNetwork = 2;
	/// <summary>
	/// Index into LightColor, DarkColor and BottomColor. CheckScore draws it from 1 to 11, so each
	/// list needs at least 12 entries once the score reaches 50.
	/// </summary>
	public int GameColorNum;
	public AudioSource BGM;

	private float deltaTime = 0;
	/// <summary>
	/// UpdatePosition reads and flips nextrow to decide which of evenposition and oddposition a
	/// diagonal half-step shifts.
	/// </summary>
	private NextRow nextrow;
	private int spawnrow = 0;
	private int left = 1;
	private int evenposition = 0;
	private int oddposition = 0;
	/// <summary>
	/// Set by the ad callbacks so that Revive grants a continue without charging candy. Revive
	/// clears it again when it uses it.
	/// </summary>
	private bool videoreward;
	private bool revivealready;

	public GameObject row0;
	public GameObject row1;
	public GameObject stage;
	public GameObject EndUI;
	public GameObject RaceEndUI;
	public GameObject RateUsUI;
	public int stepcount = 0;
	public int score = 0;
	public int forcedirection = 0;
	public float timescore = 0;
	public GameObject TempGridArea;
	public GameObject currentobj;
	/// <summary>
	/// While true, LateUpdate does not scroll Vertical. ReviveVertical clears it. Lose,
	/// SnakeAnimation and Revive set it.
	/// </summary>
	public bool revivevertical;
	/// <summary>
	/// Hexagon reported through the "_1sectrapobj" message. Revive turns it back into a normal
	/// hexagon.
	/// </summary>
	private GameObject trapobj;
	public bool losed = false;
	private bool firstmoved = false;
	/// <summary>
	/// While set, Destination ignores taps. Update counts movedcooldowntime down and clears the
	/// flag once the time reaches zero. A move sets 0.38 s and a revive sets 0.2 s.
	/// </summary>
	public bool movedcooldown = false;
	private float movedcooldowntime = 0;
	/// <summary>
	/// Update lowers this by the frame time, and StartMoving takes 0.3 off when the value is above
	/// 0.3.
	/// </summary>
	private float rearrangecooldown = 0;

	/// <summary>
	/// Written by StartMoving. Destination reads it straight after StartCoroutine, which works
	/// because a coroutine runs synchronously up to its first yield, and every decision in
	/// StartMoving comes before that yield.
	/// </summary>
	private bool canmove = true;
	public bool freeze;
	private bool crawl;

	/// <summary>
	/// Units that Vertical moves down per frame in LateUpdate. SpawnNewRow raises it with the
	/// score, and Revive drops it to 0.3 until the next spawn pass.
	/// </summary>
	private float movefactor = 0.3f;

	/// <summary>
	/// Filled by Collide, from StartMoving's raycasts and from "Collide" messages. It is sorted by
	/// ascending distance before it is judged.
	/// </summary>
	public List<HexagonInfo> collidelist = new List<HexagonInfo>();
	public GameState gamestate;
	public Camera UICamera;
	/// <summary>
	/// Assigned in Awake, so GetInstance returns null to anything that asks before this object has
	/// woken.
	/// </summary>
	private static GamePlayManager instance;
	private InterstitialAd interstitial;
	private AsyncOperation async;
	private int nStatus;

	void Awake()
	{
		// LateUpdate moves a fixed amount per frame, so this frame cap also sets the scroll speed.
		Application.targetFrameRate = 60;
		instance = this;
		GameMode = 3;
		deltaTime = Time.deltaTime;
		// The Vertical tween is configured here but disabled at 134. The scroll itself comes from
		// LateUpdate; Revive later recomputes this tween's range.
		Vertical.GetComponent<TweenPosition>().animationCurve = NormalCurve;
		Vertical.GetComponent<TweenPosition>().to.y = -2400;
		nStatus = ConnectionStatus();
		Debug.Log("ConnectionStatus : " + nStatus);
		
		// Unity Ads is initialised only on a local-area connection. On carrier data or with no
		// connection it is skipped, and ShowAdPlacement falls back to the interstitial.
		if (nStatus == ReachableViaLocalAreaNetwork)
		{
            Advertisement.Initialize(android_zone_id, false);
        }
        else
			Score_Label.text = "yo";

		Destroy(leftedge);
		Destroy(rightedge);
		Vertical.GetComponent<TweenPosition>().enabled = false;
		revivevertical = true;

		// These listeners tie the game's other objects to this manager. Every scene-load path in
		// this class calls Messenger.Cleanup first.
		Messenger.AddListener<HexagonInfo>("Collide", Collide);
		Messenger.AddListener<int>("CheckScore", CheckScore);
		Messenger.AddListener<int>("Force_direction", Force_direction);
		Messenger.AddListener("Lose", Lose);
		Messenger.AddListener("TrapLose", TrapLose);
		Messenger.AddListener("Freeze", Freeze);
		Messenger.AddListener("Crawl", Crawl);
		Messenger.AddListener<Vector3>("_1sectrap", _1sectrap);
		Messenger.AddListener<GameObject>("_1sectrapobj", _1sectrapobj);

		// The interstitial is requested once per scene load. Restart, ReloadScene and
		// ShowAdPlacement show it only after checking IsLoaded.
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd(adUnitId);

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

		// Load the interstitial with the request.
		this.interstitial.LoadAd(request);
	}

	public static GamePlayManager GetInstance()
	{
		return instance;
	}


	/// <summary>
	/// Adds a temporary tween that bobs Game 10 units below and above its current y over 0.3 s,
	/// then removes it. WaitForSeconds runs on scaled time and Lose sets the time scale to 0, so
	/// the removal waits until time runs again.
	/// </summary>
	IEnumerator Shake()
	{
		Debug.Log("Shake");
		TweenPosition shake = Game.AddComponent<TweenPosition>();
		shake.animationCurve = ShakeCurve;
		shake.from = new Vector3(Game.transform.localPosition.x, Game.transform.localPosition.y - 10, 0);
		shake.to = new Vector3(Game.transform.localPosition.x, Game.transform.localPosition.y + 10, 0);
		shake.style = UITweener.Style.Once;
		shake.duration = 0.3f;
		shake.enabled = true;
		yield return new WaitForSeconds(1);
		Destroy(shake);
	}

	void Start()
	{
		// Counts scene starts. Restart and ReloadScene show the rate prompt once this reaches 5
		// and no "Rated" key exists.
		if (!PlayerPrefs.HasKey("GamesPlayed"))
		{
			PlayerPrefs.SetInt("GamesPlayed", 1);
		}
		else
		{
			PlayerPrefs.SetInt("GamesPlayed", PlayerPrefs.GetInt("GamesPlayed") + 1);
		}
		// Race keeps its best score as a float (a time), while classic and challenge keep theirs
		// as ints.
		switch (GameMode)
		{
			case 1:
				if (!PlayerPrefs.HasKey("Race_BestScore"))
					Bestscore_Label.text = "BEST: 0";
				else
					Bestscore_Label.text = "BEST: " + PlayerPrefs.GetFloat("Race_BestScore");
				break;
			case 2:
				if (!PlayerPrefs.HasKey("Classic_BestScore"))
					Bestscore_Label.text = "BEST: 0";
				else
					Bestscore_Label.text = "BEST: " + PlayerPrefs.GetInt("Classic_BestScore");
				break;
			case 3:
				if (!PlayerPrefs.HasKey("Challenge_BestScore"))
					Bestscore_Label.text = "BEST: 0";
				else
					Bestscore_Label.text = "BEST: " + PlayerPrefs.GetInt("Challenge_BestScore");
				break;
		}



		// The "Frog" value is a 1-based skin number. For example, 2 selects sprite "jump2" and
		// element 1 of Jump_Atlas and Climb_Atlas.
		if(PlayerPrefs.HasKey("Frog"))
		{
			Frog.GetComponent<UISprite>().spriteName = "jump" + PlayerPrefs.GetInt("Frog");
			Jump.GetComponent<UISprite>().atlas = Jump_Atlas[PlayerPrefs.GetInt("Frog") - 1];
			Climb.GetComponent<UISprite>().atlas = Climb_Atlas[PlayerPrefs.GetInt("Frog") - 1];
			
		}

		// Builds eight even rows, numbered -4 to 10, at local y = -240 + 372·i. For example, i =
		// -2 gives y = -984 and i = 5 gives y = 1620.
		for (int i = -2; i < 6; i++)
		{
			GameObject temprow;
			temprow = Instantiate(row0) as GameObject;
			Row_Even.Add(temprow);
			temprow.transform.parent = stage.transform;
			temprow.transform.localPosition = new Vector3(0f, -240 + i * 372, 0f);
			temprow.transform.localScale = new Vector3(1f, 1f, 1f);
			temprow.name = "Row" + (i * 2);
			temprow.GetComponent<RowSetting>().row = i * 2;
		}

		// Odd rows sit 186 units (half of 372) above the even row with the same i, and are shifted
		// 108 left, so the two sets interleave into a hex grid. They are numbered -3 to 11.
		for (int i = -2; i < 6; i++)
		{
			GameObject temprow;
			temprow = Instantiate(row1) as GameObject;
			Row_Odd.Add(temprow);
			temprow.transform.parent = stage.transform;
			temprow.transform.localPosition = new Vector3(-108f, -54 + i * 372, 0f);
			temprow.transform.localScale = new Vector3(1f, 1f, 1f);
			temprow.name = "Row" + (i * 2 + 1);
			temprow.GetComponent<RowSetting>().row = (i * 2 + 1);
		}

		gamestate = GameState.Playing;
		// GameMode is 3 after Awake, so the coroutine branch runs. Its first pass happens right
		// here, inside Start.
		if (GameMode == 2)
			InvokeRepeating("SpawnNewRow", 1, 0.8f);
		else
			StartCoroutine(SpawnNewRow());

		// Makes the start prompt pulse between alpha 0.02 and 1 every second, until ReviveVertical
		// replaces the tween with a fade-out.
		MoveToStart.GetComponent<TweenAlpha>().from = 0.02f;
		MoveToStart.GetComponent<TweenAlpha>().to = 1f;
		MoveToStart.GetComponent<TweenAlpha>().duration = 1f;
		MoveToStart.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
		MoveToStart.GetComponent<TweenAlpha>().ResetToBeginning();
		MoveToStart.GetComponent<TweenAlpha>().enabled = true;

		// Gives colorlevel 0 hexagons light grey (235) and every other level darker grey (179).
		// The button colours are set to the same value so that hover and press do not change the
		// tint.
		foreach (Transform child in Stage.transform)
		{
			for (int i = 0; i < child.GetComponent<RowSetting>().hexagons.Length; i++)
			{
				if (child.GetComponent<RowSetting>().hexagons[i].GetComponent<Hexagon>().colorlevel == 0)
				{
					child.GetComponent<RowSetting>().hexagons[i].GetComponent<UISprite>().color = new Color(235f / 255f, 235f / 255f, 235f / 255f);
					child.GetComponent<RowSetting>().hexagons[i].GetComponent<UIButtonColor>().defaultColor = new Color(235f / 255f, 235f / 255f, 235f / 255f);
					child.GetComponent<RowSetting>().hexagons[i].GetComponent<UIButtonColor>().hover = new Color(235f / 255f, 235f / 255f, 235f / 255f);
					child.GetComponent<RowSetting>().hexagons[i].GetComponent<UIButtonColor>().pressed = new Color(235f / 255f, 235f / 255f, 235f / 255f);
				}
				else
				{
					child.GetComponent<RowSetting>().hexagons[i].GetComponent<UISprite>().color = new Color(179f / 255f, 179f / 255f, 179f / 255f);
					child.GetComponent<RowSetting>().hexagons[i].GetComponent<UIButtonColor>().defaultColor = new Color(179f / 255f, 179f / 255f, 179f / 255f);
					child.GetComponent<RowSetting>().hexagons[i].GetComponent<UIButtonColor>().hover = new Color(179f / 255f, 179f / 255f, 179f / 255f);
					child.GetComponent<RowSetting>().hexagons[i].GetComponent<UIButtonColor>().pressed = new Color(179f / 255f, 179f / 255f, 179f / 255f);
				}
			}
		}

		// Both saws take the bottom colour of the current GameColorNum.
		Saw.GetComponent<UISprite>().color = GetBottomColor();
		Saw2.GetComponent<UISprite>().color = GetBottomColor();
	}

	public static int ConnectionStatus()
	{
		int status = 0;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			status = NotReachable;

		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			status = ReachableViaLocalAreaNetwork;
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			status = ReachableViaCarrierDataNetwork;
		}
		else
		{
			// Reached only for a reachability value outside the three known ones.
			status = -1;
		}
		return status;
	}


	public void OffCandyContinue()
	{
		CandyToContinue.SetActive(false);
	}

	public void OffVideoContinue()
	{
		VideoToContinue.SetActive(false);
	}

    /// <summary>
    /// Each getter indexes its list by GameColorNum, and throws if that list is shorter than the
    /// index.
    /// </summary>
    public Color GetLightColor()
    {
        return LightColor[GameColorNum];
    }

    public Color GetDarkColor()
    {
        return DarkColor[GameColorNum];
    }

    public Color GetBottomColor()
    {
        return BottomColor[GameColorNum];
    }

	/// <summary>
	/// Ends a loss. The trap hexagon is restored first, whether or not the continue is then
	/// granted. The rest runs only with at least 25 candies or a pending video reward; otherwise
	/// the method returns without changing anything else.
	/// </summary>
	public void Revive()
	{
		if (trapobj != null)
		{
            // Fades the trapped hexagon from black to the current light colour over 0.1 s and
            // makes it a normal hexagon again.
            trapobj.GetComponent<TweenColor>().from = new Color(0, 0, 0, 1);
            trapobj.GetComponent<TweenColor>().to = GetLightColor();
            trapobj.GetComponent<TweenColor>().duration = 0.1f;
            trapobj.GetComponent<TweenColor>().style = UITweener.Style.Once;
            trapobj.GetComponent<TweenColor>().ResetToBeginning();
            trapobj.GetComponent<TweenColor>().enabled = true;
            trapobj.GetComponent<Hexagon>().hexagonType = HexagonType.Normal;
            trapobj = null;
		}
		// A candy continue costs 25. For example, 30 candies leave 5. A video continue costs
		// nothing and uses up the videoreward flag.
		if (PlayerPrefs.GetInt("Candy") >= 25 || videoreward)
		{
			if (!videoreward)
			{
				PlayerPrefs.SetInt("Candy", PlayerPrefs.GetInt("Candy") - 25);
				OffCandyContinue();
			}
			else
			{
				videoreward = false;
			}
			movefactor = 0.3f;
			BGM.enabled = true;
			Score_Label.enabled = true;
			EndUI.SetActive(false);
			gamestate = GameState.Playing;
			// Setting from and to to the same point keeps the player still while its tween is
			// enabled.
			Player.GetComponent<TweenPosition>().from = Player.transform.localPosition;
			Player.GetComponent<TweenPosition>().to = Player.transform.localPosition;
			Player.GetComponent<TweenPosition>().enabled = true;
			Player.GetComponent<TweenAlpha>().ResetToBeginning();
			Player.GetComponent<TweenAlpha>().enabled = true;

			Game.GetComponent<TweenPosition>().enabled = false;
			// Snaps Game to the end of its tween, cancelling any movement that was under way.
			Game.transform.localPosition = Game.GetComponent<TweenPosition>().to;
			Vertical.GetComponent<TweenPosition>().enabled = false;
			Frog.SetActive(true);
			Frog.GetComponent<UISprite>().enabled = true;
			Frog.transform.eulerAngles = new Vector3(0, 0, 0);
			losed = false;
			// Undoes the zero time scale that Lose set, so WaitForSeconds coroutines run again.
			Time.timeScale = 1;
			// Recomputes the Vertical tween's range from the current position. The tween itself
			// stays disabled here.
			Vertical.GetComponent<TweenPosition>().from.y = Vertical.transform.localPosition.y + 900;
			Vertical.GetComponent<TweenPosition>().to.y = Vertical.transform.localPosition.y + 900 - 2400;
			Vertical.GetComponent<TweenPosition>().ResetToBeginning();
			// Scrolling stays paused until ReviveVertical clears this.
			revivevertical = true;
			Mask.SetActive(false);
			MoveToStart.SetActive(true);
			MoveToStart.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
			MoveToStart.transform.localPosition = new Vector3(0f, -150f, 0f);
			MoveToStart.GetComponent<TweenAlpha>().from = 0.02f;
			MoveToStart.GetComponent<TweenAlpha>().to = 1f;
			MoveToStart.GetComponent<TweenAlpha>().duration = 1f;
			MoveToStart.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
			MoveToStart.GetComponent<TweenAlpha>().ResetToBeginning();
			MoveToStart.GetComponent<TweenAlpha>().enabled = true;
			// Resets the hexagon the player last moved to, along with any effect coroutines and
			// sprite running on it.
			LastHexagon.GetComponent<UISprite>().spriteName = "0";
			LastHexagon.GetComponent<Hexagon>().hexagonType = HexagonType.Normal;
			LastHexagon.GetComponent<Hexagon>().StopAllCoroutines();
			LastHexagon.GetComponent<Hexagon>().effects.GetComponent<UISprite>().spriteName = string.Empty;
			LastHexagon.GetComponent<Hexagon>().effects.GetComponent<UISprite>().enabled = false;
			crawl = false;
			freeze = false;
			forcedirection = 0;
			revivealready = true;
			// Blocks taps for 0.2 s after the continue.
			if (!movedcooldown)
			{
				movedcooldown = true;
				movedcooldowntime = 0.2f;
			}
			// Runs twice, each time adding one even row and one odd row 372 units below the lowest
			// row of its set, numbered two lower. The row comes from the pool when there is one;
			// otherwise the topmost active row is taken and moved. For example, if Row_Even[0] is
			// row 6 at y 0, the new row becomes row 4 at y -372.
			for (int loop = 0; loop < 2; loop++)
			{
				GameObject temprow = Row_Even[Row_Even.Count - 1];
				if (Row_pool_Even.Count > 0)
				{
					temprow = Row_pool_Even[0];
				}
				else
				{
					if (Row_Even.Contains(temprow))
					{
						Row_Even.Remove(temprow);
					}
				}
				if (Row_pool_Even.Contains(temprow))
				{
					Row_pool_Even.Remove(temprow);
				}

				GameObject target = Row_Even[0];
				temprow.SetActive(true);
				temprow.GetComponent<RowSetting>().ResetRow();
				temprow.transform.parent = stage.transform;
				temprow.transform.localPosition = new Vector3(0f, target.transform.localPosition.y - 372f, 0f);
				temprow.transform.localScale = new Vector3(1f, 1f, 1f);
				temprow.name = "Row" + (target.GetComponent<RowSetting>().row - 2);
				temprow.GetComponent<RowSetting>().row = target.GetComponent<RowSetting>().row - 2;
				Row_Even.Insert(0, temprow);

				GameObject temprow2 = Row_Odd[Row_Odd.Count - 1];
				if (Row_pool.Count > 0)
				{
					temprow2 = Row_pool[0];
				}
				else
				{
					if (Row_Odd.Contains(temprow2))
					{
						Row_Odd.Remove(temprow2);
					}
				}
				if (Row_pool.Contains(temprow2))
				{
					Row_pool.Remove(temprow2);
				}
				GameObject target2 = Row_Odd[0];
				temprow2.SetActive(true);
				temprow2.GetComponent<RowSetting>().ResetRow();
				temprow2.transform.parent = stage.transform;
				temprow2.transform.localPosition = new Vector3(-108f, target2.transform.localPosition.y - 372f, 0f);
				temprow2.transform.localScale = new Vector3(1f, 1f, 1f);
				temprow2.name = "Row" + (target2.GetComponent<RowSetting>().row - 2);
				temprow2.GetComponent<RowSetting>().row = target2.GetComponent<RowSetting>().row - 2;
				Row_Odd.Insert(0, temprow2);
			}
		}
		else return;
	}

	/// <summary>
	/// Uses the shared label when it is idle, floating it 200 units up from the object and hiding
	/// it after 1 s. While the shared label is busy, each extra reward gets a clone, which is
	/// destroyed after 1 s.
	/// </summary>
	public void ShowCandyRewardText(GameObject obj)
	{
		if (!CandyRewardText.activeSelf)
		{
			CandyRewardText.SetActive(true);
			CandyRewardText.transform.position = obj.transform.position;
			CandyRewardText.GetComponent<TweenPosition>().from = CandyRewardText.transform.localPosition;
			CandyRewardText.GetComponent<TweenPosition>().to = new Vector3(CandyRewardText.transform.localPosition.x, CandyRewardText.transform.localPosition.y + 200, 0f);
			CandyRewardText.GetComponent<TweenPosition>().ResetToBeginning();
			CandyRewardText.GetComponent<TweenPosition>().enabled = true;
			CandyRewardText.GetComponent<TweenAlpha>().ResetToBeginning();
			CandyRewardText.GetComponent<TweenAlpha>().enabled = true;
			StartCoroutine(CloseCandyRewardText());
		}
		else
		{
			GameObject sparetext = Instantiate(CandyRewardText) as GameObject;
			sparetext.SetActive(true);
			sparetext.transform.position = obj.transform.position;
			sparetext.GetComponent<TweenPosition>().from = CandyRewardText.transform.localPosition;
			sparetext.GetComponent<TweenPosition>().to = new Vector3(CandyRewardText.transform.localPosition.x, CandyRewardText.transform.localPosition.y + 200, 0f);
			sparetext.GetComponent<TweenPosition>().ResetToBeginning();
			sparetext.GetComponent<TweenPosition>().enabled = true;
			sparetext.GetComponent<TweenAlpha>().ResetToBeginning();
			sparetext.GetComponent<TweenAlpha>().enabled = true;
			StartCoroutine(DestroySpareCandyRewardText(sparetext));
		}
	}

	private IEnumerator DestroySpareCandyRewardText(GameObject obj)
	{
		yield return new WaitForSeconds(1f);
		Destroy(obj);
	}

	private IEnumerator CloseCandyRewardText()
	{
		yield return new WaitForSeconds(1f);
		CandyRewardText.SetActive(false);
	}

	/// <summary>
	/// Called to start scrolling. It clears revivevertical so that LateUpdate moves Vertical, and
	/// replaces the looping prompt tween with a 0.2 s fade from the prompt's current alpha to 0.
	/// </summary>
	public void ReviveVertical()
	{
		revivevertical = false;
		if (GameMode == 1)
		{
			// In race mode, also moves the timer label to its place.
			TimeScore_Label.transform.localPosition = new Vector3(200f, 1100f, 0f);
		}
		Destroy(MoveToStart.GetComponent<TweenAlpha>());
		TweenAlpha tweenalpha = MoveToStart.AddComponent<TweenAlpha>();
		tweenalpha.from = MoveToStart.GetComponent<UISprite>().alpha;
		tweenalpha.to = 0;
		tweenalpha.duration = 0.2f;
		tweenalpha.style = UITweener.Style.Once;
		tweenalpha.enabled = true;
	}

	public void OffMoveToStart()
	{
		MoveToStart.SetActive(false);
	}

	public void OffSnake()
	{
	}

	void Row_Even_Remove(GameObject row)
	{
		Row_Even.Remove(row);
	}

	void Row_Odd_Remove(GameObject row)
	{
		Row_Odd.Remove(row);
	}

	/// <summary>
	/// Chooses the pool by the row's own even flag, and marks the row as off.
	/// </summary>
	void Row_Pool_Add(GameObject row)
	{
		if (row.GetComponent<RowSetting>().even)
			Row_pool_Even.Add(row);
		else
			Row_pool.Add(row);
		row.GetComponent<RowSetting>().off = true;
	}

	/// <summary>
	/// Moves every active row whose world y is below ClearOldRowCollider out of its active list,
	/// resets it and pools it. Parity comes from the row number: in C#, -3 % 2 is -1, so a negative
	/// odd row still takes the odd branch.
	/// </summary>
	void ClearOldRow()
	{
		foreach (Transform child in Stage.transform)
		{
			if (child.position.y < ClearOldRowCollider.position.y)
			{
				if (Row_Odd.Contains(child.gameObject) || Row_Even.Contains(child.gameObject))
				{
					if (child.GetComponent<RowSetting>().row % 2 == 0)
					{
						Row_Even_Remove(child.gameObject);
					}
					else
					{
						Row_Odd_Remove(child.gameObject);
					}
					child.GetComponent<RowSetting>().ResetRow();
					Row_Pool_Add(child.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// The losed flag makes repeat calls do nothing until Revive clears it. Scrolling and the
	/// player tween stop, and the death animation then calls Lose.
	/// </summary>
	public void DeathDetected()
	{
		if (!losed)
		{
			losed = true;
            Player.GetComponent<TweenPosition>().enabled = false;
            StartCoroutine(SnakeAnimation());
            Vertical.GetComponent<TweenPosition>().enabled = false;
		}
	}

	/// <summary>
	/// When Unity Ads is ready, it plays an ad whose result goes to HandleShowResult. Otherwise, if
	/// the interstitial is loaded, the continue is granted right away without waiting for the ad to
	/// close.
	/// </summary>
	public void ShowAdPlacement()
	{
		string placementId = android_zone_id;
		if (string.IsNullOrEmpty(placementId))
		{
			placementId = null;
		}
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		if (Advertisement.IsReady())
		{
			Advertisement.Show(null, options);
		}
		else if (interstitial.IsLoaded())
		{
			interstitial.Show();
            videoreward = true;
            Revive();
        }
    }

	void HandleOnAdLoaded(object sender, EventArgs e)
	{
		videoreward = true;
		Revive();
	}

	/// <summary>
	/// Only a finished video grants a continue. Skipped and failed results are just logged.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				videoreward = true;
				Revive();
				break;
			case ShowResult.Skipped:
				Debug.LogWarning("Video was skipped.");
				break;
			case ShowResult.Failed:
				Debug.LogError("Video failed to show.");
				break;
		}
	}

	public void ChangeNormalColor(GameObject target)
	{
	}

	/// <summary>
	/// The score only goes up. A value at or below the current score returns early, so the palette
	/// change and the race limit run only on a new high.
	/// </summary>
	public void CheckScore(int checkscore)
	{
		if (checkscore > score)
		{
			score = checkscore;
			Score_Label.text = score.ToString();
			
		}
		else return;
        // At every multiple of 50 (for example 50 or 100), picks a palette from 1 to 11, which may
        // be the current one. All hexagons then tween from their current sprite colour to the
        // light or dark colour over 0.6 s, and their button colours are set to match.
        if (score % 50 == 0 && score != 0)
        {     
            GameColorNum = UnityEngine.Random.Range(1, 12);
			for (int i = 0; i < Stage.transform.childCount; i++)
			{
				Transform child = Stage.transform.GetChild(i);
				for (int j = 0; j < child.GetComponent<RowSetting>().hexagons.Length; j++)
				{
					if (child.GetComponent<RowSetting>().hexagons[j].GetComponent<Hexagon>().colorlevel == 0)
					{
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().ResetToBeginning();
                        child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().from = child.GetComponent<RowSetting>().hexagons[j].GetComponent<UISprite>().color;
                        child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().duration = 0.6f;
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().to = GetLightColor();
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().enabled = true;
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<UIButtonColor>().defaultColor = GetLightColor();
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<UIButtonColor>().hover = GetLightColor();
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<UIButtonColor>().pressed = GetLightColor();
                    }
					else
					{
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().ResetToBeginning();
                        child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().from = child.GetComponent<RowSetting>().hexagons[j].GetComponent<UISprite>().color;
                        child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().duration = 0.6f;
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().to = GetDarkColor();
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<TweenColor>().enabled = true;
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<UIButtonColor>().defaultColor = GetDarkColor();
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<UIButtonColor>().hover = GetDarkColor();
						child.GetComponent<RowSetting>().hexagons[j].GetComponent<UIButtonColor>().pressed = GetDarkColor();
                    }
				}
			}
			Saw.GetComponent<TweenColor>().ResetToBeginning();
			Saw.GetComponent<TweenColor>().from = Saw.GetComponent<UISprite>().color;
			Saw.GetComponent<TweenColor>().to = GetBottomColor();
            Saw.GetComponent<TweenColor>().duration = 0.6f;
            Saw.GetComponent<TweenColor>().enabled = true;

			Saw2.GetComponent<TweenColor>().ResetToBeginning();
			Saw2.GetComponent<TweenColor>().from = Saw.GetComponent<UISprite>().color;
			Saw2.GetComponent<TweenColor>().to = GetBottomColor();
            Saw2.GetComponent<TweenColor>().duration = 0.6f;
            Saw2.GetComponent<TweenColor>().enabled = true;
		}
		// In race mode, reaching 30 ends the round through Lose.
		if(GameMode == 1)
		{
			if (score >= 30)
			{
				Lose();
			}
		}
	}

	/// <summary>
	/// Every 0.5 s of scaled time: pools the rows that have passed below the threshold, raises the
	/// speed with the score, and adds a pooled row above the topmost row of any set that has fewer
	/// than eight rows.
	/// </summary>
	IEnumerator SpawnNewRow()
	{
		while (true)
		{
			
			for (int i = 0; i < Stage.transform.childCount; i++)
			{
				GameObject child = Stage.transform.GetChild(i).gameObject;
				if (child.transform.position.y < ClearOldRowCollider.position.y)
				{
					if (Row_Odd.Contains(child) || Row_Even.Contains(child))
					{
						if (child.GetComponent<RowSetting>().row % 2 == 0)
						{
							Row_Even_Remove(child);
							Row_Pool_Add(child);
						}
						else
						{
							Row_Odd_Remove(child);
							Row_Pool_Add(child);
						}
						child.GetComponent<RowSetting>().ResetRow();
					}
				}
			}
			// For example, at score 0 the duration is 5.5 and movefactor is 7.8, and at score 120
			// movefactor is 10.4. Each value stops updating once its limit is passed (score 75 for
			// the duration, 360 for movefactor), so movefactor stays just under 15.6.
			float factor = score / 50f;
			float newfactor = score / 120f;
			if (factor < 1.5f)
			{
				Vertical.GetComponent<TweenPosition>().duration = 5.5f - factor;
			}
			if (newfactor < 3f)
			{
				movefactor = (3f + newfactor) * 2.6f;
			}
			// Requires a pooled even row whenever fewer than eight are active. Indexing an empty
			// pool throws.
			if (Row_Even.Count < 8)
			{
				GameObject temprow = Row_pool_Even[0];
				if (!Row_Odd.Contains(temprow) && !Row_Even.Contains(temprow))
				{
					Row_pool_Even.Remove(temprow);
					GameObject target = Row_Even[Row_Even.Count - 1];

					temprow.transform.parent = stage.transform;
					// The new row goes 372 above the topmost row and is numbered two higher. For
					// example, row 10 at y 1620 produces row 12 at y 1992.
					temprow.transform.localPosition = new Vector3(0f, target.transform.localPosition.y + 372f, 0f);
					temprow.transform.localScale = new Vector3(1f, 1f, 1f);
					temprow.name = "Row" + (target.GetComponent<RowSetting>().row + 2);
					temprow.GetComponent<RowSetting>().row = target.GetComponent<RowSetting>().row + 2;
					Row_Even.Add(temprow);
					temprow.GetComponent<RowSetting>().off = false;
				}
				else if(Row_Even.Contains(temprow))
				{
					Row_pool.Remove(temprow);
				}
			}
			// Odd top-ups take the last pooled odd row, whereas even top-ups take the first pooled
			// even row.
			if (Row_Odd.Count < 8)
			{
				GameObject temprow = Row_pool[Row_pool.Count - 1];
				if (!Row_Even.Contains(temprow) && !Row_Odd.Contains(temprow))
				{
					Row_pool.Remove(temprow);
					GameObject target = Row_Odd[Row_Odd.Count - 1];

					temprow.transform.parent = stage.transform;
					temprow.transform.localPosition = new Vector3(-108f, target.transform.localPosition.y + 372f, 0f);
					temprow.transform.localScale = new Vector3(1f, 1f, 1f);
					temprow.name = "Row" + (target.GetComponent<RowSetting>().row + 2);
					temprow.GetComponent<RowSetting>().row = target.GetComponent<RowSetting>().row + 2;
					Row_Odd.Add(temprow);
					temprow.GetComponent<RowSetting>().off = false;
				}
				else if (Row_Odd.Contains(temprow))
				{
					Row_pool.Remove(temprow);
				}
			}

			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// For one second of scaled time, Destination ignores every tap. The bubble shows while this
	/// lasts.
	/// </summary>
	public void Freeze()
	{
		freeze = true;
		Bubble.SetActive(true);
		Bubble.GetComponent<Bubble>().Freeze();
		StartCoroutine(Freezing());

	}

	IEnumerator Freezing()
	{
		yield return new WaitForSeconds(1);
		freeze = false;
		Bubble.SetActive(false);
	}

	/// <summary>
	/// Until the next accepted move, only targets within 240 units of the player are accepted.
	/// Destination clears crawl when it accepts one.
	/// </summary>
	public void Crawl()
	{
		crawl = true;
		Bubble.SetActive(true);
		Bubble.GetComponent<Bubble>().Crawl();
	}

	public void _1sectrap(Vector3 trap)
	{
		StartCoroutine(Check_1sectrap(trap));
	}

	public void _1sectrapobj(GameObject obj)
	{
		trapobj = obj;
	}

	/// <summary>
	/// After one second, the round is lost if the player's local position is within 15 units of the
	/// trap.
	/// </summary>
	IEnumerator Check_1sectrap(Vector3 trap)
	{
		Debug.Log("check");
		yield return new WaitForSeconds(1);
		if (Vector3.Distance(trap, Player.transform.localPosition) <= 15)
		{
			Lose();
		}

		Debug.Log(Vector3.Distance(trap, Player.transform.localPosition) + "  " + trap);

	}

	/// <summary>
	/// The next move must match this angle. The values follow Destination's rotation convention: 30
	/// up-left, -30 up-right, 90 left, -90 right, -145 down-right, 145 down-left.
	/// </summary>
	public void Force_direction(int direction)
	{
		forcedirection = direction;
		Bubble.SetActive(true);
		Bubble.GetComponent<Bubble>().Force_direction(direction);
	}

	/// <summary>
	/// Handles a tap on a hexagon. The cooldown starts before any other check, so a move that is
	/// later rejected still blocks taps for 0.38 s.
	/// </summary>
	public void Destination(Vector3 to, GameObject targetobject)
	{
		if (movedcooldown)
			return;
		if(!movedcooldown)
		{
			movedcooldown = true;
			movedcooldowntime = 0.38f;
		}
		bool climb = false;
		if (!freeze)
		{
			if ((crawl && Vector3.Distance(to, Player.transform.localPosition) <= 240f) || !crawl)
			{
				crawl = false;
				if (forcedirection == 0)
					Bubble.SetActive(false);

				// StartMoving sets canmove before its first yield, so the check below already sees
				// this move's verdict.
				StartCoroutine(StartMoving(to, targetobject));
				if (!canmove)
				{
					StartCoroutine(targetobject.GetComponent<Hexagon>().CantMove());
					Debug.Log("Can't MOVE!!");
					return;
				}
				Player.GetComponent<TweenPosition>().from.x = Player.transform.localPosition.x;
				Player.GetComponent<TweenPosition>().from.y = Player.transform.localPosition.y;
				Player.GetComponent<TweenPosition>().to.x = to.x;
				Player.GetComponent<TweenPosition>().to.y = to.y;
				// Returns for a move whose direction does not match the forced angle. A move that
				// fits none of the six cases, such as one straight up, is let through. The bubble
				// is hidden only when the move passes.
				if (forcedirection != 0)
				{
					if (Player.GetComponent<TweenPosition>().from.x > Player.GetComponent<TweenPosition>().to.x && Player.GetComponent<TweenPosition>().from.y < Player.GetComponent<TweenPosition>().to.y && forcedirection != 30)
						return;
					if (Player.GetComponent<TweenPosition>().from.x < Player.GetComponent<TweenPosition>().to.x && Player.GetComponent<TweenPosition>().from.y < Player.GetComponent<TweenPosition>().to.y && forcedirection != -30)
						return;
					if (Player.GetComponent<TweenPosition>().from.x > Player.GetComponent<TweenPosition>().to.x && Player.GetComponent<TweenPosition>().from.y == Player.GetComponent<TweenPosition>().to.y && forcedirection != 90)
						return;
					if (Player.GetComponent<TweenPosition>().from.x < Player.GetComponent<TweenPosition>().to.x && Player.GetComponent<TweenPosition>().from.y == Player.GetComponent<TweenPosition>().to.y && forcedirection != -90)
						return;
					if (Player.GetComponent<TweenPosition>().from.x < Player.GetComponent<TweenPosition>().to.x && Player.GetComponent<TweenPosition>().from.y > Player.GetComponent<TweenPosition>().to.y && forcedirection != -145)
						return;
					if (Player.GetComponent<TweenPosition>().from.x > Player.GetComponent<TweenPosition>().to.x && Player.GetComponent<TweenPosition>().from.y > Player.GetComponent<TweenPosition>().to.y && forcedirection != 145)
						return;
					Bubble.SetActive(false);
				}
				forcedirection = 0;
				LastHexagon = targetobject;
				// Positions are compared in stage space: the hexagon's local position plus its
				// row's. A target within 240 of the current hexagon plays the climb animation. A
				// target more than 400 from the player plays the jump animation. Distances in
				// between keep the normal sprite.
				if (Vector3.Distance(to, new Vector3(currentobj.transform.localPosition.x + currentobj.transform.parent.localPosition.x, currentobj.transform.localPosition.y + currentobj.transform.parent.localPosition.y, 0)) <= 240)
				{
					Frog.GetComponent<UISprite>().enabled = false;
					Messenger.Broadcast("Climb_Sound");
					Climb.SetActive(true);
					Climb.GetComponent<UISpriteAnimation>().ResetToBeginning();
					climb = true;
				}
				else if (!crawl && canmove && Vector3.Distance(to, Player.transform.localPosition) > 400)
				{
					Frog.GetComponent<UISprite>().enabled = false;
					Messenger.Broadcast("Jump_Sound");
					Jump.SetActive(true);
					Jump.GetComponent<UISpriteAnimation>().ResetToBeginning();
					Jump.GetComponent<TweenScale>().enabled = true;
					Jump.GetComponent<TweenScale>().ResetToBeginning();

					climb = false;
				}

				Player.GetComponent<TweenPosition>().enabled = true;
				Player.GetComponent<TweenPosition>().ResetToBeginning();
					NewRearrangeRow();
				// Tilts the frog toward the move, using exact y equality for sideways moves. A
				// move with equal x matches no branch and leaves the rotation tween untouched.
				float X1 = currentobj.transform.localPosition.x + currentobj.transform.parent.localPosition.x;
				float Y1 = currentobj.transform.localPosition.y + currentobj.transform.parent.localPosition.y;
				float X2 = to.x;
				float Y2 = to.y;
				if (X1 > X2 && Y1 < Y2)
				{
					Frog.GetComponent<TweenRotation>().from.z = 0;
					Frog.GetComponent<TweenRotation>().to.z = 30;
					Frog.GetComponent<TweenRotation>().enabled = true;
					Frog.GetComponent<TweenRotation>().ResetToBeginning();
				}
				else if (X1 < X2 && Y1 < Y2)
				{
					Frog.GetComponent<TweenRotation>().from.z = 0;
					Frog.GetComponent<TweenRotation>().to.z = -30;
					Frog.GetComponent<TweenRotation>().enabled = true;
					Frog.GetComponent<TweenRotation>().ResetToBeginning();
				}
				else if (X1 > X2 && Y1 == Y2)
				{
					Frog.GetComponent<TweenRotation>().from.z = 0;
					Frog.GetComponent<TweenRotation>().to.z = 90;
					Frog.GetComponent<TweenRotation>().enabled = true;
					Frog.GetComponent<TweenRotation>().ResetToBeginning();
				}
				else if (X1 < X2 && Y1 == Y2)
				{
					Frog.GetComponent<TweenRotation>().from.z = 0;
					Frog.GetComponent<TweenRotation>().to.z = -90;
					Frog.GetComponent<TweenRotation>().enabled = true;
					Frog.GetComponent<TweenRotation>().ResetToBeginning();
				}
				else if (X1 < X2 && Y1 > Y2)
				{
					Frog.GetComponent<TweenRotation>().from.z = 0;
					Frog.GetComponent<TweenRotation>().to.z = -145;
					Frog.GetComponent<TweenRotation>().enabled = true;
					Frog.GetComponent<TweenRotation>().ResetToBeginning();
				}
				else if (X1 > X2 && Y1 > Y2)
				{
					Frog.GetComponent<TweenRotation>().from.z = 0;
					Frog.GetComponent<TweenRotation>().to.z = 145;
					Frog.GetComponent<TweenRotation>().enabled = true;
					Frog.GetComponent<TweenRotation>().ResetToBeginning();
				}
				UpdatePosition();
			}

		}
	}

	static int SortByDistance(HexagonInfo p1, HexagonInfo p2)
	{
		return p1.distance.CompareTo(p2.distance);
	}

	/// <summary>
	/// Uses the tween's from-to delta, truncated to int. A sideways move shifts both positions by
	/// one per 217 units; for example, -434 gives -2. A diagonal move shifts one position per 108
	/// units, alternating between even and odd through nextrow. The remainder test allows up to 2
	/// units of slack. For example, -217 % -108 is -1, so the test passes, and -217 / -108 is 2
	/// half-steps.
	/// </summary>
	void UpdatePosition()
	{
		int changeX = (int)(Player.GetComponent<TweenPosition>().to.x - Player.GetComponent<TweenPosition>().from.x);
		int changeY = (int)(Player.GetComponent<TweenPosition>().to.y - Player.GetComponent<TweenPosition>().from.y);
		if (changeY == 0 && changeX < 0)
		{
			changeX /= -217;
			for (int i = 0; i < changeX; i++)
			{
				oddposition--;
				evenposition--;
			}
		}
		else if (changeY == 0 && changeX > 0)
		{
			changeX /= 217;
			for (int i = 0; i < changeX; i++)
			{
				oddposition++;
				evenposition++;
			}
		}
		else if (changeY != 0 && changeX < 0 && changeX % -108 > -3)
		{
			changeX /= -108;
			for (int i = 0; i < changeX; i++)
			{
				if (nextrow == NextRow.Even)
				{
					evenposition--;
					nextrow = NextRow.Odd;
				}
				else if (nextrow == NextRow.Odd)
				{
					oddposition--;
					nextrow = NextRow.Even;
				}
			}

		}
		else if (changeY != 0 && changeX > 0 && changeX % 108 < 3)
		{
			changeX /= 108;
			for (int i = 0; i < changeX; i++)
			{
				if (nextrow == NextRow.Even)
				{
					evenposition++;
					nextrow = NextRow.Odd;
				}
				else if (nextrow == NextRow.Odd)
				{
					oddposition++;
					nextrow = NextRow.Even;
				}
			}
		}
	}
	void NewRearrangeRow()
	{
	}

	IEnumerator StartMoving(Vector3 to, GameObject targetobject)
	{
        // The stage-space distance to the target, divided by 1166, becomes the length of the ray.
        float detect_distance = (Vector3.Distance(to, new Vector3(currentobj.transform.localPosition.x + currentobj.transform.parent.localPosition.x, currentobj.transform.localPosition.y + currentobj.transform.parent.localPosition.y, 0)))/1166;
		Vector3 detect_direction = Vector3.left;
		int round_to_y = Mathf.RoundToInt(to.y);
		int round_player_y = Mathf.RoundToInt(currentobj.transform.localPosition.y + currentobj.transform.parent.localPosition.y);
		int round_to_x = Mathf.RoundToInt(to.x);
		int round_player_x = Mathf.RoundToInt(currentobj.transform.localPosition.x + currentobj.transform.parent.localPosition.x);
		// Six move directions map to ray directions with a horizontal component of 0.6 per
		// vertical unit. A target straight above is rejected without a raycast.
		if(round_to_y == round_player_y && round_to_x < round_player_x)
		{
			detect_direction = Vector3.left;
		}
		else if(round_to_y == round_player_y && round_to_x > round_player_x)
		{
			detect_direction = Vector3.right;
		}
		else if(round_to_y > round_player_y && round_to_x > round_player_x)
		{
			detect_direction = new Vector3(0.6f,1,0);
		}
		else if(round_to_y > round_player_y && round_to_x < round_player_x)
		{
			detect_direction = new Vector3(-0.6f,1,0);
		}
		else if(round_to_y < round_player_y && round_to_x > round_player_x)
		{
			detect_direction = new Vector3(0.6f,-1,0);
		}
		else if(round_to_y < round_player_y && round_to_x < round_player_x)
		{
			detect_direction = new Vector3(-0.6f,-1,0);
		}
		else if(round_to_y > round_player_y && round_to_x == round_player_x)
		{
			canmove = false;
			Debug.Log("here");
			yield break;
		}
		// RaycastAll from the current hexagon skips ignoreLayer. Each Hexagon it hits is recorded
		// through Collide. RaycastAll returns hits in no particular order, hence the sort.
		RaycastHit[] hits = Physics.RaycastAll(currentobj.transform.position, detect_direction, detect_distance, ~ignoreLayer);
		Debug.DrawRay(currentobj.transform.position, detect_direction * detect_distance, Color.green);
		foreach (RaycastHit hit in hits) {
			if (hit.collider.GetComponent<Hexagon>() != null)
			{
				HexagonInfo info = new HexagonInfo();
				info.distance = hit.distance;
				info.colorlevel = hit.collider.GetComponent<Hexagon>().colorlevel;
				info.gameobject = hit.collider.gameObject;
				Collide (info);
			}
		}
		// After sorting, the farthest hit must be the target and must not have colorlevel 1. The
		// allowed paths, nearest first, are: 0 alone; 1 then 0; 0,1,0,0 for four hits; and
		// 0,0,1,0,0,0 for six hits. Three or five hits are always refused. For example, hopping
		// over one dark hexagon gives [1, 0], which enables the Game tween.
		collidelist.Sort(SortByDistance);
		if (collidelist.Count == 0) {
			canmove = false;
			yield break;
		}
		if (collidelist [collidelist.Count - 1].gameobject != targetobject) {
			canmove = false;
			Debug.Log (collidelist [collidelist.Count - 1].gameobject);
			collidelist.Clear ();
			yield break;
		} 
		if (collidelist [collidelist.Count-1].gameobject.GetComponent<Hexagon> ().colorlevel == 1) {
			canmove = false;
			Debug.Log("here");
			collidelist.Clear ();
			yield break;
		}
		if (collidelist.Count == 1) {
			if (collidelist [0].colorlevel == 0) {
				Game.GetComponent<TweenPosition> ().enabled = true;
				canmove = true;
			} else if (collidelist [0].colorlevel == 1) {
				canmove = false;
				Debug.Log("here");
			}
		} else if (collidelist.Count == 2) {
			if(collidelist[0].colorlevel == 1 && collidelist[1].colorlevel == 0){
				Game.GetComponent<TweenPosition> ().enabled = true;
				canmove = true;
			}
			else{
				canmove = false;
				Debug.Log("here");
			}
		} else if (collidelist.Count == 3 || collidelist.Count == 5) {
			canmove = false;
			Debug.Log("here");
		} else if (collidelist.Count == 4) {
			if(collidelist[0].colorlevel == 0 && collidelist[1].colorlevel == 1 && collidelist[2].colorlevel == 0 && collidelist[3].colorlevel == 0){
				Game.GetComponent<TweenPosition> ().enabled = true;
				canmove = true;
			}
			else{
				canmove = false;
				Debug.Log("here");
			}
		} else if (collidelist.Count == 6) {
			if(collidelist[0].colorlevel == 0 && collidelist[1].colorlevel == 0 && collidelist[2].colorlevel == 1 && collidelist[3].colorlevel == 0 && collidelist[4].colorlevel == 0 && collidelist[5].colorlevel == 0){
				Game.GetComponent<TweenPosition> ().enabled = true;
				canmove = true;
			}
			else{
				canmove = false;
				Debug.Log("here");
			}
		}
		// The early exits clear the list themselves, except the one for no hits. After a loss the
		// list is kept.
		if (!losed) {
			collidelist.Clear ();
		}
		// The target's name must parse as an integer, or int.Parse throws. Names of 4 or less add
		// 4 − n to left, and names of 6 or more subtract n − 6. For example, 2 adds 2 and 8
		// subtracts 2, while 5 leaves it unchanged.
		if (int.Parse (targetobject.name) <= 4) {
			left += 4 - int.Parse (targetobject.name);
			if (rearrangecooldown > 0.3f)
				rearrangecooldown -= 0.3f;

		} else if (int.Parse (targetobject.name) >= 6) {
			left -= (int.Parse (targetobject.name)) - 6;
			if (rearrangecooldown > 0.3f)
				rearrangecooldown -= 0.3f;
		}
		// Once the 0.35 s hop has played, goes back to the idle frog sprite.
		yield return new WaitForSeconds(0.35f);
		Frog.GetComponent<UISprite>().enabled = true;
		Jump.SetActive(false);
		Climb.SetActive(false);
	}

	/// <summary>
	/// Pauses for 0.6 s, but does not resume if the round ended in the meantime.
	/// </summary>
	IEnumerator CoolDown()
	{
		gamestate = GameState.Paused;
		yield return new WaitForSeconds(0.6f);
		if (gamestate != GameState.Ended)
		{
			gamestate = GameState.Playing;
		}
	}

	void TrapLose()
	{
		StartCoroutine(TrapLosing());
	}

	IEnumerator TrapLosing()
	{
		yield return new WaitForSeconds(0.2f);
		Lose();
	}

	/// <summary>
	/// Stops the music, fades in the end panels and saves the best score for the mode. It then sets
	/// the state to Ended and freezes scaled time.
	/// </summary>
	public void Lose()
	{
		revivevertical = true;
		Debug.Log("lose!!");
		BGM.enabled = false;
		Score_Label.enabled = false;
		End_Home.GetComponent<UIPanel>().alpha = 0f;
		End_Rectangle.GetComponent<UISprite>().alpha = 0f;
		End_Restart.GetComponent<UIPanel>().alpha = 0f;
		End_Home.GetComponent<TweenAlpha>().ResetToBeginning();
		End_Home.GetComponent<TweenAlpha>().enabled = true;
		End_Rectangle.GetComponent<TweenAlpha>().ResetToBeginning();
		End_Rectangle.GetComponent<TweenAlpha>().enabled = true;
		End_Restart.GetComponent<TweenAlpha>().ResetToBeginning();
		End_Restart.GetComponent<TweenAlpha>().enabled = true;
		End_Score_Label.text = Score_Label.text;
		Bubble.SetActive(false);
		Mask.SetActive(true);
		if(GameMode == 1)
		{
			RaceEndUI.SetActive(true);
			Race_Result.text = timescore.ToString();
			if (!PlayerPrefs.HasKey("Race_BestScore"))
			{
				PlayerPrefs.SetFloat("Race_BestScore", timescore);
			}
			else
			{
				// The race best is the shortest time.
				if (timescore < PlayerPrefs.GetFloat("Race_BestScore"))
				{
					PlayerPrefs.SetFloat("Race_BestScore", timescore);
				}
			}
			Social.ReportScore((long)(System.Math.Round(timescore, 2) * 100), "YOUR_RACE_LEADERBOARD_ID", (bool success) => {
			});
		}
		if(GameMode == 2)
		{
			EndUI.SetActive(true);
			Messenger.Broadcast("Fail_Sound");
			if (!PlayerPrefs.HasKey("Classic_BestScore"))
			{
				PlayerPrefs.SetInt("Classic_BestScore", score);
			}
			else
			{
				// Classic and challenge keep the higher score, unlike race.
				if (score > PlayerPrefs.GetInt("Classic_BestScore"))
				{
					PlayerPrefs.SetInt("Classic_BestScore", score);
				}
			}
			Social.ReportScore(score, "YOUR_CLASSIC_LEADERBOARD_ID", (bool success) => {
			});
		}
		if (GameMode == 3)
		{
			EndUI.SetActive(true);
			if (!PlayerPrefs.HasKey("Challenge_BestScore"))
			{
				PlayerPrefs.SetInt("Challenge_BestScore", score);
			}
			else
			{
				if (score > PlayerPrefs.GetInt("Challenge_BestScore"))
				{
					PlayerPrefs.SetInt("Challenge_BestScore", score);
				}
			}
			Social.ReportScore(score, "YOUR_CHALLENGE_LEADERBOARD_ID", (bool success) => {
			});
		}
		gamestate = GameState.Ended;
		// With the time scale at 0, WaitForSeconds coroutines stop until Revive or a scene load
		// sets it back to 1.
		Time.timeScale = 0;
		Debug.Log("No of candy:" + PlayerPrefs.GetInt("Candy"));
	}

	public void Rated()
	{
		PlayerPrefs.SetInt("Rated", 1);
	}

	/// <summary>
	/// Leaves the "Rated" key unset, so the prompt comes back on a later restart. Never sets the
	/// key, which stops the prompt.
	/// </summary>
	public void Later()
	{
		Messenger.Cleanup();
		Time.timeScale = 1;
		Application.LoadLevel("Start");
	}

	public void Never()
	{
		PlayerPrefs.SetInt("Rated", 1);
		Messenger.Cleanup();
		Time.timeScale = 1;
		Application.LoadLevel("Start");
	}

	/// <summary>
	/// After 5 or more games with no "Rated" key, shows the rate prompt instead of leaving.
	/// Otherwise, with NoAd at 1, PlayAd alternates between 0 and 1, so the interstitial is shown
	/// on every other restart if it has loaded. For example: PlayAd 0 shows the ad and sets 1, then
	/// the next restart sets 0.
	/// </summary>
	public void Restart()
	{
		if (PlayerPrefs.HasKey("GamesPlayed") &&
			PlayerPrefs.GetInt("GamesPlayed") >= 5 &&
			!PlayerPrefs.HasKey("Rated"))
		{
			EndUI.SetActive(false);
			RateUsUI.SetActive(true);
			Mask.SetActive(true);
		}
		else
		{
			if (PlayerPrefs.GetInt("PlayAd") == 0 && PlayerPrefs.GetInt("NoAd") == 1)
			{
				if (this.interstitial.IsLoaded())
				{
					this.interstitial.Show();
					PlayerPrefs.SetInt("PlayAd", 1);
				}
			}
			else
			{
				PlayerPrefs.SetInt("PlayAd", 0);
			}
			Messenger.Cleanup();
			Time.timeScale = 1;
			Application.LoadLevel("Start");
		}
		
	}



	/// <summary>
	/// Disabling the button's collider prevents a second tap. The same rate-prompt rule applies as
	/// in Restart.
	/// </summary>
	public void ReloadScene()
	{
		ReLoad.GetComponent<BoxCollider>().enabled = false;
		if(PlayerPrefs.HasKey("GamesPlayed") &&
			PlayerPrefs.GetInt("GamesPlayed") >= 5 &&
			!PlayerPrefs.HasKey("Rated"))
		{
			EndUI.SetActive(false);
			RateUsUI.SetActive(true);
			Mask.SetActive(true);
		}
		else
		{
			// The three nested ifs guard only the Show call: with 50% chance, NoAd at 1 and a
			// loaded ad. Cleanup and the reload of "Main" run either way.
			if (UnityEngine.Random.value > 0.5f)
				if (PlayerPrefs.GetInt("NoAd") == 1)
					if (this.interstitial.IsLoaded())
				{
						this.interstitial.Show();
				}
				Messenger.Cleanup();
				Time.timeScale = 1;
				Application.LoadLevel("Main");
		}
	}

	void Collide(HexagonInfo info)
	{
		collidelist.Add(info);

	}

	void Move(Vector3 _dir, float _speed)
	{
		Vertical.transform.localPosition += _dir * _speed;
	}

	/// <summary>
	/// Moves a fixed amount each frame rather than per second. For example, 7.8 units a frame at
	/// the 60 fps cap is 468 units per second.
	/// </summary>
	void LateUpdate()
	{
		if (!revivevertical)
		{
			deltaTime += Time.deltaTime;
				Move(Vector3.down, movefactor);
		}
	}
	public void StepCount()
	{
		stepcount++;
	}

	void Update()
	{
		if (rearrangecooldown > 0)
			rearrangecooldown -= Time.deltaTime;
		// The cooldown flag clears on the first frame after the remaining time drops to zero or
		// below.
		if(movedcooldown)
		{
			if (movedcooldowntime > 0)
			{
				movedcooldowntime -= Time.deltaTime;
			}
			else
			{
				movedcooldown = false;
			}
		}
		if (async != null)
		{
			// Unity holds a load's progress at 0.9 while activation is not allowed, so passing 0.8
			// means the scene is ready to activate.
			if (async.progress > 0.8f)
			{
				async.allowSceneActivation = true;
			}
		}
	}

	/// <summary>
	/// Freezes scrolling, shakes the board and plays the fail sound. After 0.3 s it tweens the
	/// player back to the last hexagon, converted into Game's local space, and ends the round.
	/// </summary>
	IEnumerator SnakeAnimation()
	{
		revivevertical = true;
		StartCoroutine(Shake());
		Messenger.Broadcast("Fail_Sound");
			yield return new WaitForSeconds(0.3f);
		if (LastHexagon != null)
		{
			Player.GetComponent<TweenPosition>().to = Game.transform.InverseTransformPoint(LastHexagon.transform.position);
		}
		else
		{
			Player.GetComponent<TweenPosition>().to = Player.transform.localPosition;
		}
			Player.GetComponent<TweenPosition>().enabled = true;
			Lose();
	}
}
