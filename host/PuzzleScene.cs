// Stand-in for the puzzle scene's saved parts that no serialized field makes: the intro that starts the battle once the board is ready, the countdown prefab's tween events, the HP and SP displays' digits and the result's time digits, the SP gauge's five bars, the overlays and the result panel saved closed, the leader skill cut-in's tween, the leader's skill icon named "LeaderIcon", the result panel's animation, and each board piece named after its place ("Piece" column row) as the player sees it.
using UnityEngine;
using Puzzle;

public class PuzzleScene : MonoBehaviour, EventNotifier.Handler
{
	/// <summary>How long the scene's intro plays after the board is ready, in seconds.</summary>
	const float INTRO_TIME = 1f;

	/// <summary>The digits of the HP and SP displays and their sprites.</summary>
	const int HP_DIGITS = 5;
	const int SP_DIGITS = 3;
	/// <summary>The SP gauge's bars, one each 100 points.</summary>
	const int SP_BARS = 5;
	const string DIGIT_SPRITE = "battle_NO{0}";

	// Runs before the battle's parts wake: the scene's first root after its AudioManager.
	void Awake()
	{
		EventNotifier.Instance.AddHandler(this);
		var countDown = FindObjectOfType<CenterDisplay>().transform.Find("CountDownPrefab").gameObject;
		countDown.AddComponent<CountDownEvents>();
		FindObjectOfType<PieceContainer>().transform.Find("PiecePrefab").gameObject.AddComponent<PieceName>();
		// The overlays are saved closed: Show opens them.
		var overlays = FindObjectOfType<OverlayController>().transform;
		var result = FindObjectOfType<PhaseSequence>().transform.Find("ResultPanelPrefab");
		var debug = FindObjectOfType<DebugButton>().transform.Find("debugPanelPrefab");
		foreach (var panel in new[] { overlays.Find("PausePanelPrefab"), overlays.Find("ContinuePanelPrefab"), debug, result, result.Find("stageSelectButton") }) {
			panel.gameObject.SetActive(false);
		}
		// The leader skill's cut-in: its tween plays the node, and ends the cut-in.
		var cutIn = FindObjectOfType<CutIn>();
		cutIn.GetComponent<UIPlayTween>().resetOnPlay = true;
		var node = cutIn.transform.Find("cutinNode");
		EventDelegate.Add(node.GetComponent<TweenScale>().onFinished, cutIn.OnEnd);
		node.gameObject.SetActive(false);
		var gauges = FindObjectOfType<EnemyGaugeManager>().transform;
		foreach (var hp in new[] { gauges.Find("miniGaugePrefab/hp/current"), gauges.Find("largeGaugePrefab/hp/current"), GameObject.Find("UI Root/FramePanel/HpGauge/current").transform }) {
			Digits(hp, HP_DIGITS);
		}
		Digits(GameObject.Find("UI Root/FramePanel/SynchroController/gauge/display").transform, SP_DIGITS);
		// The result's clear time and best time.
		foreach (var time in new[] { result.Find("timeScore/display"), result.Find("resultWindowPrefab/clearRankPrefab/display") }) {
			Digit(time.Find("NumberPrefab"));
		}
		GameObject.Find("UI Root/FramePanel/CardContainer/leader").name = "LeaderIcon";
		var sp = GameObject.Find("UI Root/FramePanel/SynchroController/gauge/gauge").transform;
		foreach (var bars in new[] { sp.Find("foreObject"), sp.Find("backObject") }) {
			for (int i = 1; i <= SP_BARS; i++) {
				Engine.Child(bars.gameObject, "bar" + i).AddComponent<UISprite>();
			}
		}
	}

	static void Digits(Transform display, int digits)
	{
		Engine.Value(display.gameObject, "digit", digits);
		Digit(display.Find("NumberPrefab"));
	}

	static void Digit(Transform number)
	{
		Engine.Value(number.gameObject.AddComponent<Number>().gameObject, "filenameTemplate", DIGIT_SPRITE);
	}

	public void OnReady()
	{
		Invoke("StartBattle", INTRO_TIME);
	}

	void StartBattle()
	{
		EventNotifier.Instance.StartEvent();
	}

	public void OnStart() { }
	public void OnAttack() { }
	public void OnDamage() { }
	public void OnFirstWave() { }
	public void OnCutIn() { }
}

/// <summary>The countdown prefab's tweens: "ready" and each number count down, "start" starts the first wave.</summary>
public class CountDownEvents : MonoBehaviour
{
	void Awake()
	{
		var display = GetComponent<CountDownDisplay>();
		EventDelegate.Add(transform.Find("ready").GetComponent<TweenScale>().onFinished, display.CountDown);
		EventDelegate.Add(transform.Find("numObj").GetComponent<TweenScale>().onFinished, display.CountDown);
		EventDelegate.Add(transform.Find("start").GetComponent<TweenScale>().onFinished, display.StartGame);
	}
}

/// <summary>A piece of the board, named after its column and row: "Piece32" is column 3, row 2 from the bottom.</summary>
public class PieceName : MonoBehaviour
{
	void LateUpdate()
	{
		foreach (var piece in GetComponents<Piece>()) {
			if (piece.point != null) {
				name = "Piece" + piece.point.x + piece.point.y;
			}
		}
	}
}

/// <summary>
/// The result panel's animation, once the panel is shown (its label is added): on unscaled time,
/// as the game stands still behind the panel, the time, the stars, the exp, the coins and the
/// cards count up one after another, the cards show, and its last event opens the panel's pop-ups.
/// </summary>
public class ResultAnimation : MonoBehaviour
{
	const float STEP = 0.5f;

	float shownAt = -1f;
	int step;

	void Update()
	{
		if (shownAt < 0f) {
			if (transform.Find("labelPlaceholder").childCount > 0) {
				shownAt = Time.realtimeSinceStartup;
			}
			return;
		}
		if (Time.realtimeSinceStartup - shownAt < STEP * (step + 1)) {
			return;
		}
		switch (step++) {
		case 0:
			GetComponent<ResultPanel>().OnAlpha();
			transform.Find("timeScore").GetComponent<Puzzle.Result.TimeScoreDisplay>().Play();
			break;
		case 1:
			transform.Find("stars").GetComponent<Puzzle.Result.StarDisplay>().Play();
			break;
		case 2:
			transform.Find("expLabel").GetComponent<Puzzle.Result.NumberLabel>().Play();
			transform.Find("expGauge").GetComponent<Puzzle.Result.ExpGauge>().Play();
			break;
		case 3:
			transform.Find("coinLabel").GetComponent<Puzzle.Result.NumberLabel>().Play();
			break;
		case 4:
			transform.Find("card").GetComponent<Puzzle.Result.NumberLabel>().Play();
			break;
		case 5:
			transform.Find("cardDisplay").GetComponent<Puzzle.Result.CardDisplay>().Display();
			break;
		case 6:
			GetComponent<ResultPanel>().OnShow();
			break;
		}
	}
}
