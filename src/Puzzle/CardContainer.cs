/*
 * Builds the party display for a battle and queues abnormal-condition notices. SetMembers fills
 * four slots, and SetLeader and SetFriend each place a LeaderCard under their own parent object.
 * Icons made by SetMembers are remembered so HideAllIcons and CancelAllIcons reach them.
 * AddAbnormalCondition only queues a type; the coroutine begun in Start shows the queued types one
 * at a time, waiting each time until FinishTween clears the playing flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Puzzle {
	public class CardContainer : SingletonMonoBehaviour<CardContainer> {
		[SerializeField] private GameObject SubCardPrefab;
		[SerializeField] private GameObject leader;
		[SerializeField] private GameObject friend;
		[SerializeField] private UITable subIconRoot;
		[SerializeField] private UITable table;
		[SerializeField] private Texture skillStanTexture;
		[SerializeField] private Texture statusStanTexture;
		[SerializeField] private UITexture abnormalDisplay;
		[SerializeField] private TweenScale scale;
		[SerializeField] private HideForegroundParticle hideParticles;
	
		private IList<CardIcon> _icons;
		private IList<CardIcon> icons{
			get{
				return this._icons = this._icons ?? new List<CardIcon>() ;
			}
		}
		Queue<Master.AbnormalCondition.Type> statusQueue = new Queue<Master.AbnormalCondition.Type>();
		void Start(){
			StartCoroutine(ShowAbnormalCondition());
		}
		public void Reposition(){
			subIconRoot.Reposition();
			table.Reposition();
		}
		public IList<MemberCard> SetMembers(IList<Card> cards){
			var members = new List<MemberCard>();
			// Always four slots: with 2 cards, slots 0 and 1 get icons and slots 2 and 3 get
			// 75-wide placeholder sprites; cards past the fourth are ignored.
			for(int i=0;i<4;i++){
				if(i<cards.Count){
					var icon = NGUITools.AddChild(subIconRoot.gameObject,SubCardPrefab);
					// Only member icons are tracked; leader and friend icons are not in this list.
					icons.Add(icon.GetComponent<CardIcon>());
					var memberCard = icon.AddComponent<MemberCard>();
					memberCard.SetCard(cards[i]);
					members.Add(memberCard);
				}else{
					var placeholder = NGUITools.AddChild<UISprite>(subIconRoot.gameObject);
					placeholder.width = 75;
					placeholder.name = "placeholder";
				}
			}
			return members;
		}
		public LeaderCard SetLeader(Card card){
			return this.AddLeaderCard(this.leader,card);
		}
		public LeaderCard SetFriend(Card card){
			return this.AddLeaderCard(this.friend,card);
		}
		LeaderCard AddLeaderCard(GameObject parent, Card card){
			var obj = NGUITools.AddChild(parent,SubCardPrefab);
			obj.transform.localPosition += new Vector3(37.5f,37.5f);
			var leaderCard = obj.AddComponent<LeaderCard>();
			leaderCard.SetCard(card);
			// The ready effect comes from the parent object, not from the new icon.
			leaderCard.SetReadyEffect(parent.GetComponent<LeaderSkillReady>());
			return leaderCard;
		}
		public void HideAllIcons(){
			foreach(var icon in icons){
				icon.Hide();
			}
		}
		public void CancelAllIcons(){
			foreach(var icon in icons){
				icon.Cancel();
			}
		}
		public void AddAbnormalCondition(Master.AbnormalCondition.Type type){
			this.statusQueue.Enqueue(type);
		}
		bool isPlaying = false;
		IEnumerator ShowAbnormalCondition(){
			while(true){
				// Waits a frame at a time while a notice is showing or nothing is queued, so
				// queued types are shown in order, one per tween.
				while(isPlaying || statusQueue.Count == 0){
					yield return null;
				}
				var type = statusQueue.Dequeue();
				// Types other than the two stan types keep the previous texture but still replay
				// the tween.
				switch(type){
				case Master.AbnormalCondition.Type.StatusStan:
					this.abnormalDisplay.mainTexture = this.statusStanTexture;
					break;
				case Master.AbnormalCondition.Type.MemberSkillStan:
					this.abnormalDisplay.mainTexture = this.skillStanTexture;
					break;
				}
				scale.ResetToBeginning();
				scale.PlayForward();
				// Stays true until FinishTween is called; until then no further notice is shown.
				isPlaying = true;
			}
		}
		public void FinishTween(){
			this.isPlaying = false;
		}
	}
}
