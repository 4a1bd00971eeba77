/*
 * Opens a debug panel under the OverlayController, creating it from the prefab on the first click
 * and reusing it afterwards.
 */
using UnityEngine;

namespace Puzzle {
	public class DebugButton : MonoBehaviour {
		[SerializeField] private GameObject debugPanelPrefab;
		DebugPanel _panel;
		public void OnClick(){
			if(this._panel == null){
				var obj = NGUITools.AddChild(SingletonMonoBehaviour<OverlayController>.Instance.gameObject,this.debugPanelPrefab);
				_panel = obj.GetComponent<DebugPanel>();
			}
			_panel.Show();
		}
	}
}
