/*
 * Maps each puzzle piece type to the name of the sprite used to draw it.
 */
using System.Collections.Generic;
using Puzzle;
using UnityEngine;

public static class ConstantDict{

	/// <summary>
	/// Looking up a type missing from this map with the indexer throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<Piece.Type, string> blockIdToSpriteName = new Dictionary<Piece.Type, string> () {
		{Piece.Type.Purple, "battle_panel_purple"},
		{Piece.Type.Orange, "battle_panel_orange"},
		{Piece.Type.Red, "battle_panel_red"},
		{Piece.Type.Heal, "battle_panel_pink"},
		{Piece.Type.Black, "battle_panel_black"},
		{Piece.Type.Hex, "battle_icon_skillPanel05"},
		{Piece.Type.Cross, "battle_icon_skillPanel04"},
	};
}
