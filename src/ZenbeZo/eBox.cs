/*
 * Numbers the box kinds: None is -1, Tutorial is 0, and each area letter then takes three
 * consecutive values in Copper, Silver, Gold order, with Num closing the list as the count of real
 * members.
 */
namespace ZenbeZo
{
	public enum eBox : int
	{
		None = -1,			//	ここから
		Tutorial = 0,		//	チュートリアル

		/// <summary>
		/// PrairieA_Copper is 1, so each group starts three above the previous one (PrairieB_Copper
		/// 4, PrairieC_Copper 7), and (value - 1) % 3 gives 0, 1, 2, matching eRarity's Copper,
		/// Silver, Gold numbers.
		/// </summary>
		PrairieA_Copper,
		PrairieA_Silver,
		PrairieA_Gold,

		PrairieB_Copper,
		PrairieB_Silver,
		PrairieB_Gold,

		PrairieC_Copper,
		PrairieC_Silver,
		PrairieC_Gold,

		PrairieD_Copper,
		PrairieD_Silver,
		PrairieD_Gold,

		/// <summary>
		/// Prairie fills 1 to 12, so ForestA_Copper is 13; Forest has only letters A to C.
		/// </summary>
		ForestA_Copper,
		ForestA_Silver,
		ForestA_Gold,

		ForestB_Copper,
		ForestB_Silver,
		ForestB_Gold,

		ForestC_Copper,
		ForestC_Silver,
		ForestC_Gold,

		DesertA_Copper,
		DesertA_Silver,
		DesertA_Gold,

		DesertB_Copper,
		DesertB_Silver,
		DesertB_Gold,

		DesertC_Copper,
		DesertC_Silver,
		DesertC_Gold,

		DesertD_Copper,
		DesertD_Silver,
		DesertD_Gold,

		BeachA_Copper,
		BeachA_Silver,
		BeachA_Gold,

		BeachB_Copper,
		BeachB_Silver,
		BeachB_Gold,

		BeachC_Copper,
		BeachC_Silver,
		BeachC_Gold,

		BeachD_Copper,
		BeachD_Silver,
		BeachD_Gold,

		SnowMountainA_Copper,
		SnowMountainA_Silver,
		SnowMountainA_Gold,

		SnowMountainB_Copper,
		SnowMountainB_Silver,
		SnowMountainB_Gold,

		SnowMountainC_Copper,
		SnowMountainC_Silver,
		SnowMountainC_Gold,

		SnowMountainD_Copper,
		SnowMountainD_Silver,
		SnowMountainD_Gold,

		YokaiTempleA_Copper,
		YokaiTempleA_Silver,
		YokaiTempleA_Gold,

		YokaiTempleB_Copper,
		YokaiTempleB_Silver,
		YokaiTempleB_Gold,

		YokaiTempleC_Copper,
		YokaiTempleC_Silver,
		YokaiTempleC_Gold,

		MysteriousValleyA_Copper,
		MysteriousValleyA_Silver,
		MysteriousValleyA_Gold,

		MysteriousValleyB_Copper,
		MysteriousValleyB_Silver,
		MysteriousValleyB_Gold,

		MysteriousValleyC_Copper,
		MysteriousValleyC_Silver,
		MysteriousValleyC_Gold,

		MysteriousValleyD_Copper,
		MysteriousValleyD_Silver,
		MysteriousValleyD_Gold,

		SilkRoadA_Copper,
		SilkRoadA_Silver,
		SilkRoadA_Gold,

		SilkRoadB_Copper,
		SilkRoadB_Silver,
		SilkRoadB_Gold,

		SilkRoadC_Copper,
		SilkRoadC_Silver,
		SilkRoadC_Gold,

		SilkRoadD_Copper,
		SilkRoadD_Silver,
		SilkRoadD_Gold,

		MoonCityA_Copper,
		MoonCityA_Silver,
		MoonCityA_Gold,

		MoonCityB_Copper,
		MoonCityB_Silver,
		MoonCityB_Gold,

		MoonCityC_Copper,
		MoonCityC_Silver,
		MoonCityC_Gold,

		MoonCityD_Copper,
		MoonCityD_Silver,
		MoonCityD_Gold,

		/// <summary>
		/// Num works out to 103, Tutorial plus 34 groups of three; inserting a member renumbers
		/// every later one.
		/// </summary>
		Num,				//	ここまで
	}
}
