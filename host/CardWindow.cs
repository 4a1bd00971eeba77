// Stand-in for the saved window reference of the card windows' scenes (cardDetailWindow, powerUpEffect, limitBreakEffect): the window that the scene's script closes when it is done is the scene's root object.
using System.Linq;
using System.Reflection;
using UnityEngine;

public class CardWindow : MonoBehaviour
{
	static readonly string[] WINDOW_FIELDS = { "windowRoot", "powerUpEffectWindow", "limitBreakWindowRoot" };

	// The root's first component: runs before the window's script wakes.
	void Awake()
	{
		foreach (var field in WINDOW_FIELDS) {
			if (GetComponents<MonoBehaviour>().Any(script => script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) != null)) {
				Engine.Link(gameObject, field, gameObject);
			}
		}
	}
}
