/*
 * Sets up the stage select page for a tutorial mission. Awake loads the bundled chapter data and
 * keeps only the mission whose id matches the tutorial step. Start fills every deck slot with the
 * tutorial deck and disables the active colliders. It then waits for the main page to initialize
 * before disabling button colliders and the chapter switch.
 */
using Master;
using Menu.Mission;
using Network;
using Puzzle;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialStageController : MonoBehaviour
{

    private long missionId;

    private int tutorialId;

    void Awake()
    {
        PlayerStatus.pageStatus = PageStatus.StageSelect;

        TextAsset asset = Resources.Load<TextAsset>("Tutorial/Chapter");
        // For tutorialId 5 this gives step 3 and mission 999903.
        this.tutorialId = PlayerStatus.tutorialId - 2;
        this.missionId = 999900 + tutorialId;

        IList<Response.Chapter> chapters = Response.Chapter.ParseList(MiniJSON.Json.Deserialize(asset.text) as IList);
        chapters[0].missions = chapters[0].missions.Where(m => m.missionId == this.missionId).ToList();

        Response.Chapter.normals = chapters;
        // The normal and special chapter lists point to the same filtered list.
        Response.Chapter.specials = chapters;
    }

    private IEnumerator Start()
    {
        for (int i = 0; i < 5; i++)
        {
            Response.Deck deck = CardUtil.GetTutorialDeck();
            PlayerStatus.Decks[i] = deck;
            deck.SetDeckNo(i + 1);
        }

        Collider[] colliders = FindObjectsOfType<Collider>();
        foreach (Collider coll in colliders)
        {
            coll.enabled = false;
        }

        MainPageController mainPage = FindObjectOfType<MainPageController>();
        // Polls once per frame until the main page reports it is initialized.
        while (!mainPage.initialized) { yield return null; }

        foreach (CustomUIButton button in FindObjectsOfType<CustomUIButton>())
        {
            button.GetComponent<Collider>().enabled = false;
        }

        ChapterSwitchHeader header = FindObjectOfType<ChapterSwitchHeader>();
        header.DisableSwitch();
    }

}
