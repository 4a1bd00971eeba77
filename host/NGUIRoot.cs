// Stand-in for the scenes' UI root object named "NGUIRoot", which the code finds by name: the engine names a scene's root object after its first component.
using UnityEngine;

public class NGUIRoot : MonoBehaviour
{
}
