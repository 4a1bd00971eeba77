// Stand-in for the UniPasteBoard clipboard plug-in: keeps the string copied.
using UnityEngine;

public static class UniPasteBoard
{
	public static string clipBoardString { get; private set; }

	public static void SetClipBoardString(string text) { clipBoardString = text; Debug.Log("UniPasteBoard.SetClipBoardString(" + text + ")"); }
}
