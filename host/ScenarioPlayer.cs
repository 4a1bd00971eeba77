// Stand-in for the story engine's ADV scene: plays PlayerStatus.scenarioName by logging it, then goes on as the code that sends players there implies.
using System.Collections;
using UnityEngine;

public class ScenarioPlayer : MonoBehaviour
{
	/// <summary>
	/// How long the story plays, in seconds.
	/// </summary>
	const float PLAY_TIME = 2f;

	IEnumerator Start()
	{
		var client = SingletonMonoBehaviour<Network.EvaApiClient>.Instance;
		Debug.Log(string.Format("ADV: {0} ({1})", PlayerStatus.scenarioName, client.GetUtageURL()));
		yield return new WaitForSeconds(PLAY_TIME);

		// The tutorial goes to its next step; a mission's story leaves for the loading scene, which
		// opens nextScene.
		if (PlayerStatus.IsInTutorial()) {
			TutorialController.Instance.FinishTutorial();
		} else {
			Application.LoadLevel("loading");
		}
	}
}
