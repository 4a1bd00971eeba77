/*
 * A piece's actions: setup, shooting, aiming at an enemy with damage, and chaining to further
 * pieces.
 */
using System.Collections.Generic;

namespace Puzzle
{
	/// <summary> 駒の種類ごとの動作。NormalPiece が既定の実装 </summary>
	public interface PieceBehaviour
	{
		void Init(Piece p);
		void SetShotType(Piece.Type type);
		void AssignTarget(Enemy enemy, int damage);
		void Shot(Piece piece);
		IList<Piece> Chain(Piece piece);
		bool IsSpecial();
		bool IsObstacle();
	}
}
