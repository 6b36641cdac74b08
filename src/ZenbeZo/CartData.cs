/*
 * Holds one static table of stCartData rows, one per cart level from Lv1 to Lv50. Nothing else is
 * in this file. Each row gives an id and a name, then level-scaled numbers, then four material
 * slots as (material, count) pairs, and last a hint text shown for that level. Unused material
 * slots hold eMaterial.None with a count of 0. Lv1 has no materials at all, and only every tenth
 * level (10, 20, 30, 40, 50) fills the fourth slot with a single item.
 */
namespace ZenbeZo
{
	/// <summary>
	/// Table of cart levels, one row per eCart (Lv1 to Lv50) in that order. Ids start at 49152
	/// (12 × 4096) and follow the index, as GetCartIdx expects. Each level carries more food and more
	/// of each item (Rock and Pecker are unlimited and carry 0 here) and adds a little to the
	/// hunters' stats. The materials to rebuild into a level come from the hunting grounds in the
	/// order of their difficulty, Lv2 from the easiest one.
	/// </summary>
	public struct CartData{
		
		/// <summary>
		/// The numbers follow fixed steps. The third value rises by 100 more each level, so it
		/// equals 100·n·(n−1)/2: Lv10 gives 4500 and Lv50 gives 122500. The fourth is 1 for Lv1–10
		/// and goes up by one every ten levels. The fifth is 20 + 2·(n−1), so Lv50 gives 118. The
		/// next value is (n−1)/5 rounded down, so Lv6 gives 1. The next three step up every ten
		/// levels as b, 2b, 2b, so Lv41 gives 4, 8, 8.
		/// </summary>
		public static stCartData[] Content =new stCartData[]{
			new stCartData(49152,"荷馬車 Lv1",0,1,20,0,0,0,0,0,0,1,0,0,0,0,1,0,0,eMaterial.None,0,eMaterial.None,0,eMaterial.None,0,eMaterial.None,0,"改造の必要はない"),
			new stCartData(49153,"荷馬車 Lv2",100,1,22,0,0,0,0,0,0,1,0,1,0,0,1,0,0,eMaterial.RabbitMat,2,eMaterial.Carrot,1,eMaterial.CatMat,1,eMaterial.None,0,"次の改造の素材は\n安らぎの大草原で手に入るようです"),
			new stCartData(49154,"荷馬車 Lv3",300,1,24,0,0,0,0,0,0,1,1,1,0,0,1,0,0,eMaterial.RabbitMat,2,eMaterial.Carrot,1,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n安らぎの大草原で手に入るようです"),
			new stCartData(49155,"荷馬車 Lv4",600,1,26,0,0,0,0,0,0,1,1,1,0,1,1,0,0,eMaterial.RabbitMat,2,eMaterial.Carrot,1,eMaterial.CatMat,1,eMaterial.None,0,"次の改造の素材は\n帰らずの魔境で手に入るようです"),
			new stCartData(49156,"荷馬車 Lv5",1000,1,28,0,0,0,0,0,0,2,1,1,0,1,1,0,1,eMaterial.RabbitMat,2,eMaterial.Carrot,1,eMaterial.ClearRabbit,1,eMaterial.None,0,"次の改造の素材は\n出会いの浜辺で手に入るようです"),
			new stCartData(49157,"荷馬車 Lv6",1500,1,30,1,0,0,0,0,0,2,1,1,1,1,2,0,1,eMaterial.RabbitMat,2,eMaterial.Carrot,1,eMaterial.FoxMat,1,eMaterial.None,0,"次の改造の素材は\n出会いの浜辺で手に入るようです"),
			new stCartData(49158,"荷馬車 Lv7",2100,1,32,1,0,0,0,0,0,2,1,2,1,1,2,0,1,eMaterial.RabbitMat,2,eMaterial.Carrot,1,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n三途の砂川で手に入るようです"),
			new stCartData(49159,"荷馬車 Lv8",2800,1,34,1,0,0,0,0,0,2,1,2,1,1,2,1,1,eMaterial.RabbitMat,3,eMaterial.Carrot,1,eMaterial.DogMat,1,eMaterial.None,0,"次の改造の素材は\n試練の道で手に入るようです"),
			new stCartData(49160,"荷馬車 Lv9",3600,1,36,1,0,0,0,0,0,3,2,2,1,1,2,1,1,eMaterial.RabbitMat,3,eMaterial.Carrot,1,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n試練の道で手に入るようです"),
			new stCartData(49161,"荷馬車 Lv10",4500,1,38,1,0,0,0,0,0,3,2,2,1,2,2,1,1,eMaterial.ElephantMat,3,eMaterial.Ivory,1,eMaterial.FairyMat,2,eMaterial.ChildElephant,1,"次の改造の素材は\n龍と神の戦いし爪痕で手に入るようです"),
			new stCartData(49162,"荷馬車 Lv11",5500,2,40,2,1,2,2,0,0,3,2,2,1,2,3,1,1,eMaterial.FairyMat,3,eMaterial.BeautifulFeather,1,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n常闇の森で手に入るようです"),
			new stCartData(49163,"荷馬車 Lv12",6600,2,42,2,1,2,2,0,0,3,2,3,1,2,3,1,1,eMaterial.FairyMat,3,eMaterial.BeautifulFeather,1,eMaterial.TreeMat,2,eMaterial.None,0,"次の改造の素材は\n常闇の森で手に入るようです"),
			new stCartData(49164,"荷馬車 Lv13",7800,2,44,2,1,2,2,0,0,4,2,3,1,2,3,1,2,eMaterial.CraneMat,3,eMaterial.MemoryShell,1,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n逢瀬の海で手に入るようです"),
			new stCartData(49165,"荷馬車 Lv14",9100,2,46,2,1,2,2,0,0,4,2,3,1,2,3,1,2,eMaterial.CraneMat,3,eMaterial.MemoryShell,1,eMaterial.FishMat,2,eMaterial.None,0,"次の改造の素材は\nゆらめく蜃気楼で手に入るようです"),
			new stCartData(49166,"荷馬車 Lv15",10500,2,48,2,1,2,2,0,0,4,3,3,1,2,3,1,2,eMaterial.TreeMat,3,eMaterial.Carrot,2,eMaterial.SpiritTree,1,eMaterial.None,0,"次の改造の素材は\n天国への階段で手に入るようです"),
			new stCartData(49167,"荷馬車 Lv16",12000,2,50,3,1,2,2,0,0,4,3,3,2,3,4,1,2,eMaterial.TreeMat,4,eMaterial.Carrot,2,eMaterial.BearMat,2,eMaterial.None,0,"次の改造の素材は\n天国への階段で手に入るようです"),
			new stCartData(49168,"荷馬車 Lv17",13600,2,52,3,1,2,2,0,0,5,3,4,2,3,4,1,2,eMaterial.BugMat,4,eMaterial.RoundEye,2,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n尊き魂の社で手に入るようです"),
			new stCartData(49169,"荷馬車 Lv18",15300,2,54,3,1,2,2,0,0,5,3,4,2,3,4,2,2,eMaterial.SPDogMat,4,eMaterial.SharpFang,2,eMaterial.SPEagleMat,2,eMaterial.None,0,"次の改造の素材は\n龍舞い降りる大地で手に入るようです"),
			new stCartData(49170,"荷馬車 Lv19",17100,2,56,3,1,2,2,0,0,5,3,4,2,3,4,2,2,eMaterial.SPDogMat,4,eMaterial.SharpFang,2,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n龍舞い降りる大地で手に入るようです"),
			new stCartData(49171,"荷馬車 Lv20",19000,2,58,3,1,2,2,0,0,5,3,4,2,3,4,2,2,eMaterial.TreeMat,4,eMaterial.Carrot,2,eMaterial.SPBugMat,3,eMaterial.Cactus,1,"次の改造の素材は\n地獄門で手に入るようです"),
			new stCartData(49172,"荷馬車 Lv21",21000,3,60,4,2,4,4,0,0,6,4,4,2,3,5,2,3,eMaterial.CatMat,4,eMaterial.MemoryShell,2,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n悲恋の孤島で手に入るようです"),
			new stCartData(49173,"荷馬車 Lv22",23100,3,62,4,2,4,4,0,0,6,4,5,2,4,5,2,3,eMaterial.CatMat,4,eMaterial.MemoryShell,2,eMaterial.SPFishMat,3,eMaterial.None,0,"次の改造の素材は\n悲恋の孤島で手に入るようです"),
			new stCartData(49174,"荷馬車 Lv23",25300,3,64,4,2,4,4,0,0,6,4,5,2,4,5,2,3,eMaterial.SPEagleMat,4,eMaterial.Chicken,2,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n神の頂で手に入るようです"),
			new stCartData(49175,"荷馬車 Lv24",27600,3,66,4,2,4,4,0,0,6,4,5,2,4,5,2,3,eMaterial.SPRabbitMat,5,eMaterial.Carrot,2,eMaterial.NinjaMat,3,eMaterial.None,0,"次の改造の素材は\n死神の墓場で手に入るようです"),
			new stCartData(49176,"荷馬車 Lv25",30000,3,68,4,2,4,4,0,0,7,4,5,2,4,5,2,3,eMaterial.SPRabbitMat,5,eMaterial.Carrot,2,eMaterial.YomogiRabbit,1,eMaterial.None,0,"次の改造の素材は\n死神の墓場で手に入るようです"),
			new stCartData(49177,"荷馬車 Lv26",32500,3,70,5,2,4,4,0,0,7,4,5,3,4,6,2,3,eMaterial.SPCraneMat,5,eMaterial.BeautifulFeather,2,eMaterial.SPFairyMat,3,eMaterial.None,0,"次の改造の素材は\n極楽浄土で手に入るようです"),
			new stCartData(49178,"荷馬車 Lv27",35100,3,72,5,2,4,4,0,0,7,5,6,3,4,6,2,3,eMaterial.SPRabbitMat,5,eMaterial.Carrot,2,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n不老長寿の湯で手に入るようです"),
			new stCartData(49179,"荷馬車 Lv28",37800,3,74,5,2,4,4,0,0,7,5,6,3,5,6,3,3,eMaterial.SPRabbitMat,5,eMaterial.Carrot,2,eMaterial.NinjaMat,3,eMaterial.None,0,"次の改造の素材は\n情熱の大地で手に入るようです"),
			new stCartData(49180,"荷馬車 Lv29",40600,3,76,5,2,4,4,0,0,8,5,6,3,5,6,3,4,eMaterial.SPRabbitMat,5,eMaterial.Carrot,2,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n情熱の大地で手に入るようです"),
			new stCartData(49181,"荷馬車 Lv30",43500,3,78,5,2,4,4,0,0,8,5,6,3,5,6,3,4,eMaterial.BatMat,5,eMaterial.RoundEye,3,eMaterial.KappaMat,4,eMaterial.Bat,1,"次の改造の素材は\n生贄の座敷牢で手に入るようです"),
			new stCartData(49182,"荷馬車 Lv31",46500,4,80,6,3,6,6,0,0,8,5,6,3,5,7,3,4,eMaterial.MonkeyMat,5,eMaterial.SpringStone,3,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n氷霧の渓谷で手に入るようです"),
			new stCartData(49183,"荷馬車 Lv32",49600,4,82,6,3,6,6,0,0,8,5,7,3,5,7,3,4,eMaterial.MonkeyMat,6,eMaterial.SpringStone,3,eMaterial.NinjaMat,4,eMaterial.None,0,"次の改造の素材は\n氷霧の渓谷で手に入るようです"),
			new stCartData(49184,"荷馬車 Lv33",52800,4,84,6,3,6,6,0,0,9,6,7,3,5,7,3,4,eMaterial.NinjaMat,6,eMaterial.OceanExtract,3,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n豊漁の湖で手に入るようです"),
			new stCartData(49185,"荷馬車 Lv34",56100,4,86,6,3,6,6,0,0,9,6,7,3,6,7,3,4,eMaterial.ShrimpMat,6,eMaterial.BeautifulFeather,3,eMaterial.SPShrimpMat,4,eMaterial.None,0,"次の改造の素材は\n限りなき大海原で手に入るようです"),
			new stCartData(49186,"荷馬車 Lv35",59500,4,88,6,3,6,6,0,0,9,6,7,3,6,7,3,4,eMaterial.ShrimpMat,6,eMaterial.BeautifulFeather,3,eMaterial.Fri,1,eMaterial.None,0,"次の改造の素材は\n限りなき大海原で手に入るようです"),
			new stCartData(49187,"荷馬車 Lv36",63000,4,90,7,3,6,6,0,0,9,6,7,4,6,8,3,4,eMaterial.EXCatMat,6,eMaterial.SharpFang,3,eMaterial.NinjaMat,4,eMaterial.None,0,"次の改造の素材は\n禁忌の間で手に入るようです"),
			new stCartData(49188,"荷馬車 Lv37",66600,4,92,7,3,6,6,0,0,10,6,8,4,6,8,3,5,eMaterial.EXCatMat,6,eMaterial.StrangeIron,3,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n最後の秘境で手に入るようです"),
			new stCartData(49189,"荷馬車 Lv38",70300,4,94,7,3,6,6,0,0,10,6,8,4,6,8,4,5,eMaterial.EXCatMat,6,eMaterial.StrangeIron,3,eMaterial.SPRatMat,4,eMaterial.None,0,"次の改造の素材は\n最後の秘境で手に入るようです"),
			new stCartData(49190,"荷馬車 Lv39",74100,4,96,7,3,6,6,0,0,10,7,8,4,6,8,4,5,eMaterial.FairyMat,6,eMaterial.DragonBall,3,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n黄昏の城で手に入るようです"),
			new stCartData(49191,"荷馬車 Lv40",78000,4,98,7,3,6,6,0,0,10,7,8,4,7,8,4,5,eMaterial.SPBugMat,7,eMaterial.SharpNeedle,3,eMaterial.SPRatMat,5,eMaterial.Malaria,1,"次の改造の素材は\n天竺で手に入るようです"),
			new stCartData(49192,"荷馬車 Lv41",82000,5,100,8,4,8,8,0,0,11,7,8,4,7,9,4,5,eMaterial.EXRabbitMat,7,eMaterial.Carrot,3,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n理の歪んだ世界で手に入るようです"),
			new stCartData(49193,"荷馬車 Lv42",86100,5,102,8,4,8,8,0,0,11,7,9,4,7,9,4,5,eMaterial.EXRabbitMat,7,eMaterial.Carrot,3,eMaterial.EXFoxMat,5,eMaterial.None,0,"次の改造の素材は\n理の歪んだ世界で手に入るようです"),
			new stCartData(49194,"荷馬車 Lv43",90300,5,104,8,4,8,8,0,0,11,7,9,4,7,9,4,5,eMaterial.EXRabbitMat,7,eMaterial.Carrot,3,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n絶客の門で手に入るようです"),
			new stCartData(49195,"荷馬車 Lv44",94600,5,106,8,4,8,8,0,0,11,7,9,4,7,9,4,5,eMaterial.EXRatMat,7,eMaterial.StarSand,3,eMaterial.SPSamuraiMat,5,eMaterial.None,0,"次の改造の素材は\nおぞましき揺り籠で手に入るようです"),
			new stCartData(49196,"荷馬車 Lv45",99000,5,108,8,4,8,8,0,0,12,8,9,4,7,9,4,6,eMaterial.EXRatMat,7,eMaterial.StarSand,4,eMaterial.Parasite,1,eMaterial.None,0,"次の改造の素材は\nおぞましき揺り籠で手に入るようです"),
			new stCartData(49197,"荷馬車 Lv46",103500,5,110,9,4,8,8,0,0,12,8,9,5,8,10,4,6,eMaterial.EXRatMat,7,eMaterial.StarSand,4,eMaterial.EXSnakeMat,5,eMaterial.None,0,"次の改造の素材は\n創世の王の玉座で手に入るようです"),
			new stCartData(49198,"荷馬車 Lv47",108100,5,112,9,4,8,8,0,0,12,8,10,5,8,10,4,6,eMaterial.SPShrimpMat,7,eMaterial.MemoryShell,4,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n遥かなる欧羅巴で手に入るようです"),
			new stCartData(49199,"荷馬車 Lv48",112800,5,114,9,4,8,8,0,0,12,8,10,5,8,10,5,6,eMaterial.SPShrimpMat,8,eMaterial.MemoryShell,4,eMaterial.EXEagleMat,5,eMaterial.None,0,"次の改造の素材は\n遥かなる欧羅巴で手に入るようです"),
			new stCartData(49200,"荷馬車 Lv49",117600,5,116,9,4,8,8,0,0,13,8,10,5,8,10,5,6,eMaterial.MonkeyMat,8,eMaterial.SpringStone,4,eMaterial.None,0,eMaterial.None,0,"次の改造の素材は\n冥府で手に入るようです"),
			new stCartData(49201,"荷馬車 Lv50",122500,5,118,9,4,8,8,0,0,13,8,10,5,8,10,5,6,eMaterial.SPBearMat,8,eMaterial.SmoothLeather,4,eMaterial.SPDragonMat,6,eMaterial.NaughtyPanda,1,"次の改造の素材は\n果てなき修羅の楽園で手に入るようです")
			
		};
	}
}
