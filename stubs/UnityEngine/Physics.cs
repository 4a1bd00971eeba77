// Stand-in for the Unity engine: Physics, whose rays hit the collider of the object the device touches (no geometry).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			var hits = RaycastAll(ray);
			hit = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			var target = Engine.touchTarget;
			if (target == null || !target.activeInHierarchy) return new RaycastHit[0];
			// An object that takes touches has a collider in the scene; the stand-in adds one if it lacks it.
			var collider = target.GetComponent<Collider>();
			if (collider == null) collider = target.AddComponent<BoxCollider>();
			if (!collider.enabled) return new RaycastHit[0];
			return new RaycastHit[] { new RaycastHit { collider = collider } };
		}
	}
}
