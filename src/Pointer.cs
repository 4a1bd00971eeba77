/*
 * Marker object that starts hidden and is shown either with a local pose and a fade-in, or at a
 * world position with no tween.
 */
using UnityEngine;

public class Pointer : MonoBehaviour {

	[SerializeField]TweenAlpha tAlpha;

	void Awake () {
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Rotation is reset to identity before rot is applied as Euler angles, so repeated calls do
	/// not accumulate rotation.
	/// </summary>
	public void Show(Vector3 pos, Vector3 rot) {
		transform.localPosition = pos;
		transform.localRotation = Quaternion.identity;
		transform.Rotate(rot);
		gameObject.SetActive(true);
		tAlpha.PlayForward();
	}

	/// <summary>
	/// Uses world position and skips the alpha tween, unlike Show.
	/// </summary>
	public void SetPointer(Vector3 center) {
		this.gameObject.SetActive(true);
		this.transform.position = center;
	}
}
