/// <summary>
/// The main-menu pages. BannerButton casts the server's bannerType to this enum, so banners name
/// a page by its number here (Menu 0 ... Invitation 12).
/// </summary>
public enum PageStatus
{
	Menu,
	StageSelect,
	Card,
	Shop,
	Gacha,
	Friend,
	Present,
	Capture,
	Setting,
	Rule,
	SerialCode,
	Ralbenor,
	Invitation
}
