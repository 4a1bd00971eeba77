/// <summary>
/// The four draws of the gacha page. ConfirmWindow sends (int)kind as the server's gachaId, so
/// each value is its gacha's id.
/// </summary>
public enum GachaKind
{
	SingleEvaStone = 1,
	MultiEvaStone = 2,
	SingleFriend = 3,
	MultiFriend = 4
}
