/*
 * Plays the power-up animation inside the additively loaded effect scene. SetSuccessLabel must run
 * before StartPowerUpEffect so the result prefabs are already chosen. AutoDeleteWindow then runs a
 * fixed timeline: it fades in the mask, title and base card, fires ring particles in parallel,
 * flies each material icon into the centre, plays the result effect and text, and destroys the
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerUpEffect : MonoBehaviour {
	/// <summary>
	/// Pause between launching consecutive material icons.
	/// </summary>
	private const float MATERIAL_APPLY_TIME = 0.1f; 
	private const float MATERIAL_CARD_NUM = 10.0f;
	private const float RING_EFFECT_APPLY_TIME = 0.25f;
	/// <summary>
	/// ShowRing fires a ring for every second card (i = 0, 2, 4 and so on), so 5 materials give 3
	/// rings, each followed by a 0.25 s wait.
	/// </summary>
	private const float RING_EFFECT_PER_CARD = 2.0f;
	[SerializeField]
	private SimpleCardIcon baseCardIcon;
    [SerializeField]
	private GameObject cardIconPrefab;
	[SerializeField]
	private GameObject powerUpEffectWindow;
	[SerializeField]
	private TweenAlpha maskTweenAlpha;
	[SerializeField]
	private TweenAlpha whiteTweenAlpha;
	[SerializeField]
	private TweenAlpha titleTweenAlpha;
	[SerializeField]
	private TweenAlpha baseTweenAlpha;
	[SerializeField]
	private TweenScale baseTweenScale;
	[SerializeField]
	private GameObject powerUpRingEffect;
	[SerializeField]
	private GameObject powerUpResultEffect;
	[SerializeField]
	private GameObject powerUpResultGreatEffect;
	[SerializeField]
	private GameObject powerUpResultSuperEffect;
	[SerializeField]
	private TweenScale successLabelScale;
	[SerializeField]
	private UITexture successTexture;
	[SerializeField]
	private GameObject greatEffect;
	[SerializeField]
	private GameObject superEffect;

	private GameObject resultEffect;
	private GameObject resultTxtEffect;

	public void StartPowerUpEffect(Card baseCard, List<Card> materialCard) {
		baseCardIcon.SetCard(baseCard);
		StartCoroutine(AutoDeleteWindow(materialCard));
	}

	public void SetSuccessLabel(int level) {
		// Level 1 shows the success texture with the plain result effect and no text effect;
		// levels 2 and 3 pick the great or super pair. Other values leave both fields unchanged.
		successTexture.alpha = level == 1 ? 1 : 0;
		if (level == 1) {
			resultEffect = powerUpResultEffect;
		}
		else if (level == 2) {
			resultTxtEffect = greatEffect;
			resultEffect = powerUpResultGreatEffect;
		}
		else if (level == 3) {
			resultTxtEffect = superEffect;
			resultEffect = powerUpResultSuperEffect;
		}
	}

	/// <summary>
	/// The total length is 6.5 s plus 0.1 s per material, so ten materials give 7.5 s before the
	/// window is destroyed.
	/// </summary>
	public IEnumerator AutoDeleteWindow(List<Card> materialCards) {
		yield return new WaitForSeconds(1f);
		maskTweenAlpha.PlayForward();
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se005");
		yield return new WaitForSeconds(0.5f);
		titleTweenAlpha.PlayForward();
		yield return new WaitForSeconds(0.5f);
		// Started as its own coroutine so the rings play while the timeline continues.
		StartCoroutine (ShowRing(materialCards.Count));
		baseTweenAlpha.PlayForward();
		baseTweenScale.PlayForward();
		yield return new WaitForSeconds(0.5f);
		foreach (Card materialCard in materialCards) {
			GameObject g = NGUITools.AddChild(powerUpEffectWindow, cardIconPrefab);
			SimpleCardIcon sci = g.GetComponent<SimpleCardIcon>();
			sci.Resize(100);
			sci.SetCard(materialCard);
			TweenAlpha ta = g.AddComponent<TweenAlpha>();
			ta.from = 1.0f;
			ta.to = 0;
			ta.duration = 1.0f;
			TweenPosition tp = g.AddComponent<TweenPosition>();
			// Mathf.Cos and Sin take radians, so the integer is used as radians; the start point
			// still lies on a circle of radius 600 around the centre.
			int angle = UnityEngine.Random.Range(0, 360);
			float posX = 600 * Mathf.Cos(angle);
			float posY = 600 * Mathf.Sin(angle);
			tp.from.x = posX;
			tp.from.y = posY;
			tp.to = Vector3.zero;
			tp.duration = 0.6f;
			TweenScale ts = g.AddComponent<TweenScale>();
			// Each icon moves in over 0.6 s, shrinks from 1.5 to 0 over 0.8 s and fades out over 1
			// s.
			ts.from = Vector3.one * 1.5f;
			ts.to = Vector3.zero;
			ts.duration = 0.8f;
			ts.PlayForward();
			tp.PlayForward();
			ta.PlayForward();
			yield return new WaitForSeconds(MATERIAL_APPLY_TIME);
		}
		yield return new WaitForSeconds(0.5f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se003");
		ShowResultEffect();
		whiteTweenAlpha.PlayForward();
		baseTweenAlpha.PlayReverse();
		baseTweenScale.PlayReverse();
		yield return new WaitForSeconds(0.5f);
		whiteTweenAlpha.PlayReverse();
		successLabelScale.PlayForward();
		ShowPowerUpTxtEffect();
		yield return new WaitForSeconds(3f);
		Destroy(powerUpEffectWindow);
	}

	private IEnumerator ShowRing(int materialCount) {
		for (int i = 0; i < materialCount; i++) {
			if (i % RING_EFFECT_PER_CARD == 0) {
				ShowRingEffect();
				yield return new WaitForSeconds (RING_EFFECT_APPLY_TIME);
			}
		}
	}

	private void ShowPowerUpTxtEffect() {
		if (resultTxtEffect == null) {
			return;
		}
		NGUITools.AddChild(successLabelScale.gameObject, resultTxtEffect);
	}

	private void ShowRingEffect() {
		ShowEffect(powerUpRingEffect);
	}

	private void ShowResultEffect() {
		ShowEffect(resultEffect);
	}

	/// <summary>
	/// The prefab needs a ParticleSystem on its root object for Play to be called.
	/// </summary>
	private void ShowEffect(GameObject effectPrefab) {
		GameObject g = NGUITools.AddChild(powerUpEffectWindow, effectPrefab);
		ParticleSystem ps = g.GetComponent<ParticleSystem>();
		ps.Play();
	}
}
