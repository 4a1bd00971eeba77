/*
 * Runs the title screen's startup chain and feeds the status label and progress bar from whichever
 * ProgressTask is current. It fetches the server URL, loads the asset bundle map and waits for the
 * bundles; a download error offers a retry that reloads the title scene. A stored user goes
 * straight to login, while otherwise a first-setup request registers a new user. Login loads
 * master data, checks payments, posts login, stores the player status and loads titleEffect.
 */
using System.Collections;
using System.Collections.Generic;
using Master;
using UnityEngine;

using Network;
using SmartBeat;

public class TitleController : MonoBehaviour {

	void Start () {
    client = NetworkUtil.GetClient ();

    IRequest request = client.GetURL ();
    // Wraps the existing callback so the request's own handling runs before the asset bundle step
    // starts.
    OnSuccessCallBack callback = request.onSuccess;
    request.onSuccess = (json) =>
    {
      callback(json);
      LoadAssetBundleList ();
    };

    statusLabel.text = "初期化通信中";

    // progress is reassigned at each stage, so Update always shows the stage that is running.
    progress = request;
    StartCoroutine (request.Connect ());
  }

  private void LoadAssetBundleList() {
    statusLabel.text = "データダウンロード中";
    StartCoroutine(DownloadAssetBundle(client.GetAssetBundleURL()));
  }

  private IEnumerator DownloadAssetBundle(string url) {
    yield return StartCoroutine (SingletonMonoBehaviour<AssetBundleResource>.Instance.LoadResourceMap (url));

    progress = SingletonMonoBehaviour<AssetBundleResource>.Instance;

    // Polls once per frame. Any recorded error stops the download and shows the retry panel
    // instead.
    while (progress.GetProgress () < 1.0f)
    {
      IList<string> errors = SingletonMonoBehaviour<AssetBundleResource>.Instance.GetErrors();
      if (errors.Count > 0)
      {
        SingletonMonoBehaviour<ErrorPanel>.Instance.SetError("データタウンロードに失敗しました。");
        SingletonMonoBehaviour<ErrorPanel>.Instance.AddCallback ("リトライ", () =>
        {
          Application.LoadLevel("title");
        });
        SingletonMonoBehaviour<ErrorPanel>.Instance.Show ();
        yield break;
      }

      yield return null;
    }

    long userId = client.userId;

    // -1 means no user is stored yet.
    if (userId != -1)
    {
      client.Init ();
      StartCoroutine (Login ());
    }
    else
    {
      IRequest request = client.First();
      request.onSuccess = OnFirst;
      StartCoroutine (request.Connect ());
    }
  }

  void OnFirst(System.Collections.IDictionary response)
  {
    FirstSetUpData data = new FirstSetUpData();
    data.Parse ((System.Collections.IDictionary)response ["firstSetup"]);

    // Stores the parsed first-setup values on the client before RegisterUserId is requested.
    client.SetUser (data.tpid, data.eud, data.ivs);
    IRequest request = client.RegisterUserId ();
    request.onSuccess = (json) =>
    {
      StartCoroutine(Login());
    };
    StartCoroutine(request.Connect());
  }

  IEnumerator Login() {
    SmartBeat.SmartBeat.setUserId (client.userId.ToString ());

    statusLabel.text = "データ更新中";

    MasterInitializer initializer = SingletonMonoBehaviour<MasterInitializer>.Instance;
    progress = initializer;
    initializer.Init ();

    // Login is posted only after master data has finished initializing.
    yield return StartCoroutine (initializer.WaitForInit ());

    SingletonMonoBehaviour<PurchaseController>.Instance.CheckPeyment ();

    statusLabel.text = "ログイン通信中";

    IRequest request = client.MakeRequest("login", true);
    progress = request;
    request.onSuccess = OnLogin;
    StartCoroutine(request.Connect());
  }

  void OnLogin(System.Collections.IDictionary response) {
    PlayerStatus.Login (response);

    Application.LoadLevel ("titleEffect");
  }

  void Update()
  {
    // Stays null until Start assigns the first request.
    if (progress == null)
      return;

    progressBar.value = progress.GetProgress ();
  }

  [SerializeField]
  private UILabel statusLabel;

  [SerializeField]
  private UISlider progressBar;

  private ApiClient client;

  private ProgressTask progress;
}
