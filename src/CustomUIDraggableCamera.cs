/*
 * Keeps a camera's vertical position and a UIScrollBar in step. InitScrollBar takes a y range from
 * rootForBounds, pulls both ends in by bgSize/screenHeight, and sizes the bar. Each LateUpdate
 * turns the camera's y into the bar value, and ScrollCard turns the bar value back into y.
 * stopScrollPage stops the bar update from moving the camera back through ScrollCard. Nothing is
 * synced until InitScrollBar has run.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera allows you to rotate or pan it by dragging the mouse or touch input.
/// </summary>
/// Object("MyPageCardCamera")にアタッチされ　　
/// CardDetailWindowのScrollBarのEventListenerDispatcherでの変化を受け取り

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Interaction/Draggable Camera")]
public class CustomUIDraggableCamera : UIDraggableCamera
{
	const float MIN_BAR_SIZE = 0.15f;
	private bool stopScrollPage;
	private float lenOfCenterTopY;
	private UIScrollBar scrollBar;
	private float bgSize;
	private float screenHeight;
	private float miny;
	private float maxy;
    
	public void InitScrollBar(UIScrollBar uiScrollBar){
		
		scrollBar = uiScrollBar;
		// A value of 1 maps to maxy, the top of the range.
		scrollBar.value = 1;
		
		bgSize = GameObject.Find("BoxCenter").GetComponent<UISprite>().height;
		screenHeight = GameObject.Find("BackGroundRoot").GetComponent<UIRootScale>().Height;
		var bounds = NGUIMath.CalculateAbsoluteWidgetBounds (rootForBounds);
		miny = bounds.min.y + bgSize/screenHeight;
		maxy = bounds.max.y - bgSize/screenHeight;
		
		//安全策
		int barHeight = scrollBar.GetComponent<UISprite>().height;
		// Example: a range of 2.0 and a screenHeight of 960 give 1920; a bar height of 240 gives
		// 0.125, which is raised to the 0.15 minimum.
		float barPageHeight = (Mathf.Abs(maxy - miny))*screenHeight;
		float barSize = barHeight / barPageHeight;
		scrollBar.barSize = barSize < MIN_BAR_SIZE ? MIN_BAR_SIZE : barSize;
	}
	
	void LateUpdate(){
		if(scrollBar != null){
			UpdateScrollBar();	
		}
	}
	
	void UpdateScrollBar (){
		stopScrollPage = true;
		// InverseLerp clamps to 0..1, so past either end the bar rests at that end.
		scrollBar.value = Mathf.InverseLerp(miny, maxy, transform.position.y);
		stopScrollPage = false;
	}
	
	//privateのイベントリスナー（別のバーと共用になる）
	/// Object("MyPageCardCamera")をバーでスクロールさせると呼ばれる
	public void ScrollCard(){
		if(!stopScrollPage){
			float posY = Mathf.Lerp(miny, maxy, scrollBar.value );
			// Only y is taken from the bar; x is kept and z is set to 0.
			gameObject.transform.position = new Vector3(transform.position.x, posY, 0);
		}
	}
}
