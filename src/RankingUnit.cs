/*
 * One ranking row, showing rank, best time, name, level and the leader card icon. Ranks below 4
 * also get a medal sprite whose name depends on friend or world mode.
 */
using UnityEngine;

public class RankingUnit : MonoBehaviour {

	[SerializeField] SimpleCardIcon cardIcon;
	[SerializeField] UILabel ranking;
	[SerializeField] TimeDisplay timeDisplay;
	[SerializeField] UILabel name;
	[SerializeField] UILabel level;
	[SerializeField] UISprite rankInSprite;

	public void SetUser(Response.RankingUser user, bool isFriendRanking)
	{
		ranking.text = string.Format("{0}位", user.ranking);
		timeDisplay.SetTime((int)user.bestTime);
		name.text = user.userName;
		level.text = string.Format("Lv{0}", user.level);
		cardIcon.SetCard(new Card(JsonDataCollection<Master.Card>.Find(user.leaderCardId)));
		// The rank is appended to the sprite name, so rank 2 in friend mode uses
		// "ranking_icon_friend2", and ranks of 4 or more hide the sprite.
		if (user.ranking < 4)
		{
			rankInSprite.alpha = 1f;
			if (isFriendRanking)
			{
				rankInSprite.spriteName = string.Format("ranking_icon_friend{0}", user.ranking);
			}
			else
			{
				rankInSprite.spriteName = string.Format("ranking_icon_all{0}", user.ranking);
			}
		}
		else
		{
			rankInSprite.alpha = 0f;
		}
	}
}
