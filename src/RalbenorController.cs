/*
 * Links or transfers an account through a native Ralbenor login. RegisterRalbenorId and
 * AccountAssunmption record the login kind and open the native login. When the app resumes,
 * OnApplicationPause reads the Ralbenor user id and access token from NativeHelper and posts them
 * to ralbenor/bind or ralbenor/login. A bind response shows a success or failure alert. A login
 * response gives the returned user credentials to the ApiClient and reloads the title scene.
 */
using Network;
using UnityEngine;

public class RalbenorController : SubMenuController
{
    enum LoginType
    {
        None = 0,
        Register = 1,
        Transfer = 2,
    }
    /// <summary>
    /// None means no login is pending, so resumes are ignored.
    /// </summary>
    LoginType loginType;
    bool showingRalbenor;
    float ralbenorOpenTime;
    ApiClient client;

    bool IsShowingRalbenor {
        get {
            return showingRalbenor;
        }
        set {
            showingRalbenor = value;
            if (value) {
                // Setting true records the open time that OnRalbenorClose measures from.
                ralbenorOpenTime = Time.realtimeSinceStartup;
            }
        }
    }

    //ブシモウィンドウが開いて直後ではないことも確認する
    bool OnRalbenorClose {
        get {
            bool result = false;
            // Each true result resets the open time, so another true needs a further 2 seconds.
            if (showingRalbenor && Time.realtimeSinceStartup - ralbenorOpenTime > 2.0f && !NativeHelper.IsShowingModalViewController()) {
                result = true;
                ralbenorOpenTime = Time.realtimeSinceStartup;
            }
            return result;
        }
    }

    void Awake()
    {
        loginType = LoginType.None;
        client = NetworkUtil.GetClient();
    }

    public override void Show()
    {
        page = gameObject;
        ActivePage();
    }

    public override void Hide()
    {
        InactivePage();
    }

    public void RegisterRalbenorId()
    {
		IsShowingRalbenor = true;
        loginType = LoginType.Register;
        NativeHelper.StartRalbenorLogin();
    }
 
    public void AccountAssunmption()
    {
        IsShowingRalbenor = true;
        loginType = LoginType.Transfer;
        NativeHelper.StartRalbenorLogin();
    }

    void OnApplicationPause(bool pause)
    {
        // Only a resume, with pause false, proceeds.
        if (pause) { return; }
        if (loginType == LoginType.None) { return; }
        string ralbenorId = NativeHelper.GetRalbenorUserId();
        string accessToken = NativeHelper.GetRalbenorAccessToken();
        // Returning here leaves loginType set, so a later resume can try again once both values
        // exist.
        if (string.IsNullOrEmpty(ralbenorId) || string.IsNullOrEmpty(accessToken)) {
            return;
        }

        DefaultParam param = new DefaultParam();
        param.AddParam(new StringParam<string>("ralbenorId", ralbenorId));
        param.AddParam(new StringParam<string>("accessToken", accessToken));

        // The callbacks hide this popup; the default branch hides it at once.
        SingletonMonoBehaviour<PopUpLoading>.Instance.Show();
        switch (loginType) {
        case LoginType.Register:
            IRequest request = client.MakeRequest("ralbenor/bind", param);
            request.onSuccess = OnRegisterSuccess;
            request.onFail = OnRalbenorFail;
            StartCoroutine(request.Connect());
            break;
        case LoginType.Transfer:
            request = client.MakeRequest("ralbenor/login", param);
            request.onFail = OnRalbenorFail;
            request.onSuccess = OnLoginSuccess;
            StartCoroutine(request.Connect());
            break;
        default:
            SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
            break;
        }

        // Cleared after the request is started, so one native login sends exactly one request.
        loginType = LoginType.None;
        IsShowingRalbenor = false;
    }

    void OnRegisterSuccess(System.Collections.IDictionary json)
    {
        var bind = (System.Collections.IDictionary)json["ralbenorBind"];
        // ralbenorBind.result selects which alert is shown.
        bool result = (bool)bind["result"];

        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
        if (result) {
            SingletonMonoBehaviour<AlertPanel>.Instance.Show("ブシモID連携に成功しました");
        } else {
            SingletonMonoBehaviour<AlertPanel>.Instance.Show("ID連携に失敗しました");
        }
    }

    void OnLoginSuccess(System.Collections.IDictionary json)
    {
        RalbenorLoginResponse parsedData = new RalbenorLoginResponse();
        parsedData.Parse((System.Collections.IDictionary)json["ralbenorLogin"]);

        // The client receives the returned userId, eud and ivs before the title scene is loaded.
        client.SetUser(parsedData.userId, parsedData.eud, parsedData.ivs);

        Application.LoadLevel("title");
    }

    void OnRalbenorFail()
    {
        SingletonMonoBehaviour<PopUpLoading>.Instance.Hide();
    }
}
