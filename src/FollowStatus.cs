/// <summary>
/// The relation to another player, as the server's friendStatus numbers it (the friend list kinds
/// 1 friend, 2 follow, 3 follower; Friend.CanFollow is 3 and 4).
/// </summary>
public enum FollowStatus
{
	Friend = 1,
	Follow = 2,
	Follower = 3,
	Guest = 4
}
