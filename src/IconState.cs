/// <summary>
/// State of a list icon; each value has a same-named setter on CardListIcon.
/// </summary>
public enum IconState
{
	Normal,
	Fixed,
	Base,
	Material,
	Leader,
	Sub,
	Selected,
	Sell,
	NoIcon,
	CostOver,
	InUse,
	TakeOff
}
