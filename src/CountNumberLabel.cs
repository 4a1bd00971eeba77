/*
 * Writes AnimationValue's tweened value into a UILabel through a format string; the default format
 * prints a whole number.
 */
using UnityEngine;

public class CountNumberLabel : AnimationValue {
	[SerializeField]protected string format;
	protected UILabel label;
	
	protected virtual void Awake () {
		label = GetComponent<UILabel>();
		if(format == null || format.Length == 0){
			format = "{0:0}";
		}
	}
	
	public override void UpdateValue(float value){
		// The cast truncates, so 12.9 shows as 12.
		label.text = string.Format(format, (int)value);
	}
}
