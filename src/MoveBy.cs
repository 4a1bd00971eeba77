/*
 * Slides the object in with its TweenPosition: the tween starts at the placed local position plus
 * offset and ends back at the placed position, and it is rewound whenever the object is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]
public class MoveBy : MonoBehaviour
{
  public Vector3 offset;

  TweenPosition pos;
  void Awake ()
  {
    pos = GetComponent<TweenPosition>();
    // The position is captured before any movement, so offset (2,0,0) on an object placed at
    // (5,0,0) starts the tween at (7,0,0) and ends at (5,0,0).
    pos.to = transform.localPosition;
    pos.from = transform.localPosition + offset;
    pos.ResetToBeginning ();
  }

  void OnDisable ()
  {
    pos.ResetToBeginning ();
  }
}
