/*
 * Runs the first tutorial by wrapping the normal event handler: each event is forwarded first and
 * then scripted steps are added. It registers itself as the LinkQueue checker so that step decides
 * which links count. At step 0 only orange links pass and at step 1 only red ones, and an accepted
 * link advances step, resumes the timer and hides the hints. OnAttack then continues the script:
 * step 1 starts the red lesson and step 2 ends the tutorial. SetHandler must be called before any
 * event, because every event forwards to handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Puzzle {
    public class TutorialWrapper1 : SingletonMonoBehaviour<TutorialWrapper1>, EventNotifier.Handler, LinkQueue.Checker, TutorialWrapper {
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
	    // From here on, every link the player draws goes through CheckLink.
	    UnityEngine.Object.FindObjectOfType<LinkQueue>().checker = this;
	    // Reserves the fixed tutorial layout, so the board starts the same on every run.
	    util.InitPieceContainer();
	}

	public void OnStart() {
	    handler.OnStart();
	}

	public void OnFirstWave() {
	    handler.OnFirstWave();
	    container.Hide();
	    StartCoroutine(FirstAttack());
	    // current is assigned only in PauseEnemy, and EndTutorial later resumes the enemies
	    // through it.
	    Invoke("PauseEnemy", 0.5f);
	}

	void PauseEnemy() {
	    current = SingletonMonoBehaviour<PhaseSequence>.Instance.Peek();
	    current.PauseEnemies();
	}

	public void OnAttack() {
	    handler.OnAttack();
	    // step is advanced by CheckLink: it becomes 1 after the orange link and 2 after the red
	    // link.
	    switch (step) {
	    case 1:
		StartCoroutine(RedPieceAttack());
		break;
	    case 2:
		StartCoroutine(EndTutorial());
		break;
	    default:
		break;
	    }
	}

	public void OnDamage() {
	    handler.OnDamage();
	}

	public void OnCutIn() {
	    handler.OnCutIn();
	}

	public bool CheckLink(Link link) {
	    bool accepted = link.CanAttack();
	    switch (step) {
	    case 0:
		// The check passes only if every piece has the given type and there are at least two
		// pieces.
		accepted &= TutorialPuzzleUtil.CheckPiecesCountAndType(2, Piece.Type.Orange, link.ToList());
		break;
	    case 1:
		accepted &= TutorialPuzzleUtil.CheckPiecesCountAndType(2, Piece.Type.Red, link.ToList());
		break;
	    default:
		// After step 1, links only need CanAttack and leave step unchanged.
		return accepted;
	    }
	    if (accepted) {
		step += 1;
		SingletonMonoBehaviour<GameTimer>.Instance.Resume();
		util.HideWindowAndPointer();
	    } else {
		// A wrong link leaves step as it is, vibrates the device on non-editor builds and shows
		// the hinted selectable pieces again.
		util.Retry();
	    }
	    return accepted;
	}

	IEnumerator FirstAttack() {
	    window.SetTextureId(2);
	    window.SetText("操作方法を教えるわ!\n[ff0000]同じ色のブロック[-]を\n繋げるようになぞるのよ!");
	    SingletonMonoBehaviour<GameTimer>.Instance.Pause();
	    window.Open();
	    window.OpenMessage();
	    yield return new WaitForSeconds(1);
	    // WaitForTap ends only because Update calls UpdateTouch every frame.
	    yield return StartCoroutine(util.WaitForTap());
	    window.SetText("まずは黄色の並んだブロックを消して!");
	    util.ShowLinkLine(new Point(3, 2));
	    yield break;
	}

	IEnumerator RedPieceAttack() {
	    yield return new WaitForSeconds(1);
	    window.SetTextureId(1);
	    window.SetText("そう! いい感じね!\n同じようにブロックを消して攻撃していくわよ");
	    SingletonMonoBehaviour<GameTimer>.Instance.Pause();
	    window.Open();
	    window.OpenMessage();
	    yield return new WaitForSeconds(1);
	    yield return StartCoroutine(util.WaitForTap());
	    window.SetText("一つ注意があるわ!\nブロックを消してもデッキに[ff0000]同じ属性(色)のカード[-]がセットされていないと\n攻撃されないの");
	    yield return new WaitForSeconds(1);
	    yield return StartCoroutine(util.WaitForTap());
	    window.SetText("試しにデッキにセットされていない赤いブロックを消してみて");
	    util.ShowLinkLine(new Point(4, 1));
	    yield break;
	}

	IEnumerator EndTutorial() {
	    // Moves step to 3, so later attacks fall to the default case and this coroutine does not
	    // start again.
	    step += 1;
	    window.SetText("ブロックを消しても何も攻撃されないでしょ\nデッキにセットされているカードの属性も考えてブロックを消すのよ");
	    SingletonMonoBehaviour<GameTimer>.Instance.Pause();
	    window.Open();
	    window.OpenMessage();
	    yield return StartCoroutine(util.WaitForTap());
	    window.SetText("あとは同じブロックをできるだけ長くつなげた方が攻撃力が上がるわ!\n頑張って!");
	    yield return StartCoroutine(util.WaitForTap());
	    window.Close();
	    window.CloseMessage();
	    SingletonMonoBehaviour<GameTimer>.Instance.Resume();
	    container.Show();
	    current.ResumeEnemies();
	    yield break;
	}
    }
}
