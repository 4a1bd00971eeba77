/*
 * Queues chains of pieces so that the player can draw a new chain while earlier ones are still
 * resolving. The most recently enqueued Link is the one touch input edits. When a touch ends and
 * the checker accepts the chain, a fresh empty Link is enqueued behind it. The Proc coroutine runs
 * from Awake and only dequeues once more than one link is queued, which means the chain being
 * drawn is never taken. For each dequeued link it expands the chain, removes those pieces, waits
 * for the controller's ProcLink to finish, shows the combo damage, repacks the board and reports
 * an attack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Puzzle
{
	public class LinkQueue : InputController
	{
		[SerializeField]
		private GameObject LinkPrefab;
		[SerializeField]
		private UITexture ovelayFrame;
		[SerializeField]
		private ComboLabel comboLabel;

		Queue<Link> links;
		PieceContainer container; 
		RayCaster raycaster;
		MessageWindow messageWindow;

		IEnumerator currentCoroutine;
		IEnumerator procCoroutine;
		/// <summary>
		/// Increases by one on each OnProc and shows in that message.
		/// </summary>
		int procCount=1;

		/// <summary>
		/// Decides whether a released chain is accepted. It is public so callers can replace the
		/// default CanAttack rule.
		/// </summary>
		public interface Checker
		{
			bool CheckLink (Link link);
		}

		private class DefaultChecker: Checker
		{
			public DefaultChecker ()
			{

			}

			public bool CheckLink (Link link)
			{
				return link.CanAttack ();
			}
		}

		public Checker checker;

		void Awake ()
		{
			links = new Queue<Link> ();
			container = SingletonMonoBehaviour<PieceContainer>.Instance;
			raycaster = FindObjectOfType <RayCaster> ();
			checker = new DefaultChecker ();

			messageWindow = SingletonMonoBehaviour<MessageWindowNode>.Instance.GetWindow();
			
			// Proc is started before the first link exists. It only waits while the queue holds
			// one link or fewer.
			StartProcLink ();
			AddLink ();
		}

		public void StartProcLink(){
			procCoroutine = Proc ();
			StartCoroutine (procCoroutine);
		}

		/// <summary>
		/// Stops the outer Proc loop and also any ProcLink coroutine it is waiting on, because
		/// stopping the outer coroutine alone does not stop the nested one.
		/// </summary>
		public void StopProcLink(){
			if (procCoroutine == null) {
				return;
			}
			StopCoroutine (procCoroutine);
			if (currentCoroutine == null) {
				return;
			}
			StopCoroutine (currentCoroutine);
		}

		public void AddLink ()
		{
			var go = SingletonMonoBehaviour<WidgetPool>.Instance.GetWidget(LinkPrefab, gameObject);
			var link = go.GetComponent<Link> ();
			links.Enqueue (link);
		}

		public void AddLink (Link link)
		{
			links.Enqueue (link);
		}

		public void Clear ()
		{
			CancelLast ();
			links.Clear ();
		}

		public void CancelLast ()
		{
			if (links.Count == 0) {
				return;
			}
			Link link = links.Last ();
			// The container is hidden when a chain starts, so it is shown again only if this link
			// had begun.
			if (link.Count > 0) {
				container.Show ();
			}
			link.Cancel ();
			SingletonMonoBehaviour<DeckController>.Instance.CancelSkill ();
			comboLabel.enabled = false;
		}

		public Link GetCurrentLink ()
		{
			if (links.Count == 0) {
				return null;
			}
			return links.Last ();
		}

		void Update ()
		{
			if (links.Count == 0) {
				return;
			}
			if (TouchBegan () || TouchMoved ()) {
				// start link Or connect link
				OnTouch ();
			}

			if (TouchEnded ()) {
				OnTouchUp ();
			}
		}

		void OnTouch ()
		{
			if (links.Count < 1) {
				Debug.LogError ("OnTouch:Link Queue is Empty");
				return;
			}
			var currentLink = links.Last ();
			var hits = raycaster.GetRaycastHits ();
			foreach (var hit in hits) {
				var piece = hit.collider.gameObject.GetComponent<Piece> ();
				if (piece == null) {
					continue;
				}
				currentLink.ProcessTouchedPiece (piece);
			}
		}

		void OnTouchUp ()
		{
			if (links.Count < 1) {
				Debug.LogError ("OnTouchUp:Link Queue is Empty");
				return;
			}
			var link = links.Last ();
			comboLabel.enabled = false;
			if (link == null || link.Count == 0) {
				return;
			}

			// On acceptance a new empty link is enqueued. The finished link is then no longer
			// last, and Proc can dequeue it.
			if (checker.CheckLink (link)) {
				container.HideAllPieces ();
				AddLink ();
			} else {
				link.Cancel ();
				SingletonMonoBehaviour<CardContainer>.Instance.CancelAllIcons();
				container.Show ();
			}
		}

		IEnumerator Proc ()
		{
			var controller = FindObjectOfType<PuzzleController> ();
			while (true) {
				// The last link is the one still being drawn, so at least two are needed before
				// one can be processed.
				if (links.Count <= 1) {
					yield return null;
					continue;
				}
				var link = links.Dequeue ();
				if (link.ContainsSpecial ()) {
					ovelayFrame.enabled = true;
				}
				var allPieces = link.ExpandChain ();
				// The pieces were captured by ExpandChain first, because Clear empties the link's
				// list before they are removed from the container.
				link.Clear ();
				foreach (var p in allPieces) {
					p.RemoveFromContainer();
				}
				SingletonMonoBehaviour<WidgetPool>.Instance.ReleaseWidget(link.gameObject, 0);
				currentCoroutine = controller.ProcLink (allPieces);
				// Waits for the controller to finish resolving these pieces before damage is
				// summed and the board is packed.
				yield return StartCoroutine (currentCoroutine);
				currentCoroutine = null;
				var damage = 0;
				foreach (var chain in allPieces) {
					damage += chain.Damage;
				}
				comboLabel.ShowCombo(allPieces.Last(), damage, 0.5f);
				container.PackPieces ();
				ovelayFrame.enabled = false;
				SingletonMonoBehaviour<EventNotifier>.Instance.Attack();
				container.Show ();
			}
		}
		
		public void OnProc()
		{
			messageWindow.SetText(string.Format("Text {0}", procCount++));
			messageWindow.Open();
			messageWindow.OpenMessage();
			Invoke("CloseProc", 1f);
		}
		
		public void CloseProc()
		{
			messageWindow.CloseMessage();
		}
	}
}
