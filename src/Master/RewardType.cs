global using PresentState = Master.RewardType;

namespace Master
{
	/// <summary>
	/// Reward codes of presents, login bonuses and mission rewards (Card 1 and Gold 3 as in
	/// Response.Drop.Type). Menu code names the same codes PresentState, with Money and
	/// FriendPoint for Gold and FP.
	/// </summary>
	public enum RewardType
	{
		Card = 1,
		Item = 2,
		Gold = 3,
		FP = 4,
		Exp = 5,
		Stone = 6,
		Money = Gold,
		FriendPoint = FP
	}
}
