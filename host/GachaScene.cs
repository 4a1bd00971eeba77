// Stand-in for the saved parts of the gacha effect scene (additive) that its serialized fields do not make: the scene's root is the effect's root, which the effect destroys at its end; the route's link back to the effect; the route's points, the start points (101-105) at the origin and the light pillars (1-60) one after another along -z, so that each route ends past z = -0.7, where the card injection starts; the shutter's widget.
using UnityEngine;

public class GachaScene : MonoBehaviour
{
	void Awake()
	{
		Engine.Link(gameObject, "gachaEffectRoot", gameObject);
		var route = transform.Find("routeController");
		Engine.Link(route.gameObject, "controller", gameObject);
		var points = route.Find("PointHolder");
		for (int i = 1; i <= 60; i++) {
			Point(points, i.ToString(), new Vector3(0f, 0f, -0.02f * i));
		}
		for (int i = 101; i <= 105; i++) {
			Point(points, i.ToString(), Vector3.zero);
		}
		transform.Find("shutter").gameObject.AddComponent<UIWidget>();
	}

	static void Point(Transform holder, string name, Vector3 position)
	{
		var point = new GameObject(name);
		point.transform.parent = holder;
		point.transform.localPosition = position;
	}
}
