/*
 * Tracks the chain of pieces a player drags across during one touch, and draws a pooled line
 * sprite between each consecutive pair. ProcessTouchedPiece grows the chain through Add or
 * backtracks it through Remove, and both end in UpdateEffect, which re-skins every piece and line
 * based on how many deck skills the current chain can invoke. After the touch, ExpandChain, Damage
 * and CanAttack let the owner turn the finished chain into an attack, and Cancel or Clear return
 * the lines to the pool and empty the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Puzzle
{
	public class Link : MonoBehaviour
	{
		private PieceContainer container;
		private CardContainer cards;

		[SerializeField]
		private GameObject LinePrefab;
		[SerializeField]
		private GameObject NormalSelectPrefab;
		[SerializeField]
		private GameObject ActiveSelectPrefab;
		[SerializeField]
		private GameObject FlashPrefab;

		public List<Piece> pieces;
		/// <summary>
		/// Holds one line per adjacent pair, so while the chain is non-empty it has one entry fewer
		/// than pieces.
		/// </summary>
		private List<UISprite> lines;
		private int activeSkillCount;

		public bool IsEmpty ()
		{
			return pieces.Count == 0;
		}

		public int Count {
			get { return pieces.Count; }
		}

		public IList<Piece> ToList ()
		{
			return pieces;
		}

		public bool IsSpecialPieceLink ()
		{
			return !IsEmpty () && pieces [0].IsSpecial ();
		}

		void Awake ()
		{
			pieces = new List<Piece> ();
			lines = new List<UISprite> ();
			container = FindObjectOfType<PieceContainer> ();
			cards = FindObjectOfType<CardContainer> ();
		}

		/// <summary>
		/// Returns true when the chain changed. The first touch starts the chain and hides the
		/// container. A later touch appends an unlinked piece that IsLinkable to the last one.
		/// Touching the second-to-last piece steps back one piece, so dragging backwards undoes the
		/// chain.
		/// </summary>
		public bool ProcessTouchedPiece (Piece piece)
		{
			if (pieces.Count == 0) {
				Add (piece);
				container.Hide ();
				piece.ShowSelectablePieces();
				cards.HideAllIcons ();
				return true;
			} else {
				var last = pieces.Last ();

				if (!pieces.Contains (piece) && piece.IsLinkable (last)) {
					Add (piece);
					return true;
				}
				if (pieces.Count > 1 && pieces.LastIndexOf (piece) == pieces.Count - 2) {
					Remove ();
					return true;
				}
				return false;
			}
		}

		void Add (Piece piece)
		{
			if (pieces.Count > 0) {
				LinkLine (pieces.Last (), piece);
			}
			pieces.Add (piece);

			// The sound index rises with chain length but stops at 13, so a chain of 20 plays the
			// same sound as a chain of 13.
			int index = Mathf.Min(Count, 13);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(string.Format("se018_{0:00}", index));
			UpdateEffect ();
		}

		void LinkLine (Piece piece1, Piece piece2)
		{
			var pos1 = piece1.gameObject.transform.localPosition;
			var pos2 = piece2.gameObject.transform.localPosition;
			var line = SingletonMonoBehaviour<WidgetPool>.Instance.GetWidget (LinePrefab, container.gameObject);
			line.transform.localPosition = (pos1 + pos2) / 2.0f;
			line.transform.rotation = Quaternion.identity;
			var delta = pos1 - pos2;
			// Atan2(x, y) measures the angle from the y axis. For delta (1, 0) it gives 90
			// degrees, and rotating by -90 turns the line's local y axis onto the segment.
			var radian = Mathf.Atan2 (delta.x, delta.y);
			line.transform.Rotate (new Vector3 (0, 0, -Mathf.Rad2Deg * radian));
			lines.Add (line.GetComponent<UISprite>());
		}

		void Remove ()
		{
			if (pieces.Count == 0) {
				return;
			}
			var piece = pieces.Last ();
			piece.Cancel ();
			piece = pieces.Last ();
			piece.Cancel ();
			pieces.RemoveAt (pieces.Count - 1);
			// A chain of one piece has no line, so only a removal that leaves pieces behind has a
			// line to release.
			if (pieces.Count > 0) {
				var line = lines.Last ();
				lines.RemoveAt (lines.Count - 1);
				SingletonMonoBehaviour<WidgetPool>.Instance.ReleaseWidget (line.gameObject, 0);
			}
			UpdateEffect ();
		}

		void UpdateEffect ()
		{
			var previousActiveSkillCount = activeSkillCount;
			activeSkillCount = SingletonMonoBehaviour<DeckController>.Instance.CountInvokableSkill(pieces);
			var effectPrefab = activeSkillCount > 0 ? ActiveSelectPrefab : NormalSelectPrefab;
			var lineSprite = activeSkillCount > 0 ? "battle_panel_joint_blue" : "battle_panel_joint";
			foreach (var piece in pieces) {
				piece.Select (effectPrefab);
				// The flash plays only when the count of invokable skills rises, not on every
				// change to the chain.
				if (previousActiveSkillCount < activeSkillCount) {
					var flash = SingletonMonoBehaviour<WidgetPool>.Instance.GetWidget (FlashPrefab, container.gameObject);
					flash.transform.localPosition = piece.transform.localPosition;
					SingletonMonoBehaviour<WidgetPool>.Instance.ReleaseWidget(flash, 0.5f);
				}
			}
			foreach (var line in lines) {
				line.spriteName = lineSprite;
			}
		}

		public void Cancel ()
		{
			foreach (var piece in pieces) {
				piece.Cancel ();
			}
			Clear ();
		}

		public void Clear ()
		{
			if (cards != null) {
				cards.CancelAllIcons();
			}
			foreach (var line in lines) {
				SingletonMonoBehaviour<WidgetPool>.Instance.ReleaseWidget(line.gameObject, 0);
			}
			lines.Clear ();
			pieces.Clear ();
		}

		public IList<Piece> ExpandChain ()
		{
			var expanded = new List<Piece> ();
			ExpandRecursive (this.pieces, expanded);
			return expanded;
		}

		/// <summary>
		/// Depth-first over each piece's Chain results. The Contains check keeps every piece once
		/// and stops cycles between chained pieces from recursing forever.
		/// </summary>
		void ExpandRecursive (IList<Piece> targets, List<Piece> expanded)
		{
			foreach (var piece in targets) {
				if (expanded.Contains (piece)) {
					continue;
				}
				expanded.Add (piece);
				var chained = piece.Chain ();
				if (chained == null || chained.Count == 0) {
					continue;
				}
				ExpandRecursive (chained, expanded);
			}
		}

		public int Damage (int basic)
		{
			var damage = 0;
			for (int i=0; i<pieces.Count; i++) {
				// The first two pieces each add basic / 2 in integer division. Later pieces grow
				// slowly: with basic 100, index 2 adds 52 (52.5 truncated) and index 3 adds 55.
				damage += (int)(i <= 1 ? basic / 2 : (basic / 2.0f) * (1.0f + 0.05f * Mathf.Pow(i - 1, 1.2f)));
			}
			return damage;
		}

		public bool ContainsSpecial ()
		{
			return pieces.Any(p => p.IsSpecial ());
		}

		public bool CanAttack ()
		{
			// A single piece can attack only if it is special. Otherwise a chain needs at least
			// two pieces.
			return IsSpecialPieceLink () || Count > 1;
		}
	}
}
