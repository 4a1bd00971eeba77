/*
 * Shows a damage number at a local position, plays its scale tween, and hands the object back to
 * the widget pool after one second.
 */
using UnityEngine;

public class DamageLabel : MonoBehaviour {
	UILabel label;
	TweenScale scale;
	void Awake(){
		label = GetComponent<UILabel>();
		scale = GetComponent<TweenScale>();
	}
	public void ShowDamage(int damage,Vector3 localPos){
		transform.localPosition = localPos;
		
		label.text = damage.ToString();
		
		scale.PlayForward();
		var pool = SingletonMonoBehaviour<WidgetPool>.Instance;
		pool.ReleaseWidget(this.gameObject,1.0f);
	}
}
