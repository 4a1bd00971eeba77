/// <summary>
/// Shutter colour of a gacha draw. GachaShutter indexes underShutters with it, in this order.
/// </summary>
public enum ShutterColor
{
	Black = 0,
	Gold = 1,
	Red = 2
}
