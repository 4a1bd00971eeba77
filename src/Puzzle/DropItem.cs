/*
 * Counts coins and cards dropped in battle and updates their counter labels. It spawns each drop
 * effect under the UI root at the UI position converted from a world position, and removes the
 * effect after two seconds.
 */
using UnityEngine;

namespace Puzzle
{
	public class DropItem : MonoBehaviour
	{
		public int coinNum { get; private set; }

		public int cardNum { get; private set; }

		[SerializeField]
		GameObject[] DropPrefabs;

		[SerializeField]
		GameObject coinPrefab;

		[SerializeField]
		CountNumberLabel card;

		[SerializeField]
		CountNumberLabel coin;

		[SerializeField]
		float dropCardDuration;

		GameObject effectRoot;

		UIRootScale scaler;

		void Awake()
		{
			this.coinNum = 0;
			this.cardNum = 0;

			this.effectRoot = NGUITools.GetRoot(this.gameObject);
			this.scaler = GameObject.FindObjectOfType<UIRootScale>();
		}

		public void DropCoin(int num, Vector3 position)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se040");

			this.coinNum += num;
			this.coin.Increase(num);

			var obj = this.DropObject(this.coinPrefab, position);
			Destroy(obj, 2.0f);
		}

		public void DropCard(int rarity, Vector3 position)
		{
			// Rarity is 1-based: rarity 1 uses DropPrefabs[0]. Out-of-range values, such as 0,
			// return with no sound and no count change.
			rarity--;

			if (rarity < 0 || rarity >= this.DropPrefabs.Length)
			{
				return;
			}

			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se039");

			this.cardNum++;
			this.card.Increase(1.0f);

			var drop = this.DropObject(this.DropPrefabs[rarity], position);

			var effect = drop.GetComponent<DropCardEffect>();
			// The card starts moving toward this object's localPosition after dropCardDuration
			// seconds.
			effect.Drop(this.transform.localPosition, this.dropCardDuration);

			// The dropped object goes after two seconds, as a dropped coin does.
			Destroy(drop, 2.0f);
		}

		GameObject DropObject(GameObject prefab, Vector3 position)
		{
			var obj = NGUITools.AddChild(this.effectRoot, prefab);
			// Converts the world position into the UI root's coordinate space.
			var pos = this.scaler.WorldToUIPosition(position);
			obj.transform.localPosition = pos;

			return obj;
		}
	}
}
