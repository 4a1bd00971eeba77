/*
 * Skips the tutorial by posting tutorial/result behind a loading popup. When the response reports
 * tutorial id 7, it triggers tutorial 7 and hides the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

public class SkipTutorial : MonoBehaviour {

  public void Skip()
  {
    // Does nothing when tutorialId is 0 or less.
    if (PlayerStatus.tutorialId > 0)
    {
      FinishTutorial ();
    }
  }

  public void FinishTutorial()
  {
    SingletonMonoBehaviour<PopUpLoading>.Instance.Show ();

    ApiClient client = NetworkUtil.GetClient ();
    IRequest request = client.MakeRequest ("tutorial/result", true);
    request.onSuccess = OnSuccess;

    StartCoroutine (request.Connect());
  }

  private void OnSuccess(IDictionary response)
  {
    IDictionary jsonTutorialResult = (IDictionary)response["tutorialResult"];
    IDictionary jsonTutorial = (IDictionary)jsonTutorialResult["tutorial"];
    long tutorialId = (long)jsonTutorial ["tutorialId"];

    // Any other id sends the same request again, so the loop ends only when a response carries 7.
    if (tutorialId == 7)
    {
      TutorialController.TutorialTrigger (7);

      SingletonMonoBehaviour<PopUpLoading>.Instance.Hide ();
    }
    else
    {
      FinishTutorial ();
    }
  }
}
