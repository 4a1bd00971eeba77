using System.Collections.Generic;
using UnityEngine;

public class GachaRecommendImageController : AdvController
{
    /// <summary>
    /// Old banners are removed before rebuilding, so calling this again does not stack duplicates.
    /// </summary>
    public override void InitGachaScroll(List<string> imagePath)
    {
        DeleteAllAdvObject();

        centerOnChild = content.GetComponent<UICenterOnChild>();
        foreach (var path in imagePath) {
            var advObject = NGUITools.AddChild(content, bannerPrefab);
            SetGachaBanner(advObject.GetComponent<UITexture>(), path);
        }

        content.GetComponent<UIGrid>().Reposition();

        // The UIWrapContent is added on the first call only. itemSize 520 must match the banner
        // prefab's width for wrapping to line up.
        var wrapContent = content.GetComponent<UIWrapContent>();
        if (wrapContent == null) {
            wrapContent = content.AddComponent<UIWrapContent>();
        }
        wrapContent.itemSize = 520;

        centerOnChild.Recenter();
        centerOnChild.onCenter = OnCenter;

        // Auto scrolling starts 3 seconds after the build; an earlier build's start is cancelled.
        CancelInvoke();
        Invoke("AutoScroll", 3f);
    }

    protected void SetGachaBanner(UITexture tex, string url)
    {
        // A cached texture is used at once. Otherwise it is loaded asynchronously, so the banner
        // stays blank until the load ends.
        if (SingletonMonoBehaviour<GachaBannerHolder>.Instance.HaveTexture(url)) {
            tex.mainTexture = SingletonMonoBehaviour<GachaBannerHolder>.Instance.GetTexture(url);
        } else {
            StartCoroutine(SetTexture(tex, url));
        }
    }
}
