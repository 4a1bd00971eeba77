/*
 * Lets the player edit one of several decks, each shown as a page in a centered scroll view, next
 * to a paged card list. Start builds a state context and centers the main deck; Update watches
 * which page is centered, saves the deck being left and loads the new one. Taps are handed to the
 * context, then SaveCurrentDeck copies the slot icons into currentDeck by position. ExecuteSort
 * then repaints list icons as leader, sub, selected or normal and marks cost overruns. Closing the
 * page first posts the deck to the server and closes only on success.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FormationController : CardListController {

  [SerializeField] private UICenterOnChild deckCenterOnChild;
  [SerializeField] private UILabel deckIndexLabel;
  [SerializeField] private GameObject deckScrollView;

  public CardListIcon selectedCard;
  public DeckCardIcon selectedDeckIcon;

  [SerializeField] private GameObject rightArrow;
  [SerializeField] private GameObject leftArrow;
  [SerializeField] private DeckStatusRenderer deckStatus;
  
  private GameObject centeredObject;
  private Response.Deck currentDeck;
  /// <summary>
  /// Maps slot position, starting at 1, to the slot icon objects of the centered page; InitDeck
  /// rebuilds it for each deck.
  /// </summary>
  IDictionary<int, GameObject> selectedDeck;
  /// <summary>
  /// Deck pages in child order; PreviousDeck and NextDeck index this list with deckIndex, so child
  /// order must follow deck numbering.
  /// </summary>
  List<GameObject> deckObjects;
  /// <summary>
  /// Zero-based index into PlayerStatus.Decks, while deck numbers are one-based: main deck 3 gives
  /// index 2.
  /// </summary>
  private int deckIndex;

  private FormationContext context;
  private CardIconHolder iconHolder;
  private int maxDeckCost;

  void Start() {
    maxDeckCost = PlayerStatus.maxCost;
    context = new FormationContext();
    context.controller = this;
    context.state = new ConcreteState_NotSelect();
    cardListCameraInitPosition = new Vector3(1020.0f, -202.0f, 0.0f);
    base.Start();
    deckIndex = PlayerStatus.mainDeckNo - 1;
    deckCenterOnChild.Recenter();
    // Centers the page named after the main deck number, e.g. "Deck3" for deck 3.
    deckCenterOnChild.CenterOn(deckScrollView.transform.FindChild(string.Format("Deck{0}", PlayerStatus.mainDeckNo)));
    // Remembered so Update can spot a page change by comparing it with the scroll view's current
    // centered object.
    centeredObject = deckCenterOnChild.centeredObject;
    InitDeck(PlayerStatus.Decks[deckIndex]);

    UpdateDeckChangeArrow();
    deckObjects = new List<GameObject>();
    foreach (Transform deck in deckCenterOnChild.gameObject.transform) {
      deckObjects.Add(deck.gameObject);
    }

    SaveCurrentDeck();
    UpdateDeckStatus();
    UpdateDeckLabel();
  }

  void Update() {
    // The centered page changes when the user swipes or taps an arrow; this block runs once per
    // change.
    if (centeredObject != deckCenterOnChild.centeredObject) {
      // Stores the icons of the page being left into currentDeck before both are replaced.
      SaveCurrentDeck();
      // A new page whose name sorts after the old one (Deck2 after Deck1) moves the index up by
      // one, otherwise down by one.
      if(centeredObject.name.CompareTo(deckCenterOnChild.centeredObject.name) == -1){
        deckIndex++;
      } else {
        deckIndex--;
      }
      SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se013");
      centeredObject = deckCenterOnChild.centeredObject;
      InitDeck(PlayerStatus.Decks[deckIndex]);
      SaveCurrentDeck();
      UpdateDeckLabel();
      // Selection is reset because the selected icons belong to the page just left.
      context.state = new ConcreteState_NotSelect();
      selectedDeckIcon = null;
      selectedCard = null;

      UpdateDeckChangeArrow();
      UpdateDeckStatus();
      ExecuteSort();
    }
  }

  private void UpdateDeckLabel () {
    // deckIndex 2 shows "Deck 03".
    deckIndexLabel.text = string.Format ("Deck {0:00}", (deckIndex + 1));
  }

  private void UpdateDeckChangeArrow() {
    // Index 0 hides the left arrow and index 4 hides the right one.
    if (deckIndex == 0) {
      leftArrow.SetActive(false);
    }
    else if (deckIndex == 4) {
      rightArrow.SetActive(false);
    }
    else {
      leftArrow.SetActive(true);
      rightArrow.SetActive(true);
    }
  }

  public void PreviousDeck() {
    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se013");
    // Only recenters the scroll view; Update then sees the change and steps the index, saves and
    // reloads.
    deckCenterOnChild.CenterOn(deckObjects[deckIndex - 1].transform);
  }
  
  public void NextDeck() {
    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se013");
    deckCenterOnChild.CenterOn(deckObjects[deckIndex + 1].transform);
  }

  private void CheckCostOverCard() {
    // Dispatches on the state's class name, so a state whose name matches no case falls to
    // default.
    switch (context.state.ToString()) {
    case "ConcreteState_NotSelect":
      // With nothing selected, each slot returns to its filled or empty look, dropping cost marks.
      foreach (Transform deckIcon in centeredObject.transform) {
        DeckCardIcon icon = deckIcon.GetComponent<DeckCardIcon>();
        if (icon.card != null) {
          icon.CardInserted();
        } else {
          icon.NoIcon();
        }
      }
      break;
    case "ConcreteState_DeckSelect":
      // Sums filled slots except the one being selected, whose card would be replaced; a list card
      // is marked over cost if adding it exceeds the limit, e.g. others 40 plus cost 12 against a
      // limit of 50.
      int deckCost = 0;
      foreach (Transform deckIcon in centeredObject.transform) {
        DeckCardIcon icon = deckIcon.GetComponent<DeckCardIcon>();
        if (icon.card != null && icon.state != DeckIconState.CardSelected) {
          deckCost += (int)icon.card.cost;
        }
      }
      foreach (Transform cardIcon in cardGrid.transform) {
        CardListIcon icon = cardIcon.GetComponent<CardListIcon>();
        if (icon.state == IconState.Normal || icon.state == IconState.CostOver) {
          if (deckCost + icon.card.cost > maxDeckCost) {
            icon.CostOver ();
          }
        }
      }
      break;
    case "ConcreteState_ListSelect":
      // Cost of the selected list card; if several icons were Selected, the last one wins.
      int selectCost = 0;
      foreach (Transform cardIcon in cardGrid.transform) {
        CardListIcon icon = cardIcon.GetComponent<CardListIcon>();
        if (icon.state == IconState.Selected) {
          selectCost = (int)icon.card.cost;
        }
      }
      int totalDeckCost = 0;
      foreach (Transform deckIcon in centeredObject.transform) {
        DeckCardIcon icon = deckIcon.GetComponent<DeckCardIcon>();
        if (icon.card != null) {
          totalDeckCost += (int)icon.card.cost;
        }
      }
      // Each filled slot is tested as if the selected card replaced it, each empty slot as if it
      // were added: total 45, slot card 10, selected 15 gives 50, not over a limit of 50.
      foreach (Transform deckIcon in centeredObject.transform) {
        DeckCardIcon icon = deckIcon.GetComponent<DeckCardIcon>();
        if (icon.card != null) {
          if (totalDeckCost - icon.card.cost + selectCost > maxDeckCost) {
            icon.CostOver();
          } else {
            icon.CardInserted();
          }
        } else {
          if (totalDeckCost + selectCost > maxDeckCost) {
            icon.CostOver();
          } else {
            icon.NoIcon();
          }
        }
      }
      break;
    default :
      break;
    }
  }

  private void UpdateDeckStatus () {
    deckStatus.SetDeck (currentDeck);
  }

  private void SaveCurrentDeck() {
    // Slot n in child order, counted from 1, is written to key n or removed when empty, so
    // currentDeck mirrors the page.
    int position = 1;
    foreach (Transform deckCardIcon in centeredObject.transform) {
      Card card = deckCardIcon.GetComponent<DeckCardIcon> ().card ;
      if (card != null) {
        currentDeck [position] = card;
      } else {
        currentDeck.Remove (position);
      }
      position ++;
    }
    UpdateDeckStatus();
  }

  void InitDeck(Response.Deck deck) {
    // The deck object from PlayerStatus.Decks is edited in place by later saves.
    currentDeck = deck;
    currentDeck.UpdateStatus ();
    int position = 1;
    selectedDeck = new Dictionary<int, GameObject>();
    foreach (Transform deckCardIcon in centeredObject.transform) {
      selectedDeck [position] = deckCardIcon.gameObject;
      position++;
    }

    // Reads slots 1 to 5, so a page needs at least five children; slot 1 is marked as leader.
    for (int i = 1; i <= 5; i++) {
      DeckCardIcon icon = selectedDeck [i].GetComponent<DeckCardIcon> ();
      Card card = currentDeck.Position (i);
      icon.SetLeader(i == 1);
      if (card == null) {
        icon.NoIcon();
      } else {
        icon.SetCard(card);
      }
    }
    ExecuteSort ();
  }

  public override void TapCardIcon(CardListIcon cardIcon) {
    context.SelectListIcon (cardIcon);
    SaveCurrentDeck ();
    ExecuteSort ();
  }

  public override void TapDeckCardIcon (DeckCardIcon cardIcon) {
    context.SelectDeckIcon (cardIcon);
    SaveCurrentDeck ();
    ExecuteSort ();
  }

  /*
  * 表示されているアイコンに設定を反映する
  */
  public override void ExecuteSort() {
    // Position 1 holds the leader; every other position counts as a sub card.
    Card leader = currentDeck.Position (1);
    Card selectedCard = null;
    if (this.selectedCard != null) {
      selectedCard = this.selectedCard.card;
    }
    var subList = currentDeck.cards
      .Where (p => p.Key != 1)
      .Select (p => p.Value)
      .ToList ();
    List<Card> pageCards = GetPageCard ();
    // The leading null lines pageCards up with the grid, whose first icon is the take-off icon, so
    // grid child n shows pageCards[n].
    pageCards.Insert (0, null);
    int index = 0;
    foreach(Transform cardIcon in cardGrid.transform) {
      CardListIcon icon = cardIcon.GetComponent<CardListIcon> ();
      if (index == 0) {
        icon.TakeOff ();
        index++;
      } else {
        if (index < pageCards.Count) {
          // Checks run leader, then sub, then selected, so a card in the deck never shows as
          // selected.
          if (leader != null && leader.Equals (pageCards[index])) {
            icon.Leader ();
          } else if (subList.Contains (pageCards [index])) {
            icon.Sub ();
          } else if (selectedCard != null && selectedCard.Equals (pageCards[index])) {
            icon.Selected ();
            // Icons are reused across pages, so the field is pointed at whichever icon now shows
            // the selected card.
            this.selectedCard = icon;
          } else {
            icon.Normal ();
          }
          icon.SetCard (pageCards [index]);
        } else {
          icon.NoIcon ();
        }
        index ++;
        icon.ShowLabel();
      }
    }
    // Runs after the states are set, so cost marks override the normal look.
    CheckCostOverCard ();
    SetSortButtonLabel();
  }

  public override void RemoveCurrentPage () {
    // Closing saves first; the page is removed only in OnSaveDeckSuccess, so on failure it stays
    // open.
    SaveDeck();
  }

  void SaveDeck() {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
    client = Network.NetworkUtil.GetClient();
    // Sends the one-based number of the deck currently centered.
    Network.IRequest request = client.MakeRequest ("deck/edit", new Network.DeckParam (deckIndex + 1), true);
    request.onSuccess = OnSaveDeckSuccess;
    request.onFail = OnSaveDeckFail;
    StartCoroutine(request.Connect ());
  }

  void OnSaveDeckSuccess(System.Collections.IDictionary response) {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    // The deck open when the page was closed becomes the main deck.
    PlayerStatus.mainDeckNo = deckIndex + 1;
    base.RemoveCurrentPage ();
  }

  void OnSaveDeckFail() {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
  }

  /// <summary>
  /// Emptied so these base hooks do nothing on this screen.
  /// </summary>
  public override void SetDeckMask () {}
  public override void InitSort () {}
}
