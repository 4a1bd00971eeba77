// Stand-in for the Unity engine: Behaviour, a component that can be enabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool on = true;

		public bool enabled
		{
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy && go.inScene)
					Engine.Send(mb, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}
}
