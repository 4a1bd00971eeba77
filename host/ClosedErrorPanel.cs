// Stand-in for the saved state of a scene's error panel: its root is closed until an error opens it.
using UnityEngine;

public class ClosedErrorPanel : MonoBehaviour
{
	void Awake()
	{
		GetComponent<ErrorPanel>().Hide();
	}
}
