/// <summary>
/// Device kinds as the server numbers them (deviceKind of requests and m_shop_stone).
/// </summary>
public static class DeviceKind
{
	public const int iOS = 1;
	public const int Android = 2;
}
