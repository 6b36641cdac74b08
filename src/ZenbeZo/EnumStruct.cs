/*
 * Declares two sets of 64-bit flag constants and a family of plain value-type records. Each record
 * holds a ushort zenbeZo, a name and fields for its kind, and its constructors pack positional
 * arguments into fixed-length arrays. STYLE flags are single bits starting at bit zero, while
 * every HABIT constant also carries bit 62, so the two sets must not be tested the same way.
 * stEnemyData joins them through its battleStyle and battleHabit fields, and its short constructor
 * fills each with that set's empty value. Records refer to one another through enum fields such as
 * eMaterial, eSkill and eEnemy, and parallel arrays pair each entry with a rate or count by index.
 */
namespace ZenbeZo
{
	/// <summary>
	/// Each constant is one distinct bit, from 0 through 35, of a ulong, so traits combine with |
	/// and are tested with &amp;; for example DEVIL | RESIST_FIRE is 4 + 64 = 68. Bits 36 to 63
	/// have no trait.
	/// </summary>
	public class STYLE
	{
		/// <summary>
		/// Zero means no trait, and it is what the short stEnemyData constructor stores in
		/// battleStyle as 0UL; (x &amp; NONE) is always zero, so NONE cannot serve as a test mask.
		/// </summary>
		public const ulong NONE					= 0UL;
		public const ulong BIG					= 1UL << 0;
		public const ulong LADY					= 1UL << 1;
		public const ulong DEVIL				= 1UL << 2;
		public const ulong DRAGON				= 1UL << 3;
		public const ulong ANGEL				= 1UL << 4;
		public const ulong WEAK_FIRE			= 1UL << 5;
		public const ulong RESIST_FIRE			= 1UL << 6;
		public const ulong PROTECT_1			= 1UL << 7;
		public const ulong PROTECT_2			= 1UL << 8;
		public const ulong PROTECT_3			= 1UL << 9;
		public const ulong PROTECT_4			= 1UL << 10;
		public const ulong PROTECT_5			= 1UL << 11;
		public const ulong PROTECT_6			= 1UL << 12;
		public const ulong PROTECT_7			= 1UL << 13;
		public const ulong PROTECT_8			= 1UL << 14;
		public const ulong DIVER				= 1UL << 15;
		public const ulong ABSORB				= 1UL << 16;
		public const ulong HELP_DRAGON			= 1UL << 17;
		public const ulong HELP_ELEPHANT		= 1UL << 18;
		public const ulong HELP_SLAVE			= 1UL << 19;
		public const ulong TELEPATHY			= 1UL << 20;
		public const ulong TRANSFORMATION		= 1UL << 21;
		public const ulong SP_TRANSFORMATION	= 1UL << 22;
		public const ulong TRANSFORM_TREE		= 1UL << 23;
		public const ulong TRANSFORM_REDTREE	= 1UL << 24;
		public const ulong TRANSFORM_ROCK		= 1UL << 25;
		public const ulong TRANSFORM_MAD		= 1UL << 26;
		public const ulong TRANSFORM_ILLUSION	= 1UL << 27;
		public const ulong PROTECT_COLOR		= 1UL << 28;
		public const ulong MAGIC_TRANS			= 1UL << 29;
		public const ulong MOON_POWER			= 1UL << 30;
		public const ulong MOON_CURSE			= 1UL << 31;
		/// <summary>
		/// From here on the shift is 32 or more, so the 1UL operand matters: an int 1 &lt;&lt; 32
		/// would wrap to 1 and collide with BIG.
		/// </summary>
		public const ulong BARRIER_CHANGE		= 1UL << 32;
		public const ulong BLACK_JACK			= 1UL << 33;
		public const ulong ONMYO_BARRIER		= 1UL << 34;
		public const ulong RESIST_ACID			= 1UL << 35;
	}
	/// <summary>
	/// Every constant sets bit 62 as well as its own bit from 0 to 61, so an empty habit is MASK
	/// rather than zero, and ACTIVE | SLEEP equals 2^62 + 1 + 16. Because all values share bit 62,
	/// (habit &amp; X) != 0 is true for any two HABIT values; a test for one habit has to compare
	/// (habit &amp; X) == X or first clear the marker with &amp; ~MASK.
	/// </summary>
	public class HABIT
	{
		/// <summary>
		/// Bit 62 sits above all the habit bits, which run from 0 through 61, and bit 63 is unused,
		/// so the whole set fits in one ulong.
		/// </summary>
		public const ulong MASK                     = 1UL << 62;
		/// <summary>
		/// NONE is the marker bit alone; stEnemyData's short constructor stores it in battleHabit,
		/// so a newly built enemy has bit 62 set and no habit bit.
		/// </summary>
		public const ulong NONE						= MASK;
		public const ulong ACTIVE					= NONE | (1UL << 0);
		public const ulong BOSS						= NONE | (1UL << 1);
		public const ulong TIMID					= NONE | (1UL << 2);
		public const ulong EMPTY					= NONE | (1UL<< 3);
		public const ulong SLEEP					= NONE | (1UL << 4);
		public const ulong CAUTION					= NONE | (1UL << 5);
		public const ulong ANGRY					= NONE | (1UL << 6);
		public const ulong AIMED_NONE				= NONE | (1UL << 7);
		public const ulong AIMED_ANGRY				= NONE | (1UL << 8);
		public const ulong AIMED_VARIOUS			= NONE | (1UL << 9);
		public const ulong CHICKEN					= NONE | (1UL << 10);
		public const ulong ANGRY_ESCAPE				= NONE | (1UL << 11);
		public const ulong NEAR_HUNTER				= NONE | (1UL << 12);
		public const ulong NEAR_TREE				= NONE | (1UL << 13);
		public const ulong NEAR_BUG					= NONE | (1UL << 14);
		public const ulong NEAR_OASIS				= NONE | (1UL << 15);
		public const ulong NEAR_KOUMOKUTEN			= NONE | (1UL << 16);
		public const ulong NEAR_TERRITORY			= NONE | (1UL << 17);
		public const ulong NEAR_MARMEID				= NONE | (1UL << 18);
		public const ulong NEAR_WATER				= NONE | (1UL << 19);
		public const ulong NEAR_BUTTERFLY			= NONE | (1UL << 20);
		public const ulong NEAR_SULFUR				= NONE | (1UL << 21);
		public const ulong BREAK_ROCK				= NONE | (1UL << 22);
		public const ulong BREAK_TREE				= NONE | (1UL << 23);
		public const ulong AIM_WEAK					= NONE | (1UL << 24);
		public const ulong AIM_MOONLIGHT			= NONE | (1UL << 25);
		public const ulong JOIN_SLAVE				= NONE | (1UL << 26);
		public const ulong JOIN_ANGEL				= NONE | (1UL << 27);
		public const ulong JOIN_BAT					= NONE | (1UL << 28);
		public const ulong JOIN_FRIEND				= NONE | (1UL << 29);
		public const ulong JOIN_RAT					= NONE | (1UL << 30);
		public const ulong JOIN_BIO                 = NONE | (1UL << 31);
		public const ulong JOIN_RABBIT              = NONE | (1UL << 32);
		public const ulong JOIN_POLICE              = NONE | (1UL << 33);
		public const ulong JOIN_ZOMBIE              = NONE | (1UL << 34);
		public const ulong WALK_RANDOM              = NONE | (1UL << 35);
		public const ulong ANGEL_CONTROL			= NONE | (1UL << 36);
		public const ulong NO_BRAVE                 = NONE | (1UL << 37);
		public const ulong RIVAL					= NONE | (1UL << 38);
		public const ulong AFRAID_MOUSE				= NONE | (1UL << 39);
		public const ulong NINJA_CONTROL			= NONE | (1UL << 40);
		public const ulong GHOST					= NONE | (1UL << 41);
		public const ulong WARP                     = NONE | (1UL << 42);
		public const ulong PRESENT					= NONE | (1UL << 43);
		public const ulong FOREST_SHOUT				= NONE | (1UL << 44);
		public const ulong FALL_ROCK                = NONE | (1UL << 45);
		public const ulong FALL_NEST                = NONE | (1UL << 46);
		public const ulong FALL_POOL                = NONE | (1UL << 47);
		public const ulong FALL_EXPLOSION           = NONE | (1UL << 48);
		public const ulong FALL_ACID                = NONE | (1UL << 49);
		public const ulong CAUSE_RAIN				= NONE | (1UL << 50);
		public const ulong CAUSE_MIST				= NONE | (1UL << 51);
		public const ulong CAUSE_ACID				= NONE | (1UL << 52);
		public const ulong CAUSE_STORM				= NONE | (1UL << 53);
		public const ulong MISCHIEVOUS				= NONE | (1UL << 54);
		public const ulong PINK_BREATH              = NONE | (1UL << 55);
		public const ulong PINK_ATTACK				= NONE | (1UL << 56);
		public const ulong CHERRY_BLOSSOM			= NONE | (1UL << 57);
		public const ulong BIG_BRIZZARD             = NONE | (1UL << 58);
		public const ulong FIRE_EXPLOSION           = NONE | (1UL << 59);
		public const ulong THUNDER					= NONE | (1UL << 60);
		/// <summary>
		/// Bit 61 is the highest habit bit; another habit would need bit 63, because MASK takes bit
		/// 62.
		/// </summary>
		public const ulong VENOM_MIST               = NONE | (1UL << 61);
	}
	/// <summary>
	/// This is the fixed record for one hunter, keyed by zenbeZo.
	/// </summary>
	public struct stHunterData
	{
		public ushort zenbeZo;
		public string name;

		public stHunterData(ushort valZenbeZo, string valName)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
		}
	}
	/// <summary>
	/// Holds one enemy's stats, drops and behaviour flags; battleStyle takes STYLE bits and
	/// battleHabit takes HABIT bits. As a struct, default(stEnemyData) zeroes every field, which
	/// leaves exAtk and exAtkRate null and battleHabit at 0 without bit 62, unlike either
	/// constructor.
	/// </summary>
	public struct stEnemyData
	{
		public ushort		zenbeZo;
		public int			dictNo;
		public string		name;
		public ePet			pet;
		public eRarity		rarity;
		public int			mov;
		public int			hp;
		public int			atk;
		public int			hit;
		public int			eva;
		public int			reactRate;
		public int			atkReact;
		public int			movReact;
		public int			trapReact;
		/// <summary>
		/// exAtk and exAtkRate are parallel, so exAtkRate[i] belongs to exAtk[i], and both
		/// constructors make each exactly two long. Copying the struct copies only the array
		/// references, so an element changed through one copy shows in the other.
		/// </summary>
		public eExAttack[]	exAtk;
		public int[]		exAtkRate;
		public int			foodPt;
		public int			recovery;
		/// <summary>
		/// capture, normal and rare name materials; normalRate and rareRate are the paired values
		/// for the last two, and capture has no rate field.
		/// </summary>
		public eMaterial	capture;
		public eMaterial	normal;
		public int			normalRate;
		public eMaterial	rare;
		public int			rareRate;
		public ulong		battleStyle;
		public ulong		battleHabit;
		public string		explain;

		/// <summary>
		/// Builds a placeholder with only the identity set: numbers are zero, enums are None, both
		/// extra attacks are None with rate 0, explain is empty rather than null, and battleHabit
		/// is HABIT.NONE so habit tests still see the marker bit.
		/// </summary>
		public stEnemyData(ushort valZenbeZo, int valDictNo, string valName)
		{
			this.zenbeZo = valZenbeZo;
			this.dictNo = valDictNo;
			this.name = valName;
			this.pet = ePet.None;
			this.rarity = eRarity.None;
			this.mov = 0;
			this.hp = 0;
			this.atk = 0;
			this.hit = 0;
			this.eva = 0;
			this.reactRate = 0;
			this.atkReact = 0;
			this.movReact = 0;
			this.trapReact = 0;
			this.exAtk = new eExAttack[2] { eExAttack.None, eExAttack.None };
			this.exAtkRate = new int[2] { 0, 0 };
			this.foodPt = 0;
			this.recovery = 0;
			this.capture = eMaterial.None;
			this.normal = eMaterial.None;
			this.rare = eMaterial.None;
			this.normalRate = 0;
			this.rareRate = 0;
			this.battleStyle = 0UL;
			this.battleHabit = HABIT.NONE;
			this.explain = string.Empty;
		}

		/// <summary>
		/// Takes every field by position; the two extra attacks arrive as attack and rate pairs and
		/// are split into the parallel exAtk and exAtkRate arrays. battleHabit is stored as passed,
		/// so callers must supply values built from HABIT constants or HABIT.NONE, because nothing
		/// here adds bit 62.
		/// </summary>
		public stEnemyData(
			ushort valZenbeZo, int valDictNo, string valName,
			ePet valPet, eRarity valRarity, int valMov,
			int valHp, int valAtk, int valHit, int valEva,
			int valReactRate, int valAtkReact, int valMovReact, int valTrapReact,
			eExAttack valExAtk0, int valExAtkRate0, eExAttack valExAtk1, int valExAtkRate1, int valFoodPt,
			int valRecovery, eMaterial valCapture, eMaterial valNormal, int valNormalRate, eMaterial valRare, int valRareRate,
			ulong valBattleStyle, ulong valBattleHabit, string valExplain)
		{
			this.zenbeZo = valZenbeZo;
			this.dictNo = valDictNo;
			this.name = valName;
			this.pet = valPet;
			this.rarity = valRarity;
			this.mov = valMov;
			this.hp = valHp;
			this.atk = valAtk;
			this.hit = valHit;
			this.eva = valEva;
			this.reactRate = valReactRate;
			this.atkReact = valAtkReact;
			this.movReact = valMovReact;
			this.trapReact = valTrapReact;
			this.exAtk = new eExAttack[2] { valExAtk0, valExAtk1 };
			this.exAtkRate = new int[2] { valExAtkRate0, valExAtkRate1 };
			this.foodPt = valFoodPt;
			this.recovery = valRecovery;
			this.capture = valCapture;
			this.normal = valNormal;
			this.normalRate = valNormalRate;
			this.rare = valRare;
			this.rareRate = valRareRate;
			this.battleStyle = valBattleStyle;
			this.battleHabit = valBattleHabit;
			this.explain = valExplain;
		}
	}
	/// <summary>
	/// Six independent bool properties per trap; the constructor assigns them in parameter order,
	/// so the order of arguments at a call site decides which flag is which.
	/// </summary>
	public struct stTrapData
	{
		public ushort zenbeZo;
		public string name;
		public bool isConsumable;
		public bool isVisible;
		public bool isTrap;
		public bool isRide;
		public bool isOver;
		public bool isPenetrate;
		
		public stTrapData(ushort valZenbeZo, string valName, bool isValConsumable, bool isValVisible, bool isValTrap, bool isValRide, bool isValOver, bool isValPenetrate)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.isConsumable = isValConsumable;
			this.isVisible = isValVisible;
			this.isTrap = isValTrap;
			this.isRide = isValRide;
			this.isOver = isValOver;
			this.isPenetrate = isValPenetrate;
		}
	}
	/// <summary>
	/// createMat holds a single eMaterial per item, and explain is stored exactly as passed, so a
	/// null argument stays null here.
	/// </summary>
	public struct stItemData
	{
		public ushort zenbeZo;
		public string name;
		public bool isTurnEnd;
		public int price;
		public eMaterial createMat;
		public string explain;

		public stItemData(ushort valZenbeZo, string valName, bool isValTurnEnd, int valPrice, eMaterial valCreateMat, string valExplain)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.isTurnEnd = isValTurnEnd;
			this.price = valPrice;
			this.createMat = valCreateMat;
			this.explain = valExplain;
		}
	}
	public struct stMaterialData
	{
		public ushort zenbeZo;
		public string name;
		public eMaterialType type;
		public int price;
		public ePet pet;
		public string explain;

		/// <summary>
		/// The short form sets type to eMaterialType.Meat rather than a none value, so a
		/// placeholder reads as meat until it is replaced; price is 0, pet is None and explain is
		/// empty.
		/// </summary>
		public stMaterialData(ushort valZenbeZo, string valName)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.type = eMaterialType.Meat;
			this.price = 0;
			this.pet = ePet.None;
			this.explain = string.Empty;
		}

		public stMaterialData(ushort valZenbeZo, string valName, eMaterialType valType, int valPrice, ePet valPet, string valExplain)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.type = valType;
			this.price = valPrice;
			this.pet = valPet;
			this.explain = valExplain;
		}
	}
	public struct stWeaponData
	{
		public ushort zenbeZo;
		public string name;
		public int price;
		public eWeaponType type;
		public int hp;
		public int atk;
		public int hit;
		public int eva;
		public eSkill[] skill;
		public string explain;

		/// <summary>
		/// Placeholder weapon with type None, zero stats and a two-slot skill array filled with
		/// eSkill.None, so skill[0] and skill[1] are always in range.
		/// </summary>
		public stWeaponData(ushort valZenbeZo, string valName)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.price = 0;
			this.type = eWeaponType.None;
			this.hp = 0;
			this.atk = 0;
			this.hit = 0;
			this.eva = 0;
			this.skill = new eSkill[2] { eSkill.None, eSkill.None };
			this.explain = string.Empty;
		}

		/// <summary>
		/// The two skills become skill[0] and skill[1] in argument order.
		/// </summary>
		public stWeaponData(ushort valZenbeZo, string valName, int valPrice, eWeaponType valType, int valHP, int valAtk, int valHit, int valEva,
									eSkill valSkill0, eSkill valSkill1, string valExplain)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.price = valPrice;
			this.type = valType;
			this.hp = valHP;
			this.atk = valAtk;
			this.hit = valHit;
			this.eva = valEva;
			this.skill = new eSkill[2] { valSkill0, valSkill1 };
			this.explain = valExplain;
		}
	}
	/// <summary>
	/// Unlike stWeaponData, an accessory holds one eSkill value instead of an array and has no type
	/// field.
	/// </summary>
	public struct stAccessoryData
	{
		public ushort zenbeZo;
		public string name;
		public int price;
		public int hp;
		public int atk;
		public int hit;
		public int eva;
		public eSkill skill;
		public string explain;

		/// <summary>
		/// Placeholder accessory with zero price and stats, skill None and an empty explain.
		/// </summary>
		public stAccessoryData(ushort valZenbeZo, string valName)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.price = 0;
			this.hp = 0;
			this.atk = 0;
			this.hit = 0;
			this.eva = 0;
			this.skill = eSkill.None;
			this.explain = string.Empty;
		}

		public stAccessoryData(ushort valZenbeZo, string valName, int valPrice, int valHP, int valAtk, int valHit, int valEva, eSkill valSkill, string valExplain)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.price = valPrice;
			this.hp = valHP;
			this.atk = valAtk;
			this.hit = valHit;
			this.eva = valEva;
			this.skill = valSkill;
			this.explain = valExplain;
		}
	}
	public struct stSkillData
	{
		public ushort zenbeZo;
		public bool isDemerit;
		public string name;
		public string explain;

		public stSkillData(ushort valZenbeZo, bool isValDemerit, string valName, string valExplain)
		{
			this.zenbeZo = valZenbeZo;
			this.isDemerit = isValDemerit;
			this.name = valName;
			this.explain = valExplain;
		}
	}
	/// <summary>
	/// Spawn table for one stage; enemyMinNum to enemyMaxNum and rockMinNum to rockMaxNum are
	/// stored as given, with no check that min is at most max. enemy[i] pairs with enemyRate[i]
	/// across six slots, while boss and bossRate stand outside that table.
	/// </summary>
	public struct stStageData
	{
		public ushort     zenbeZo;
        public string     name;
        public eTileType  tileType;
        public eAreaType  areaType;
        public eUnitSetType unitSetType;
		public int		  enemyMinNum;
		public int		  enemyMaxNum;
		public int        rockMinNum;
		public int        rockMaxNum;
		public eEnemy[]   enemy;
		public int[]      enemyRate;
        public eEnemy     boss;
        public int        bossRate;
        public eTrap[]    optTrap;
		public eBox[]	  boxType;

		public stStageData(
			ushort valZenbeZo, string valName, eTileType valTileType, eAreaType valAreaType, eUnitSetType valUnitSetType,
			int valEnemyMinNum, int valEnemyMaxNum, int valRockMinNum, int valRockMaxNum,
			eEnemy valEnemy0, int valRate0, eEnemy valEnemy1, int valRate1, eEnemy valEnemy2, int valRate2,
			eEnemy valEnemy3, int valRate3, eEnemy valEnemy4, int valRate4, eEnemy valEnemy5, int valRate5,
			eEnemy valBoss, int valBossRate, eTrap valOptTrap0, eTrap valOptTrap1, eTrap valOptTrap2, eTrap valOptTrap3,
			eBox valBoxTypeCopper, eBox valBoxTypeSilver, eBox valBoxTypeGold)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.tileType = valTileType;
			this.areaType = valAreaType;
			this.unitSetType = valUnitSetType;
			this.enemyMinNum = valEnemyMinNum;
			this.enemyMaxNum = valEnemyMaxNum;
			this.rockMinNum = valRockMinNum;
			this.rockMaxNum = valRockMaxNum;
			// Slots follow argument order, so valEnemy2 and valRate2 both end up at index 2; all
			// six slots are always allocated, whatever the caller passes for unused ones.
			this.enemy = new eEnemy[6] { valEnemy0, valEnemy1, valEnemy2, valEnemy3, valEnemy4, valEnemy5 };
			this.enemyRate = new int[6] { valRate0, valRate1, valRate2, valRate3, valRate4, valRate5 };
			this.boss = valBoss;
			this.bossRate = valBossRate;
			// Four optional traps, then three box kinds; boxType indexes 0, 1 and 2 hold the
			// arguments named copper, silver and gold, in that order.
			this.optTrap = new eTrap[4] { valOptTrap0, valOptTrap1, valOptTrap2, valOptTrap3 };
			this.boxType = new eBox[3] { valBoxTypeCopper, valBoxTypeSilver, valBoxTypeGold };
		}
	}
	/// <summary>
	/// Box contents as twelve parallel slots: itemID[i] is a raw ushort id rather than an enum, and
	/// rate[i] is its paired value.
	/// </summary>
	public struct stBoxData
	{
		public ushort	zenbeZo;
		public string	name;
		public ushort[] itemID;
		public int[]	rate;

		public stBoxData(
			ushort valZenbeZo, string valName,
			ushort valItem0, int valItem0Rate, ushort valItem1, int valItem1Rate, ushort valItem2, int valItem2Rate,
			ushort valItem3, int valItem3Rate, ushort valItem4, int valItem4Rate, ushort valItem5, int valItem5Rate,
			ushort valItem6, int valItem6Rate, ushort valItem7, int valItem7Rate, ushort valItem8, int valItem8Rate,
			ushort valItem9, int valItem9Rate, ushort valItem10, int valItem10Rate, ushort valItem11, int valItem11Rate)
		{
            this.zenbeZo = valZenbeZo;
			this.name = valName;
			// Both arrays are always twelve long, so a box with fewer items still fills every slot
			// through its arguments.
			this.itemID = new ushort[12] { valItem0, valItem1, valItem2, valItem3, valItem4, valItem5, valItem6, valItem7, valItem8, valItem9, valItem10, valItem11 };
            this.rate = new int[12] { valItem0Rate, valItem1Rate, valItem2Rate, valItem3Rate, valItem4Rate, valItem5Rate, valItem6Rate, valItem7Rate, valItem8Rate, valItem9Rate, valItem10Rate, valItem11Rate };
		}
	}
	public struct stExAttackData
	{
		public	ushort	zenbeZo;
		public	string	name;
		public	bool	isPrey;
		public	bool	isResist;
		public	bool	isKnockBack;
		
		public stExAttackData(ushort valZenbeZo, string valName, bool isValPrey, bool isValResist, bool isValKnockBack)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.isPrey = isValPrey;
			this.isResist = isValResist;
			this.isKnockBack = isValKnockBack;
		}
	}
	/// <summary>
	/// itemMax takes ten entries by position, and material[i] pairs with matNum[i] across four
	/// materials. The constructor lists the plus stats before the itemMax values, unlike the field
	/// order, so call sites must follow the parameter list.
	/// </summary>
	public struct stCartData
	{
		public ushort		zenbeZo;
		public string		name;
		public int			price;
		public int			trapLv;
		public int			maxFood;
		public int[]		itemMax;
		public int			plusHP;
		public int			plusAtk;
		public int			plusHit;
		public int			plusEva;
		public eMaterial[]	material;
		public int[]		matNum;
		public string		hint;

		public stCartData(ushort valZenbeZo, string valName, int valPrice, int valTrapLv, int valMaxFood, int valPlusHP, int valPlusAtk, int valPlusHit, int valPlusEva,
							int valItemMax0, int valItemMax1, int valItemMax2, int valItemMax3, int valItemMax4, int valItemMax5, int valItemMax6, int valItemMax7, int valItemMax8, int valItemMax9,
							eMaterial valMat0, int valMatNum0, eMaterial valMat1, int valMatNum1, eMaterial valMat2, int valMatNum2, eMaterial valMat3, int valMatNum3, string valHint)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.price = valPrice;
			this.trapLv = valTrapLv;
			this.maxFood = valMaxFood;
			this.plusHP = valPlusHP;
			this.plusAtk = valPlusAtk;
			this.plusHit = valPlusHit;
			this.plusEva = valPlusEva;
			this.itemMax = new int[10] { valItemMax0, valItemMax1, valItemMax2, valItemMax3, valItemMax4, valItemMax5, valItemMax6, valItemMax7, valItemMax8, valItemMax9 };
			this.material = new eMaterial[4] { valMat0, valMat1, valMat2, valMat3 };
			this.matNum = new int[4] { valMatNum0, valMatNum1, valMatNum2, valMatNum3 };
			this.hint = valHint;
		}
	}
	/// <summary>
	/// textColor is a UnityEngine.Color value kept with the record, next to the isChaos flag, the
	/// name and two explanation texts.
	/// </summary>
	public struct stCookData
	{
		public ushort		zenbeZo;
		public bool			isChaos;
		public string		name;
		public string		explain;
		public string		easyExplain;
		public UnityEngine.Color	textColor;

		public stCookData(ushort valZenbeZo, bool isValChaos, string valName, string valExplain, string valEasyExplain, UnityEngine.Color valTextColor)
		{
			this.zenbeZo = valZenbeZo;
			this.isChaos = isValChaos;
			this.name = valName;
			this.explain = valExplain;
			this.easyExplain = valEasyExplain;
			this.textColor = valTextColor;
		}
	}
	/// <summary>
	/// skill holds two eSkill slots and delicious holds six eFood slots, both filled in argument
	/// order; egg names a material, and dropEggRate, dropEggNum and restEggNum are stored with it.
	/// </summary>
	public struct stPetData
	{
		public ushort     zenbeZo;
		public string     name;
		public int        trainingLv;
		public int        loyalty;
		public int        cost;
		public int        hp;
		public int		  atk;
		public int        hit;
		public int        eva;
        public eSkill[]   skill;
        public eMaterial  egg;
        public int        dropEggRate;
        public int        dropEggNum;
        public int        restEggNum;
        public eFood[]    delicious;
		public string     explain;

		public stPetData(
			ushort valZenbeZo, string valName,
			int valTrainingLv, int valLoyalty, int valCost, int valHP, int valAtk, int valHit, int valEva,
			eSkill valSkill0, eSkill valSkill1, eMaterial valEgg, int valDropEggRate, int valDropEggNum, int valRestEggNum,
			eFood valDeli0, eFood valDeli1, eFood valDeli2, eFood valDeli3, eFood valDeli4, eFood valDeli5, string valExplain)
		{
			this.zenbeZo = valZenbeZo;
			this.trainingLv = valTrainingLv;
			this.loyalty = valLoyalty;
			this.name = valName;
			this.cost = valCost;
			this.hp = valHP;
			this.atk = valAtk;
			this.hit = valHit;
			this.eva = valEva;
			this.skill = new eSkill[2] { valSkill0, valSkill1 };
			this.egg = valEgg;
			this.dropEggRate = valDropEggRate;
			this.dropEggNum = valDropEggNum;
            this.restEggNum = valRestEggNum;
            this.delicious = new eFood[6] { valDeli0, valDeli1, valDeli2,valDeli3, valDeli4, valDeli5 };
            this.explain = valExplain;
		}
	}
	/// <summary>
	/// skill[i] pairs with skillLv[i] across three slots, and material[i] pairs with materialNum[i]
	/// across four.
	/// </summary>
	public struct stFoodData
	{
		public ushort		zenbeZo;
		public string		name;
		public int			getLoyalty;
		public int			getExp;
		public int			exp;
		public eFoodSkill[]	skill;
		public int[]		skillLv;
		public eMaterial[]	material;
		public int[]		materialNum;

		/// <summary>
		/// The only constructor fixes the array lengths, 3 for skills and 4 for materials, so any
		/// code indexing them can rely on those sizes for records built here.
		/// </summary>
		public stFoodData(ushort valZenbeZo, string valName, int valGetLoyalty, int valGetExp, int valExp, 
			eFoodSkill valSkill0, int valSkillLv0, eFoodSkill valSkill1, int valSkillLv1, eFoodSkill valSkill2, int valSkillLv2,
			eMaterial valMat0, int valMatNum0, eMaterial valMat1, int valMatNum1, eMaterial valMat2, int valMatNum2, eMaterial valMat3, int valMatNum3)
		{
			this.zenbeZo = valZenbeZo;
			this.name = valName;
			this.getLoyalty = valGetLoyalty;
			this.getExp = valGetExp;
			this.exp = valExp;
			this.skill = new eFoodSkill[3] { valSkill0, valSkill1, valSkill2 };
			this.skillLv = new int[3] { valSkillLv0, valSkillLv1, valSkillLv2 };
			this.material = new eMaterial[4] { valMat0, valMat1, valMat2, valMat3 };
			this.materialNum = new int[4] { valMatNum0, valMatNum1, valMatNum2, valMatNum3 };
		}
	}
}
