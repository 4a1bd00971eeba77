/// <summary>
/// What the detail window hands its buttons to: own cards and friends' cards differ.
/// </summary>
public interface DetailController
{
	void SetCard(CardDetailController controller);
	void InitButtons();
	void SetCardToMyPage();
	void TouchScreen();
}
