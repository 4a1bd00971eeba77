/// <summary>
/// State of a deck slot icon; the names must equal DeckCardIcon's methods, which
/// ChangeIconState invokes by name.
/// </summary>
public enum DeckIconState
{
	NoIcon,
	NoIconSelected,
	CardInserted,
	CardSelected,
	CostOver
}
