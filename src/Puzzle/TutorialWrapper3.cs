/*
 * Runs a scripted skill tutorial inside a battle by wrapping another EventNotifier.Handler: each
 * event goes to that handler first, then the tutorial logic runs. OnReady resets step to 0 and
 * installs this object as the LinkQueue checker. OnFirstWave hides the pieces, starts the
 * MemberSkill explanation, and pauses enemies half a second later. CheckLink accepts the required
 * purple link at step 0 and moves step to 1. At step 1, attacks replay LeaderSkill and a cut-in
 * runs EndTutorial, which restores the timer, the pieces and the enemies. SetHandler must be
 * called before any event arrives.
 */
using System.Collections;
using UnityEngine;

namespace Puzzle
{
  public class TutorialWrapper3 : SingletonMonoBehaviour<TutorialWrapper3>, EventNotifier.Handler, LinkQueue.Checker, TutorialWrapper
  {
    #region Fields (7) 

    private MessageWindow window;
    private PieceContainer container;
    private EventNotifier.Handler handler;
    /// <summary>
    /// 0 while waiting for the required link, 1 once it is accepted, and 2 as soon as EndTutorial
    /// begins.
    /// </summary>
    private int step = 0;
    /// <summary>
    /// Set by PauseEnemy and used by EndTutorial to resume the same phase's enemies.
    /// </summary>
    private Phase current;
    private TutorialPuzzleUtil util;
    #endregion Fields 

    #region Properties (1) 

    #endregion Properties 

    #region Methods (14) 

    // Private Methods (7) 

    private void Awake()
    {
      window = SingletonMonoBehaviour<MessageWindowNode>.Instance.GetWindow();
      container = SingletonMonoBehaviour<PieceContainer>.Instance;
      util = new TutorialPuzzleUtil ();
    }

    private void Update()
    {
      util.UpdateTouch();
    }

    public void SetHandler(EventNotifier.Handler handler)
    {
      this.handler = handler;
    }

    public void OnReady()
    {
      handler.OnReady ();

      step = 0;
      LinkQueue queue = GameObject.FindObjectOfType<LinkQueue> ();
      // From here on, every link goes through CheckLink, so the tutorial can reject links.
      queue.checker = this;

      util.InitPieceContainer ();
    }

    public void OnStart()
    {
      handler.OnStart ();
    }

    public void OnFirstWave()
    {
      handler.OnFirstWave ();
      container.Hide();

      StartCoroutine (MemberSkill ());

      // Invoke finds the method by its name, so renaming PauseEnemy would silently break this
      // delayed call.
      Invoke ("PauseEnemy", 0.5f);
    }

    private void PauseEnemy()
    {
      current = SingletonMonoBehaviour<PhaseSequence>.Instance.Peek ();
      current.PauseEnemies ();
    }

    public void OnAttack()
    {
      handler.OnAttack ();

      // At step 1 every attack restarts the leader skill explanation; a running one is stopped.
      if (step == 1)
      {
        // StopCoroutine with a string stops only coroutines that were started with a string, which
        // is why both calls use the name.
        StopCoroutine ("LeaderSkill");
        StartCoroutine ("LeaderSkill");
      }
    }

    public void OnDamage()
    {
      handler.OnDamage ();
    }

    public void OnCutIn()
    {
      handler.OnCutIn ();

      // EndTutorial raises step before its first yield. A second cut-in therefore sees step 2 and
      // does not start it again.
      if (step == 1)
      {
        StartCoroutine (EndTutorial());
      }
    }

    public bool CheckLink(Link link)
    {
      // The link's own attack check always applies. From step 1 on, it is the only check.
      bool accepted = link.CanAttack();

      // チュートリアル処理
      if (step == 0)
      {
        accepted &= TutorialPuzzleUtil.CheckPiecesCountAndType (9, Piece.Type.Purple, link.ToList ());

        if (accepted)
        {
          // Resumes the game timer that MemberSkill paused.
          SingletonMonoBehaviour<GameTimer>.Instance.Resume();

          util.HideWindowAndPointer ();

          step += 1;
        }
        else
        {
          // Rejected links return false and leave step at 0, so the player retries the same move.
          util.Retry ();
        }
      }

      return accepted;
    }

    /// <summary>
    /// Pauses the game timer and shows each page for at least a second before a tap advances it.
    /// The coroutine ends on the link line at (0,0) and leaves the timer paused until CheckLink
    /// accepts the link.
    /// </summary>
    private IEnumerator MemberSkill()
    {
      window.SetText("使徒との戦いを有利に進める[ff0000]スキル[-]について教えるわ");
      SingletonMonoBehaviour<GameTimer>.Instance.Pause();

      window.Open ();
      window.OpenMessage();

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      window.SetText("カードにはそれぞれスキルがあって、発動条件を満たすと発動されるわ");

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      window.SetText("このブロックを消してみて!");

      util.ShowLinkLine (new Point(0, 0));
    }

    private IEnumerator LeaderSkill()
    {
      window.SetText("スキルが発動されたわね!\nカードによってスキルの発動条件が違うからカード詳細でチェックするのよ!");
      SingletonMonoBehaviour<GameTimer>.Instance.Pause();

      window.Open ();
      window.OpenMessage();

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      window.SetText("スキルにはさっきみたいに\n消したブロック数によって発動するものと、\n[ff0000]シンクロ率[-]をためて発動する[ff0000]リーダースキルがあるの[-]");

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      SingletonMonoBehaviour<SynchroController>.Instance.UpdateSp (400);
      window.SetText("シンクロ率ゲージがたまっているわね!");

      GameObject leaderIcon = GameObject.Find ("LeaderIcon");
      Collider skillCollider = leaderIcon.GetComponent<Collider> ();
      // The leader icon cannot be tapped while the explanation runs. It is enabled again on the
      // last page, together with the pointer.
      skillCollider.enabled = false;

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      window.SetText("シンクロ率がたまると[ff0000]リーダーカード[-]と\n[ff0000]フレンドカード[-]でリーダースキルが発動できるわ!");

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      window.SetText("発動できるシンクロ率は\nカードによって違うから、これもカード詳細でチェックが必要よ!");

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      window.SetText("今回はリーダーカードで発動してみましょう");
      skillCollider.enabled = true;

      Pointer pointer = GameObject.FindObjectOfType<Pointer> ();
      pointer.Move (leaderIcon);
      // Moves the pointer 35 right and 70 up from the icon and turns it 180 degrees before it
      // starts blinking.
      pointer.transform.localPosition += new Vector3 (35, 70);
      pointer.transform.Rotate (Vector3.forward * -180);
      pointer.SetBlink (true);
      pointer.Show ();
    }

    private IEnumerator EndTutorial()
    {
      step += 1;

      // Freezes the enemies of the current phase again while the closing dialogue runs.
      PauseEnemy ();

      Pointer pointer = GameObject.FindObjectOfType<Pointer> ();
      pointer.Hide ();

      window.SetText("スキルが発動されたわ! 一定時間攻撃力が上がったみたいね\n他にも色々な効果をもったカードがあるわ!");

      // Captured once, so the same cards that have their skill time paused here are resumed at the
      // end.
      LeaderCard[] leaders = GameObject.FindObjectsOfType<LeaderCard> ();
      foreach (LeaderCard leader in leaders)
      {
        leader.PauseSkillTime ();
      }

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      window.SetText("リーダースキルはバトルの行方を大きく変えるものが多いからタイミングをしっかり見極めて発動するのよ!");

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      window.SetText("攻撃力が上がっているうちに一気に攻めこむのよ!");

      yield return new WaitForSeconds(1.0f);
      yield return StartCoroutine(util.WaitForTap());

      window.CloseMessage();
      window.Close();

      SingletonMonoBehaviour<GameTimer>.Instance.Resume ();

      foreach (LeaderCard leader in leaders)
      {
        leader.ResumeSkillTime ();
      }

      container.Show ();
      current.ResumeEnemies ();
    }
    #endregion Methods 
  }
}
