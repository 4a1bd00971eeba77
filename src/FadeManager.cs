/*
 * Runs scene transitions through one persistent instance that draws a black cover, a logo and an
 * optional two-line caption through OnGUI while a transition is active. LoadLevel stores the
 * caption and starts the TransScene coroutine. TransScene moves the cover on screen by sliding or
 * fading while the logo grows, loads the scene synchronously while the screen is covered, waits at
 * least 0.2 seconds, and then plays the cover-out animation. OnGUI only reads the fields that the
 * coroutine changes, so it draws whatever state the last frame left behind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeManager : SingletonMonoBehaviour<FadeManager> {
    public enum ChangePattern {
        Fades,
        MoveToLeft,
        MoveToRight
    }
    private bool isFading = false;
    [SerializeField]
    private Texture2D nervLogo = null;
    [SerializeField]
    public Texture2D black = null;
    public GUIStyle style;
    public GUIStyle engStyle;
    private float fadeAlpha = 1.0f;
    private int xpos;
    private int ypos;
    private int logoHeight;
    private int logoYpos;

    private bool showLabel;

    private string jpLabel;
    private string engLabel;
    private AsyncOperation loadScene;

    /// <summary>
    /// Any extra copy removes only this component and keeps its GameObject. The copy that stays
    /// lives across scene loads, and it must, because TransScene keeps running on it after
    /// Application.LoadLevel.
    /// </summary>
    public void Awake() {
        if (this != FadeManager.Instance) {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        xpos = ypos = 0;
        logoHeight = 0;
        logoYpos = 0;
        showLabel = false;
    }

    /// <summary>
    /// The cover is 100 pixels larger than the screen in each direction, so at its resting x of -50
    /// it spans from -50 to width+50 and leaves no uncovered strip. The logo is 443 wide and placed
    /// at width/2-221, which centres it horizontally.
    /// </summary>
    public void OnGUI() {
        if (!isFading) { return; }
        int width = Screen.width, height = Screen.height;
        GUI.color = new Color(0, 0, 0, fadeAlpha);
        GUI.DrawTexture(new Rect(xpos, ypos, width + 100, height + 100), black);
        GUI.color = new Color(255, 255, 255, 1);
        GUI.DrawTexture(new Rect(width / 2 - 221, logoYpos, 443, logoHeight), nervLogo);
        if (showLabel) {
            GUI.Label(new Rect(0, 0, width, height), jpLabel, style);
            GUI.Label(new Rect(0, 50, width, height), engLabel, engStyle);
        }
    }

    /// <summary>
    /// A call is ignored while a transition is running or while an async load has not finished.
    /// Each phase of the transition lasts 0.2 seconds.
    /// </summary>
    public void LoadLevel(string scene, float interval, string template, ChangePattern pattern) {
        if (isFading || (loadScene != null && loadScene.isDone == false)) { return; }
        SetTemplate(template);
        StartCoroutine(TransScene(scene, 0.2f, pattern));
    }

    private IEnumerator LoadScene(string sceneName, bool allow = false) {
        loadScene = Application.LoadLevelAsync(sceneName);
        loadScene.allowSceneActivation = false;
        yield return loadScene;
    }

    /// <summary>
    /// The caption is split on commas: the first part goes to jpLabel and the second to engLabel. A
    /// null caption or one with no comma keeps the previous labels, and any parts after the second
    /// are ignored.
    /// </summary>
    private void SetTemplate(string template) {
        if (template != null) {
            string[] labels = template.Split(',');
            if (labels.Length >= 2) {
                jpLabel = labels[0];
                engLabel = labels[1];
            }
        }
    }

    private IEnumerator WaitForProgress(float progress) {
        if (loadScene != null) {
            while (loadScene.progress < progress) {
                yield return null;
            }
        }
    }

    /// <summary>
    /// fadeAlpha starts at 1, so the slide patterns draw a fully opaque cover. Only the Fades
    /// pattern changes alpha.
    /// </summary>
    private IEnumerator TransScene(string scene, float interval, ChangePattern pattern) {
        fadeAlpha = 1.0f;
        isFading = true;
        float time = 0f;
        xpos = 0;
        ypos = 0;
        logoHeight = 0;
        int width = Screen.width, height = Screen.height;
        // The ratio time/interval runs from 0 up to about 1. MoveToLeft slides the cover from
        // x=width to -50, and MoveToRight slides it from -width-100 to -50. The logo grows to a
        // height of 468 while its top rises by 234, so it expands around the vertical centre: with
        // a height of 1136, the top moves from 568 to 334.
        while (time <= interval) {
            switch (pattern) {
                case ChangePattern.MoveToLeft:
                    xpos = (int)Mathf.Lerp(width, -50, (time / interval));
                    break;
                case ChangePattern.MoveToRight:
                    xpos = (int)Mathf.Lerp(-width - 100, -50, (time / interval));
                    break;
                case ChangePattern.Fades:
                    fadeAlpha = Mathf.Lerp(0.0f, 1.0f, time / interval);
                    break;
            }
            logoHeight = (int)Mathf.Lerp(0, 468, (time / interval));
            logoYpos = (int)Mathf.Lerp(height / 2, height / 2 - 234, time / interval);
            showLabel = true;

            time += Time.deltaTime;
            yield return new WaitForSeconds(0.01f);
        }
        // The loop can end before the ratio reaches exactly 1, so these lines snap to the fully
        // covered state before the scene loads.
        xpos = -50;
        fadeAlpha = 1.0f;
        logoHeight = 468;
        logoYpos = height / 2 - 234;
        yield return null;

        // The coroutine waits 0.2 seconds minus the last frame time. For example, a frame time of
        // 0.05 gives a wait of 0.15 seconds, and no wait happens when a frame took 0.2 seconds or
        // longer.
        Application.LoadLevel(scene);
        // 最低0.2秒は待つ
        float delta = Time.deltaTime;
        float waitingTime = 0.2f;
        if (delta < waitingTime) {
            yield return new WaitForSeconds(waitingTime - delta);
        }
        time = 0f;
        // The cover keeps moving in the same direction as it leaves: MoveToLeft carries on to
        // -width-100 and MoveToRight carries on to width. The caption disappears once 70% of this
        // phase has passed.
        while (time <= interval) {
            switch (pattern) {
                case ChangePattern.MoveToLeft:
                    xpos = (int)Mathf.Lerp(-50, -width - 100, time / interval);
                    break;
                case ChangePattern.MoveToRight:
                    xpos = (int)Mathf.Lerp(-50, width, time / interval);
                    break;
                case ChangePattern.Fades:
                    fadeAlpha = Mathf.Lerp(1.0f, 0.0f, time / interval);
                    break;
            }
            logoHeight = (int)Mathf.Lerp(468, 0, time / interval);
            logoYpos = (int)Mathf.Lerp(height / 2 - 234, height / 2, time / interval);
            if (time / interval > 0.7f) {
                showLabel = false;
            }

            time += Time.deltaTime;
            yield return new WaitForSeconds(0.01f);
        }
        // Clearing isFading stops OnGUI from drawing and lets LoadLevel accept a new transition.
        isFading = false;
        yield break;
    }
}
