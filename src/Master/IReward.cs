namespace Master
{
	/// <summary>
	/// One reward row of master data, as RewardRenderer shows it.
	/// </summary>
	public interface IReward
	{
		RewardType RewardType { get; }
		long rewardId { get; }
		long rewardNum { get; }
	}
}
