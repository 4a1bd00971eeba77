using UnityEngine;

/// <summary>
/// The loading pop-up shown while a request is in flight; it stays up until Hide.
/// </summary>
public class PopUpLoading : SingletonMonoBehaviour<PopUpLoading>
{
	[SerializeField]
	private GameObject root;

	public void Show()
	{
		root.SetActive(true);
	}

	public void Hide()
	{
		root.SetActive(false);
	}
}
