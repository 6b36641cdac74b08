using UnityEngine;

namespace ZenbeZo
{
	/// <summary>
	/// Table of meals, one row per eCook in that order, so Content[(int)cook] is that meal. Ids start
	/// at 53248 (13 × 4096). Each SP meal gives twice its base meal (SP_COOK_RATE). Chaos meals all
	/// show the same name; their text is revealed after eating, cyan for a good effect and red for
	/// a bad one.
	/// </summary>
	public struct CookData{
		
		public static stCookData[] Content =new stCookData[]{
			new stCookData(53248,false,"ちげ","猟師の攻撃力が+1される","攻撃+1",Color.white),
			new stCookData(53249,false,"ちげスペシャル","猟師の攻撃力が+2される","攻撃+2",Color.white),
			new stCookData(53250,false,"とうふ","猟師の防御力が+1される","防御+1",Color.white),
			new stCookData(53251,false,"とうふスペシャル","猟師の防御力が+2される","防御+2",Color.white),
			new stCookData(53252,false,"かもなべ","猟師の命中が+4される","命中+4",Color.white),
			new stCookData(53253,false,"かもなべスペシャル","猟師の命中が+8される","命中+8",Color.white),
			new stCookData(53254,false,"みずたき","猟師の回避が+4される","回避+4",Color.white),
			new stCookData(53255,false,"みずたきスペシャル","猟師の回避が+8される","回避+8",Color.white),
			new stCookData(53256,false,"寄せ鍋","２割の確率で食料が減らない","食料節約",Color.white),
			new stCookData(53257,false,"寄せ鍋スペシャル","４割の確率で食料が減らない","食料大節約",Color.white),
			new stCookData(53258,false,"すき焼き","お肉での体力の回復量が増える","肉回復増",Color.white),
			new stCookData(53259,false,"すき焼きスペシャル","お肉での体力の回復量が大きく増える","肉回復大増",Color.white),
			new stCookData(53260,false,"チーズ鍋","穴や酸の池に落ちず悪臭にもかからない","落下無効",Color.white),
			new stCookData(53261,false,"おでん","全ての獲物の情報が分かる","獲物看破",Color.white),
			new stCookData(53262,false,"しゃぶしゃぶ","興奮しやすくなる","興奮増",Color.white),
			new stCookData(53263,true,"やみ鍋","何も起こらなかった","効果なし",Color.white),
			new stCookData(53264,true,"やみ鍋","銀の宝箱が出やすくなった","銀箱増",Color.cyan),
			new stCookData(53265,true,"やみ鍋","金の宝箱が出やすくなった","金箱増",Color.cyan),
			new stCookData(53266,true,"やみ鍋","宝箱が出やすくなった","宝箱増",Color.cyan),
			new stCookData(53267,true,"やみ鍋","致命の一撃が重くなった","致命増",Color.cyan),
			new stCookData(53268,true,"やみ鍋","致命の一撃が出やすくなった","致命率増",Color.cyan),
			new stCookData(53269,true,"やみ鍋","狩場ごとに体力が回復する","回復",Color.cyan),
			new stCookData(53270,true,"やみ鍋","不思議な盾に守られている","守護",Color.cyan),
			new stCookData(53271,true,"やみ鍋","足が重くなり１マスしか動けない","鈍足",Color.red),
			new stCookData(53272,true,"やみ鍋","猟師が毒におかされた","毒",Color.red),
			new stCookData(53273,true,"やみ鍋","獲物が怖がるようになった","獲物恐怖",Color.cyan),
			new stCookData(53274,true,"やみ鍋","獲物に奇襲されやすくなった","奇襲",Color.red),
			new stCookData(53275,true,"やみ鍋","攻撃で獲物を吹き飛ばせる","吹き飛ばし",Color.cyan),
			new stCookData(53276,true,"やみ鍋","猟師が幻惑におかされた","幻惑",Color.red),
			new stCookData(53277,true,"やみ鍋","お腹が痛くて体力が減った","腹痛",Color.red)
			
		};
	}
}
