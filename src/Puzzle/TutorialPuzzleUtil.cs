#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

#endregion

namespace Puzzle {
	public class TutorialPuzzleUtil {
		private MessageWindow window;
		private PieceContainer container;
		private Pointer pointer;
		private Point point;
		private bool tapped;

		public TutorialPuzzleUtil() {
			window = SingletonMonoBehaviour<MessageWindowNode>.Instance.GetWindow();
			container = SingletonMonoBehaviour<PieceContainer>.Instance;
			pointer = container.GetPointer();
		}

		public void InitPieceContainer() {
			var list = InitPieceList();
			foreach (var n in list) {
				container.ReservePiece((Piece.Type)n);
			}
		}

		public List<int> InitPieceList() {
			var list = new List<int> {
				// 0
				1, 1, 1, 1, 1, 1, 1, 1, 1,
				// 9
				3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
				// 23
				1, 1, 1, 1, 1, 1, 1, 1, 1,
				// 32
				1, 1, 2, 3, 3,
			};
			list[9] = 4;
			list[10] = 2;
			list[13] = 4;
			list[14] = 4;
			list[15] = 1;
			list[16] = 2;
			list[17] = 1;
			list[18] = 2;
			list[20] = 2;
			list[22] = 2;
			return list;
		}

		public void ShowMessageAndPointer(string message, Point point) {
			this.point = point;
			window.SetText(message);
			window.Open();
	window.OpenMessage();
			ShowLinkLine(point);
		}

		public void ShowLinkLine(Point point) {
			this.point = point;
			var piece = container.GetPiece(point);
	var pieces = piece.GetSelectablePieces();
			var sorted = pieces.OrderBy(p => p.point);
			var transforms = sorted.Select(p => p.transform);
			pointer.MovePath(transforms.ToList());
			piece.ShowSelectablePieces();
			pointer.Show();
		}

		public void Retry() {
			if (point == null) {
				Debug.LogError("Point is not set.");
				return;
			}
#if !UNITY_EDITOR
                Handheld.Vibrate();
#endif
			container.GetPiece(point).ShowSelectablePieces();
		}

		public void HideWindowAndPointer() {
			point = null;
			window.CloseMessage();
			window.Close();
			pointer.Hide();
		}

		public static bool CheckPiecesCountAndType(int count, Piece.Type type, IList<Piece> pieces) {
			return pieces.All(p => p.type == type) &&
				!(pieces.Count < count);
		}

		public IEnumerator WaitForTap() {
			tapped = false;
			while (!tapped) {
				yield return new WaitForEndOfFrame();
			}
		}

		public void UpdateTouch() {
			tapped = Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended;
		}
	}
}
