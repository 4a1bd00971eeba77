/*
 * Base for auto-scrolling advert strips. Subclasses fill the content object with children. Once
 * OnCenter is hooked to a UICenterOnChild, each centering restarts a three-second timer, and the
 * timer calls AutoScroll to center the next child, wrapping from the last back to the first.
 * SetTexture loads a URL's image into a UITexture and shares the GachaBannerHolder cache, so a
 * cached URL is not downloaded again. Subclasses must assign centerOnChild before AutoScroll runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

public class AdvController : MonoBehaviour
{
    [SerializeField]
    protected GameObject bannerPrefab;
    [SerializeField]
    protected GameObject content;

    protected UICenterOnChild centerOnChild;

    /// <summary>
    /// Empty here; subclasses override it to build the strip.
    /// </summary>
    public virtual void InitBannerScroll(List<Response.Banner> banners)
    {
        
    }

    public virtual void InitGachaScroll(List<string> imagePath)
    {

    }

    public void ResetScrollView()
    {
        DeleteAllAdvObject();
        // Children are cleared before the reset, so the view returns to its start with nothing
        // left in it.
        GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>WWWで画像を受信し、それをテクスチャにしてセットする</summary>
	protected IEnumerator SetTexture(UITexture tex, string url){
		if(SingletonMonoBehaviour<GachaBannerHolder>.Instance.HaveTexture(url)){
			tex.mainTexture = SingletonMonoBehaviour<GachaBannerHolder>.Instance.GetTexture(url);
			yield break;	
		}
		WWW www = new WWW (url);
		yield return www;
		
		// A failed download hides the widget with zero alpha and caches nothing, so a later call
		// for the same URL tries again.
		if(www.error != null){
			tex.alpha = 0;
			yield break;
		}
		
		SingletonMonoBehaviour<GachaBannerHolder>.Instance.AddTexture(url, www.texture);
		tex.mainTexture = www.texture;
    }

    protected void OnCenter(GameObject obj)
    {
        // Dropping any pending AutoScroll makes each centering, manual or automatic, restart the
        // three-second countdown instead of stacking timers.
        CancelInvoke();
        Invoke("AutoScroll", 3);
    }

    /// <summary>ScrollViewの要素削除</summary>
	public void DeleteAllAdvObject(){
		while(content.transform.childCount > 0){
			NGUITools.Destroy(content.transform.GetChild(0).gameObject);
		}
    }

    protected void AutoScroll()
    {
        // With nothing centered, AutoScroll neither moves nor schedules itself. The cycle
        // continues only because CenterOn fires onCenter, which calls OnCenter again.
        if (centerOnChild.centeredObject == null)
        {
            return;
        }

        // This is the wrap case: with children A, B and C and C centered, A is centered next.
        if (centerOnChild.centeredObject == content.transform.GetChild(content.transform.childCount - 1).gameObject)
        {
            centerOnChild.CenterOn(content.transform.GetChild(0));
            return;
        }

        bool isNext = false;
        // Otherwise the child after the centered one is centered; with B centered, C is next.
        foreach (Transform child in content.transform)
        {
            if (isNext)
            {
                centerOnChild.CenterOn(child);
                return;
            }
            if (child.gameObject == centerOnChild.centeredObject)
            {
                isNext = true;
            }
        }
    }
}
