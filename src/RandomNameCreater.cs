/*
 * Supplies a random default player name from a fixed list.
 */
using UnityEngine;

public class RandomNameCreater {

	static string[] names = new string[]{
	"マサト",
	"ヒビキ",
	"ユウスケ",
	"ヤマト",
	"アーノルド",
	"ロック",
	"セシル",
	"ジャック",
	"シロー",
	"マイク",
	"アンディ",
	"キース",
	"エリック",
	"ムサシ",
	"コジロウ",
	"パンチ",
	"イワハシ",
	"セイ",
	"ローエン",
	"ライト",
	"ワタル",
	"ダイ",
	"カズ",
	"ショウゴ",
	"マサミ",
	"コウタ",
	"キヨタカ",
	"マサヒロ",
	"タカシ",
	"トモ",
	"イチ",
	"ハル",
	"カンナ",
	"ティファ",
	"アサコ",
	"マキ",
	"ミサ",
	"アオイ",
	"チサ",
	"ヒトミ",
	"ミリー",
	"ジル",
	"アイナ",
	"チナツ",
	"クリス",
	"エメラダ",
	"エリィ",
	"フラン",
	"リナ",
	"エリ",
	"ヤヨイ",
	"ツカサ",
	"シオン",
	"イズミ",
	"ナガト",
	"アキ",
	"ミズホ",
	"チハヤ",
	"チトセ",
	"ハルナ"};
	
	public static string GetName()
	{
		// Integer Random.Range excludes the maximum, so every index from 0 to Length-1 is
		// reachable and equally likely. Entries can be added without other changes.
		return names[Random.Range(0,names.Length)];
	}
}
