/// <summary>
/// One state of the formation tap state machine; each tap returns the state that follows.
/// </summary>
public interface FormationState
{
    FormationState SelectDeckIcon(DeckCardIcon icon , FormationController controller);

    FormationState SelectListIcon(CardListIcon icon , FormationController controller);
}
