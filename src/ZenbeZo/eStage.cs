/*
 * Stage IDs laid out in rows of five consecutive values: four numbered stages and then a boss.
 * With TutorialA_1 at 0, each value splits as row = value / 5 and slot = value % 5, where slot 4
 * is the boss.
 */
using UnityEngine;

namespace ZenbeZo
{
	// ステージ
	public enum eStage
	{
		/// <summary>
		/// None sits at -1 so TutorialA_1 can start the rows at 0.
		/// </summary>
		None = -1,
		/// <summary>
		/// Tutorial has a single row (0 to 4), so PrairieA_1 is 5.
		/// </summary>
		TutorialA_1 = 0, TutorialA_2, TutorialA_3, TutorialA_4, TutorialA_Boss,
		PrairieA_1, PrairieA_2, PrairieA_3, PrairieA_4, PrairieA_Boss,
		PrairieB_1, PrairieB_2, PrairieB_3, PrairieB_4, PrairieB_Boss,
		PrairieC_1, PrairieC_2, PrairieC_3, PrairieC_4, PrairieC_Boss,
		PrairieD_1, PrairieD_2, PrairieD_3, PrairieD_4, PrairieD_Boss,
		/// <summary>
		/// Prairie has four variants (A to D) and Forest only three, so ForestA_1 is 25 and
		/// ForestB_Boss is 34, row 6 slot 4. Because areas differ in variant count, an area's first
		/// stage cannot be found by multiplying its eStageType by a fixed stride.
		/// </summary>
		ForestA_1, ForestA_2, ForestA_3, ForestA_4, ForestA_Boss,
		ForestB_1, ForestB_2, ForestB_3, ForestB_4, ForestB_Boss,
		ForestC_1, ForestC_2, ForestC_3, ForestC_4, ForestC_Boss,
		DesertA_1, DesertA_2, DesertA_3, DesertA_4, DesertA_Boss,
		DesertB_1, DesertB_2, DesertB_3, DesertB_4, DesertB_Boss,
		DesertC_1, DesertC_2, DesertC_3, DesertC_4, DesertC_Boss,
		DesertD_1, DesertD_2, DesertD_3, DesertD_4, DesertD_Boss,
		BeachA_1, BeachA_2, BeachA_3, BeachA_4, BeachA_Boss,
		BeachB_1, BeachB_2, BeachB_3, BeachB_4, BeachB_Boss,
		BeachC_1, BeachC_2, BeachC_3, BeachC_4, BeachC_Boss,
		BeachD_1, BeachD_2, BeachD_3, BeachD_4, BeachD_Boss,
		SnowMountainA_1, SnowMountainA_2, SnowMountainA_3, SnowMountainA_4, SnowMountainA_Boss,
		SnowMountainB_1, SnowMountainB_2, SnowMountainB_3, SnowMountainB_4, SnowMountainB_Boss,
		SnowMountainC_1, SnowMountainC_2, SnowMountainC_3, SnowMountainC_4, SnowMountainC_Boss,
		SnowMountainD_1, SnowMountainD_2, SnowMountainD_3, SnowMountainD_4, SnowMountainD_Boss,
		/// <summary>
		/// YokaiTemple, like Forest, stops at C, shifting every later area by one row less than a
		/// four-variant area would.
		/// </summary>
		YokaiTempleA_1, YokaiTempleA_2, YokaiTempleA_3, YokaiTempleA_4, YokaiTempleA_Boss,
		YokaiTempleB_1, YokaiTempleB_2, YokaiTempleB_3, YokaiTempleB_4, YokaiTempleB_Boss,
		YokaiTempleC_1, YokaiTempleC_2, YokaiTempleC_3, YokaiTempleC_4, YokaiTempleC_Boss,
		MysteriousValleyA_1, MysteriousValleyA_2, MysteriousValleyA_3, MysteriousValleyA_4, MysteriousValleyA_Boss,
		MysteriousValleyB_1, MysteriousValleyB_2, MysteriousValleyB_3, MysteriousValleyB_4, MysteriousValleyB_Boss,
		MysteriousValleyC_1, MysteriousValleyC_2, MysteriousValleyC_3, MysteriousValleyC_4, MysteriousValleyC_Boss,
		MysteriousValleyD_1, MysteriousValleyD_2, MysteriousValleyD_3, MysteriousValleyD_4, MysteriousValleyD_Boss,
		SilkRoadA_1, SilkRoadA_2, SilkRoadA_3, SilkRoadA_4, SilkRoadA_Boss,
		SilkRoadB_1, SilkRoadB_2, SilkRoadB_3, SilkRoadB_4, SilkRoadB_Boss,
		SilkRoadC_1, SilkRoadC_2, SilkRoadC_3, SilkRoadC_4, SilkRoadC_Boss,
		SilkRoadD_1, SilkRoadD_2, SilkRoadD_3, SilkRoadD_4, SilkRoadD_Boss,
		MoonCityA_1, MoonCityA_2, MoonCityA_3, MoonCityA_4, MoonCityA_Boss,
		MoonCityB_1, MoonCityB_2, MoonCityB_3, MoonCityB_4, MoonCityB_Boss,
		MoonCityC_1, MoonCityC_2, MoonCityC_3, MoonCityC_4, MoonCityC_Boss,
		MoonCityD_1, MoonCityD_2, MoonCityD_3, MoonCityD_4, MoonCityD_Boss,
		/// <summary>
		/// With 35 rows of five, Num is 175, one past MoonCityD_Boss at 174.
		/// </summary>
		Num
	}
}
