/*
 * Runs a loading screen. Start refills the shared task list with a two-second timer, an asset
 * unload and, under a Pro license, a scene load held before activation. Update advances the timer
 * and draws the bar; once all tasks finish and no error is shown, it activates the held scene or
 * loads the next scene directly.
 */
using UnityEngine;
using System.Linq;
using Master;

public class LoadingController : MonoBehaviour
{
	[SerializeField] private SliderGauge progressBar;
	[SerializeField] private UILabel tipsLabel;
	private AsyncOperation loadScene;
	private TimeProgressTask time;
	private TaskList taskList;

	void Start()
	{
		taskList = TaskList.Instance;
		taskList.Clear();
		time = new TimeProgressTask(2f);
		taskList.Add(time);
		taskList.Add(new UnloadAssetTask());

		// A tip list queued in nextTips takes precedence over the loading tips and is cleared once
		// a tip is shown.
		var tipsList = Tips.nextTips ?? Tips.GetValidTips(Tips.TipsKind.Loading).ToList();

		if ((tipsList != null) && (tipsList.Count > 0))
		{
			var tips = tipsList[Random.Range(0, tipsList.Count)];
			tipsLabel.text = tips.message;

			Tips.nextTips = null;
		}

		if (PlayerStatus.nextScene == string.Empty)
		{
			return;
		}

		loadScene = null;

		if (Application.HasProLicense())
		{
			loadScene = Application.LoadLevelAsync(PlayerStatus.nextScene);
			loadScene.allowSceneActivation = false;
			taskList.Add(new LoadSceneProgressTask(loadScene));
		}
	}

	void Update()
	{
		time.AddTime(Time.deltaTime);
		progressBar.UpdateRate(taskList.GetProgress());
		if (!taskList.HasFinished() || ErrorPanel.Instance.HasError())
		{
			return;
		}

		if ((loadScene != null) && !loadScene.allowSceneActivation)
		{
			loadScene.allowSceneActivation = true;
		}

		if (!Application.HasProLicense())
		{
			Application.LoadLevel(PlayerStatus.nextScene);
		}
	}
}
