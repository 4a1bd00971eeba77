/*
 * Runs the second tutorial, covering special and heal pieces, in the same wrapping style as the
 * first. At step 0 only links with Hex pieces pass. At step 1, OnAttack explains special pieces
 * and moves step to 2. At step 2, damage triggers the heal lesson, which moves step to 3 and turns
 * two pieces into Heal. At step 3 only links of at least two Heal pieces pass. At step 4, OnAttack
 * ends the tutorial. CheckLink advances step only at steps 0 and 3, and the coroutines make the
 * other moves.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

namespace Puzzle {
    public class TutorialWrapper2 : SingletonMonoBehaviour<TutorialWrapper2>, EventNotifier.Handler, LinkQueue.Checker, TutorialWrapper {
	MessageWindow window;
	PieceContainer container;
	EventNotifier.Handler handler;
	int step;
	Phase current;
	TutorialPuzzleUtil util;

	void Awake() {
	    window = SingletonMonoBehaviour<MessageWindowNode>.Instance.GetWindow();
	    container = SingletonMonoBehaviour<PieceContainer>.Instance;
	    util = new TutorialPuzzleUtil();
	}

	void Update() {
	    util.UpdateTouch();
	}

	public void SetHandler(EventNotifier.Handler handler) {
	    this.handler = handler;
	}

	public void OnReady() {
	    handler.OnReady();
	    step = 0;
	    UnityEngine.Object.FindObjectOfType<LinkQueue>().checker = this;
	    var list = util.InitPieceList();
	    // Uses the same layout as the first tutorial, except that index 12 becomes a Hex piece.
	    list[12] = (int)Piece.Type.Hex;
	    foreach (var n in list) {
		container.ReservePiece((Piece.Type)n);
	    }
	}

	public void OnStart() {
	    handler.OnStart();
	}

	public void OnFirstWave() {
	    handler.OnFirstWave();
	    container.Hide();
	    SpecialPiece();
	    // current is assigned only after this delay, and the later lessons pause and resume
	    // enemies through it.
	    Invoke("PauseEnemy", 0.5f);
	}

	void PauseEnemy() {
	    current = SingletonMonoBehaviour<PhaseSequence>.Instance.Peek();
	    current.PauseEnemies();
	}

	public void OnAttack() {
	    handler.OnAttack();
	    switch (step) {
	    case 1:
		StartCoroutine(SpecialPieceDescription());
		break;
	    case 4:
		StartCoroutine(EndTutorial());
		break;
	    default:
		break;
	    }
	}

	public void OnDamage() {
	    handler.OnDamage();
	    if (step == 2) {
		StartCoroutine(ShowHealInstruction());
	    }
	}

	public void OnCutIn() {
	    handler.OnCutIn();
	}

	public bool CheckLink(Link link) {
	    bool accepted = link.CanAttack();
	    switch (step) {
	    case 0:
		// A count of 1 means a link containing only Hex pieces passes even with a single piece.
		accepted &= TutorialPuzzleUtil.CheckPiecesCountAndType(1, Piece.Type.Hex, link.ToList());
		break;
	    case 3:
		accepted &= TutorialPuzzleUtil.CheckPiecesCountAndType(2, Piece.Type.Heal, link.ToList());
		break;
	    default:
		return accepted;
	    }
	    if (accepted) {
		SingletonMonoBehaviour<GameTimer>.Instance.Resume();
		util.HideWindowAndPointer();
		step++;
	    } else {
		util.Retry();
	    }
	    return accepted;
	}

	void SpecialPiece() {
	    window.SetText("[ff0000]特殊ブロック[-]が出たわね!このブロックは1つをタップするだけでまわりのブロックを消すことができるわ!");
	    SingletonMonoBehaviour<GameTimer>.Instance.Pause();
	    window.Open();
	    window.OpenMessage();
	    util.ShowLinkLine(new Point(2, 3));
	}

	IEnumerator SpecialPieceDescription() {
	    // Moves step to 2 before anything else, so the next damage event starts the heal lesson
	    // instead of this one starting again.
	    step += 1;
	    window.SetText("特殊ブロックは数種類あってカードのスキルでも発生させることができるのよ!\n特殊ブロックを上手に使って使徒を倒しましょう!");
	    SingletonMonoBehaviour<GameTimer>.Instance.Pause();
	    window.Open();
	    window.OpenMessage();
	    yield return new WaitForSeconds(1);
	    yield return StartCoroutine(util.WaitForTap());
	    window.CloseMessage();
	    window.Close();
	    SingletonMonoBehaviour<GameTimer>.Instance.Resume();
	    current.ResumeEnemies();
	    container.Show();
	    yield break;
	}

	IEnumerator ShowHealInstruction() {
	    // Moves step to 3 first, so a second damage event does not restart this lesson.
	    step++;
	    LinkQueue queue = UnityEngine.Object.FindObjectOfType<LinkQueue>();
	    queue.Clear();
	    queue.AddLink();
	    container.Hide();
	    current.PauseEnemies();
	    window.SetText("ダメージを受けてしまったわね\n敵は一定時間ごとに攻撃してくるわ");
	    SingletonMonoBehaviour<GameTimer>.Instance.Pause();
	    window.Open();
	    window.OpenMessage();
	    yield return new WaitForSeconds(1);
	    yield return StartCoroutine(util.WaitForTap());
	    window.SetText("敵からのダメージはピンク色の回復ブロックを消すことで回復できるわ!");
	    // Places Heal pieces at (2,0) and (3,0) so that the step-3 check, which needs two Heal
	    // pieces, can be met. The hint line starts at (2,0).
	    container.ChangePiece(new Point(2, 0), Piece.Type.Heal);
	    container.ChangePiece(new Point(3, 0), Piece.Type.Heal);
	    util.ShowLinkLine(new Point(2, 0));
	    yield break;
	}

	IEnumerator EndTutorial() {
	    // Moves step to 5, so later attacks and damage fall outside every scripted case.
	    step += 1;
	    window.SetText("回復できたわね\n攻撃と回復をバランス良く消していくのよ!\n頑張って!");
	    SingletonMonoBehaviour<GameTimer>.Instance.Pause();
	    window.Open();
	    window.OpenMessage();
	    yield return new WaitForSeconds(1);
	    yield return StartCoroutine(util.WaitForTap());
	    window.CloseMessage();
	    window.Close();
	    SingletonMonoBehaviour<GameTimer>.Instance.Resume();
	    current.ResumeEnemies();
	    container.Show();
	    yield break;
	}
    }
}
