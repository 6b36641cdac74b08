// --------------------------------------------------
// ZenbeZoManager
// --------------------------------------------------
using UnityEngine;
using Storage;

namespace ZenbeZo{
/// <summary>
/// Every member is static, so callers reach the tables through the class name and no scene instance
/// is needed. A ushort ID packs its category in the top four bits. Stage IDs also hold a main area
/// in bits 8-11, a sub area in bits 4-7 and a start flag in bits 0-3. Each category repeats one
/// pattern: Get*ID turns an enum member into an ID through its table row, Get*Idx turns an ID into
/// a row index, and Get*Data and Get*DataFromIdx read that row from the category's Content table.
/// </summary>
public class ZenbeZoManager : MonoBehaviour
{
	public const int RATE_MAX = 1000;
	/// <summary>
	/// Same value as the 0 that each Get*ID method below returns for its None member, and as the
	/// zero ID that GetStageType and GetSubStageIdx treat as no stage.
	/// </summary>
	public const ushort NON_ITEM_ID = 0;
    /// <summary>
    /// Top nibble holding the category. GetCategory shifts it down by 12 and GetStartID(eType)
    /// builds it back, so an eType worth 3 owns IDs 0x3000 through 0x3FFF.
    /// </summary>
    public const ushort CATEGORY_MASK = 0xF000;
    /// <summary>
    /// Main area nibble. GetStageType reads the same bits by subtracting the category start and
    /// shifting by 8, and GetNextAreaID compares it to keep a jump past a boss inside one area.
    /// </summary>
    public const ushort MAIN_AREA_MASK = 0x0F00;
    /// <summary>
    /// Sub area nibble read by GetSubStageIdx: a stage ID whose low byte is 0x20 gives sub index 2.
    /// </summary>
    public const ushort SUB_AREA_MASK = 0x00F0;
    /// <summary>
    /// A nonzero low nibble marks a stage row that GetNextAreaID may return as the next area when
    /// no cleared boss is being skipped.
    /// </summary>
    public const ushort START_STAGE_MASK = 0x000F;

    public const int ENEMY_TYPE_NUM_IN_STAGE = 6;
    public const int OPT_TRAP_NUM_IN_STAGE = 4;
	public const int BOX_TYPE_NUM_IN_STAGE = 12;
    /// <summary>
    /// Number of skill slots GetExplain walks in stWeaponData.skill, so each weapon's skill array
    /// must hold at least this many entries.
    /// </summary>
    public const int WEAPON_SKILL_MAX = 2;
    public const int PET_SKILL_MAX = 2;
    public const int EX_ATTACK_MAX = 2;
    public const int MATERIAL_FOR_CART_MAX = 4;

	/// <summary>
	/// Bonuses added in GetExplain when a weapon carries AtkPlus, HitPlus or EvaPlus.
	/// </summary>
	public const int ATK_PLUS_BONUS = 1;
	public const int HIT_PLUS_BONUS = 2;
	public const int EVA_PLUS_BONUS = 2;
	public const int CRITICAL_PLUS_BONUS = 15;
    public const int COOK_DMG_BONUS = 1;
    public const int COOK_DEF_BONUS = 1;
    public const int COOK_HIT_BONUS = 4;
    public const int COOK_EVA_BONUS = 4;

    public const int SP_COOK_RATE = 2;
    public const int NEC_FOOD_SKILL_MAX = 3;
    public const int NEC_MATERIAL_MAX = 4;

    public const int FREE_DELICIOUS_NUM = 6;

    //指定のtypeがgridと一致するかどうか
    public static bool IsCorrectID( ushort zenbeZo, eType type ){
        // Only the top four bits are compared, so any low bits pass: 0x3007 matches the type whose
        // start is 0x3000.
        ushort grid = GetStartID( type );
        if( ( zenbeZo & CATEGORY_MASK ) == grid){
            return true;
        }
        return false;
    }
    //gridから種類を返す
    public static eType GetCategory( ushort zenbeZo ){
        // A nibble value beyond the declared eType members still casts without error. The switches
        // in GetName, GetExplain and GetPrice then match no case and return their defaults.
        ushort area = (ushort)( ( zenbeZo & CATEGORY_MASK ) >> 12 );
        eType type = ( eType )area;
        return type;
    }

    //指定のtypeの最初のgridを返す
    public static ushort GetStartID( eType type ){
        // Multiplying by 256 * 16 equals a shift left by 12. The ushort cast keeps 16 bits, so an
        // eType value of 16 would wrap to a start of 0.
        return (ushort)( (int)type * 256 * 16 );
    }
    //あるgridと同じ種類の最初のgridを返す
    public static ushort GetStartID( ushort zenbeZo ){
        // Clearing the low twelve bits gives the category start, so 0x3007 becomes 0x3000. The
        // offset-based Get*Idx methods subtract this value to get a row.
        return (ushort)(zenbeZo & CATEGORY_MASK);
    }

    //ある物体の名称を返す
    public static string GetName( ushort zenbeZo ){
        // Stays null when the category has no case below, so callers get null rather than an empty
        // string for such IDs.
        string name = null;
        // Each case hands the full ID to its category's Get*Data method. That method resolves the
        // row either by offset from the category start or by searching the table, so the ID must
        // name an existing row.
        switch( GetCategory( zenbeZo ) ){
            case eType.Hunter:
            {
                stHunterData data = GetHunterData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Enemy:
            {
                stEnemyData data = GetEnemyData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Trap:
            {
                stTrapData data = GetTrapData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Item:
            {
                stItemData data = GetItemData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Material:
            {
                stMaterialData data = GetMaterialData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Weapon:
            {
                stWeaponData data = GetWeaponData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Accessory:
            {
                stAccessoryData data = GetAccessoryData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Skill:
            {
                stSkillData data = GetSkillData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Stage:
            {
                stStageData data = GetStageData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Box:
            {
                stBoxData data = GetBoxData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.ExAttack:
            {
                stExAttackData data = GetExAttackData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Cart:
            {
                stCartData data = GetCartData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Cook:
            {
                stCookData data = GetCookData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Pet:
            {
                stPetData data = GetPetData( zenbeZo );
                name = data.name;
            }
            break;
            case eType.Food:
            {
                stFoodData data = GetFoodData( zenbeZo );
                name = data.name;
            }
            break;
        }
        return name;
    }

    //ある物体の説明：ゲーム上の影響のみ
    public static string GetExplain( ushort zenbeZo ){
        // Stays null for every category without a case here, including Hunter, Enemy, Trap, Stage
        // and Box.
        string explain = null;
        switch( GetCategory( zenbeZo ) ){
            case eType.Item:
            {
                stItemData data = GetItemData( zenbeZo );
                explain = data.explain;
            }
            break;
            case eType.Material:
            {
                stMaterialData data = GetMaterialData( zenbeZo );
                explain = data.explain;
            }
            break;
            case eType.Weapon:
            {
                stWeaponData data = GetWeaponData( zenbeZo );
                // Only these three weapon types get a prefix, and each prefix ends in a space.
                // Other types start from an empty string so the stat text can still be appended.
                if( data.type == eWeaponType.SlingShot ){
                    explain = "石 ";
                }else if( data.type == eWeaponType.Bow ){
                	explain = "弓 ";
                }else if( data.type == eWeaponType.Gun ){
                	explain = "銃 ";
                }else{
                    explain = string.Empty;
                }

                bool add_skill_atk = false;
                bool add_skill_hit = false;
                bool add_skill_eva = false;
                for( int ii = 0; ii < WEAPON_SKILL_MAX; ii++ ){
                    // AtkPlus raises the shown attack by ATK_PLUS_BONUS; HitPlus and EvaPlus raise
                    // hit and evasion the same way. A skill repeated across the WEAPON_SKILL_MAX
                    // slots adds its bonus once.
                    if( data.skill[ii] == eSkill.AtkPlus ){
                        add_skill_atk = true;
                    }else if( data.skill[ii] == eSkill.HitPlus ){
                        add_skill_hit = true;
                    }else if( data.skill[ii] == eSkill.EvaPlus ){
                        add_skill_eva = true;
                    }
                }

                // Hp is appended without a leading space, while the later stats carry one. A sling
                // shot with hp 3, atk 2 and no skills reads "石 体 +3 攻 +2".
                int hp = data.hp;
                if( hp > 0 ){
                	explain += "体 +" + hp.ToString();;
                }
                int atk = data.atk;
                int add_atk = add_skill_atk ? ATK_PLUS_BONUS : 0;
                // A stat is listed only when its total is positive, and the split is appended only
                // when a skill bonus applied: atk 3 with AtkPlus reads " 攻 +4(3+1)".
                if( atk + add_atk > 0 ){
                	explain += " 攻 +" + ( atk + add_atk ).ToString();
                    if( add_skill_atk ){
                        explain += "(" + atk.ToString() + "+" + add_atk.ToString() + ")" ;
                    }
                }

                int hit = data.hit;
                int add_hit = add_skill_hit ? HIT_PLUS_BONUS : 0;
                // Same scheme with HIT_PLUS_BONUS of 2. Only the total must be positive, so hit 0
                // with HitPlus still shows " 命 +2(0+2)".
                if( hit + add_hit > 0 ){
                	explain += " 命 +" + ( hit + add_hit ).ToString();
                    if( add_skill_hit ){
                        explain += "(" + hit.ToString() + "+" + add_hit.ToString() + ")" ;
                    }
                }
                int eva = data.eva;
                int add_eva = add_skill_eva ? EVA_PLUS_BONUS : 0;
                // A negative base can still be listed once its bonus lifts the total above zero:
                // eva -1 with EvaPlus reads " 避 +1(-1+2)", while eva -1 without it adds nothing.
                if( eva + add_eva > 0 ){
                	explain += " 避 +" + ( eva + add_eva ).ToString();
                    if( add_skill_eva ){
                        explain += "(" + eva.ToString() + "+" + add_eva.ToString() + ")" ;
                    }
                }
            }
            break;
            case eType.Accessory:
            {
                stAccessoryData data = GetAccessoryData( zenbeZo );
                // Unlike weapons, accessories get no skill bonuses, and only positive stats are
                // listed. Each entry ends in a space, so hp 5 and atk 2 give "体 +5 攻 + 2 " with a
                // trailing space.
                explain = string.Empty;
                if( data.hp > 0 ){
                	explain += "体 +" + data.hp.ToString() + " ";
                }
                if( data.atk > 0 ){
                	explain += "攻 + " + data.atk.ToString() + " ";
                }
                if( data.hit > 0 ){
                	explain += "命 +" + data.hit.ToString() + " ";
                }
                if( data.eva > 0 ){
                	explain += "避 +" + data.eva.ToString() + " ";
                }
            }
            break;
            case eType.Skill:
            {
                stSkillData data = GetSkillData( zenbeZo );
                // Skill text leads with the skill's own name and a full-width colon before the
                // stored explanation.
                explain = data.name + "： " + data.explain;
            }
            break;
            case eType.Pet:
            {
                stPetData data = GetPetData( zenbeZo );
                explain = string.Empty;
                // Pet cost is listed first as a food deduction. The same positive-only stats as
                // accessories follow, each with a trailing space.
                if( data.cost > 0 ){
                	explain += "食料 -" + data.cost.ToString() + " ";
                }
                if( data.hp > 0 ){
                	explain += "体 +" + data.hp.ToString() + " ";
                }
                if( data.atk > 0 ){
                	explain += "攻 + " + data.atk.ToString() + " ";
                }
                if( data.hit > 0 ){
                	explain += "命 +" + data.hit.ToString() + " ";
                }
                if( data.eva > 0 ){
                	explain += "避 +" + data.eva.ToString() + " ";
                }
            }
            break;
        }
        return explain;
    }

    //ある物体の値段
    public static int GetPrice( ushort zenbeZo ){
        // Stays 0 for every category without a case here, so a price of 0 does not tell a free
        // Item from a category that has no price.
        int price = 0;
        switch( GetCategory( zenbeZo ) ){
            case eType.Item:
            {
                stItemData data = GetItemData( zenbeZo );
                price = data.price;
            }
            break;
            case eType.Material:
            {
                stMaterialData data = GetMaterialData( zenbeZo );
                price = data.price;
            }
            break;
            case eType.Weapon:
            {
                stWeaponData data = GetWeaponData( zenbeZo );
                price = data.price;
            }
            break;
            case eType.Accessory:
            {
                stAccessoryData data = GetAccessoryData( zenbeZo );
                price = data.price;
            }
            break;
        }
        return price;
    }
    
    //-- eType.Hunter -- >
    public static ushort GetHunterID( eHunter hunter ){
        // None maps to 0 without reading the table. Any other member is used directly as a row
        // index, so the eHunter order must match the row order of HunterData.Content.
        if( hunter == eHunter.None ){ return 0; }
        stHunterData data = GetHunterDataFromIdx( (int)hunter );
        return data.zenbeZo;
    }
    public static int GetHunterIdx( ushort zenbeZo ){
        // A wrong-category ID returns -1, and GetHunterData passes that on unchecked to the table
        // lookup.
        if( !IsCorrectID( zenbeZo, eType.Hunter ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        // The offset from the category start is the row, so an ID 5 above its start reads row 5.
        // Hunter rows must therefore sit at consecutive IDs beginning at the category start.
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stHunterData GetHunterData( ushort zenbeZo ){
        int idx = GetHunterIdx( zenbeZo );
        return GetHunterDataFromIdx( idx );
    }
    public static stHunterData GetHunterDataFromIdx( int idx ){
        // Indexes the table directly with no bounds check of its own, so idx must be a valid row.
        return HunterData.Content[ idx ];
    }
    //<-- eType.Hunter --- />

    //-- eType.Enemy -- >
    public static ushort GetEnemyID( eEnemy enemy ){
        // Same direct enum-to-row mapping as GetHunterID, so the eEnemy order must follow
        // EnemyData.Content.
        if( enemy == eEnemy.None ){ return 0; }
        stEnemyData data = GetEnemyDataFromIdx( (int)enemy );
        return data.zenbeZo;
    }
    /// <summary>
    /// Same offset lookup as GetHunterIdx, returning -1 for an ID outside the Enemy category.
    /// </summary>
    public static int GetEnemyIdx( ushort zenbeZo ){
        if( !IsCorrectID( zenbeZo, eType.Enemy ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stEnemyData GetEnemyData( ushort zenbeZo ){
        int idx = GetEnemyIdx( zenbeZo );
        return GetEnemyDataFromIdx( idx );
    }
    public static stEnemyData GetEnemyDataFromIdx( int idx ){
        return EnemyData.Content[ idx ];
    }
    /// <summary>
    /// Style and habit queries share one ulong parameter, and bit 62 (0x4000000000000000) tells
    /// them apart. IsHavingStyle answers false when that bit is set, and IsHavingHabit requires it.
    /// Both return false for a non-enemy ID instead of reaching the table.
    /// </summary>
    public static bool IsHavingStyle( ushort zenbeZo, ulong style ){
        if( !IsCorrectID( zenbeZo, eType.Enemy ) ){ return false; }
        if( ( style & 0x4000000000000000 ) != 0 ){ return false; }
        // True when any requested bit is in the enemy's battleStyle, not only when all of them
        // are, so a mask of two styles matches an enemy having either one.
        if( ( GetEnemyData( zenbeZo ).battleStyle & style ) != 0 ){ return true; }
        return false;
    }
    public static bool IsHavingHabit( ushort zenbeZo, ulong habit ){
        if( !IsCorrectID( zenbeZo, eType.Enemy ) ){ return false; }
        if( ( habit & 0x4000000000000000 ) == 0 ){ return false; }
        // The marker bit is known to be set at this point, so subtracting it simply clears it.
        // Only the habit bits are then tested against battleHabit, and one shared bit is enough
        // for true.
        habit -= 0x4000000000000000;
        if( ( GetEnemyData( zenbeZo ).battleHabit & habit ) != 0 ){ return true; }
        return false;
    }
    //<-- eType.Enemy --- />

    //-- eType.Trap -- >
    public static ushort GetTrapID( eTrap trap ){
        // Same direct enum-to-row mapping as GetHunterID, so the eTrap order must follow
        // TrapData.Content.
        if( trap == eTrap.None ){ return 0; }
        stTrapData data = GetTrapDataFromIdx( (int)trap );
        return data.zenbeZo;
    }
    /// <summary>
    /// Offset lookup like GetHunterIdx; a non-trap ID gives -1.
    /// </summary>
    public static int GetTrapIdx( ushort zenbeZo ){
        if( !IsCorrectID( zenbeZo, eType.Trap ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stTrapData GetTrapData( ushort zenbeZo ){
        int idx = GetTrapIdx( zenbeZo );
        return GetTrapDataFromIdx( idx );
    }
    public static stTrapData GetTrapDataFromIdx( int idx ){
        return TrapData.Content[ idx ];
    }
    //<-- eType.Trap --- />

    //-- eType.Item -- >
    public static ushort GetItemID( eItem item ){
        // Same direct enum-to-row mapping, so the eItem order must follow ItemData.Content.
        if( item == eItem.None ){ return 0; }
        stItemData data = GetItemDataFromIdx( (int)item );
        return data.zenbeZo;
    }
    /// <summary>
    /// Offset lookup like GetHunterIdx; a non-item ID gives -1.
    /// </summary>
    public static int GetItemIdx( ushort zenbeZo ){
        if( !IsCorrectID( zenbeZo, eType.Item ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stItemData GetItemData( ushort zenbeZo ){
        int idx = GetItemIdx( zenbeZo );
        return GetItemDataFromIdx( idx );
    }
    public static stItemData GetItemDataFromIdx( int idx ){
        return ItemData.Content[ idx ];
    }
    //<-- eType.Item --- />
    
    //-- eType.Material -- >
    public static ushort GetMaterialID( eMaterial mat ){
        // The enum member is used as a direct row index, while GetMaterialIdx searches by ID. Both
        // directions agree only when row n holds the ID of member n.
        if( mat == eMaterial.None ){ return 0; }
        stMaterialData data = GetMaterialDataFromIdx( (int)mat );
        return data.zenbeZo;
    }
    public static int GetMaterialIdx( ushort zenbeZo ){
        // Material rows are found by scanning for a matching zenbeZo, so their IDs need not be
        // consecutive. The first matching row wins, a miss after the category check returns -1,
        // and the cost grows with the table length.
        if( !IsCorrectID( zenbeZo, eType.Material ) ){ return -1; }
        for(int ii = 0; ii < MaterialData.Content.Length; ii++ ){
            if( MaterialData.Content[ ii ].zenbeZo == zenbeZo ){
                return ii;
            }
        }
        return -1;
    }
    public static stMaterialData GetMaterialData( ushort zenbeZo ){
        int idx = GetMaterialIdx( zenbeZo );
        return GetMaterialDataFromIdx( idx );
    }
    public static stMaterialData GetMaterialDataFromIdx( int idx ){
        return MaterialData.Content[ idx ];
    }
    
    //<-- eType.Material --- />
    //-- eType.Weapon -- >
    public static ushort GetWeaponID( eWeapon weapon ){
        // Direct enum-to-row mapping, as for materials, so the eWeapon order must follow
        // WeaponData.Content.
        if( weapon == eWeapon.None ){ return 0; }
        stWeaponData data = GetWeaponDataFromIdx( (int)weapon );
        return data.zenbeZo;
    }
    public static int GetWeaponIdx( ushort zenbeZo ){
        // Searches by ID like GetMaterialIdx: the first match wins and a miss gives -1.
        if( !IsCorrectID( zenbeZo, eType.Weapon ) ){ return -1; }
        for(int ii = 0; ii < WeaponData.Content.Length; ii++ ){
            if( WeaponData.Content[ ii ].zenbeZo == zenbeZo ){
                return ii;
            }
        }
        return -1;
    }
    public static stWeaponData GetWeaponData( ushort zenbeZo ){
        int idx = GetWeaponIdx( zenbeZo );
        return GetWeaponDataFromIdx( idx );
    }
    public static stWeaponData GetWeaponDataFromIdx( int idx ){
        return WeaponData.Content[ idx ];
    }
    //<-- eType.Weapon --- />
    //-- eType.Accessory -- >
    public static ushort GetAccessoryID( eAccessory accessory ){
        // Direct enum-to-row mapping, so the eAccessory order must follow AccessoryData.Content.
        if( accessory == eAccessory.None ){ return 0; }
        stAccessoryData data = GetAccessoryDataFromIdx( (int)accessory );
        return data.zenbeZo;
    }
    public static int GetAccessoryIdx( ushort zenbeZo ){
        // Searches by ID like GetMaterialIdx: the first match wins and a miss gives -1.
        if( !IsCorrectID( zenbeZo, eType.Accessory ) ){ return -1; }
        for(int ii = 0; ii < AccessoryData.Content.Length; ii++ ){
            if( AccessoryData.Content[ ii ].zenbeZo == zenbeZo ){
                return ii;
            }
        }
        return -1;
    }
    public static stAccessoryData GetAccessoryData( ushort zenbeZo ){
        int idx = GetAccessoryIdx( zenbeZo );
        return GetAccessoryDataFromIdx( idx );
    }
    public static stAccessoryData GetAccessoryDataFromIdx( int idx ){
        return AccessoryData.Content[ idx ];
    }
    //<-- eType.Accessory --- />
    //-- eType.Skill -- >
    public static ushort GetSkillID( eSkill skill ){
        // Direct enum-to-row mapping, so the eSkill order must follow SkillData.Content.
        if( skill == eSkill.None ){ return 0; }
        stSkillData data = GetSkillDataFromIdx( (int)skill );
        return data.zenbeZo;
    }
    /// <summary>
    /// Offset lookup like GetHunterIdx; skill rows must sit at consecutive IDs from the category
    /// start.
    /// </summary>
    public static int GetSkillIdx( ushort zenbeZo ){
        if( !IsCorrectID( zenbeZo, eType.Skill ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stSkillData GetSkillData( ushort zenbeZo ){
        int idx = GetSkillIdx( zenbeZo );
        return GetSkillDataFromIdx( idx );
    }
    public static stSkillData GetSkillDataFromIdx( int idx ){
        return SkillData.Content[ idx ];
    }
    //<-- eType.Skill --- />
    //-- eType.Stage -- >
    public static ushort GetStageID( eStage stage ){
        // Direct enum-to-row mapping, so the eStage order must follow StageData.Content.
        if( stage == eStage.None ){ return 0;}
        stStageData data = GetStageDataFromIdx( (int)stage);
        return data.zenbeZo;
    }
    public static int GetStageIdx( ushort zenbeZo ){
        // Searches by ID, and GetNextAreaID relies on the row this returns to step through
        // StageData in order.
        if( !IsCorrectID( zenbeZo, eType.Stage ) ){ return -1; }
        for(int ii = 0; ii < StageData.Content.Length; ii++ ){
            if( StageData.Content[ ii ].zenbeZo == zenbeZo ){
                return ii;
            }
        }
        return -1;
    }
    public static stStageData GetStageData( ushort zenbeZo ){
        int idx = GetStageIdx( zenbeZo );
        // A not-found ID is reported to Lib.Debugger.Assert before the lookup, and the index is
        // still passed on afterwards.
        if( idx < 0 ){
            Lib.Debugger.Assert( false );
        }
        return GetStageDataFromIdx( idx );
    }
    public static stStageData GetStageDataFromIdx( int idx ){
        return StageData.Content[ idx ];
    }
    public static eStageType GetStageType( ushort zenbeZo ){
        // Zero maps to None. Any other ID, even one from another category, is read for its main
        // area nibble, because the category is not checked.
        if( zenbeZo == 0 ){ return eStageType.None; }
        // Subtracting the category start leaves the low twelve bits, and shifting by 8 keeps bits
        // 8-11, so an ID with low bits 0x320 gives 3. Main areas 10 through 15 map to None.
        int idx = ( zenbeZo - GetStartID( zenbeZo ) ) >> 8;
        if( idx < 0 || idx >= 10 ){
            return eStageType.None;
        }
        return ( eStageType )idx;
    }
    public static string GetStageName( ushort zenbeZo ){
        return GetStageName( GetStageType( zenbeZo ) );
    }
    /// <summary>
    /// Returns an empty string for None or any value not listed.
    /// </summary>
    public static string GetStageName( eStageType type ){
        if( type == eStageType.Tutorial ){
            return "洞窟";
        }else if( type == eStageType.Prairie ){
            return "大平原";
        }else if( type == eStageType.Forest ){
            return "樹海";
        }else if( type == eStageType.Desert ){
            return "熱砂";
        }else if( type == eStageType.Beach ){
            return "浜辺";
        }else if( type == eStageType.SnowMountain ){
            return "雪山";
        }else if( type == eStageType.YokaiTemple ){
            return "妖怪寺";
        }else if( type == eStageType.MysteriousValley ){
            return "仙境";
        }else if( type == eStageType.SilkRoad ){
            return "絹の道";
        }else if( type == eStageType.MoonCity ){
            return "月の都";
        }else{
            return string.Empty;
        }
    }
    public static int GetSubStageIdx( ushort zenbeZo ){
        // A zero ID gives -1. Otherwise bits 4-7 give 0 through 15, and the category is not
        // checked.
        if( zenbeZo == 0 ){ return -1; }
        return ( zenbeZo & SUB_AREA_MASK ) >> 4;
    }
    public static string GetSubStageName( ushort zenbeZo ){
        eStageType stage = GetStageType( zenbeZo );
        int idx = GetSubStageIdx( zenbeZo );
        // "dummy" remains for pairs that have no name, such as Forest with sub index 3, or a stage
        // type of None. Tutorial ignores the sub index altogether.
        string area = "dummy";
        switch( stage ){
            case eStageType.Tutorial:
            area = "修行のほこら";
            break;   
            case eStageType.Prairie:{
                if( idx == 0 ){
                    area = "安らぎの大草原";
                }else if( idx == 1 ){
                    area = "龍と神の戦いし爪痕";
                }else if( idx == 2 ){
                    area = "龍舞い降りる大地";
                }else if( idx == 3 ){
                    area = "黄昏の城";
                }
            }
            break;
            case eStageType.Forest:{
                if( idx == 0 ){
                    area = "帰らずの魔境";
                }else if( idx == 1 ){
                    area = "常闇の森";
                }else if( idx == 2 ){
                    area = "尊き魂の社";
                }
            }
            break;
            case eStageType.Desert:{
                if( idx == 0 ){
                    area = "三途の砂川";
                }else if( idx == 1 ){
                    area = "ゆらめく蜃気楼";
                }else if( idx == 2 ){
                    area = "地獄門";
                }else if( idx == 3 ){
                    area = "冥府";
                }
            }
            break;
            case eStageType.Beach:{
                if( idx == 0 ){
                    area = "出会いの浜辺";
                }else if( idx == 1 ){
                    area = "逢瀬の海";
                }else if( idx == 2 ){
                    area = "悲恋の孤島";
                }else if( idx == 3 ){
                    area = "限りなき大海原";
                }
            }
            break;
            case eStageType.SnowMountain:{
                if( idx == 0 ){
                    area = "試練の道";
                }else if( idx == 1 ){
                    area = "天国への階段";
                }else if( idx == 2 ){
                    area = "神の頂";
                }else if( idx == 3 ){
                    area = "極楽浄土";
                }
            }
            break; 
            case eStageType.YokaiTemple:{
                if( idx == 0 ){
                    area = "死神の墓場";
                }else if( idx == 1 ){
                    area = "生贄の座敷牢";
                }else if( idx == 2 ){
                    area = "禁忌の間";
                }
            }
            break;
            case eStageType.MysteriousValley:{
                if( idx == 0 ){
                    area = "不老長寿の湯";
                }else if( idx == 1 ){
                    area = "氷霧の渓谷";
                }else if( idx == 2 ){
                    area = "最後の秘境";
                }else if( idx == 3 ){
                    area = "果てなき修羅の楽園";
                }
            }
            break;
            case eStageType.SilkRoad:{
                if( idx == 0 ){
                    area = "情熱の大地";
                }else if( idx == 1 ){
                    area = "豊漁の湖";
                }else if( idx == 2 ){
                    area = "天竺";
                }else if( idx == 3 ){
                    area = "遥かなる欧羅巴";
                }
            }
            break;
            case eStageType.MoonCity:{
                if( idx == 0 ){
                    area = "理の歪んだ世界";
                }else if( idx == 1 ){
                    area = "絶客の門";
                }else if( idx == 2 ){
                    area = "おぞましき揺り籠";
                }else if( idx == 3 ){
                    area = "創世の王の玉座";
                }
            }
            break;
        }
        return area;
    }
    
    public static string[] GetSubStageExplain( ushort zenbeZo ){
        // Storage.Library.GetLibIdx chooses the row of Msg.LibTextData.TextData. A negative index
        // yields eight empty strings, so callers may read indexes 0 through 7 without a null
        // check.
        int idx = Storage.Library.GetLibIdx( zenbeZo );
        if( idx >= 0){
            return Msg.LibTextData.TextData[ idx ];
        }
        string[] dummy = {string.Empty,string.Empty,string.Empty
                        ,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
        return dummy;
    }
    public static int GetSubStageDifficulty( ushort zenbeZo ){
        // IDs from other categories, and 0, give difficulty 0 before any table access.
        if( !IsCorrectID( zenbeZo , eType.Stage ) ){ return 0; }
        eStageType stage = GetStageType( zenbeZo );
        int idx = GetSubStageIdx( zenbeZo );
        // Rows follow the stage type value and columns follow the sub index, so main area 1 with
        // sub index 2 reads diff[1][2] = 8. Only IDs with main area 0-9 and sub index 0-3 land
        // inside the table.
        int[][] diff = { new int[]{ 1,0,0,0}
                        ,new int[]{ 1,4,8,13}
                        ,new int[]{ 2,5,7,0}
                        ,new int[]{ 3,6,8,19}
                        ,new int[]{ 2,5,9,12}
                        ,new int[]{ 3,6,9,10}
                        ,new int[]{ 9,11,12,0}
                        ,new int[]{ 10,11,12,20}
                        ,new int[]{ 10,11,13,18}
                        ,new int[]{ 14,14,15,16}
                        };
        return diff[ (int)stage ][ idx ];
    }
    public static string GetSubStageDifficultyStar( ushort zenbeZo ){
        // The number follows a star, so difficulty 8 shows "★8" and a non-stage ID shows "★0".
        int num = GetSubStageDifficulty( zenbeZo );
        return "★" + num.ToString();
    }
    public static ushort GetNextAreaID( ushort zenbeZo ){
        // Walks StageData by row, so rows must be stored in play order. An unknown ID, or the last
        // row, gives 0.
        int idx = GetStageIdx( zenbeZo );
        if( idx < 0 || ( idx + 1 ) >= StageData.Content.Length ){
            return 0;
        }
        stStageData next_data = GetStageDataFromIdx( idx + 1 );
        // A boss row is skipped only once ProcessManager reports that boss cleared. An uncleared
        // boss row falls through to the start-flag test below and may be returned itself.
        if( next_data.areaType == eAreaType.BossZone ){
            bool clear = ProcessManager.GetInstance().IsBossCleared( next_data.zenbeZo );
            if( clear ){
                if( ( idx + 2 ) >= StageData.Content.Length ){
                    return 0;
                }
                stStageData next_next_data = GetStageDataFromIdx( idx + 2 );
                // A jump past a cleared boss must stay in the boss's main area, so a following row
                // from another area ends the walk with 0.
                if( ( next_data.zenbeZo & MAIN_AREA_MASK )
                 != ( next_next_data.zenbeZo & MAIN_AREA_MASK ) ){
                    return 0;
                }
                ProcessManager.eProcess process = ProcessManager.GetInstance().process;
                eStageType type = GetStageType( next_next_data.zenbeZo );
                int sub_idx = GetSubStageIdx( next_next_data.zenbeZo );
                // The row after the boss is returned only when ProcessManager reports its
                // checkpoint open for the current process. The start-flag test used for plain rows
                // is not applied to it.
                if( !ProcessManager.IsOpenCheckPoint( process, type, sub_idx ) ){
                   return 0; 
                }
                return next_next_data.zenbeZo;
            }
        }
        // For example, with the current stage at row 4 and row 5 a plain stage, a start nibble of
        // 0 on row 5 gives 0, while a nibble of 1 returns row 5's ID.
        if( ( next_data.zenbeZo & START_STAGE_MASK ) == 0 ){
            return 0;
        }
        return next_data.zenbeZo;
    }

    //-- eType.Box -- >
    public static ushort GetBoxID( eBox box ){
        // Direct enum-to-row mapping, so the eBox order must follow BoxData.Content.
        if( box == eBox.None ){ return 0; }
        stBoxData data = GetBoxDataFromIdx( (int)box );
        return data.zenbeZo;
    }
    public static int GetBoxIdx( ushort zenbeZo ){
        // Searches by ID like GetMaterialIdx: the first match wins and a miss gives -1.
        if( !IsCorrectID( zenbeZo, eType.Box ) ){ return -1; }
        for(int ii = 0; ii < BoxData.Content.Length; ii++ ){
            if( BoxData.Content[ ii ].zenbeZo == zenbeZo ){
                return ii;
            }
        }
        return -1;
    }
    public static stBoxData GetBoxData( ushort zenbeZo ){
        int idx = GetBoxIdx( zenbeZo );
        return GetBoxDataFromIdx( idx );
    }
    public static stBoxData GetBoxDataFromIdx( int idx ){
        return BoxData.Content[ idx ];
    }
    //<-- eType.Box --- />

    //-- eType.ExAttack -- >
    public static ushort GetExAttackID( eExAttack atk ){
        // Direct enum-to-row mapping, so the eExAttack order must follow ExAttackData.Content.
        if( atk == eExAttack.None ){ return 0; }
        stExAttackData data = GetExAttackDataFromIdx( (int)atk );
        return data.zenbeZo;
    }
    public static int GetExAttackIdx( ushort zenbeZo ){
        // Offset lookup like GetHunterIdx; a non-ExAttack ID gives -1.
        if( !IsCorrectID( zenbeZo, eType.ExAttack ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stExAttackData GetExAttackData( ushort zenbeZo ){
        int idx = GetExAttackIdx( zenbeZo );
        return GetExAttackDataFromIdx( idx );
    }
    public static stExAttackData GetExAttackDataFromIdx( int idx ){
        return ExAttackData.Content[ idx ];
    }
    //<-- eType.ExAttack --- />
    
    //-- eType.Cart -- >
    public static ushort GetCartID( eCart cart ){
        // Direct enum-to-row mapping, so the eCart order must follow CartData.Content.
        if( cart == eCart.None ){ return 0; }
        stCartData data = GetCartDataFromIdx( (int)cart );
        return data.zenbeZo;
    }
    public static ushort GetNextCartID( ushort cartID ){
        int idx = GetCartIdx( cartID );
        // Steps one row forward by the offset index, which stops at 49. Index 48 gives row 49's
        // ID, while index 49 or a non-cart ID gives 0.
        if( idx < 0 || ( idx + 1 ) >= 50 ){ return 0; }
        return GetCartDataFromIdx( idx + 1 ).zenbeZo;
    }
    public static int GetCartIdx( ushort zenbeZo ){
        // Offset lookup like GetHunterIdx, which GetNextCartID depends on to find the following
        // row.
        if( !IsCorrectID( zenbeZo, eType.Cart ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stCartData GetCartData( ushort zenbeZo ){
        int idx = GetCartIdx( zenbeZo );
        return GetCartDataFromIdx( idx );
    }
    public static stCartData GetCartDataFromIdx( int idx ){
        return CartData.Content[ idx ];
    }
    //<-- eType.Cart --- />

    //-- eType.Cook -- >
    public static ushort GetCookID( eCook cook ){
        // Direct enum-to-row mapping, so the eCook order must follow CookData.Content.
        if( cook == eCook.None ){ return 0; }
        stCookData data = GetCookDataFromIdx( (int)cook );
        return data.zenbeZo;
    }
    public static int GetCookIdx( ushort zenbeZo ){
        // Offset lookup like GetHunterIdx; a non-cook ID gives -1.
        if( !IsCorrectID( zenbeZo, eType.Cook ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stCookData GetCookData( ushort zenbeZo ){
        int idx = GetCookIdx( zenbeZo );
        return GetCookDataFromIdx( idx );
    }
    public static stCookData GetCookDataFromIdx( int idx ){
        return CookData.Content[ idx ];
    }
    //<-- eType.Cook --- />

    //-- eType.Pet -- >
    public static ushort GetPetID( ePet pet ){
        // Direct enum-to-row mapping, so the ePet order must follow PetData.Content.
        if( pet == ePet.None ){ return 0; }
        stPetData data = GetPetDataFromIdx( (int)pet );
        return data.zenbeZo;
    }
    public static int GetPetIdx( ushort zenbeZo ){
        // Offset lookup like GetHunterIdx, used by GetName and GetExplain for pets.
        if( !IsCorrectID( zenbeZo, eType.Pet ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stPetData GetPetData( ushort zenbeZo ){
        int idx = GetPetIdx( zenbeZo );
        return GetPetDataFromIdx( idx );
    }
    public static stPetData GetPetDataFromIdx( int idx ){
        return PetData.Content[ idx ];
    }
    //<-- eType.Pet --- />

    //-- eType.Food -- >
    public static ushort GetFoodID( eFood food ){
        // Direct enum-to-row mapping, so the eFood order must follow FoodData.Content.
        if( food == eFood.None ){ return 0; }
        stFoodData data = GetFoodDataFromIdx( (int)food );
        return data.zenbeZo;
    }
    public static int GetFoodIdx( ushort zenbeZo ){
        // Offset lookup like GetHunterIdx; a non-food ID gives -1.
        if( !IsCorrectID( zenbeZo, eType.Food ) ){ return -1; }
        ushort startID = GetStartID( zenbeZo );
        int idx = zenbeZo - startID;
        return idx;
    }
    public static stFoodData GetFoodData( ushort zenbeZo ){
        int idx = GetFoodIdx( zenbeZo );
        return GetFoodDataFromIdx( idx );
    }
    public static stFoodData GetFoodDataFromIdx( int idx ){
        return FoodData.Content[ idx ];
    }
    //<-- eType.Food --- />


    public static string GetTamerSkillName(){ return "調教"; }

    /// <summary>
    /// Returns null for None or any unlisted value, unlike GetStageName, which returns an empty
    /// string.
    /// </summary>
    public static string GetFoodSkillName( eFoodSkill skill ){
        if( skill == eFoodSkill.Grill ){
            return "焼く";
        }else if( skill == eFoodSkill.Boil ){
            return "煮る";
        }else if( skill == eFoodSkill.Fry ){
            return "揚げる";
        }else if( skill == eFoodSkill.Cut ){
            return "捌く";
        }else if( skill == eFoodSkill.Decorate ){
            return "飾る";
        }else if( skill == eFoodSkill.Taste ){
            return "味付ける";
        }else if( skill == eFoodSkill.Know ){
            return "知る";
        }else if( skill == eFoodSkill.Create ){
            return "閃く";
        }else{
            return null;
        }
    }
}// class ZenbeZoManager

}// end of namespace ZenbeZo
