/*
 * Hides the card back sprite while the card is turned a half turn about its Y axis, shows it
 * otherwise, and can destroy its own object.
 */
using UnityEngine;

public class ChangeCardBack : MonoBehaviour {

	[SerializeField]
	UISprite cardBack;

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)){
			cardBack.alpha = 0;
		}
		if(transform.localRotation.y == 1f || transform.localRotation.y == -1f){
			cardBack.alpha = 0;
		}
		else{
			cardBack.alpha = 1;
		}

	}

	public void DestroyTheCard(){
		Destroy (this.gameObject);
	}
}
