/*
 * Shows a collection view where each grid cell stands for one master card and is filled only if
 * the player has obtained it. Start blanks every icon and requests library data; InitLibrary fills
 * the grid and the owned/total count, and a failed request closes the page. The static showLibrary
 * is set when the page opens and cleared when it closes, when the icon holder is resized back.
 */
using UnityEngine;
using System.Collections.Generic;

public class LibraryController : CardListController {
  
  private List<int> libraryCards;
  private int getCardNum;
  private int allCardNum;

  public static bool showLibrary;

  void Start () {
    InitFirstView();
    SetCardBackGround();
    InitCardListCameraPosition();
    GetLibrary ();
    InitScrollBar ();
    showLibrary = true;
    
  }

  void InitFirstView () {
    foreach (Transform cardIcon in cardGrid.transform) {
      CardListIcon icon = cardIcon.GetComponent<CardListIcon> ();
      icon.NoIcon ();
    }
  }

  void GetLibrary () {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
    Network.ApiClient client = Network.NetworkUtil.GetClient();
    Network.IRequest request = client.MakeRequest ("library/main", true);
    request.onSuccess = InitLibrary;
    request.onFail = OnFailGetLibrary;
    StartCoroutine(request.Connect ());
  }
  
  void InitLibrary (System.Collections.IDictionary response) {
    var libraryMain = (System.Collections.IDictionary)response ["libraryMain"];
    
    this.libraryCards = new List<int>();
    foreach (System.Collections.IDictionary cardInfo in (System.Collections.IList)libraryMain ["libraryCardList"]) {
      // JSON numbers arrive as long, so each id is unboxed as long before narrowing to int.
      this.libraryCards.Add ((int)(long)cardInfo ["cardId"]);
    }
    getCardNum = (int)(long)libraryMain ["userLibraryNum"];
    allCardNum = (int)(long)libraryMain ["totalLibraryNum"];
    posessionCardNum.text = string.Format("{0}/{1}", getCardNum, allCardNum);
    // Grows the grid to one icon per card in the library.
    Object.FindObjectOfType<CardIconHolder> ().AdjustIconNum (allCardNum);
    UIDraggableCamera draggableCamera = Object.FindObjectOfType<UIDraggableCamera> ();
    // Grid child n, counted from 1, stands for master card id n: the third icon shows card 3 if
    // the player owns it.
    int index = 1;
    foreach (Transform cardIcon in cardGrid.transform) {
      CardListIcon icon = cardIcon.GetComponent<CardListIcon> ();
      icon.SetDraggableCamera (draggableCamera);
      if (libraryCards.Contains (index)) {
        icon.SetCard (new Card (JsonDataCollection<Master.Card>.Find(index)));
        icon.Normal ();
      } else {
        icon.NoIcon ();
      }
      index ++;
      icon.HideLabel();
    }
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    InitScrollBar ();
  }

  void OnFailGetLibrary () {
    RemoveCurrentPage ();
    SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
  }

  public override void RemoveCurrentPage () {
    // Resizes the icon holder back to maxCardNum + 1 before the base closes the page.
    Object.FindObjectOfType<CardIconHolder> ().AdjustIconNum (PlayerStatus.maxCardNum + 1);
    base.RemoveCurrentPage ();
    showLibrary = false;
  }
}
