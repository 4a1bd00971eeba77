/*
 * Declares a component whose OnClick method has an empty body.
 */
using UnityEngine;

public class ClearCacheAndRestart : MonoBehaviour {

  private void OnClick ()
  {
  }
}
