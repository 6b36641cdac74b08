/*
 * Holds one battle unit's parameters and derives its effective stats from them. The parameters are
 * base stats, current HP, a turn counter per ailment, the extacy gauge, and the equipped weapon,
 * accessory and pet IDs. The constructor fills a hunter from its party storage entry and an enemy
 * from ZenbeZoManager enemy data. The nested stAllParam struct carries the same fields in and out
 * through CopyTo and CopyFrom. Effective max HP, move, attack, hit and evasion are not stored:
 * each getter calls a static stAllParam.GetTotal* method that adds cart, gear and skill bonuses to
 * the base and clamps the sum. Ailments are counters set by SetStatus and counted down by
 * AutoCureStatus, where 999 marks one that never counts down.
 */
namespace Unit
{
    /// <summary>
    /// ユニットの状態を管理するためのクラス.
    /// あくまで状態"を"管理するためのクラスではないので役割に注意.
    /// </summary>
    public class BattleParam
    {
        /// <summary>
        /// Upper bound that GetTotalHP clamps every computed max HP to, so neither hp nor maxHP can
        /// exceed 999.
        /// </summary>
        public const int PARAM_HP_MAX = 999;
        /// <summary>
        /// Upper bound for computed attack, hit and evasion in GetTotalAtk, GetTotalHit and
        /// GetTotalEva.
        /// </summary>
        public const int PARAM_MAX = 99;
        /// <summary>
        /// Ceiling for the extacy gauge: the extacy setter clamps to it, and isExtacyMax compares
        /// against it.
        /// </summary>
        public const int EXTACY_MAX = 3;
        /// <summary>
        /// Attack gained per extacy point without the GreatExtacy skill, as used in
        /// GetPowerUpValueFromExtacy.
        /// </summary>
        public const int EXTACY_POWER = 2;
        /// <summary>
        /// Per-point multiplier used with GreatExtacy for attack, and with Concentration for hit
        /// and evasion; at full extacy of 3 it adds 9.
        /// </summary>
        public const int EXTACY_POWER_EX = 3;
        public const int EXTACY_CONCENTRATION = 3;
        public const int EXTACY_DEFENCE = 2;

        //----
        // 各値の取得.
        //----
        private const int HUNTER_DEFAULT_MOV = 5;
        /// <summary>
        /// Starting base stats that CreateBeginner writes into a new hunter's stAllParam; the hp it
        /// gets comes from Recovery, not from these values.
        /// </summary>
        private const int HUNTER_DEFAULT_HP = 10;
        private const int HUNTER_DEFAULT_ATK = 0;
        private const int HUNTER_DEFAULT_HIT = 0;
        private const int HUNTER_DEFAULT_EVA = 10;

        //---
        // 状態異常ターン.
        //---
        // 行動終了後自動回復.
        private const int ETERNAL_ABNORMAL_TURN = 999;                      // 永続異常.
        /// <summary>
        /// Each MIN/MAX pair bounds the random turn count that SetStatus draws through
        /// Lib.Calc.GetRandInc for that ailment. AutoCureStatus then lowers the count by 1 per
        /// call, or by 2 for a boss.
        /// </summary>
        private const int DONTMOVE_MIN_TURN = 3; private const int DONTMOVE_MAX_TURN = 6;
        private const int PANIC_MIN_TURN = 5; private const int PANIC_MAX_TURN = 10;
        private const int VENOM_MIN_TURN = 5; private const int VENOM_MAX_TURN = 10;
        // ターン開始時自動回復.
        private const int SLEEP_MIN_TURN = 3; private const int SLEEP_MAX_TURN = 6;
        private const int SMELL_MIN_TURN = 5; private const int SMELL_MAX_TURN = 10;
        private const int BLIND_MIN_TURN = 3; private const int BLIND_MAX_TURN = 6;
        private const int ILL_MIN_TURN = 5; private const int ILL_MAX_TURN = 10;
        private const int SPIDER_MIN_TURN = 5; private const int SPIDER_MAX_TURN = 10;
        private const int SEAL_MIN_TURN = 3; private const int SEAL_MAX_TURN = 6;
        // 自動回復しない状態異常.
        private const int CHARGE_TURN = 2;

        //----
        // データ.
        //----
        /** ユニットID. (戦闘パーティ情報同期のため.) */
        private ushort m_UnitID = 0;
        /** 表情の番号. (戦闘パーティ情報同期のため.) */
        private int m_FaceIdx = 0;
        /** 基礎移動値. */
        private int m_MovBase = 0;
        /** HP. */
        private int m_HP = 0;
        /** HP最大値(基礎). */
        private int m_MaxHPBase = 0;
        /** 攻撃値(基礎). */
        private int m_AtkBase = 0;
        /** 命中値(基礎). */
        private int m_HitBase = 0;
        /** 回避値(基礎). */
        private int m_EvaBase = 0;
        /** 状態異常. */
        private int[] m_Abnormal = new int[(int)eAbnormal.Max];
        /** 得愛値. */
        private int m_Extacy = 0;
        /** 武器ID. */
        private ushort m_WeaponID = 0;
        /** 装備ID. */
        private ushort m_AccessoryID = 0;
        /** ペットID. */
        private ushort m_PetID = 0;

        /// <summary>
        /// Only Hunter and Enemy unit types are filled in. Any other type keeps zero stats, zero HP
        /// and cleared ailments.
        /// </summary>
        public BattleParam( UnitBase unit )
        {
            // Zeroes every ailment slot before either branch runs, so an enemy starts clean and a
            // hunter's slots are only ever overwritten by CopyFrom.
            ClrStatus();

            if( unit.unitType == eUnitType.Hunter ){
                //要はStorageからパラメータを取ってくりゃいいんだ.
                BattleParam.stAllParam param = Storage.PartyStorage.GetInstance().GetMember(unit.zenbeZo);
                // A hunter takes everything from its storage entry, including current HP, ailments
                // and extacy, so damage and ailments carry over between battles instead of being
                // reset here.
                CopyFrom( ref param );
            } else if( unit.unitType == eUnitType.Enemy ){
                // The ID is set before RecoveryFull because maxHP passes it to IsCorrectID to
                // decide whether the cart bonus applies. Enemy IDs are checked against the Hunter
                // type, so they get no cart bonus.
                m_UnitID = unit.zenbeZo;

                // Enemies get base stats only. Their weapon, accessory and pet IDs stay 0, so the
                // GetTotal* methods add no gear bonuses and IsHavingSkill finds no skills for
                // them.
                ZenbeZo.stEnemyData grandData = ZenbeZo.ZenbeZoManager.GetEnemyData( unit.zenbeZo );
                this.movBase = grandData.mov;
                this.maxHPBase = grandData.hp;
                this.atkBase = grandData.atk;
                this.hitBase = grandData.hit;
                this.evaBase = grandData.eva;

                // Runs after the bases are set so that hp is filled to the computed maxHP. It also
                // clears ailments and resets extacy to 0.
                this.RecoveryFull( isAboutExtacy : true );
            }
        }

        //----
        // 共通関数.
        //----
        /// <summary>
        /// 状態異常名取得.
        /// </summary>
        public static string GetAbnormalName( eAbnormal ab )
        {
            // Stays null for any ailment value outside the listed cases, so callers get null
            // rather than a name.
            string name = null;
            if( ab == eAbnormal.None ){
                name = "放心";
            } else if( ab == eAbnormal.Fear ){
                name = "恐怖";
            } else if( ab == eAbnormal.Angry ){
                name = "怒り";
            } else if( ab == eAbnormal.DontMove ){
                name = "移動不可";
            } else if( ab == eAbnormal.Panic ){
                name = "混乱";
            }else if( ab == eAbnormal.Venom ){
                name = "毒";
            } else if( ab == eAbnormal.Sleep ){
                name = "睡眠";
            } else if( ab == eAbnormal.Smell ){
                name = "悪臭";
            } else if( ab == eAbnormal.Blind ){
                name = "幻惑";
            } else if( ab == eAbnormal.Ill ){
                name = "病気";
            } else if( ab == eAbnormal.SpiderNet ){
                name = "粘着状態";
            } else if( ab == eAbnormal.MoonLight ){
                name = "月光状態";
            } else if( ab == eAbnormal.Seal ){
                name = "封印";
            } else if( ab == eAbnormal.Charge ){
                name = "溜め状態";
            } else if( ab >= eAbnormal.SlingShotOK && ab <= eAbnormal.GunOK ){
                // Every barrier from SlingShotOK to GunOK shares one display name.
                name = "仏の加護";
            } else  if( ab >= eAbnormal.CardA && ab <= eAbnormal.CardK ){
                // Every value from CardA to CardK shares one display name, in the same way as the
                // barrier range above.
                name = "ディーラー";
            }
            return name;
        }

        /// <summary>
        /// 状態異常アイコン画像取得.
        /// </summary>
        public static string GetAbnormalFileName()
        {                       //Resources/Hunting/Unit/textures/AbnormalIconList.
            // Icon sheet that the names from GetAbnormalSpriteName and GetNormalSpriteName index
            // into.
            string name = @"Hunting/Unit/Textures/AbnormalIconList";      //Resourcesからの相対パス（拡張子なし）.
            return name;
        }

        /// <summary>
        /// 状態異常アイコンスプライト名取得.
        /// </summary>
        public static string GetAbnormalSpriteName( eAbnormal ab )
        {
            int abInt = (int)ab;
            // "X2" formats the enum value as two uppercase hex digits, so a value of 10 gives
            // "AbnormalIconList_0A" and 3 gives "AbnormalIconList_03".
            string name = "AbnormalIconList_" + abInt.ToString("X2");
            return name;
        }

        /// <summary>
        /// 通常状態アイコンスプライト名取得.
        /// </summary>
        public static string GetNormalSpriteName()
        {
            // The neutral icon uses a fixed suffix instead of a hex index, so it cannot collide
            // with an ailment's sprite name.
            string name = "AbnormalIconList_None";
            return name;
        }

        //-------------------------------------.
        // 各汎用関数.
        //-------------------------------------.
        /// <summary>
        /// 情報をすべて返す.
        /// </summary>
        public void CopyTo( out stAllParam dstParam )
        {
            dstParam.unitID = this.m_UnitID;            //ここだけ別処理.
            dstParam.faceIdx = this.m_FaceIdx;
            // The struct receives base values (movBase, maxHPBase and so on), not the
            // equipment-adjusted totals, so CopyFrom can restore them without bonuses being added
            // twice.
            dstParam.mov = this.movBase;
            dstParam.maxHP = this.maxHPBase;
            dstParam.atk = this.atkBase;
            dstParam.hit = this.hitBase;
            dstParam.eva = this.evaBase;
            dstParam.weaponID = this.weaponID;
            dstParam.accessoryID = this.accessoryID;
            dstParam.petID = this.petID;
            dstParam.hp = this.hp;
            // This assigns the live m_Abnormal array itself. The struct and this object then share
            // one array until something replaces dstParam.abnormal, such as stAllParam.Recovery.
            dstParam.abnormal = this.abnormal;
            dstParam.extacy = this.extacy;
        }

        /// <summary>
        /// 情報をIDですべてコピー.
        /// </summary>
        public void CopyFrom( ref stAllParam srcParam )
        {
            this.m_UnitID = srcParam.unitID;            //ここだけ別処理.
            this.m_FaceIdx = srcParam.faceIdx;
            // The order matters: the base stats and the three IDs are written before hp, because
            // the hp setter clamps against maxHP, which is computed from maxHPBase and those IDs.
            this.movBase = srcParam.mov;
            this.maxHPBase = srcParam.maxHP;
            this.atkBase = srcParam.atk;
            this.hitBase = srcParam.hit;
            this.evaBase = srcParam.eva;
            this.weaponID = srcParam.weaponID;
            this.accessoryID = srcParam.accessoryID;
            this.petID = srcParam.petID;
            // Goes through the hp setter, so a stored hp above the current maxHP is cut down, a
            // negative one becomes 0, and a tutorial hunter is kept at 1 or more.
            this.hp = srcParam.hp;
            // The abnormal setter copies element by element into the existing array. The source
            // therefore needs at least eAbnormal.Max entries, and a null array throws.
            this.abnormal = srcParam.abnormal;
            this.extacy = srcParam.extacy;
        }

        //----.

        /// <summary>
        /// HPが満タンかどうか.
        /// </summary>
        public bool IsHPMax()
        {
            // Uses >= because maxHP is computed on every read and can fall below the stored hp
            // after a gear or cart change, since changing them does not re-clamp hp.
            if( this.hp >= this.maxHP ){
                return true;
            }
            return false;
        }

        /// <summary>
        /// HPステータスを全回復.
        /// </summary>
        public void RecoveryFull( bool isAboutExtacy )
        {
            // HP is refilled first, then ailments are cleared. The two steps are independent, but
            // the extacy reset depends on the flag passed through.
            this.RecoveryHPMax();
            this.RecoveryStatus( isAboutExtacy );
        }

        /// <summary>
        /// HP満タン回復.
        /// </summary>
        public void RecoveryHPMax()
        {
            // Writing through the setter applies the tutorial rule: a hunter whose maxHP computes
            // to 0 during the tutorial still ends with hp 1.
            this.hp = this.maxHP;
        }

        /// <summary>
        /// 状態異常を全回復.
        /// </summary>
        public void RecoveryStatus( bool isAboutExtacy )
        {
            // Clears every ailment entry, including those beyond StatusNum.
            this.ClrStatus();
            if( isAboutExtacy == true ){
                // Only when the caller asks for it. When RecoveryFull(false) is called, extacy
                // survives the full heal.
                this.extacy = 0;        //基本的には戦闘終了後以外に呼び出さない.
            }
        }
        //----.

        /// <summary>
        /// HP以外のパラメータがすべて良好かどうか.
        /// </summary>
        public bool IsHealth()
        {
            // Only entries below StatusNum count; entries from there up to Max do not make a
            // unit unhealthy.
            for( int ii = 0; ii < (int)eAbnormal.StatusNum; ii++ ){
                // Any positive counter counts as afflicted, including the permanent 999 value.
                if( this.m_Abnormal[ii] > 0 ){
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 指定状態異常がかかっているか否か.
        /// </summary>
        /// <param name="ab">Ab.</param>
        public bool ChkStatus( eAbnormal ab )
        {
            // The enum value is used directly as an index, so it must be below eAbnormal.Max or
            // this throws.
            if( this.m_Abnormal[ (int)ab ] > 0 ){
                return true;
            }
            return false;
        }

        /// <summary>
        /// 状態異常を全てクリア.
        /// </summary>
        public void ClrStatus()
        {
            // Covers every slot up to Max, including the barrier and card entries that IsHealth
            // ignores.
            for( int ii = 0; ii < (int)eAbnormal.Max; ii++ ){
                this.m_Abnormal[ii] = 0;
            }
        }

        /// <summary>
        /// 指定状態異常付与.
        /// </summary>
        /// <param name="ab"> 状態異常. </param>
        public void SetStatus( eAbnormal ab )
        {
            // Re-applying an ailment overwrites its counter rather than adding to it. These first
            // cases get the permanent value 999, which AutoCureStatus never lowers.
            if( ab == eAbnormal.None ){
                this.m_Abnormal[ (int)ab ] = ETERNAL_ABNORMAL_TURN;
            } else if( ab == eAbnormal.Fear ){
                this.m_Abnormal[ (int)ab ] = ETERNAL_ABNORMAL_TURN;
            } else if( ab == eAbnormal.Angry ){
                this.m_Abnormal[ (int)ab ] = ETERNAL_ABNORMAL_TURN;
            }else if( ab == eAbnormal.MoonLight ){
                this.m_Abnormal[ (int)ab ] = ETERNAL_ABNORMAL_TURN;
            } else if( ab >= eAbnormal.SlingShotOK && ab <= eAbnormal.GunOK ){
                this.m_Abnormal[ (int)ab ] = ETERNAL_ABNORMAL_TURN;
            } else if( ab >= eAbnormal.CardA && ab <= eAbnormal.CardK ){
                this.m_Abnormal[ (int)ab ] = ETERNAL_ABNORMAL_TURN;
            } else if( ab == eAbnormal.DontMove ){
                // Timed ailments draw a fresh random duration between their MIN and MAX constants
                // on each application, for example 3 to 6 turns for DontMove.
                int rand = Lib.Calc.GetRandInc( DONTMOVE_MIN_TURN, DONTMOVE_MAX_TURN );
                this.m_Abnormal[ (int)ab ] = rand;
            } else if( ab == eAbnormal.Panic ){
                int rand = Lib.Calc.GetRandInc( PANIC_MIN_TURN, PANIC_MAX_TURN );
                this.m_Abnormal[ (int)ab ] = rand;
            }else if( ab == eAbnormal.Venom ){
                int rand = Lib.Calc.GetRandInc( VENOM_MIN_TURN, VENOM_MAX_TURN );
                this.m_Abnormal[ (int)ab ] = rand;
            } else if( ab == eAbnormal.Sleep ){
                int rand = Lib.Calc.GetRandInc( SLEEP_MIN_TURN, SLEEP_MAX_TURN );
                this.m_Abnormal[ (int)ab ] = rand;
            } else if( ab == eAbnormal.Smell ){
                int rand = Lib.Calc.GetRandInc( SMELL_MIN_TURN, SMELL_MAX_TURN );
                this.m_Abnormal[ (int)ab ] = rand;
            } else if( ab == eAbnormal.Blind ){
                int rand = Lib.Calc.GetRandInc( BLIND_MIN_TURN, BLIND_MAX_TURN );
                this.m_Abnormal[ (int)ab ] = rand;
            } else if( ab == eAbnormal.Ill ){
                int rand = Lib.Calc.GetRandInc( ILL_MIN_TURN, ILL_MAX_TURN );
                this.m_Abnormal[ (int)ab ] = rand;
            } else if( ab == eAbnormal.SpiderNet ){
                int rand = Lib.Calc.GetRandInc( SPIDER_MIN_TURN, SPIDER_MAX_TURN );
                this.m_Abnormal[ (int)ab ] = rand;
            } else if( ab == eAbnormal.Seal ){
                int rand = Lib.Calc.GetRandInc( SEAL_MIN_TURN, SEAL_MAX_TURN );
                this.m_Abnormal[ (int)ab ] = rand;
            } else if( ab == eAbnormal.Charge ){
                // Charge always lasts 2. For a boss its countdown is still 1 per call, so it ends
                // on the second call for every unit.
                this.m_Abnormal[ (int)ab ] = CHARGE_TURN;
            }
            // Values that match no case leave the array unchanged.
            return;
        }

        /// <summary>
        /// 指定状態異常回復.
        /// </summary>
        /// <param name="ab"> 状態異常. </param>
        public void ResStatus( eAbnormal ab )
        {
            // Clears even permanent ailments, since this is the only per-ailment way to remove a
            // 999 counter.
            this.m_Abnormal[ (int)ab ] = 0;
        }

        /// <summary>
        /// 状態異常が回復したか否かチェックしつつ、照合していく.
        /// </summary>
        /// <returns>The update.</returns>
        /// <param name="ab">状態異常.</param>
        /// <param name="isBoss">ボスかどうか.</param>
        public bool AutoCureStatus( eAbnormal ab, bool isBoss )
        {
            // Returns false when the ailment is not active, so a caller looping over ailments only
            // gets true on the call where one actually ends.
            if( this.m_Abnormal[ (int)ab ] <= 0 ){
                return false;
            }

            // Only the exact value 999 is permanent; timed counters start at 10 or less and never
            // reach it.
            if( this.m_Abnormal[ (int)ab ] == ETERNAL_ABNORMAL_TURN ){
                //永続.
                return false;
            }

            if( isBoss == true ){
                if( ab != eAbnormal.Charge ){
                    // Example: a boss with Sleep at 3 goes to 1 on the first call (false) and to
                    // -1 on the second, which is clamped to 0 and returns true.
                    this.m_Abnormal[ (int)ab ] -= 2;       //!< ボス、状態異常なら、減衰値2.
                } else {
                    this.m_Abnormal[ (int)ab ] -= 1;       //!< ボスだけど、あくまで減衰値は1.
                }
            } else {
                this.m_Abnormal[ (int)ab ] -= 1;       //!< 通常。.
            }

            //オーバーチェック.
            if( this.m_Abnormal[ (int)ab ] < 0 ){
                // Clamping keeps a boss's 2-point step from leaving a negative counter, which
                // would otherwise fail the == 0 check below and never report the cure.
                this.m_Abnormal[ (int)ab ] = 0;
            }
            if( this.m_Abnormal[ (int)ab ] == 0 ){
                // True only on the call that brings the counter to exactly 0.
                return true;        //回復したら回復したというフラグを返す.
            }
            return false;
        }

        //---------------------.
        // パラメタの取得系.
        //---------------------.
        /// <summary>
        /// 表情番号プロパティ
        /// </summary>
        public int faceIdx { get { return this.m_FaceIdx; } }

        /// <summary>
        /// 完全に回復しているかどうか.
        /// </summary>
        public bool isFullCondition
        {
            get {
                bool isFull = true;
                // Uses the computed maxHP, so a unit at full HP that gains a max-HP item stops
                // counting as full.
                if( this.hp < this.maxHP ){
                    isFull = false;
                }
                // Ailments at or above StatusNum, such as barriers and cards, are ignored here
                // because IsHealth only scans below StatusNum.
                if( IsHealth() == false ){
                    isFull = false;
                }
                return isFull;
            }
        }

        /// <summary>
        /// 基礎移動値プロパティ.
        /// </summary>
        public int movBase
        {
            get { return this.m_MovBase; }
            set { this.m_MovBase = value; }
        }
        /// <summary>
        /// 移動値プロパティ.
        /// </summary>
        public int mov {
            get {
                // With TurtleStep on any equipped item this is always 1, whatever movBase is.
                return stAllParam.GetTotalMov( this.m_UnitID, movBase, weaponID, accessoryID, petID );
            }
        }

        /// <summary>
        /// HPプロパティ.
        /// </summary>
        public int hp
        {
            get { return this.m_HP; }
            set {
                // The raw value is stored first and then clamped to 0..maxHP. For example, with
                // maxHP 18, setting 25 stores 18 and setting -4 stores 0.
                this.m_HP = value;
                if( this.m_HP > maxHP ){
                    m_HP = maxHP;
                } else if( this.m_HP < 0 ){
                    this.m_HP = 0;
                }

                // Only for IDs valid as Hunter, while TutorialManager reports a tutorial: HP that
                // would drop to 0 is held at 1.
                if( ZenbeZo.ZenbeZoManager.IsCorrectID( this.m_UnitID, ZenbeZo.eType.Hunter ) && Tutorial.TutorialManager.GetClass().IsTutorial() == true && this.m_HP <= 0 ){
                    this.m_HP = 1;//!<チュートリアル中は殺さぬ.
                }
            }
        }
        /// <summary>
        /// HP最大値(基礎)プロパティ.
        /// </summary>
        public int maxHPBase
        {
            get { return this.m_MaxHPBase; }
            set { this.m_MaxHPBase = value; }
        }
        /// <summary>
        /// HP最大値プロパティ.
        /// </summary>
        public int maxHP
        {
            get {
                // Recomputed on every read from the current gear and from ItemStorage's single
                // cart, so all hunters share the same cart bonus.
                return stAllParam.GetTotalHP( this.m_UnitID, this.maxHPBase, this.weaponID, this.accessoryID, this.petID, Storage.ItemStorage.GetInstance().cart );
            }
        }

        /// <summary>
        /// 攻撃値(基礎)プロパティ.
        /// </summary>
        public int atkBase
        {
            get { return this.m_AtkBase; }
            set { this.m_AtkBase = value; }
        }
        /// <summary>
        /// 攻撃値プロパティ.
        /// </summary>
        public int atk
        {
            get {
                // Extacy is passed in, so raising the gauge raises attack immediately without any
                // stored value changing.
                return stAllParam.GetTotalAtk( this.m_UnitID, this.atkBase, this.extacy, this.weaponID, this.accessoryID, this.petID, Storage.ItemStorage.GetInstance().cart );
            }
        }

        /// <summary>
        /// 命中値(基礎)プロパティ.
        /// </summary>
        public int hitBase
        {
            get { return this.m_HitBase; }
            set { this.m_HitBase = value; }
        }
        /// <summary>
        /// 命中値プロパティ.
        /// </summary>
        public int hit
        {
            get {
                // Also depends on extacy, but only through the Concentration skill; an unarmed
                // hunter's base is replaced with 10 inside GetTotalHit.
                return stAllParam.GetTotalHit( this.m_UnitID, this.hitBase, this.extacy, this.weaponID, this.accessoryID, this.petID, Storage.ItemStorage.GetInstance().cart );
            }
        }

        /// <summary>
        /// 回避値(基礎)プロパティ.
        /// </summary>
        public int evaBase
        {
            get { return this.m_EvaBase; }
            set { this.m_EvaBase = value; }
        }
        /// <summary>
        /// 回避値プロパティ.
        /// </summary>
        public int eva
        {
            get {
                // Follows the same pattern as hit, without the unarmed override.
                return stAllParam.GetTotalEva( this.m_UnitID, this.evaBase, this.extacy, this.weaponID, this.accessoryID, this.petID, Storage.ItemStorage.GetInstance().cart );
            }
        }

        /// <summary>
        /// 状態異常プロパティ.
        /// </summary>
        public int[] abnormal
        {
            // Returns the live array, not a copy, so writes through it change this unit's ailments
            // directly.
            get { return this.m_Abnormal; }
            set {
                // Copies into the existing array instead of storing value, so the incoming array
                // is not shared and must have at least Max entries.
                for( int ii = 0; ii < (int)eAbnormal.Max; ii++ ){
                    this.m_Abnormal[ii] = value[ii];
                }
            }
        }

        /// <summary>
        /// 得愛値プロパティ.
        /// </summary>
        public int extacy
        {
            get { return this.m_Extacy; }
            set {
                // Out-of-range input is clamped rather than rejected: setting 5 stores 3, and
                // setting -1 stores 0.
                this.m_Extacy = value;
                if( this.m_Extacy > EXTACY_MAX ){
                    this.m_Extacy = EXTACY_MAX;
                } else if( this.m_Extacy < 0 ){
                    this.m_Extacy = 0;
                }
            }
        }

        /// <summary>
        /// 得愛が最大値まであげられているか.
        /// </summary>
        public bool isExtacyMax
        {
            get {
                // Uses >= for consistency with the setter, although the setter already keeps the
                // value at or below EXTACY_MAX.
                return this.m_Extacy >= BattleParam.EXTACY_MAX ? true : false;
            }
        }

        /// <summary>
        /// 武器IDプロパティ.
        /// </summary>
        public ushort weaponID
        {
            // Changing an ID alters maxHP and the other totals at once but does not re-clamp hp;
            // the next hp write or IsHPMax's >= check handles a lowered maxHP.
            get { return this.m_WeaponID; }
            set { this.m_WeaponID = value; }
        }
        /// <summary>
        /// 装備IDプロパティ.
        /// </summary>
        public ushort accessoryID
        {
            get { return this.m_AccessoryID; }
            set { this.m_AccessoryID = value; }
        }
        /// <summary>
        /// ペットIDプロパティ.
        /// </summary>
        public ushort petID
        {
            get { return this.m_PetID; }
            set { this.m_PetID = value; }
        }



        /// <summary>
        /// 情報を全て格納する、サーバーと同期するときに使う構造体.
        /// </summary>
        public struct stAllParam {
            public ushort unitID;       //!< とりあえずユニットID.
            public int faceIdx;         //!< 表情番号.
            /// <summary>
            /// mov, maxHP, atk, hit and eva hold base values, as filled by CopyTo. The instance
            /// GetTotal* methods below treat them as bases and add bonuses on top.
            /// </summary>
            public int mov;
            public int hp;
            public int maxHP;
            public int atk;
            public int hit;
            public int eva;
            /// <summary>
            /// Indexed by eAbnormal just like m_Abnormal; CopyFrom expects it to be non-null with
            /// at least Max entries.
            /// </summary>
            public int[] abnormal;
            public int extacy;
            public ushort  weaponID;
            public ushort  accessoryID;
            public ushort petID;

            public static stAllParam Default()
            {
                stAllParam param;

                param.unitID = 0;
                // faceIdx is -1 here, unlike the other fields, which start at 0.
                param.faceIdx = -1;
                param.mov = 0;
                param.maxHP = 0;
                param.atk = 0;
                param.hit = 0;
                param.eva = 0;
                param.weaponID = 0;
                param.accessoryID = 0;
                param.petID = 0;
                param.hp = 0;
                // A fresh array, so a Default value never shares its ailment slots with another
                // struct or unit.
                param.abnormal = new int[ (int)eAbnormal.Max ];
                for( int ii = 0; ii < (int)eAbnormal.Max; ii++ ){
                    param.abnormal[ii] = 0;
                }
                param.extacy = 0;

                return param;
            }

            /// <summary>
            /// ビギナーをつくる.
            /// </summary>
            public static stAllParam CreateBeginner( ushort zenbeZo, ushort cartID, int partyIdx, int faceIdx )
            {
                BattleParam.stAllParam ret;
                ret.unitID = zenbeZo;
                ret.faceIdx = faceIdx;
                ret.mov = HUNTER_DEFAULT_MOV;
                ret.maxHP = HUNTER_DEFAULT_HP;
                ret.atk = HUNTER_DEFAULT_ATK;
                ret.hit = HUNTER_DEFAULT_HIT;
                ret.eva = HUNTER_DEFAULT_EVA;
                // A beginner starts with the weapon and accessory that ZenbeZoManager maps from
                // OldBow and OldMantle, so its attack is not forced to 0 as an unarmed hunter's
                // would be.
                ret.weaponID = ZenbeZo.ZenbeZoManager.GetWeaponID( ZenbeZo.eWeapon.OldBow );
                ret.accessoryID = ZenbeZo.ZenbeZoManager.GetAccessoryID( ZenbeZo.eAccessory.OldMantle );
                ret.petID = 0;
                ret.hp = 0;
                ret.abnormal = new int[ (int)eAbnormal.Max ];
                for( int ii = 0; ii < (int)eAbnormal.Max; ii++ ){
                    ret.abnormal[ii] = 0;
                }
                ret.extacy = 0;
                // Called after the IDs are set so that hp is filled to the total including gear
                // and the current cart, not just HUNTER_DEFAULT_HP.
                ret.Recovery();
                return ret;
            }

            /// <summary>
            /// 全回復.
            /// </summary>
            public void Recovery()
            {
                // Fills hp to GetTotalHP, which treats this struct's maxHP field as the base and
                // adds gear and cart bonuses. Because this is a struct, only the copy it is called
                // on changes.
                this.hp = this.GetTotalHP();
                // Replaces the array reference rather than zeroing in place, so a BattleParam that
                // shares the old array through CopyTo keeps its ailments.
                this.abnormal = new int[ (int)eAbnormal.Max ];
                for( int ii = 0; ii < (int)eAbnormal.Max; ii++ ){
                    this.abnormal[ii] = 0;
                }
                this.extacy = 0;
            }

            /// <summary>
            /// 得愛MAX時のパワーアップ値を取得.
            /// </summary>
            public static int GetPowerUpValueFromExtacy( int extacyValue, ushort weaponID, ushort accessoryID, ushort petID )
            {
                int powerUp = 0;
                if( IsHavingSkill( weaponID, accessoryID, petID, ZenbeZo.eSkill.GreatExtacy ) == true ){
                    // Example at extacy 3: with GreatExtacy on any equipped item this gives 9,
                    // otherwise 6.
                    powerUp = extacyValue * BattleParam.EXTACY_POWER_EX;
                } else {
                    powerUp = extacyValue * BattleParam.EXTACY_POWER;
                }
                return powerUp;
            }

            /// <summary>
            /// 指定スキル持ってる？.
            /// </summary>
            public static bool IsHavingSkill( ushort weaponID, ushort accessoryID, ushort petID, ZenbeZo.eSkill targetSkill )
            {
                // An ID of 0 means nothing is equipped in that slot, so its data is never looked
                // up.
                if( weaponID != 0 ){
                    ZenbeZo.stWeaponData weaponData = ZenbeZo.ZenbeZoManager.GetWeaponData( weaponID );
                    // The weapon type alone grants a skill: a bow counts as having SkyAttack and a
                    // gun as having KnockBack, even if neither is in the weapon's skill slots.
                    if( targetSkill == ZenbeZo.eSkill.SkyAttack ){
                        if( weaponData.type == ZenbeZo.eWeaponType.Bow ){
                            return true;
                        }
                    } else if( targetSkill == ZenbeZo.eSkill.KnockBack ){
                        if( weaponData.type == ZenbeZo.eWeaponType.Gun ){
                            return true;
                        }
                    }

                    // Checks the weapon's first two skill slots, so its skill array needs at least
                    // two entries.
                    for( int ii = 0; ii < 2; ii++ ){
                        if( weaponData.skill[ii] == targetSkill ){
                            return true;
                        }
                    }
                }

                if( accessoryID != 0 ){
                    ZenbeZo.stAccessoryData accData = ZenbeZo.ZenbeZoManager.GetAccessoryData( accessoryID );
                    // An accessory carries a single skill, compared directly.
                    if( accData.skill == targetSkill ){
                        return true;
                    }
                }

                if( petID != 0 ){
                    ZenbeZo.stPetData petData = ZenbeZo.ZenbeZoManager.GetPetData( petID );
                    // A pet has two skill slots, checked the same way as the weapon's.
                    for( int ii = 0; ii < 2; ii++ ){
                        if( petData.skill[ii] == targetSkill ){
                            return true;
                        }
                    }
                }
                // Reached only if no equipped item grants the skill, so a unit with all IDs 0 has
                // no skills.
                return false;
            }

            /// <summary>
            /// 指定スキル持ってる？.
            /// </summary>
            public bool IsHavingSkill( ZenbeZo.eSkill targetSkill )
            {
                return IsHavingSkill( this.weaponID, this.accessoryID, this.petID, targetSkill );
            }

            /// <summary>
            /// 全移動値取得.
            /// </summary>
            public static int GetTotalMov( ushort unitID, int baseMov, ushort weaponID, ushort accessoryID, ushort petID )
            {
                int total = 0;
                // TurtleStep overrides the base entirely instead of adding to it, so movement is 1
                // even if baseMov is larger.
                if( IsHavingSkill( weaponID, accessoryID, petID, ZenbeZo.eSkill.TurtleStep ) == true ){
                    total = 1;
                } else {
                    total = baseMov;
                }
                return total;
            }
            public int GetTotalMov()
            {
                // Passes the struct's mov field, which holds the base move.
                return GetTotalMov( this.unitID, this.mov, this.weaponID, this.accessoryID, this.petID );
            }

            /// <summary>
            /// 全最大HP取得.
            /// </summary>
            public static int GetTotalHP( ushort unitID, int baseMaxHP, ushort weaponID, ushort accessoryID, ushort petID, ushort cartID )
            {
                // Starts from the base and adds each bonus in turn. For example, base 10 with +5
                // from the cart and +3 from the weapon gives 18.
                int total = baseMaxHP;

                // The cart bonus applies only when the ID is valid as a Hunter and a cart is set,
                // which keeps enemies unaffected by the player's cart.
                if( ZenbeZo.ZenbeZoManager.IsCorrectID( unitID, ZenbeZo.eType.Hunter ) && cartID != 0 ){
                    ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData( cartID );
                    total += cartData.plusHP; 
                }
                if( weaponID != 0 ){
                    ZenbeZo.stWeaponData weaponData = ZenbeZo.ZenbeZoManager.GetWeaponData( weaponID );
                    total += weaponData.hp;   
                }
                if( accessoryID != 0 ){
                    ZenbeZo.stAccessoryData accData = ZenbeZo.ZenbeZoManager.GetAccessoryData( accessoryID );
                    total += accData.hp;   
                }
                if( petID != 0 ){
                    ZenbeZo.stPetData petData = ZenbeZo.ZenbeZoManager.GetPetData( petID );
                    total += petData.hp;   
                }

                // A negative sum becomes 1, while a sum of exactly 0 stays 0. For example, base 10
                // with -15 from gear gives -5, which is raised to 1.
                if( total < 0 ){
                    total = 1;
                }
                // Caps at PARAM_HP_MAX (999).
                if( total > PARAM_HP_MAX ){
                    total = PARAM_HP_MAX;
                }
                return total;
            }

            /// <summary>
            /// 全最大HP取得.
            /// </summary>
            public int GetTotalHP()
            {
                // Treats this struct's maxHP field as the base and reads the cart from ItemStorage
                // at call time.
                return GetTotalHP( this.unitID, this.maxHP, this.weaponID, this.accessoryID, this.petID, Storage.ItemStorage.GetInstance().cart );
            }

            /// <summary>
            /// 攻撃値取得.
            /// </summary>
            public static int GetTotalAtk( ushort unitID, int baseAtk, int extacy, ushort weaponID, ushort accessoryID, ushort petID, ushort cartID )
            {
                // Extacy is folded into the base first. For example, base 0 at extacy 2 without
                // GreatExtacy starts at 4.
                int total = baseAtk + BattleParam.stAllParam.GetPowerUpValueFromExtacy( extacy, weaponID, accessoryID, petID );

                if( ZenbeZo.ZenbeZoManager.IsCorrectID( unitID, ZenbeZo.eType.Hunter ) && cartID != 0 ){
                    ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData( cartID );
                    total += cartData.plusAtk;   
                }

                if( weaponID != 0 ){
                    ZenbeZo.stWeaponData weaponData = ZenbeZo.ZenbeZoManager.GetWeaponData( weaponID );
                    total += weaponData.atk;   
                }
                if( accessoryID != 0 ){
                    ZenbeZo.stAccessoryData accData = ZenbeZo.ZenbeZoManager.GetAccessoryData( accessoryID );
                    total += accData.atk;   
                }
                if( petID != 0 ){
                    ZenbeZo.stPetData petData = ZenbeZo.ZenbeZoManager.GetPetData( petID );
                    total += petData.atk;   
                }

                //攻撃力が増える系.
                if( IsHavingSkill( weaponID, accessoryID, petID, ZenbeZo.eSkill.AtkPlus ) == true ){
                    // AtkPlus adds a flat 1 after the gear bonuses. Continuing the example, a
                    // weapon with atk 3 brings 4 to 7, and AtkPlus makes it 8.
                    total += 1;
                }

                // Attack is clamped to 0..PARAM_MAX. Unlike HP, hit and evasion, a negative attack
                // becomes 0, not 1.
                if( total < 0 ){
                    total = 0;
                }
                if( total > PARAM_MAX ){
                    total = PARAM_MAX;
                }

                // This override comes after the clamp, so a hunter with no weapon has 0 attack no
                // matter what cart, accessory, pet or extacy would add.
                if( ZenbeZo.ZenbeZoManager.IsCorrectID( unitID, ZenbeZo.eType.Hunter ) && weaponID == 0 ){
                    //未武装.
                    total = 0;
                }
                return total;
            }

            /// <summary>
            /// 攻撃値取得.
            /// </summary>
            public int GetTotalAtk()
            {
                // Passes the struct's atk field as the base and its extacy as the gauge.
                return GetTotalAtk( this.unitID, this.atk, this.extacy, weaponID, accessoryID, petID, Storage.ItemStorage.GetInstance().cart );
            }
 
            /// <summary>
            /// 命中値取得.
            /// </summary>
            public static int GetTotalHit( ushort unitID, int baseHit, int extacy, ushort weaponID, ushort accessoryID, ushort petID, ushort cartID )
            {
               // An unarmed hunter's base hit is replaced with 10 before any bonus is added; the
               // caller's baseHit is ignored in that case.
               if( ZenbeZo.ZenbeZoManager.IsCorrectID( unitID, ZenbeZo.eType.Hunter ) && weaponID == 0 ){
                    //未武装.
                    baseHit = 10;
                }
                int total = 0;
                // Without Concentration, extacy does not affect hit at all. With it, extacy 3 adds
                // 9.
                if( IsHavingSkill( weaponID, accessoryID, petID, ZenbeZo.eSkill.Concentration ) == true ){
                    total = baseHit + ( extacy * BattleParam.EXTACY_POWER_EX );
                } else {
                    total = baseHit;
                }

                if( ZenbeZo.ZenbeZoManager.IsCorrectID( unitID, ZenbeZo.eType.Hunter ) && cartID != 0 ){
                    ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData( cartID );
                    total += cartData.plusHit;   
                }
                if( weaponID != 0 ){
                    ZenbeZo.stWeaponData weaponData = ZenbeZo.ZenbeZoManager.GetWeaponData( weaponID );
                    total += weaponData.hit;   
                }
                if( accessoryID != 0 ){
                    ZenbeZo.stAccessoryData accData = ZenbeZo.ZenbeZoManager.GetAccessoryData( accessoryID );
                    total += accData.hit;   
                }
                if( petID != 0 ){
                    ZenbeZo.stPetData petData = ZenbeZo.ZenbeZoManager.GetPetData( petID );
                    total += petData.hit;   
                }

                //命中力（自分回避）上昇系.
                if( IsHavingSkill( weaponID, accessoryID, petID, ZenbeZo.eSkill.HitPlus ) == true ){
                    // HitPlus adds a flat 2 after the cart and gear bonuses.
                    total += 2;
                }

                // A negative total becomes 1 so that hit never drops below zero, while a total of
                // exactly 0 is kept.
                if( total < 0 ){
                    total = 1;//絶対当たらない状況は無くす.
                }
                if( total > PARAM_MAX ){
                    total = PARAM_MAX;
                }
                return total;
            }

            /// <summary>
            /// 命中値取得.
            /// </summary>
            public int GetTotalHit()
            {
                // Passes the struct's hit field as the base, so the unarmed override in
                // GetTotalHit still applies to it.
                return GetTotalHit( this.unitID, this.hit, this.extacy, this.weaponID, this.accessoryID, this.petID, Storage.ItemStorage.GetInstance().cart );
            }

            /// <summary>
            /// 回避値取得.
            /// </summary>
            public static int GetTotalEva( ushort unitID, int baseEva, int extacy, ushort weaponID, ushort accessoryID, ushort petID, ushort cartID )
            {
                int total = 0;

                // Evasion follows hit: extacy counts only with Concentration, but there is no
                // unarmed override here.
                if( IsHavingSkill( weaponID, accessoryID, petID, ZenbeZo.eSkill.Concentration ) == true ){
                    total = baseEva + ( extacy * BattleParam.EXTACY_POWER_EX );
                } else {
                    total = baseEva;
                }

                if( ZenbeZo.ZenbeZoManager.IsCorrectID( unitID, ZenbeZo.eType.Hunter ) && cartID != 0 ){
                    ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData( cartID );
                    total += cartData.plusEva;   
                }
                if( weaponID != 0 ){
                    ZenbeZo.stWeaponData weaponData = ZenbeZo.ZenbeZoManager.GetWeaponData( weaponID );
                    total += weaponData.eva;   
                }
                if( accessoryID != 0 ){
                    ZenbeZo.stAccessoryData accData = ZenbeZo.ZenbeZoManager.GetAccessoryData( accessoryID );
                    total += accData.eva;   
                }
                if( petID != 0 ){
                    ZenbeZo.stPetData petData = ZenbeZo.ZenbeZoManager.GetPetData( petID );
                    total += petData.eva;   
                }

                //回避力（自分命中）上昇系.
                if( IsHavingSkill( weaponID, accessoryID, petID, ZenbeZo.eSkill.EvaPlus ) == true ){
                    // EvaPlus adds a flat 2 after the cart and gear bonuses.
                    total += 2;
                }

                // As with hit, a negative total becomes 1 and a total of 0 is kept, then PARAM_MAX
                // caps the result.
                if( total < 0 ){
                    total = 1;
                }
                if( total > PARAM_MAX ){
                    total = PARAM_MAX;
                }
                return total;
            }

            /// <summary>
            /// 回避値取得.
            /// </summary>
            public int GetTotalEva()
            {
                // Passes the struct's eva field as the base and reads the cart from ItemStorage at
                // call time.
                return GetTotalEva( this.unitID, this.eva, this.extacy, this.weaponID, this.accessoryID, this.petID, Storage.ItemStorage.GetInstance().cart );
            }
        }
    }
}
