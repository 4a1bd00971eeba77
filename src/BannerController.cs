/*
 * Builds the banner strip. For each banner in list order it takes the image from the shared cache
 * or downloads it, then adds a bannerPrefab child showing the image, with a BannerButton set to
 * the banner's type. Banners whose download fails are skipped. After all banners it lays out the
 * grid, sets the wrap spacing and starts AdvController's auto-scroll cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;


public class BannerController : AdvController
{
    /// <summary>バナースクロールを生成</summary>
    public override void InitBannerScroll(List<Response.Banner> banners)
    {
        // Old banners are cleared first so repeated calls do not pile up children.
        DeleteAllAdvObject();
        StartCoroutine(SetTextures(banners));
    }

    /// <summary>バナー画像をセット</summary>
    private IEnumerator SetTextures(List<Response.Banner> banners)
    {
        // The base AutoScroll reads this field, so it must be set before the timer starts below.
        centerOnChild = content.GetComponent<UICenterOnChild>();
        foreach (Response.Banner banner in banners)
        {
            var url = banner.imgPath;
            Texture tex;
            if (SingletonMonoBehaviour<GachaBannerHolder>.Instance.HaveTexture(url))
            {
                tex = SingletonMonoBehaviour<GachaBannerHolder>.Instance.GetTexture(url); ;
            }
            else
            {
                WWW www = new WWW(url);
                // Downloads run one after another, so a slow image delays every later banner.
                yield return www;
                if (www.error != null)
                {
                    continue;
                }
                SingletonMonoBehaviour<GachaBannerHolder>.Instance.AddTexture(url, www.texture);
                tex = www.texture;
            }
            var go = NGUITools.AddChild(content, bannerPrefab);
            go.GetComponent<UITexture>().mainTexture = tex;
            go.AddComponent<BannerButton>().SetButton((int)banner.bannerType);
        }
		// Layout waits until every child is added so the positions cover the whole set.
		content.GetComponent<UIGrid>().Reposition();
		// itemSize must match the banner width in the prefab. A later call reuses the UIWrapContent.
		UIWrapContent wrapContent = content.GetComponent<UIWrapContent>();
		if (wrapContent == null) wrapContent = content.AddComponent<UIWrapContent>();
		wrapContent.itemSize = 502;

        centerOnChild.Recenter();
        // The callback is assigned after Recenter, so the first timer is started explicitly on the
        // next lines.
        centerOnChild.onCenter = OnCenter;
        CancelInvoke();
        Invoke("AutoScroll",3);
    }
}
