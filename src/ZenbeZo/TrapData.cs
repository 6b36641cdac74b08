/*
 * Defines a static lookup table of trap entries. Each entry pairs a numeric id with a Japanese
 * name and six boolean flags. The table is one array on a struct with no instance state, so every
 * reader shares the same array.
 */
namespace ZenbeZo
{
	/// <summary>
	/// Holds no instance fields and serves only as a container for the static table.
	/// </summary>
	public struct TrapData
	{
		/// <summary>
		/// The 26 ids run consecutively from 12288 to 12313 in array order, so an entry's index
		/// equals its id minus 12288; for example, id 12300 sits at index 12. The field is public
		/// and not readonly, so any code can replace the array or its elements.
		/// </summary>
		public static stTrapData[] Content = new stTrapData[]
		{
			new stTrapData(12288, "岩", false, true, false, false, false, false),
			new stTrapData(12289, "とらばさみ", true, false, true, true, false, true),
			new stTrapData(12290, "落とし穴", true, false, true, true, false, true),
			new stTrapData(12291, "木", false, true, false, false, false, true),
			new stTrapData(12292, "沼", false, true, true, true, false, true),
			new stTrapData(12293, "毒沼", false, true, true, true, false, true),
			new stTrapData(12294, "氷床", false, true, true, true, false, true),
			new stTrapData(12295, "オアシス", false, true, false, false, false, true),
			new stTrapData(12296, "蜃気楼", false, false, false, true, true, true),
			new stTrapData(12297, "間欠泉", false, true, true, true, false, true),
			new stTrapData(12298, "召喚陣", false, false, true, true, false, true),
			new stTrapData(12299, "硫黄土", false, true, false, true, true, true),
			new stTrapData(12300, "蜘蛛の巣", true, true, true, true, false, true),
			new stTrapData(12301, "水たまり", false, true, true, true, false, true),
			new stTrapData(12302, "月の光", false, false, true, true, true, true),
			new stTrapData(12303, "紅葉樹", false, true, false, false, false, true),
			new stTrapData(12304, "月の蝶", false, false, false, true, true, true),
			new stTrapData(12305, "酸溜まり", false, true, true, true, false, true),
			new stTrapData(12306, "いかがわしい絵", true, true, true, true, false, true),
			new stTrapData(12307, "枯れ木", false, true, false, false, false, true),
			new stTrapData(12308, "五分桜", false, true, false, false, false, true),
			new stTrapData(12309, "七分桜", false, true, false, false, false, false),
			new stTrapData(12310, "満開の桜", false, true, false, false, false, false),
			new stTrapData(12311, "謎の鉄塔", false, true, false, false, false, false),
			new stTrapData(12312, "地雷", true, false, true, true, false, true),
			new stTrapData(12313, "透明", false, false, false, true, true, true),
		};
	}
}
