using UnityEngine;

namespace Puzzle {
	public class ComboLabel : MonoBehaviour {
		UILabel label;
		void Awake(){
			this.label = GetComponent<UILabel>();
			this.label.enabled = false;
		}
		/// <summary>
		/// Shows the label 50 units above the piece. If it is called again before hideSec passes,
		/// the earlier hide is cancelled.
		/// </summary>
		public void ShowCombo(Piece piece,int damage,float hideSec = 0.5f){
			var pos  = piece.transform.localPosition;
			var figurePos = pos + new Vector3(0,50);
			label.transform.localPosition = figurePos;
			label.text = string.Format("{0}ATK",damage);
			label.enabled = true;
			this.CancelInvoke("Hide");
			this.Invoke("Hide",hideSec);
		}
		void Hide(){
			label.enabled = false;
		}
	}
}
