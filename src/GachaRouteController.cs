/*
 * Drives the camera ride that comes before a gacha result. StartMove picks a route at random for
 * the rarity (1 to 4), which also fixes the shutter colour. It then runs Move, which tweens
 * gachaCamera through the named child points of PointHolder in order, flashing redLight at each
 * point below 100 except the first such point. Update watches the camera and, the first time it
 * passes z = -0.7, starts the injection effect with the chosen shutter colour. A sound plays 0.5 s
 * after the start.
 */
using UnityEngine;
using System.Collections;

public class GachaRouteController : MonoBehaviour
{
    [SerializeField]
    private GameObject gachaCamera = null;

    [SerializeField]
    private GameObject PointHolder = null;

    [SerializeField]
    private TweenPosition gachaCameraTween = null;

    [SerializeField]
    private GameObject redLight = null;

    [SerializeField]
    private GachaEffectController controller = null;

    /// <summary>
    /// Each route lists child names under PointHolder, visited in order; its first entry is also
    /// where the camera starts.
    /// </summary>
    private int[] routeA = { 105, 34, 35, 60 };

    //ルートB　R　シャッター黄色の場合
    private int[] routeB = { 105, 27, 31, 56 };

    //ルートC　R　シャッター黄色の場合
    private int[] routeC = { 103, 20, 21, 26, 32, 59 };

    private int[] routeD = { 103, 56 };

    //ルートE　SR シャッター赤～
    private int[] routeE = { 105, 59 };

    //ルートF　SR シャッター赤～
    private int[] routeF = { 105, 27, 31, 40, 41, 48, 50, 54 };

    //ルートG　SR シャッター黄色～
    private int[] routeG = { 103, 40, 41, 48, 50, 54 };

    //ルートH　SR 必ずシャッター赤~
    private int[] routeH = { 101, 1, 4, 22, 29, 54 };

    //ルートI　SR 必ずシャッター赤~
    private int[] routeI = { 101, 1, 4, 53 };

    //ルートJ　UR 必ずシャッター赤~
    private int[] routeJ = { 101, 1, 4, 36, 37, 52 };

    private const float speed = 10;
    private ShutterColor shutterColor;


    private bool firstBlinkCancel;
    private bool showInjection;

    public void StartMove(int rarity)
    {
        // Reset on each ride, so the first pillar point again goes unflashed and the injection can
        // fire once more.
        firstBlinkCancel = true;
        showInjection = false;
        int[] route = null;
        switch (rarity) {
        case 1:
            route = RouteN();
            break;
        case 2:
            route = RouteR();
            break;
        case 3:
            route = RouteSR();
            break;
        case 4:
            route = RouteUR();
            break;
        // Any other rarity leaves route null and shutterColor unchanged.
        default:
            Debug.LogError("不正な値が入力されました:" + rarity);
            break;
        }
        StartCoroutine(Move(route));
        StartCoroutine(PlayRouteSE(0.5f));
    }

    private IEnumerator PlayRouteSE(float duration)
    {
        yield return new WaitForSeconds(duration);

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se009");
    }

    private IEnumerator Move(int[] route)
    {
        var start = PointHolder.transform.FindChild(route[0].ToString()).gameObject;
        // Every point below gets the same 0.08 lift, so the first loop pass targets the start
        // itself and takes zero time.
        gachaCamera.transform.position = start.transform.position + Vector3.up * 0.08f;

        foreach (var point in route) {
            var pointTransform = PointHolder.transform.FindChild(point.ToString());
            var nextPos = pointTransform.position + Vector3.up * 0.08f;
            // 光る柱の位置なら
            if (point < 100) {
                if (firstBlinkCancel) {
                    firstBlinkCancel = false;
                } else {
                    StartCoroutine(BlinkLight());
                }
                // Pillar points are approached 0.1 further along the forward axis.
                nextPos += Vector3.forward * 0.1f;
            }

            var distance = Vector3.Distance(gachaCamera.transform.position, nextPos);
            // Travel time grows at 2.5 s per unit of distance, so a 0.4 hop takes 1 s; each hop
            // waits for its tween to finish before the next one starts.
            var time = distance * 2.5f;
            TweenPosition.Begin(gachaCamera, time, nextPos);
            yield return new WaitForSeconds(time);
        }
        // 終了前の余白
        yield return new WaitForSeconds(0.2f);

        gachaCamera.SetActive(false);
    }

    void Update()
    {
        // showInjection limits this to one call per ride, and StartMove clears it.
        if (gachaCamera.transform.position.z < -0.7 && showInjection == false) {
            controller.StartInjection(shutterColor);
            showInjection = true;
        }
    }

    private IEnumerator BlinkLight()
    {
        redLight.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        redLight.SetActive(false);
    }

    private int[] RouteN()
    {
        shutterColor = ShutterColor.Black;
        return routeA;
    }

    private int[] RouteR()
    {
        // Random.Range with integers excludes the upper bound, so prob runs from 0 to 100 (101
        // values): routeD gets 20 of them, routeC 40 and routeB 41.
        var prob = Random.Range(0, 101);
        shutterColor = ShutterColor.Gold;
        if (prob < 20) {
            return routeD;
        } else if (prob < 60) {
            return routeC;
        } else {
            return routeB;
        }
    }

    private int[] RouteSR()
    {
        var prob = Random.Range(0, 101);

        if (prob < 20) {
            shutterColor = ShutterColor.Red;
            return routeI;
        } else if (prob < 40) {
            shutterColor = ShutterColor.Red;
            return routeH;
        } else if (prob < 55) {
            shutterColor = RedProbability(50);
            return routeG;
        } else if (prob < 70) {
            shutterColor = RedProbability(50);
            return routeD;
        } else if (prob < 75) {
            shutterColor = RedProbability(50);
            return routeC;
        } else if (prob < 85) {
            shutterColor = RedProbability(30);
            return routeF;
        } else if (prob < 95) {
            shutterColor = RedProbability(30);
            return routeB;
        } else {
            shutterColor = RedProbability(30);
            return routeE;
        }
    }

    private int[] RouteUR()
    {
        // UR bands give J 20 values, I 20 and H 15, all red. G 15, D 10 and C 10 make a second
        // draw with threshold 70. The last 11 values take routeA with a black shutter.
        var prob = Random.Range(0, 101);

        if (prob < 20) {
            shutterColor = ShutterColor.Red;
            return routeJ;
        } else if (prob < 40) {
            shutterColor = ShutterColor.Red;
            return routeI;
        } else if (prob < 55) {
            shutterColor = ShutterColor.Red;
            return routeH;
        } else if (prob < 70) {
            shutterColor = RedProbability(70);
            return routeG;
        } else if (prob < 80) {
            shutterColor = RedProbability(70);
            return routeD;
        } else if (prob < 90) {
            shutterColor = RedProbability(70);
            return routeC;
        } else {
            shutterColor = ShutterColor.Black;
            return routeA;
        }
    }

    /// <summary>
    /// Red when a fresh 0 to 100 draw is below p, otherwise gold; p = 50 gives red for 50 of the
    /// 101 values.
    /// </summary>
    private ShutterColor RedProbability(int p)
    {
        var prob = Random.Range(0, 101);
        return prob < p ? ShutterColor.Red : ShutterColor.Gold;
    }
}
