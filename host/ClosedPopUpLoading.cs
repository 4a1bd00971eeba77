// Stand-in for the saved state of a scene's loading pop-up: closed until a request opens it.
using UnityEngine;

public class ClosedPopUpLoading : MonoBehaviour
{
	void Awake()
	{
		GetComponent<PopUpLoading>().Hide();
	}
}
