/*
 * Title screen tap handler. Taps are ignored until FinishEffect is called. After that, a tap shows
 * the terms web view while the terms version is newer than the agreed one. Otherwise it leaves the
 * title: into the tutorial, into the menu, or by first resending a stored mission result request.
 */
using Master;
using Menu.Mission;
using Network;
using Puzzle;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TitleEffectController : MonoBehaviour {


    private bool finishEffect = false;

    void Start()
    {
        AudioManager.Instance.PlayBgm("battle1");
    }

    public void FinishEffect()
    {
        finishEffect = true;
    }

    void OnClick()
    {
        if (finishEffect)
        {
            if (PlayerStatus.tosVersion > PlayerStatus.agreedtosVersion){
                this.GetComponent<TOSButton>().Show();
                return;
            }else{
                LoadMenu();
                // Cleared after leaving so further taps do nothing; the terms branch keeps it set,
                // so a later tap still proceeds.
                finishEffect = false;
            }
        }
    }

    void LoadMenu()
    {

        Tips.nextTips = Tips.GetValidTips(1).ToList();
        if (PlayerStatus.IsInTutorial())
        {
            TextAsset asset = Resources.Load<TextAsset>("Tutorial/Chapter");
            Response.Chapter.ParseList(MiniJSON.Json.Deserialize(asset.text) as IList);
            TutorialController.TutorialTrigger(PlayerStatus.tutorialId);
            // The tutorial path sets a fixed player name and loads no scene here.
            PlayerStatus.playerName = "碇シンジ";
            return;
        }

        BattleSerializeData data = BattleSerializeData.Instance;
        MissionResultParam param = data.requestParam;
        if (param == null)
        {
        	LoadNextScene("menuStage");
            return;
        }
        StartCoroutine(this.ShowMissionConfirm());
    }

    private IEnumerator ShowMissionConfirm()
    {
        ErrorPanel errorPanel = ErrorPanel.Instance;
        while(errorPanel.HasError()){
            yield return null;
        }
        IRequest request = BattleSerializeData.Instance.GetPreviousRequest();
        // On failure the stored request is cleared, so a later LoadMenu takes the plain menuStage
        // path, and the title scene reloads.
        request.onFail = () =>
        {
            BattleSerializeData.Instance.requestParam = null;
            TaskList.Instance.LoadScene("title");
        };
        TaskList.Instance.StartRequest(request);
        // The scene load starts right after the request is queued, without waiting for its result.
        this.LoadNextScene("menuStage");
    }

    private void LoadNextScene(string sceneName)
    {
        PlayerStatus.nextScene = sceneName;
        Application.LoadLevel("loading");
    }

}
