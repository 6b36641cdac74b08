/*
 * Holds the state of one hunt in a single lazily created instance: stage ID, weather, turn
 * counter, the units placed on the field, remaining food, enemy and kill counts, the boss-killed
 * mark, the active cooking effect and a bit-flag word. InitStage does a full reset on entering a
 * stage, and InitArea does a lighter reset that keeps units, flags, food and cooking. Around each
 * turn, CheckStartStep advances the turn and CheckEndStep spends food. Food is held between 0 and
 * maxFood, and during the tutorial it is never allowed below 1. foodState sorts the remaining food
 * into levels by fractions of maxFood.
 */
namespace Hunting {
    /// <summary>
    /// 狩猟状態を保持しておくためのクラス
    /// </summary>
    public class DataCenter {
        /// <summary>
        /// Both rates are multiplied by maxFood in foodState to give the lines between the Enough,
        /// Warning and Error levels.
        /// </summary>
        private const float FOOD_WARNING_RATE = 0.3f;     // この割合以下になると警告
        private const float FOOD_ERROR_RATE = 0.1f;       // この割合以下になるとエラー

        /// <summary>
        /// Bit 0 of m_Flag; the cart methods use it to set, clear and test the runaway state.
        /// </summary>
        private const uint FLAG_ITEM_UNABLE = (1 << 0);   // アイテムが使えない

        public static DataCenter m_Instance = null;
        /// <summary>
        /// The instance is created on the first call and the same one is returned afterwards; the
        /// private constructor keeps other code from creating more.
        /// </summary>
        public static DataCenter GetInstance() {
            if (m_Instance == null) {
                m_Instance = new DataCenter();
            }
            return m_Instance;
        }
        private DataCenter() { }

        private ushort			m_StageID;
        private eRoundState 	m_RoundState;
        private eWeather		m_Weather;
        /// <summary>
        /// Starts at -1 so that the first CheckStartStep of a stage or area brings the turn to 0.
        /// </summary>
        private int				m_Turn = -1;
        private System.Collections.Generic.List<Unit.UnitBase> m_UnitSetList = new System.Collections.Generic.List<Unit.UnitBase>();
        private int				m_RestFood;
        private int				m_InitEnemyNum;
        private int				m_KillEnemyNum;
        private bool			m_IsBossKilled;

        /// <summary>
        /// 料理効果
        /// </summary>
        private ZenbeZo.eCook	m_CookPower = ZenbeZo.eCook.None;

        /// <summary>
        /// Bit-flag word read and written only through ChkFlag, SetFlag, ResFlag and ClrFlag.
        /// </summary>
        private uint m_Flag;

        /// <summary>
        /// ステージ初期化
        /// </summary>
        public void InitStage( ushort stageID ) {
            // An invalid ID returns at once and leaves every field as it was.
            if (ZenbeZo.ZenbeZoManager.IsCorrectID(stageID, ZenbeZo.eType.Stage) == false) {
                return;
            }

            m_Weather		= eWeather.Sunny;
            m_StageID		= stageID;
            m_UnitSetList.Clear();
            // Besides the enemy total, this also zeroes the kill count and clears the boss-killed
            // mark.
            SetEnemyNum(0);
            m_Turn			= -1;
            ClrFlag();

            // Food is refilled to maxFood and the cooking effect cleared only on the first stage,
            // so both carry over into later stages.
            if (HuntingScene.Is1stStage() == true) {
                m_RestFood = maxFood;
                m_CookPower = ZenbeZo.eCook.None;
			}
		}

        /// <summary>
        /// エリア情報初期化
        /// </summary>
        /// <param name="stageID"></param>
		public void InitArea( ushort stageID ) {
            if (ZenbeZo.ZenbeZoManager.IsCorrectID(stageID, ZenbeZo.eType.Stage) == false) {
                return;
            }
            // Unlike InitStage, the unit list, flags, food and cooking effect are kept here.
            m_Weather		= eWeather.Sunny;
            m_StageID		= stageID;
            SetEnemyNum(0);
			m_Turn			= -1;
        }

        /// <summary>
        /// ターン開始チェック
        /// </summary>
        public void CheckStartStep() {
			m_Turn++;
		}

		/// <summary>
		/// ターン終了チェック
		/// </summary>
		public void CheckEndStep() {
            // The SumoPot effects may skip this turn's food cost: a roll below 20 skips it for
            // SumoPot and a roll below 40 for SumoPotSP. For example, a roll of 35 saves food
            // under SumoPotSP but not under SumoPot.
            bool isReduce = true;
            if (cookPower == ZenbeZo.eCook.SumoPot || cookPower == ZenbeZo.eCook.SumoPotSP) {
                int rand = Lib.Calc.GetRand100();
                if (cookPower == ZenbeZo.eCook.SumoPot) {
                    if (rand < 20) {
                        isReduce = false;
                    }
                } else if (cookPower == ZenbeZo.eCook.SumoPotSP) {
                    if (rand < 40) {
                        isReduce = false;
                    }
                }
            }
            if (isReduce == true) {
                m_RestFood--;
                // Food never goes below zero, even when the turn starts with none left.
                if (m_RestFood < 0) {
                    m_RestFood = 0;
                }
            }

            // チュートリアル中は食糧を空にしない
            if (Tutorial.TutorialManager.GetClass().IsTutorial() == true) {
                // Runs after the reduction, so during the tutorial a count of 0 is raised back to
                // 1.
                if (m_RestFood <= 0) {
                    m_RestFood = 1;
                }
            }
        }
            
		/// <summary>
		/// 天候を取得
		/// </summary>
		public eWeather GetWeather() {
			return m_Weather;
		}
		/// <summary>
		/// 天候を変化
		/// </summary>
		public void ChangeWeather( eWeather weather ) {
			m_Weather = weather;
		}

        /// <summary>
        /// 食糧調整
        /// </summary>
        public void AddFood( int foodPt ) {
            // A negative foodPt spends food. The result is clamped to 0..maxFood; for example,
            // with maxFood 10 and 8 left, adding 5 gives 13, which is cut to 10.
            m_RestFood += foodPt;
            if (m_RestFood < 0) {
                m_RestFood = 0;
            }
            if (m_RestFood >= maxFood) {
                m_RestFood = maxFood;
            }
            // チュートリアル中は食糧を空にしない
            if (Tutorial.TutorialManager.GetClass().IsTutorial() == true) {
                if (m_RestFood <= 0) {
                    m_RestFood = 1;
                }
            }
        }

        /// <summary>
        /// 料理のくじ引き
        /// </summary>
        public ZenbeZo.eCook LotteryLunchTime( ushort nextAreaID, bool isPermittedNext ) {
            // Returns None unless the next area is permitted; otherwise the dish comes from the
            // enemy total and the kill count. The result is only returned, and SetLunchTime must
            // be called to make it the active effect.
            ZenbeZo.eCook cook = ZenbeZo.eCook.None;
            if (isPermittedNext == true) {
                cook = BattleCalc.CalcLunchTime(m_InitEnemyNum, m_KillEnemyNum);
            }
            return cook;
        }
        public void SetLunchTime( ZenbeZo.eCook cook ) {
            m_CookPower = cook;
        }

        /// <summary>
        /// 現在、出現しているエネミー数を取得
        /// </summary>
        public int GetNowEnemyNum() {
            // Counts only units of type Enemy in the list, so the result is worked out from the
            // list and not taken from the stored enemy and kill counts.
            int count = 0;
            for (int i  = 0; i < m_UnitSetList.Count; i++) {
                Unit.UnitBase unit = m_UnitSetList[i];
                if (unit.unitType != Unit.eUnitType.Enemy) {
                    continue;
                }
                count++;
            }
            return count;
        }
        /// <summary>
        /// エネミーの数を設定
        /// </summary>
        public void SetEnemyNum( int num ) {
            // Starts a new count, so the kills and the boss mark are reset along with the total.
            m_InitEnemyNum = num;
            m_KillEnemyNum = 0;
            m_IsBossKilled = false;
        }
        /// <summary>
        /// エネミーの数を追加
        /// </summary>
        public void AddEnemyNum( int num ) {
            // Raises the total without touching kills, for enemies added part way through.
            m_InitEnemyNum += num;
        }
        /// <summary>
        /// エネミーを倒した
        /// </summary>
        /// <param name="en"></param>
        public void KillEnemy( Unit.EnemyUnit en ) {
            m_KillEnemyNum++;
            // A kill of Boss rarity sets the mark and sends one KOBoss event with the stage ID,
            // wrapped in PostStart and PostEnd.
            if (ZenbeZo.ZenbeZoManager.GetEnemyData(en.zenbeZo).rarity == ZenbeZo.eRarity.Boss) {
                m_IsBossKilled = true;

                { // ボス討伐ログ
                    Analyze.PlayerAnalyze.GetClass().PostStart();
                    Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.KOBoss, m_StageID, null);
                    Analyze.PlayerAnalyze.GetClass().PostEnd();
                }
            }
        }
        public bool IsBossKilled() { return m_IsBossKilled; }

        /// <summary>
        /// カート状態リセット
        /// </summary>
        public void ResetCartState() {
            // Clears only the item-unable bit, so any other bits in m_Flag stay as they are.
            ResFlag(FLAG_ITEM_UNABLE);
        }
        /// <summary>
        /// カートが暴走中かどうか
        /// </summary>
        public bool IsMischieved() {
            return ChkFlag(FLAG_ITEM_UNABLE);
        }
        /// <summary>
        /// カート暴走状態を設定
        /// </summary>
        public void SetMischieved( bool isMischieved ) {
            if (isMischieved == true) {
                SetFlag(FLAG_ITEM_UNABLE);
            } else {
                ResFlag(FLAG_ITEM_UNABLE);
            }
        }

        private bool ChkFlag( uint flag ) {
            // True if any bit of the given mask is set in m_Flag.
            return ((m_Flag & flag) != 0) ? true : false;
        }
        private void ClrFlag() { m_Flag = 0; }
        private void SetFlag( uint flag ) {
            m_Flag |= flag;
        }
        private void ResFlag( uint flag ) {
            // Clears only the bits in the mask; other bits stay unchanged.
            m_Flag &= ~flag;
        }

        public ushort stageID { get { return m_StageID; } }

        public eRoundState roundState {
            get { return m_RoundState; }
            set { m_RoundState = value; }
        }

        public int turn {
            get { return m_Turn; }
            set { m_Turn = value; }
        }

        public System.Collections.Generic.List<Unit.UnitBase> unitSetList { get { return m_UnitSetList; } }

        public int restFood { get { return m_RestFood; } }

        /// <summary>
        /// Read from the item storage on each access, so a change there alters both the clamps and
        /// the foodState lines at once.
        /// </summary>
        public int maxFood { get { return Storage.ItemStorage.GetInstance().maxFood; } }

        public enum eRestState {
            Enough,
            Warning,
            Error,
            Empty,
        }

        /// <summary>
        /// Example with maxFood 20: the warning line is 6 and the error line is 2, so 7 is Enough,
        /// 6 or 3 is Warning, 2 or 1 is Error and 0 is Empty. The comparisons are strict, so a
        /// count exactly on a line falls into the lower level.
        /// </summary>
        public eRestState foodState {
            get {
                if (restFood == 0) {
                    return eRestState.Empty;
                }
                float enoughLine = maxFood * FOOD_WARNING_RATE;
                if (restFood > enoughLine) {
                    return eRestState.Enough;
                }
                float emptyLine = maxFood * FOOD_ERROR_RATE;
                if (restFood > emptyLine) {
                    return eRestState.Warning;
                }
                return eRestState.Error;
            }
        }

        /// <summary>
        /// 料理効果を取得
        /// </summary>
        public ZenbeZo.eCook cookPower { get { return m_CookPower; } }

        /// <summary>
        /// 幻月合戦状態かどうか
        /// </summary>
        public bool isIllusionRoom {
            get {
                // True only on the two MoonCity boss stages; the IDs are looked up from
                // ZenbeZoManager on each read.
                if (m_StageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityC_Boss)) {
                    return true;
                }
                if (m_StageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityD_Boss)) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 特殊ラウンド状態
        /// </summary>
        public enum eRoundState : int {
            Normal,				// 通常
            TreasureChance,     // たからチャンス
            SurpriseAttack,     // ふいうちライン
            /// <summary>
            /// Num comes after the last state, so its value (3) equals the number of states.
            /// </summary>
            Num,
        }
    }
}
