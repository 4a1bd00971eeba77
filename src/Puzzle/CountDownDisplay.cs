/*
 * Plays the pre-battle countdown in the centre display. Each CountDown call shows the current
 * number and lowers it, and once the count is 0 the next call plays the start tween. StartGame
 * tells EventNotifier to begin the first wave.
 */
using UnityEngine;

namespace Puzzle {
	public class CountDownDisplay : MonoBehaviour
	{
		[SerializeField] private TweenScale ready;
		[SerializeField] private TweenScale start;
		[SerializeField] GameObject numObj;
		int count;
		UISprite numSprite;
		TweenScale numScale;

		void Awake ()
		{
			// Counts down 3, 2, 1, then plays the start tween once the count reaches 0.
			this.count = 3;
			this.numSprite = this.numObj.GetComponent<UISprite>();
			this.numScale = this.numObj.GetComponent<TweenScale>();
		}
	
		public void CountDown(){
			if(count == 0){
				this.ShowStart();
				return;
			}
			// The number is part of the sprite name, e.g. count 3 gives battle_CenterNO3_Normal.
			this.numSprite.spriteName = string.Format("battle_CenterNO{0}_Normal",count);
			count--;
			this.numScale.ResetToBeginning();
			this.numScale.PlayForward();
		}
		public void ShowReady(){
			this.ready.PlayForward();
		}
		public void ShowStart(){
			this.start.PlayForward();
		}
		public void Hide(){
			this.gameObject.SetActive(false);
		}
		public void StartGame(){
			SingletonMonoBehaviour<EventNotifier>.Instance.FirstWave();
		}
	}
}
