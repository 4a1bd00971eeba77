/*
 * Returns the hit prefab for a piece type, where type 1 maps to index 0.
 */
using UnityEngine;

namespace Puzzle
{
	public class HitPrefabNode : SingletonMonoBehaviour<HitPrefabNode>
	{
		[SerializeField]
		GameObject[] hitPrefabs;

		public GameObject GetPrefab(Piece.Type type)
		{
			return hitPrefabs[(int)type - 1];
		}
	}
}
