/*
 * Keeps the GameObject holding this component alive across scene loads.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad (this.gameObject);
	}
}
