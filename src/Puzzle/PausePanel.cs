/*
 * The pause overlay. It lists the deck's cards in a scroll view, shows its popup before the shared
 * freeze in Show, hides it before the resume in Hide, and lazily creates an exit confirmation
 * window.
 */
using System.Collections.Generic;
using UnityEngine;
using Master;

namespace Puzzle
{
	public class PausePanel : OverlayPanel
	{
		[SerializeField]
		GameObject cardUnit;
		[SerializeField]
		GameObject partitionPrefab;
		[SerializeField]
		GameObject exitWindowPrefab;
		[SerializeField]
		UIScrollView scrollView;
		[SerializeField]
		GameObject cardRoot;
		[SerializeField]
		PopUpWindow panelView;
		IConfirmWindow _exitConfirm;

		IConfirmWindow exitConfirm {
			get {
				if(_exitConfirm != null)
				{ return _exitConfirm;}
				
 				// The exit window is created on the first ConfirmExit and reused after that.
 				var obj = NGUITools.AddChild(gameObject, exitWindowPrefab);
				return _exitConfirm = obj.GetComponent<ConfirmWindow>();
			}
		}
		
		public void SetDeckCards( IList<Card> deck)
		{
			var first = true;
			foreach (var card in deck) {
                // A partition goes between cards, never before the first, so n cards get n - 1
                // partitions.
                if (!first)
                {
				    NGUITools.AddChild (cardRoot, partitionPrefab);
                }
				var obj = NGUITools.AddChild (cardRoot, cardUnit);
				obj.GetComponent<CardStatusItem> ().SetCard (card);
				first = false;
			}
			// Resets the scroll position after all items are added, so the list starts in view.
			scrollView.ResetPosition ();
		}

		public override void Show ()
		{
			panelView.Show ();
			base.Show ();
		}
	
		public override void Hide ()
		{
			panelView.Hide ();
			base.Hide ();
		}

		public void ConfirmExit ()
		{
			exitConfirm.Show ();
		}
	}	
}
