/*
 * State machine for deck formation. FormationContext passes each tap to its current FormationState
 * and keeps the state that comes back. The three states are: nothing selected, a deck slot
 * selected, and a list card selected. The current selection lives on FormationController as
 * selectedDeckIcon or selectedCard. Picking a deck slot and then a list card, or a card and then a
 * slot, puts the card into the slot and returns to the nothing-selected state. Both state and
 * controller must be set before the first tap.
 */
using UnityEngine;

public class FormationContext {

    //状態維持、内容変更
    public FormationState state { get; set; }

    public FormationController controller { get; set; }

    public void SelectDeckIcon(DeckCardIcon icon)
    {
        state = state.SelectDeckIcon(icon , controller);
    }

    public void SelectListIcon(CardListIcon icon)
    {
        state = state.SelectListIcon(icon , controller);
    }
}

public class ConcreteState_NotSelect : FormationState
{
    /// <summary>
    /// Both an empty slot and a filled slot become selected and move to deck-select; any other slot
    /// state leaves things unchanged.
    /// </summary>
    public FormationState SelectDeckIcon(DeckCardIcon icon , FormationController controller)
    {
        if (icon.state == DeckIconState.NoIcon)
        {
            icon.NoIconSelected();
            controller.selectedDeckIcon = icon;
            return new ConcreteState_DeckSelect();
        }
        else if(icon.state == DeckIconState.CardInserted)
        {
            controller.selectedDeckIcon = icon;
            icon.CardSelected();
            return new ConcreteState_DeckSelect();
        }

        return this;
    }

    public FormationState SelectListIcon(CardListIcon icon , FormationController controller)
    {
        // Only a Normal list icon can be selected; InUse or other states are ignored.
        if (icon.state == IconState.Normal)
        {
            icon.Selected();
            controller.selectedCard = icon;
            return new ConcreteState_ListSelect();
        }

        return this;
    }

}

public class ConcreteState_DeckSelect : FormationState
{
    /// <summary>
    /// Tapping another slot moves the selection to it and resets the one selected before. Tapping
    /// the selected slot again clears the selection and returns to the nothing-selected state.
    /// </summary>
    public FormationState SelectDeckIcon(DeckCardIcon icon , FormationController controller)
    {
        FormationState resultState = null;

        switch(icon.state)
        {
            case DeckIconState.NoIcon:
                //選択しているアイコンを未選択状態にする
                ResetSelect(controller.selectedDeckIcon);

                //アイコンを選択状態にする
                controller.selectedDeckIcon = icon;
                icon.NoIconSelected();
                resultState = this;
	            break;

	        case DeckIconState.NoIconSelected:
	            //選択アイコンを未選択状態にする
	            controller.selectedDeckIcon = null;
                icon.NoIcon();
                resultState = new ConcreteState_NotSelect();
                break;
            
            case DeckIconState.CardInserted:
                //選択しているアイコンを未選択状態にする
                ResetSelect(controller.selectedDeckIcon);

                //アイコンを選択状態にする
                controller.selectedDeckIcon = icon;
                icon.CardSelected();
                resultState = this;
	            break;
	            
	        case DeckIconState.CardSelected:
	            //選択アイコンを未選択状態にする
	            controller.selectedDeckIcon = null;
	            icon.CardInserted();
	            
	            resultState = new ConcreteState_NotSelect();
	            break;             
                
            default:
                break;
        }

        return resultState;
    }

    public FormationState SelectListIcon(CardListIcon icon , FormationController controller)
    {
        //カードリストから選択された場合
        if (icon.state == IconState.Normal)
        {
            //カードをはめる
            controller.selectedDeckIcon.InitDeckCardIcon(
                icon.card ,
                DeckIconState.CardInserted, 
                controller.selectedDeckIcon.isLeader);

            controller.selectedDeckIcon = null;

            return new ConcreteState_NotSelect();

        }
        else if(icon.state == IconState.TakeOff)
        {
            //リーダーにカード外しを使うやつがタップしたら何もしない
            if (controller.selectedDeckIcon.isLeader)
            {
                return this;
            }

            //カードを外す
            controller.selectedDeckIcon.NoIcon();

            return new ConcreteState_NotSelect();
        }

        return this;

    }

    /// <summary>
    /// Returns a selected slot to its unselected form, filled or empty; slots in other states are
    /// left as they are.
    /// </summary>
    private void ResetSelect(DeckCardIcon icon)
    {
        if (icon.state == DeckIconState.CardSelected)
        {
            icon.CardInserted();
        }
        else if (icon.state == DeckIconState.NoIconSelected)
        {
            icon.NoIcon();
        }

    }
}

public class ConcreteState_ListSelect : FormationState
{
    public FormationState SelectDeckIcon(DeckCardIcon icon, FormationController controller)
    {
        // An empty or filled slot receives the selected card, with false passed as the leader
        // flag, and the selection is cleared.
        if (icon.state == DeckIconState.NoIcon || icon.state == DeckIconState.CardInserted)
        {
            //カードをはめる
            icon.InitDeckCardIcon(controller.selectedCard.card,
                DeckIconState.CardInserted,
                false);

            //選択アイコンを未選択状態にする
            controller.selectedCard = null;

            return new ConcreteState_NotSelect();
        }

        return this;
    }

    public FormationState SelectListIcon(CardListIcon icon, FormationController controller)
    {
        // Tapping another Normal card moves the selection to it. Tapping the selected card again
        // clears it and returns to the nothing-selected state.
        if (icon.state == IconState.Normal)
        {
            controller.selectedCard.Normal();
            controller.selectedCard = icon;
            icon.Selected();

            return this;
        }
        else if (icon.state == IconState.Selected)
        {
            controller.selectedCard.Normal();
            controller.selectedCard = null;

            return new ConcreteState_NotSelect();
        }

        return this;
    }
}
