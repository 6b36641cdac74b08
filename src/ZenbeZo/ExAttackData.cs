/*
 * Holds a fixed table of 34 special-attack entries in one static array. Each entry is built from a
 * numeric ID, a display name and three flags. Nothing here computes or changes the table; other
 * code reads the array directly.
 */
using UnityEngine;

namespace ZenbeZo
{
	/// <summary>
	/// Has no instance fields, so the struct serves only as a named holder for the static table
	/// below.
	/// </summary>
	public struct ExAttackData{

		/// <summary>
		/// IDs run from 45056 to 45089 in array order, so an entry sits at index ID minus 45056;
		/// for example, 45060 is at index 4. The second flag is true in every entry, and the first
		/// flag is false only for 45087 and 45089.
		/// </summary>
		public static stExAttackData[] Content =new stExAttackData[]{
			new stExAttackData(45056,"散華の舞い",true,true,false),
			new stExAttackData(45057,"散華の舞い・極",true,true,true),
			new stExAttackData(45058,"連撃",true,true,false),
			new stExAttackData(45059,"三連撃",true,true,false),
			new stExAttackData(45060,"咆哮の一撃",true,true,false),
			new stExAttackData(45061,"自爆攻撃",true,true,true),
			new stExAttackData(45062,"ふりほどき",true,true,true),
			new stExAttackData(45063,"はりぼて攻撃",true,true,false),
			new stExAttackData(45064,"月光の太刀",true,true,false),
			new stExAttackData(45065,"月影の太刀",true,true,false),
			new stExAttackData(45066,"火炎攻撃",true,true,false),
			new stExAttackData(45067,"青炎攻撃",true,true,false),
			new stExAttackData(45068,"電撃攻撃",true,true,true),
			new stExAttackData(45069,"氷結攻撃",true,true,false),
			new stExAttackData(45070,"怨霊攻撃",true,true,true),
			new stExAttackData(45071,"吸収攻撃",true,true,false),
			new stExAttackData(45072,"興奮攻撃",true,true,false),
			new stExAttackData(45073,"麻痺攻撃",true,true,false),
			new stExAttackData(45074,"混乱攻撃",true,true,false),
			new stExAttackData(45075,"催眠攻撃",true,true,false),
			new stExAttackData(45076,"毒攻撃",true,true,false),
			new stExAttackData(45077,"致死毒攻撃",true,true,false),
			new stExAttackData(45078,"悪臭攻撃",true,true,false),
			new stExAttackData(45079,"感染攻撃",true,true,false),
			new stExAttackData(45080,"一撃必殺",true,true,false),
			new stExAttackData(45081,"目つぶし攻撃",true,true,false),
			new stExAttackData(45082,"草履隠し攻撃",true,true,false),
			new stExAttackData(45083,"にんじん変化",true,true,false),
			new stExAttackData(45084,"蜘蛛の巣攻撃",true,true,false),
			new stExAttackData(45085,"封印攻撃",true,true,false),
			new stExAttackData(45086,"食料強奪攻撃",true,true,false),
			new stExAttackData(45087,"食料補給攻撃",false,true,false),
			new stExAttackData(45088,"金銭強奪攻撃",true,true,false),
			new stExAttackData(45089,"金銭補給攻撃",false,true,false)
		};
	}
}
