/// <summary>
/// Stat totals of a deck, as DeckStatusRenderer shows them.
/// </summary>
public interface IDeck
{
	int atk { get; }
	int def { get; }
	int hp { get; }
	int recovery { get; }
	int cost { get; }
}
