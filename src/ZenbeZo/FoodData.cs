/*
 * Defines a fixed recipe table of 60 food entries in one static array, with no methods or runtime
 * logic of its own. Each entry pairs a numeric ID and a name with three integers. It then lists up
 * to three cooking-skill requirements, each a skill and a level. Last come up to four ingredients,
 * each a material and an amount. Slots an entry does not use hold the None value with a count of
 * 0, so an unused slot is told apart by None rather than by a separate length field. The array is
 * built by its field initializer before the field is first used.
 */
namespace ZenbeZo
{
	/// <summary>
	/// Carries no instance state, so the struct only gives the static Content table a name. A
	/// FoodData value offers nothing beyond what FoodData.Content already exposes, so lookups go
	/// through that field directly.
	/// </summary>
	public struct FoodData{
		
		/// <summary>
		/// IDs run consecutively from 61440 to 61499 in array order, so an entry's index is its ID
		/// minus 61440; 61499 is at index 59, the last of 60. Within each entry, filled skill and
		/// material slots come before the unused None slots, and every None is paired with 0. Skill
		/// levels other than None range from 2 to 10, and material amounts from 1 to 90. Entries
		/// with no skill requirement, such as 61442 (15, 20, 0), have 0 as their third integer.
		/// Runs of four entries, for example 61442 to 61445, share the triples 15/20/0, 40/60/40,
		/// 100/150/120 and 250/400/300, with the first skill level rising along the run.
		/// </summary>
		public static stFoodData[] Content =new stFoodData[]{
			new stFoodData(61440,"万能エサ",5,0,0,
			               eFoodSkill.None,0
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.PetFoodSource,1,
			               eMaterial.None,0,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61441,"高級万能エサ",200,0,0,
			               eFoodSkill.None,0
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.ExPetFoodSource,1,
			               eMaterial.None,0,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61442,"野菜汁",15,20,0,
			               eFoodSkill.None,0
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.Carrot,1,
			               eMaterial.Salt,1,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61443,"野菜サラダ",40,60,40,
			               eFoodSkill.Cut,2
			               ,eFoodSkill.Decorate ,2
			               ,eFoodSkill.None , 0,
			               eMaterial.FruitsEgg,2,
			               eMaterial.Carrot,2,
			               eMaterial.Vinegar,4,
			               eMaterial.None,0),
			new stFoodData(61444,"お漬物",100,150,120,
			               eFoodSkill.Cut,5
			               ,eFoodSkill.Know ,5
			               ,eFoodSkill.None , 0,
			               eMaterial.SpiritTree,1,
			               eMaterial.SpoiledEgg,3,
			               eMaterial.Carrot,3,
			               eMaterial.Salt,15),
			new stFoodData(61445,"恵みのサラダ",250,400,300,
			               eFoodSkill.Decorate,8
			               ,eFoodSkill.Taste ,8
			               ,eFoodSkill.Know , 8,
			               eMaterial.SPBeanEgg,2,
			               eMaterial.Cucumber,2,
			               eMaterial.Carrot,4,
			               eMaterial.Vinegar,30),
			new stFoodData(61446,"魚介汁",15,20,0,
			               eFoodSkill.None,0
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.OceanExtract,1,
			               eMaterial.SoySauce,1,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61447,"白子のお刺身",40,60,40,
			               eFoodSkill.Cut,3
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.FishEgg,4,
			               eMaterial.OceanExtract,2,
			               eMaterial.SoySauce,4,
			               eMaterial.None,0),
			new stFoodData(61448,"魚卵の煮つけ",100,150,120,
			               eFoodSkill.Boil,5
			               ,eFoodSkill.Taste ,5
			               ,eFoodSkill.None , 0,
			               eMaterial.FishEgg,8,
			               eMaterial.OceanExtract,3,
			               eMaterial.FishSausage,1,
			               eMaterial.SoySauce,12),
			new stFoodData(61449,"船盛り",250,400,300,
			               eFoodSkill.Cut,9
			               ,eFoodSkill.Decorate ,8
			               ,eFoodSkill.Know , 6,
			               eMaterial.Fri,1,
			               eMaterial.SPFishEgg,2,
			               eMaterial.OceanExtract,4,
			               eMaterial.SoySauce,30),
			new stFoodData(61450,"まるまる小鳥",15,20,0,
			               eFoodSkill.None,0
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.BirdEgg,2,
			               eMaterial.None,0,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61451,"チキン南蛮",40,60,40,
			               eFoodSkill.Fry,2
			               ,eFoodSkill.Cut ,2
			               ,eFoodSkill.None , 0,
			               eMaterial.Egg,2,
			               eMaterial.Chicken,1,
			               eMaterial.Sugar,4,
			               eMaterial.None,0),
			new stFoodData(61452,"焼き鳥",100,150,120,
			               eFoodSkill.Grill,5
			               ,eFoodSkill.Cut ,5
			               ,eFoodSkill.None , 0,
			               eMaterial.HotEgg,3,
			               eMaterial.Chicken,1,
			               eMaterial.SharpNeedle,1,
			               eMaterial.Salt,12),
			new stFoodData(61453,"合挽ハンバーグ",250,400,300,
			               eFoodSkill.Grill,9
			               ,eFoodSkill.Cut ,7
			               ,eFoodSkill.Taste , 7,
			               eMaterial.SPBirdEgg,2,
			               eMaterial.Pork,2,
			               eMaterial.Beaf,1,
			               eMaterial.Pepper,1),
			new stFoodData(61454,"焼きりんご",15,20,0,
			               eFoodSkill.None,0
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.FruitsEgg,1,
			               eMaterial.Sugar,1,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61455,"かき氷",40,60,40,
			               eFoodSkill.Decorate,2
			               ,eFoodSkill.Know ,2
			               ,eFoodSkill.None , 0,
			               eMaterial.FruitsEgg,2,
			               eMaterial.ColdEgg,1,
			               eMaterial.Sugar,4,
			               eMaterial.None,0),
			new stFoodData(61456,"森のスイーツ",100,150,120,
			               eFoodSkill.Decorate,6
			               ,eFoodSkill.Know ,4
			               ,eFoodSkill.None , 0,
			               eMaterial.FruitsEgg,4,
			               eMaterial.ColdEgg,3,
			               eMaterial.NestMaterial,1,
			               eMaterial.Sugar,12),
			new stFoodData(61457,"ミックスジュース",250,400,300,
			               eFoodSkill.Taste,9
			               ,eFoodSkill.Know ,7
			               ,eFoodSkill.Create , 6,
			               eMaterial.SPFruitsEgg,2,
			               eMaterial.PinkEgg,2,
			               eMaterial.Strawberry,2,
			               eMaterial.Sugar,30),
			new stFoodData(61458,"雑穀盛り",15,20,0,
			               eFoodSkill.None,0
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.WheatEgg,1,
			               eMaterial.BeanEgg,1,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61459,"ねばねば飯",40,60,40,
			               eFoodSkill.Taste,3
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.Egg,2,
			               eMaterial.WheatEgg,1,
			               eMaterial.BeanEgg,1,
			               eMaterial.SoySauce,4),
			new stFoodData(61460,"かき揚げそば",100,150,120,
			               eFoodSkill.Boil,5
			               ,eFoodSkill.Fry ,5
			               ,eFoodSkill.None , 0,
			               eMaterial.WheatEgg,3,
			               eMaterial.FishEgg,6,
			               eMaterial.OceanExtract,3,
			               eMaterial.SoySauce,12),
			new stFoodData(61461,"頑固麦せんべい",250,400,300,
			               eFoodSkill.Fry,9
			               ,eFoodSkill.Taste ,7
			               ,eFoodSkill.Create , 6,
			               eMaterial.SPWheatEgg,2,
			               eMaterial.AncientEgg,1,
			               eMaterial.SecretSauce,1,
			               eMaterial.SoySauce,30),
			new stFoodData(61462,"元気水",20,30,20,
			               eFoodSkill.Taste,3
			               ,eFoodSkill.Know ,3
			               ,eFoodSkill.None , 0,
			               eMaterial.ColdEgg,1,
			               eMaterial.Carrot,1,
			               eMaterial.Sugar,3,
			               eMaterial.None,0),
			new stFoodData(61463,"超元気水",80,120,80,
			               eFoodSkill.Taste,6
			               ,eFoodSkill.Know ,5
			               ,eFoodSkill.None , 0,
			               eMaterial.GoodEgg,2,
			               eMaterial.FishEgg,4,
			               eMaterial.Carrot,3,
			               eMaterial.Sugar,10),
			new stFoodData(61464,"神仙水",150,250,200,
			               eFoodSkill.Taste,7
			               ,eFoodSkill.Know ,6
			               ,eFoodSkill.Create , 6,
			               eMaterial.StrangeEgg,2,
			               eMaterial.ClearWater,1,
			               eMaterial.Cucumber,2,
			               eMaterial.Sugar,25),
			new stFoodData(61465,"ねこまんま",20,30,20,
			               eFoodSkill.Create,4
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.RiceEgg,1,
			               eMaterial.OceanExtract,1,
			               eMaterial.SoySauce,3,
			               eMaterial.None,0),
			new stFoodData(61466,"超ねこまんま",80,120,80,
			               eFoodSkill.Taste,5
			               ,eFoodSkill.Create ,6
			               ,eFoodSkill.None , 0,
			               eMaterial.RiceEgg,3,
			               eMaterial.BeanEgg,3,
			               eMaterial.FishSausage,1,
			               eMaterial.Miso,2),
			new stFoodData(61467,"おいなりさん",20,30,20,
			               eFoodSkill.Fry,4
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.RiceEgg,1,
			               eMaterial.BeanEgg,1,
			               eMaterial.Vinegar,3,
			               eMaterial.None,0),
			new stFoodData(61468,"寿司・梅",40,60,40,
			               eFoodSkill.Cut,4
			               ,eFoodSkill.Know ,3
			               ,eFoodSkill.None , 0,
			               eMaterial.RiceEgg,1,
			               eMaterial.FishEgg,2,
			               eMaterial.OceanExtract,2,
			               eMaterial.Vinegar,4),
			new stFoodData(61469,"寿司・竹",80,120,80,
			               eFoodSkill.Cut,6
			               ,eFoodSkill.Know ,5
			               ,eFoodSkill.None , 0,
			               eMaterial.RiceEgg,2,
			               eMaterial.SalmonEgg,2,
			               eMaterial.OceanExtract,3,
			               eMaterial.Vinegar,10),
			new stFoodData(61470,"寿司・松",150,250,200,
			               eFoodSkill.Cut,10
			               ,eFoodSkill.Decorate ,7
			               ,eFoodSkill.Know , 6,
			               eMaterial.Eel,1,
			               eMaterial.SPRiceEgg,1,
			               eMaterial.SalmonEgg,3,
			               eMaterial.Vinegar,25),
			new stFoodData(61471,"生々しい餌",20,30,20,
			               eFoodSkill.Create,4
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.SpoiledEgg,1,
			               eMaterial.RoundEye,1,
			               eMaterial.Salt,3,
			               eMaterial.None,0),
			new stFoodData(61472,"山姥のまかない",80,120,80,
			               eFoodSkill.Taste,5
			               ,eFoodSkill.Create ,6
			               ,eFoodSkill.None , 0,
			               eMaterial.BirdEgg,2,
			               eMaterial.SpoiledEgg,2,
			               eMaterial.RoundEye,3,
			               eMaterial.Vinegar,10),
			new stFoodData(61473,"食べ物のような何か",150,250,200,
			               eFoodSkill.Boil,8
			               ,eFoodSkill.Fry ,8
			               ,eFoodSkill.Create , 8,
			               eMaterial.DeliciousEgg,2,
			               eMaterial.BioEgg,2,
			               eMaterial.RoundEye,5,
			               eMaterial.Miso,5),
			new stFoodData(61474,"味噌汁",50,80,50,
			               eFoodSkill.Boil,3
			               ,eFoodSkill.Taste ,3
			               ,eFoodSkill.None , 0,
			               eMaterial.BeanEgg,3,
			               eMaterial.OceanExtract,3,
			               eMaterial.Miso,1,
			               eMaterial.None,0),
			new stFoodData(61475,"味噌チキンカツ",100,500,120,
			               eFoodSkill.Grill,6
			               ,eFoodSkill.Boil ,6
			               ,eFoodSkill.None , 0,
			               eMaterial.DragonEgg,1,
			               eMaterial.Chicken,2,
			               eMaterial.Miso,3,
			               eMaterial.None,0),
			new stFoodData(61476,"味噌カツ",300,1500,350,
			               eFoodSkill.Grill,10
			               ,eFoodSkill.Boil ,10
			               ,eFoodSkill.None , 0,
			               eMaterial.DragonEgg,3,
			               eMaterial.Pork,3,
			               eMaterial.Miso,8,
			               eMaterial.None,0),
			new stFoodData(61477,"たまご焼き",20,30,20,
			               eFoodSkill.Grill,4
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.Egg,2,
			               eMaterial.Salt,3,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61478,"料亭のたまご焼き",80,120,80,
			               eFoodSkill.Grill,6
			               ,eFoodSkill.Decorate ,6
			               ,eFoodSkill.None , 0,
			               eMaterial.GoodEgg,2,
			               eMaterial.HotEgg,2,
			               eMaterial.HellFire,1,
			               eMaterial.SoySauce,10),
			new stFoodData(61479,"母のたまご焼き",150,250,200,
			               eFoodSkill.Grill,9
			               ,eFoodSkill.Know ,6
			               ,eFoodSkill.Create , 6,
			               eMaterial.DeliciousEgg,2,
			               eMaterial.HotEgg,2,
			               eMaterial.CherryLeaf,2,
			               eMaterial.Sugar,25),
			new stFoodData(61480,"蒼の生贄",100,200,100,
			               eFoodSkill.Decorate,7
			               ,eFoodSkill.Know ,7
			               ,eFoodSkill.None , 0,
			               eMaterial.PetitFairy,1,
			               eMaterial.AngelSoldier,1,
			               eMaterial.Warashibe,1,
			               eMaterial.None,0),
			new stFoodData(61481,"桃の生贄",100,200,100,
			               eFoodSkill.Decorate,7
			               ,eFoodSkill.Know ,7
			               ,eFoodSkill.None , 0,
			               eMaterial.PrettyFairy,1,
			               eMaterial.DragonWitch,1,
			               eMaterial.Warashibe,1,
			               eMaterial.None,0),
			new stFoodData(61482,"月見だんご",10,10,10,
			               eFoodSkill.Taste,2
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.Egg,1,
			               eMaterial.Sugar,1,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61483,"さくらもち",30,50,30,
			               eFoodSkill.Decorate,4
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.RiceEgg,2,
			               eMaterial.CherryLeaf,1,
			               eMaterial.Sugar,3,
			               eMaterial.None,0),
			new stFoodData(61484,"きびだんご",60,100,60,
			               eFoodSkill.Taste,6
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.GoodEgg,2,
			               eMaterial.RiceEgg,2,
			               eMaterial.PinkEgg,1,
			               eMaterial.Sugar,8),
			new stFoodData(61485,"釣り餌",30,50,30,
			               eFoodSkill.Know,4
			               ,eFoodSkill.None ,0
			               ,eFoodSkill.None , 0,
			               eMaterial.ForestBug,1,
			               eMaterial.Egg,1,
			               eMaterial.None,0,
			               eMaterial.None,0),
			new stFoodData(61486,"節分豆",40,60,40,
			               eFoodSkill.Fry,3
			               ,eFoodSkill.Know ,3
			               ,eFoodSkill.None , 0,
			               eMaterial.BeanEgg,1,
			               eMaterial.HotEgg,1,
			               eMaterial.Salt,4,
			               eMaterial.None,0),
			new stFoodData(61487,"おべんとう",50,80,50,
			               eFoodSkill.Boil,5
			               ,eFoodSkill.Fry ,5
			               ,eFoodSkill.Know , 4,
			               eMaterial.RiceEgg,4,
			               eMaterial.FishSausage,1,
			               eMaterial.Cucumber,2,
			               eMaterial.Salt,8),
			new stFoodData(61488,"豆腐ハンバーグ",60,100,60,
			               eFoodSkill.Grill,7
			               ,eFoodSkill.Create ,7
			               ,eFoodSkill.None , 0,
			               eMaterial.BeanEgg,6,
			               eMaterial.SpoiledEgg,3,
			               eMaterial.Carrot,3,
			               eMaterial.SoySauce,8),
			new stFoodData(61489,"チョコスティック",60,100,60,
			               eFoodSkill.Boil,4
			               ,eFoodSkill.Decorate ,5
			               ,eFoodSkill.Taste , 7,
			               eMaterial.BeanEgg,6,
			               eMaterial.PinkEgg,2,
			               eMaterial.HotEgg,2,
			               eMaterial.Sugar,8),
			new stFoodData(61490,"竜宮のごちそう",300,500,400,
			               eFoodSkill.Cut,9
			               ,eFoodSkill.Decorate ,9
			               ,eFoodSkill.Create , 9,
			               eMaterial.SPRiceEgg,2,
			               eMaterial.SPFishEgg,2,
			               eMaterial.MemoryShell,5,
			               eMaterial.Salt,60),
			new stFoodData(61491,"バイオ食糧",300,500,400,
			               eFoodSkill.Grill,9
			               ,eFoodSkill.Boil ,9
			               ,eFoodSkill.Fry , 9,
			               eMaterial.SPBeanEgg,2,
			               eMaterial.BioEgg,4,
			               eMaterial.StarSand,2,
			               eMaterial.Vinegar,60),
			new stFoodData(61492,"ショートケーキ",300,500,400,
			               eFoodSkill.Grill,9
			               ,eFoodSkill.Decorate ,9
			               ,eFoodSkill.Taste , 9,
			               eMaterial.DeliciousEgg,4,
			               eMaterial.SPFruitsEgg,3,
			               eMaterial.Strawberry,3,
			               eMaterial.Sugar,60),
			new stFoodData(61493,"肉団子",300,500,400,
			               eFoodSkill.Fry,9
			               ,eFoodSkill.Taste ,9
			               ,eFoodSkill.Know , 9,
			               eMaterial.SPBirdEgg,3,
			               eMaterial.Beaf,2,
			               eMaterial.SecretSauce,2,
			               eMaterial.Pepper,2),
			new stFoodData(61494,"田舎汁",300,500,400,
			               eFoodSkill.Boil,9
			               ,eFoodSkill.Taste ,9
			               ,eFoodSkill.Create , 9,
			               eMaterial.StrangeEgg,8,
			               eMaterial.BearMeat,2,
			               eMaterial.ClearWater,4,
			               eMaterial.Miso,12),
			new stFoodData(61495,"らぁめん",500,700,500,
			               eFoodSkill.Boil,10
			               ,eFoodSkill.Cut ,10
			               ,eFoodSkill.Know , 10,
			               eMaterial.DeliciousEgg,6,
			               eMaterial.SPWheatEgg,4,
			               eMaterial.Pork,6,
			               eMaterial.Pepper,3),
			new stFoodData(61496,"味噌らぁめん",500,700,500,
			               eFoodSkill.Boil,10
			               ,eFoodSkill.Cut ,10
			               ,eFoodSkill.Create , 10,
			               eMaterial.SPWheatEgg,3,
			               eMaterial.SPFishEgg,2,
			               eMaterial.Pork,6,
			               eMaterial.Miso,18),
			new stFoodData(61497,"バーベキュー",500,700,500,
			               eFoodSkill.Grill,10
			               ,eFoodSkill.Cut ,10
			               ,eFoodSkill.Taste , 10,
			               eMaterial.LegendEgg,2,
			               eMaterial.SilverStick,1,
			               eMaterial.Beaf,2,
			               eMaterial.Pepper,3),
			new stFoodData(61498,"天ぷら",500,700,500,
			               eFoodSkill.Fry,10
			               ,eFoodSkill.Decorate ,10
			               ,eFoodSkill.Know , 10,
			               eMaterial.BigBlackBass,1,
			               eMaterial.GiftEgg,2,
			               eMaterial.HellFire,3,
			               eMaterial.Salt,90),
			new stFoodData(61499,"マタギの鍋",1000,1000,500,
			               eFoodSkill.Boil,10
			               ,eFoodSkill.Taste ,10
			               ,eFoodSkill.Know , 10,
			               eMaterial.GiftEgg,4,
			               eMaterial.LegendEgg,3,
			               eMaterial.BearMeat,6,
			               eMaterial.Miso,20)

		};
	}
}
