/*
 * Keeps the player's story stage, a best stage record per region and two bit-flag words in one
 * lazily created instance, and answers from them which regions, areas and bosses count as open or
 * cleared. The static query methods take a story stage as a parameter but read records from the
 * shared instance through GetInstance, so they see whatever was last loaded, reset or updated.
 * UpdateStageRecord raises a region's record, Check then moves the story stage forward one step
 * when the current stage's record conditions are met, and Advance performs the one step Check
 * leaves alone. Load and Save handle the same fields under the same key paths through an
 * XmlSaveLoad parser, and the hint and sprite getters choose by three bands of story stage.
 */
namespace Storage
{
	//!< ロールプレイの進行度
    public class ProcessManager
    {
		/// <summary>
		/// Bit masks for m_EventFlag, tested and changed through ChkEventFlag, SetEventFlag and
		/// ResEventFlag; each constant is a distinct bit, so several can be combined with | into
		/// one mask. Reset clears all of them at once through ClrEventFlag.
		/// </summary>
		public const ulong EVENT_TUTORIAL_A	= (1<<0);	// チュートリアルA関連の説明を見た
		public const ulong EVENT_TUTORIAL_B	= (1<<1);	// チュートリアルB関連の説明を見た
		public const ulong EVENT_1ST_GAMEEND= (1<<2);	// 初回ゲームオーバー
		public const ulong EVENT_REVIEW_OK	= (1<<3);	// レビューOK済み
		public const ulong EVENT_PETROOM_OK	= (1<<4);	// ペット育成部屋見解放済み
		public const ulong EVENT_TUTORIAL_C	= (1<<5);	// チュートリアルC関連の説明を見た
		public const ulong EVENT_TUTORIAL_D = (1<<6);	// チュートリアルD関連の説明を見た
		public const ulong EVENT_TUTORIAL_E = (1<<7);	// チュートリアルE関連の説明を見た

		/// <summary>
		/// Bit masks for m_CodeFlag, read and changed only through the CodeFlag methods; they reuse
		/// the same bit positions as the event masks, so a mask from one group passed to the other
		/// group's methods tests an unrelated bit. The shifts are done on an int literal, so a mask
		/// written this way reaches at most bit 30; a higher bit needs a ulong operand such as 1UL.
		/// </summary>
		public const ulong CODE_ANDROID		= (1<<0);	// 使用プラットフォームがAndroid
		public const ulong CODE_IOS			= (1<<1);	// 使用プラットフォームがiOS
		public const ulong CODE_ARIVIA		= (1<<2);	// 使用DLSプラットフォームがArivia
		public const ulong CODE_NEKOPAN		= (1<<3);	// 使用DLSプラットフォームがNekopan
		public const ulong CODE_ANDROID_RELEASE=(1<<4);	// 使用プラットフォームがAndroid公開用
		public const ulong CODE_IOS_RELEASE	= (1<<5);	// 使用プラットフォームがiOS公開用
		public const ulong CODE_FREE1		= (1<<6);
		public const ulong CODE_FREE2		= (1<<7);
		public const ulong CODE_SORRY1		= (1<<8);	// お詫び1
		public const ulong CODE_SORRY2		= (1<<9);	// お詫び2
		public const ulong CODE_TOP10_2		= (1<<10);	// ことだまクエストＴＯＰ１０・１位
		public const ulong CODE_NANOBEAT	= (1<<11);	// ナノビート登録者
		public const ulong CODE_FREE3		= (1<<12);
		public const ulong CODE_SORRY3		= (1<<13);	// お詫び3
		public const ulong CODE_CLEAR		= (1<<14);	// ゲームクリア

		/// <summary>
		/// Both versions are filled by Load from the save, or from the running application when the
		/// save has no entry, and Save overwrites them with the running application's values before
		/// writing.
		/// </summary>
		private int m_AppVersion;	//!< 保存されたクライアントバージョン
		private int m_SaveVersion;	//!< 保存されたセーブデータのバージョン

        //!< 進行度合い
        public enum eProcess
        {
			/// <summary>
			/// Stages are compared with &lt;, &lt;= and &gt;= throughout, so the numeric order is
			/// the story order; Check, the tip and sprite bands and every story threshold in the
			/// open and clear checks depend on these values staying ordered.
			/// </summary>
			GameStart = 0,
			Tutorial = 1,
			MainStory1 = 2,
			MainStory1Clear = 3,	// メインストーリー１が終了
			MainStory2 = 4,
			MainStory2_2 = 5,	// メインストーリー２.5が終了
			MainStory2Clear = 6,	// メインストーリー２+αが終了
        };
        /// <summary>
        /// Changed only by Check's handlers, Advance, Reset and Load; the read-only process
        /// property exposes it to other code.
        /// </summary>
        private eProcess m_Process;	//!< 進捗内容
        public eProcess process {
            get { return m_Process; }
        }

		/// <summary>
		/// Both words start at 0, are written to the save as decimal text and read back with
		/// ulong.Parse; the Chk methods report true when any bit of the given mask is set, not only
		/// when all of them are.
		/// </summary>
		private ulong	m_EventFlag;	//!< 汎用イベントフラグ
		private ulong	m_CodeFlag;		//!< プログラム制御フラグ
		
		//! 最高記録
        private ushort[] m_BestRecord = new ushort[16];
		
		//! 概要紹介
        private int m_NewsReadedID = -1;

		/*************************************************************
		 * 
		 *************************************************************/
		private ProcessManager() {
            // Starts with every best record at 0, the same state Reset returns to; the constructor
            // is private, so GetInstance is how other code obtains an instance.
            for( int i=0; i<m_BestRecord.Length; i++ ) {
				m_BestRecord[i] = 0;
			}
		}

		//インスタンス関連
        public static ProcessManager m_Instance = null;
        /// <summary>
        /// Creates the instance on the first call and returns the same object afterwards; because
        /// m_Instance is public, code that assigns it directly changes what every later call
        /// returns.
        /// </summary>
        public static ProcessManager GetInstance()
        {
            if (m_Instance == null) {
                m_Instance = new ProcessManager();
            }
            return m_Instance;
        }

		/*************************************************************
		 * ガイドスプライトのファイル名を取得
		 *************************************************************/
        public static string GetGuideFileName(eProcess proc)
        {
			// The story stage is not consulted; every call gets the same texture path, and only
			// the sprite name inside it varies.
			return "Common/Textures/TalkWindow";
        }

		/*************************************************************
		 * ガイドスプライト名を取得
		 *************************************************************/
        public static string GetGuideSpriteName(eProcess proc)
        {
			string sprName = null;

			// Three bands of story stage: GameStart, Tutorial and MainStory1 take the first
			// sprite, MainStory2 and MainStory2_2 the second, and everything else the third.
			// MainStory1Clear has value 3, which fails both 3 <= 2 and 3 >= 4, so it lands in the
			// else branch together with MainStory2Clear.
			if( proc <= eProcess.MainStory1 ) {
				sprName = "TalkWindow_Mikage";
			} else if( proc >= eProcess.MainStory2 && proc <= eProcess.MainStory2_2 ) {
				sprName = "TalkWindow_Lady";
			} else {
				sprName = "TalkWindow_Child";
			}

			return sprName;
		}

		/*************************************************************
		 * ステージ背景テクスチャのファイル名を取得
		 *************************************************************/
        public static string GetStageBGFileName(ZenbeZo.eStageType stageType, int subStageIdx)
        {
			string fileName = null;

			// Picks the _01 background variant for sub-stage index 3 of four region types and for
			// MoonCity from index 2 up; every other case uses _00. The region number is the stage
			// type's integer value padded to two digits, so Desert at index 3 gives StageMap, its
			// two-digit type number and _01, while Desert at index 2 falls through to _00.
			if( stageType == ZenbeZo.eStageType.Prairie && subStageIdx == 3 ) {
				fileName = "Hunting/Stage/MapTextures/StageMap" + ((int)stageType).ToString("00") + "_" + (1).ToString("00");
			} else if( stageType == ZenbeZo.eStageType.Desert && subStageIdx == 3 ) {
				fileName = "Hunting/Stage/MapTextures/StageMap" + ((int)stageType).ToString("00") + "_" + (1).ToString("00");
			} else if( stageType == ZenbeZo.eStageType.MysteriousValley && subStageIdx == 3 ) {
				fileName = "Hunting/Stage/MapTextures/StageMap" + ((int)stageType).ToString("00") + "_" + (1).ToString("00");
			} else if( stageType == ZenbeZo.eStageType.SilkRoad && subStageIdx == 3 ) {
				fileName = "Hunting/Stage/MapTextures/StageMap" + ((int)stageType).ToString("00") + "_" + (1).ToString("00");
			} else if( stageType == ZenbeZo.eStageType.MoonCity && subStageIdx >= 2 ) {
				fileName = "Hunting/Stage/MapTextures/StageMap" + ((int)stageType).ToString("00") + "_" + (1).ToString("00");
            } else {
				fileName = "Hunting/Stage/MapTextures/StageMap" + ((int)stageType).ToString("00") + "_" + (0).ToString("00");
			}

			return fileName;
		}

		/*************************************************************
		 * 各地ステージ開放状況のチェック
		 *************************************************************/
		public static bool IsOpenCheckPoint(eProcess proc, ZenbeZo.eStageType stageType, int areaNo)
		{
			// Record is the highest stage ID reached in this region, read from the shared
			// instance, so the boss tests below assume stage IDs within a region grow along the
			// route: a record at or past an area's boss ID counts as having passed it. The proc
			// argument is used only for story gates and is not taken from the instance.
			ushort record = Storage.ProcessManager.GetInstance().GetStageRecord(stageType);

			if( stageType == ZenbeZo.eStageType.Tutorial ) {
				if( areaNo == 0 ) return true;

			} else if( stageType == ZenbeZo.eStageType.Prairie ) {
				// Pattern for most regions: area 0 is always open, area 1 opens once the A boss ID
				// is reached, area 2 once the B boss ID is reached, and area 3 opens on story
				// stage instead of a boss record. An areaNo with no matching branch, such as 3 for
				// Forest or anything above 3, falls through to false.
				if( areaNo == 0 ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieA_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieB_Boss) ) return true;
				else if( areaNo == 3 && proc >= Storage.ProcessManager.eProcess.MainStory2 ) return true;

			} else if( stageType == ZenbeZo.eStageType.Forest ) {
				if( areaNo == 0 ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestA_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestB_Boss) ) return true;

			} else if( stageType == ZenbeZo.eStageType.Desert ) {
				if( areaNo == 0 ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertA_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertB_Boss) ) return true;
				else if( areaNo == 3 && proc >= Storage.ProcessManager.eProcess.MainStory2Clear ) return true;

			} else if( stageType == ZenbeZo.eStageType.Beach ) {
				if( areaNo == 0 ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachA_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachB_Boss) ) return true;
				else if( areaNo == 3 && proc >= Storage.ProcessManager.eProcess.MainStory2 ) return true;

			} else if( stageType == ZenbeZo.eStageType.SnowMountain ) {
				if( areaNo == 0 ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainA_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainB_Boss) ) return true;
				else if( areaNo == 3 && proc >= Storage.ProcessManager.eProcess.MainStory1Clear ) return true;

			} else if( stageType == ZenbeZo.eStageType.YokaiTemple ) {
				// These regions are closed entirely, area 0 included, before MainStory2; MoonCity
				// below waits for MainStory2_2 and is the one region whose area 3 depends on a
				// boss record rather than a story stage.
				if( proc >= Storage.ProcessManager.eProcess.MainStory2 ) {
					if( areaNo == 0 ) return true;
					else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleA_Boss) ) return true;
					else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleB_Boss) ) return true;
				}

			} else if( stageType == ZenbeZo.eStageType.MysteriousValley ) {
				if( proc >= Storage.ProcessManager.eProcess.MainStory2 ) {
					if( areaNo == 0 ) return true;
					else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyA_Boss) ) return true;
					else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyB_Boss) ) return true;
					else if( areaNo == 3 && proc >= Storage.ProcessManager.eProcess.MainStory2Clear ) return true;
				}

			} else if( stageType == ZenbeZo.eStageType.SilkRoad ) {
				if( proc >= Storage.ProcessManager.eProcess.MainStory2 ) {
					if( areaNo == 0 ) return true;
					else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadA_Boss) ) return true;
					else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadB_Boss) ) return true;
					else if( areaNo == 3 && proc >= Storage.ProcessManager.eProcess.MainStory2Clear ) return true;
				}

			} else if( stageType == ZenbeZo.eStageType.MoonCity ) {
				if( proc >= Storage.ProcessManager.eProcess.MainStory2_2 ) {
					if( areaNo == 0 ) return true;
					else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityA_Boss) ) return true;
					else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityB_Boss) ) return true;
					else if( areaNo == 3 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityC_Boss) ) return true;
				}
			}

			// Reached for a closed area, an unlisted areaNo, or a stage type with no branch here,
			// such as None.
			return false;
		}
		
		/*************************************************************
		 * 地域別、最奥到達チェック
		 *************************************************************/
		public static bool IsClearStage(eProcess proc, ZenbeZo.eStageType stageType)
		{
			// A region counts as cleared when its record reaches its final boss, and for several
			// regions which boss is final depends on the story stage passed in, using the same
			// thresholds that open area 3 in IsOpenCheckPoint. For example Beach with a record at
			// BeachC_Boss returns true under MainStory1Clear, but false once proc is MainStory2
			// until BeachD_Boss is reached.
			ushort record = Storage.ProcessManager.GetInstance().GetStageRecord(stageType);

			if( stageType == ZenbeZo.eStageType.Tutorial ) {
				if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.Prairie ) {
				if( proc >= eProcess.MainStory2 ) {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieD_Boss) ) {
						return true;		
					}
				} else {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieC_Boss) ) {
						return true;		
					}
				}
			} else if( stageType == ZenbeZo.eStageType.Forest ) {
				// Tutorial, Forest, YokaiTemple and MoonCity compare against one fixed final boss
				// whatever the story stage.
				if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestC_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.Desert ) {
				if( proc >= eProcess.MainStory2Clear ) {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertD_Boss) ) {
						return true;		
					}
				} else {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertC_Boss) ) {
						return true;		
					}
				}
			} else if( stageType == ZenbeZo.eStageType.Beach ) {
				if( proc >= eProcess.MainStory2 ) {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachD_Boss) ) {
						return true;		
					}
				} else {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachC_Boss) ) {
						return true;		
					}
				}
			} else if( stageType == ZenbeZo.eStageType.SnowMountain ) {
				if( proc >= eProcess.MainStory1Clear ) {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainD_Boss) ) {
						return true;		
					}
				} else {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainC_Boss) ) {
						return true;		
					}
				}

			} else if( stageType == ZenbeZo.eStageType.YokaiTemple ) {
				if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleC_Boss) ) return true;

			} else if( stageType == ZenbeZo.eStageType.MysteriousValley ) {
				if( proc >= eProcess.MainStory2Clear ) {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyD_Boss) ) {
						return true;		
					}
				} else {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyC_Boss) ) {
						return true;		
					}
				}
			} else if( stageType == ZenbeZo.eStageType.SilkRoad ) {
				if( proc >= eProcess.MainStory2Clear ) {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadD_Boss) ) {
						return true;		
					}
				} else {
					if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadC_Boss) ) {
						return true;		
					}
				}
			} else if( stageType == ZenbeZo.eStageType.MoonCity ) {
				if( record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityD_Boss) ) return true;
			}

			return false;
		}

		/*************************************************************
		 * 地域別、各サブエリアクリアチェック
		 *************************************************************/
		public static bool IsClearSubStage(eProcess proc, ZenbeZo.eStageType stageType, int areaNo)
		{
			// Unlike IsOpenCheckPoint and IsClearStage, no story stage is consulted here, so proc
			// has no effect; an area counts as cleared once the region record reaches that area's
			// own boss ID. Tutorial has only area 0, Forest and YokaiTemple stop at area 2, and an
			// unmatched area returns false.
			ushort record = Storage.ProcessManager.GetInstance().GetStageRecord(stageType);

			if( stageType == ZenbeZo.eStageType.Tutorial ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.Prairie ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieA_Boss) ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieB_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieC_Boss) ) return true;
				else if( areaNo == 3 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieD_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.Forest ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestA_Boss) ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestB_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestC_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.Desert ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertA_Boss) ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertB_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertC_Boss) ) return true;
				else if( areaNo == 3 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertD_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.Beach ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachA_Boss) ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachB_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachC_Boss) ) return true;
				else if( areaNo == 3 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachD_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.SnowMountain ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainA_Boss) ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainB_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainC_Boss) ) return true;
				else if( areaNo == 3 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainD_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.YokaiTemple ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleA_Boss) ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleB_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleC_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.MysteriousValley ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyA_Boss) ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyB_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyC_Boss) ) return true;
				else if( areaNo == 3 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyD_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.SilkRoad ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadA_Boss) ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadB_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadC_Boss) ) return true;
				else if( areaNo == 3 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadD_Boss) ) return true;
			} else if( stageType == ZenbeZo.eStageType.MoonCity ) {
				if( areaNo == 0 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityA_Boss) ) return true;
				else if( areaNo == 1 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityB_Boss) ) return true;
				else if( areaNo == 2 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityC_Boss) ) return true;
				else if( areaNo == 3 && record >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityD_Boss) ) return true;
			}

			return false;
		}

		/*************************************************************
		 * 最新のステージスタート情報を取得する
		 *************************************************************/
        public static ushort GetNewerStartStage(eProcess proc, ZenbeZo.eStageType stageType)
        {
			// Searches from area 3 down to 0 and returns the first stage of the deepest open area,
			// so opening a later area changes where the region starts. A result of 0 means no area
			// is open, as with YokaiTemple before MainStory2.
			ushort stageID = 0;

			if( IsOpenCheckPoint(proc, stageType, 3) ) {
				stageID = GetStartStage(stageType, 3);
			} else if( IsOpenCheckPoint(proc, stageType, 2) ) {
				stageID = GetStartStage(stageType, 2);
			} else if( IsOpenCheckPoint(proc, stageType, 1) ) {
				stageID = GetStartStage(stageType, 1);
			} else if( IsOpenCheckPoint(proc, stageType, 0) ) {
				stageID = GetStartStage(stageType, 0);
            }

			return stageID;
        }

		/*************************************************************
		 * ステージスタート情報を取得する
		 *************************************************************/
        public static ushort GetStartStage(ZenbeZo.eStageType stageType, int areaNo)
        {
			ushort stageID = 0;

			// Tutorial ignores areaNo and steps through its stages by the current record: record 0
			// gives TutorialA_1, a record equal to TutorialA_1 gives TutorialA_2, and so on up to
			// the boss after TutorialA_4. Any other record, including one already at the boss,
			// matches nothing and leaves 0.
			if( stageType == ZenbeZo.eStageType.Tutorial ) {
				ushort stage = Storage.ProcessManager.GetInstance().GetStageRecord(stageType);
				if( stage == 0 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_1);
				} else if( stage == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_1) ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_2);
				} else if( stage == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_2) ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_3);
				} else if( stage == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_3) ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_4);
				} else if( stage == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_4) ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_Boss);
				}

			} else if( stageType == ZenbeZo.eStageType.Prairie ) {
				// Other regions map areaNo straight to the first stage of that area without
				// checking whether it is open; an areaNo the region lacks, such as 3 for Forest,
				// or an unlisted stage type returns 0.
				if( areaNo == 0 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieA_1);
				} else if( areaNo == 1 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieB_1);
				} else if( areaNo == 2 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieC_1);
				} else if( areaNo == 3 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieD_1);
				}
			} else if( stageType == ZenbeZo.eStageType.Forest ) {
				if( areaNo == 0 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestA_1);
				} else if( areaNo == 1 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestB_1);
				} else if( areaNo == 2 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestC_1);
				} 

			} else if( stageType == ZenbeZo.eStageType.Desert ) {
				if( areaNo == 0 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertA_1);
				} else if( areaNo == 1 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertB_1);
				} else if( areaNo == 2 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertC_1);
				} else if( areaNo == 3 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertD_1);
				} 
			} else if( stageType == ZenbeZo.eStageType.Beach ) {
				if( areaNo == 0 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachA_1);
				} else if( areaNo == 1 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachB_1);
				} else if( areaNo == 2 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachC_1);
				} else if( areaNo == 3 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachD_1);
				} 
			} else if( stageType == ZenbeZo.eStageType.SnowMountain ) {
				if( areaNo == 0 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainA_1);
				} else if( areaNo == 1 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainB_1);
				} else if( areaNo == 2 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainC_1);
				} else if( areaNo == 3 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainD_1);
				} 
			} else if( stageType == ZenbeZo.eStageType.YokaiTemple ) {
				if( areaNo == 0 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleA_1);
				} else if( areaNo == 1 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleB_1);
				} else if( areaNo == 2 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleC_1);
				} 
			} else if( stageType == ZenbeZo.eStageType.MysteriousValley ) {
				if( areaNo == 0 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyA_1);
				} else if( areaNo == 1 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyB_1);
				} else if( areaNo == 2 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyC_1);
				} else if( areaNo == 3 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyD_1);
				} 
			} else if( stageType == ZenbeZo.eStageType.SilkRoad ) {
				if( areaNo == 0 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadA_1);
				} else if( areaNo == 1 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadB_1);
				} else if( areaNo == 2 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadC_1);
				} else if( areaNo == 3 ) {
					stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadD_1);
				} 
            } else if( stageType == ZenbeZo.eStageType.MoonCity ) {
                if( areaNo == 0 ) {
                    stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityA_1);
                } else if( areaNo == 1 ) {
                    stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityB_1);
                } else if( areaNo == 2 ) {
                    stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityC_1);
                } else if( areaNo == 3 ) {
                    stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityD_1);
                } 
			} 

			return stageID;
		}

		/*************************************************************
		 * 次ステージ開放済みチェック
		 *************************************************************/
		public bool IsReleaseNextStage(ushort stageID)
		{
			// Depends only on where stageID sits inside its region, not on any record or flag,
			// even though it is an instance method; sub-stage index 0 or 1 is always released.
			if( ZenbeZo.ZenbeZoManager.GetSubStageIdx(stageID) <= 1 ) {
				return true;		// ２つ目のステージは無条件に開放
			}
			else if( ZenbeZo.ZenbeZoManager.GetStageType(stageID) == ZenbeZo.eStageType.MoonCity
				&& ZenbeZo.ZenbeZoManager.GetSubStageIdx(stageID) == 2 ) {
				return true;		// ミッションのフィールドへの入口は無条件に開放
			}
			// Every other position returns false, for example index 2 in any region but MoonCity,
			// or index 3 anywhere.
			return false;
		}

		/*************************************************************
		 * ペット育成部屋解禁チェック
		 *************************************************************/
		public bool IsPetRoomReleased()
		{
			// The count comes from GetClearedBossNum, which calls IsBossCleared for each of the 35
			// listed bosses on every call, so this is not a simple field read.
			if( GetClearedBossNum() >= 6 ) {
				return true;		// ６ボスクリアで解放
			}
			return false;
		}

		/*************************************************************
		 * セーブデータを破棄する
		 *************************************************************/
		public void Reset() {
			// Returns progress to a fresh game: event flags, story stage, the tutorial manager
			// instance, the party and every best record. m_CodeFlag, the stored versions and
			// m_NewsReadedID keep their values. With the stage back at GameStart, the next Check
			// call runs _ProcessGameStart, which refills the party.
			ClrEventFlag();
			m_Process = eProcess.GameStart;
			Tutorial.TutorialManager.DestroyInstance();
			PartyStorage.GetInstance().Clear();
            for( int i=0; i<m_BestRecord.Length; i++ ) {
				m_BestRecord[i] = 0;
			}
		}

		/*************************************************************
		 * Update前の段階で進行度をチェックする
		 *************************************************************/
		public void Check() {
			// Each call runs only the handler for the current stage, and each handler moves at
			// most one step, so a save that already meets several stages' conditions climbs one
			// stage per call. MainStory1Clear and MainStory2Clear have empty handlers, so Check
			// never leaves them; a value outside the enum, possible after Load, matches no case
			// and nothing changes.
			switch( m_Process )
			{
			case eProcess.GameStart:
				_ProcessGameStart();
				break;
			case eProcess.Tutorial:
				_ProcessTutorial();
				break;
			case eProcess.MainStory1:
				_ProcessMainStory1();
				break;
			case eProcess.MainStory1Clear:
				_ProcessMainStory1Clear();
				break;
			case eProcess.MainStory2:
				_ProcessMainStory2();
				break;
			case eProcess.MainStory2_2:
				_ProcessMainStory2_2();
				break;
			case eProcess.MainStory2Clear:
				_ProcessMainStory2Clear();
				break;
			}
		}

		/*************************************************************
		 * MysteryBoxで進行度を更新
		 *************************************************************/
        public void Advance() {
			// The only step made here is MainStory1Clear to MainStory2, the one transition Check
			// does not perform; in any other stage the call has no effect, so calling it again
			// after the step changes nothing.
			switch( m_Process )
			{
			case eProcess.MainStory1Clear:
				m_Process = eProcess.MainStory2;
				break;
			}
		}

		/*************************************************************
		 * ボスクリア状況を返す
		 *************************************************************/
		public bool IsBossCleared(ushort stageID)
		{
			bool isCleared = false;

			// Starting at stageID, follows area IDs while each next ID is exactly one higher,
			// looking for the first boss-zone area. If one is found, the boss counts as cleared
			// when its region's record reaches that boss ID. A stageID of 0 skips the loop and
			// leaves false; passing a boss ID itself ends the search on the first pass.
			ushort checkID = stageID;
			while( checkID != 0 ) {
				ZenbeZo.stStageData stageData = ZenbeZo.ZenbeZoManager.GetStageData(checkID);

				if( stageData.areaType == ZenbeZo.eAreaType.BossZone ) {
					ZenbeZo.eStageType stageType = ZenbeZo.ZenbeZoManager.GetStageType(checkID);
					if( GetStageRecord(stageType) >= checkID ) {
						isCleared = true;
					} else {
						isCleared = false;
					}
					break;
				}

				ushort nextID = ZenbeZo.ZenbeZoManager.GetNextAreaID(checkID);
				// When GetNextAreaID returns anything other than checkID plus one, the search
				// stops without reaching a boss zone and the result stays false.
				if( nextID == checkID + 1 ) {
					checkID = nextID;
				} else {
					break;
				}
			}

			return isCleared;
		}

		/*************************************************************
		 * クリアしたボスの数を返す
		 *************************************************************/
		public int GetClearedBossNum()
		{
			int num = 0;
			// Thirty-five bosses across all ten regions; a boss counts toward the pet room
			// threshold only if it is listed here.
			ZenbeZo.eStage[] stageIDs = new ZenbeZo.eStage[]{
				ZenbeZo.eStage.TutorialA_Boss,
				ZenbeZo.eStage.PrairieA_Boss,
				ZenbeZo.eStage.PrairieB_Boss,
				ZenbeZo.eStage.PrairieC_Boss,
				ZenbeZo.eStage.PrairieD_Boss,
				ZenbeZo.eStage.ForestA_Boss,
				ZenbeZo.eStage.ForestB_Boss,
				ZenbeZo.eStage.ForestC_Boss,
				ZenbeZo.eStage.DesertA_Boss,
				ZenbeZo.eStage.DesertB_Boss,
				ZenbeZo.eStage.DesertC_Boss,
				ZenbeZo.eStage.DesertD_Boss,
				ZenbeZo.eStage.BeachA_Boss,
				ZenbeZo.eStage.BeachB_Boss,
				ZenbeZo.eStage.BeachC_Boss,
				ZenbeZo.eStage.BeachD_Boss,
				ZenbeZo.eStage.SnowMountainA_Boss,
				ZenbeZo.eStage.SnowMountainB_Boss,
				ZenbeZo.eStage.SnowMountainC_Boss,
				ZenbeZo.eStage.SnowMountainD_Boss,
				ZenbeZo.eStage.YokaiTempleA_Boss,
				ZenbeZo.eStage.YokaiTempleB_Boss,		
				ZenbeZo.eStage.YokaiTempleC_Boss,
				ZenbeZo.eStage.MysteriousValleyA_Boss,
				ZenbeZo.eStage.MysteriousValleyB_Boss,
				ZenbeZo.eStage.MysteriousValleyC_Boss,
				ZenbeZo.eStage.MysteriousValleyD_Boss,
				ZenbeZo.eStage.SilkRoadA_Boss,
				ZenbeZo.eStage.SilkRoadB_Boss,
				ZenbeZo.eStage.SilkRoadC_Boss,
				ZenbeZo.eStage.SilkRoadD_Boss,
				ZenbeZo.eStage.MoonCityA_Boss,
				ZenbeZo.eStage.MoonCityB_Boss,
				ZenbeZo.eStage.MoonCityC_Boss,
				ZenbeZo.eStage.MoonCityD_Boss,
			};

			for( int i=0; i<stageIDs.Length; i++ ) {
				if( IsBossCleared(ZenbeZo.ZenbeZoManager.GetStageID(stageIDs[i])) ) {
					num++;
				}
			}

			return num;
		}

		/*************************************************************
		 * 指定ステージでの最高記録を取得する
		 *************************************************************/
		public ushort GetStageRecord(ZenbeZo.eStageType type) {
			// None has no slot and yields 0; any other type indexes the 16-entry array by its
			// integer value, so a type value outside 0 to 15 would throw IndexOutOfRangeException.
			if( type == ZenbeZo.eStageType.None ) {
				return 0;
			}
            return m_BestRecord[(int)type];
        }

		/*************************************************************
		 * 指定ステージでの最高記録を更新する
		 * @return	記録を更新したらtrue
		 *************************************************************/
        public bool UpdateStageRecord(ushort stageID)
        {
			// Stores stage IDs, not scores: each region slot keeps the highest stage ID reported
			// for it, and all open and clear checks compare against these IDs. For example with 12
			// stored, reporting 15 stores 15 and returns true, while reporting 12 or 10 returns
			// false and leaves 12.
			ZenbeZo.eStageType type = ZenbeZo.ZenbeZoManager.GetStageType(stageID);
			if( type == ZenbeZo.eStageType.None ) {
				return false;
			}

			if( stageID > m_BestRecord[(int)type] ) {
				m_BestRecord[(int)type] = stageID;
				return true;
			}
			return false;
		}

		/*************************************************************
		 * ワールドマップのびっきーヒントを取得する
		 *************************************************************/
		public string GetWorldMapTips() {
			ProcessManager.eProcess proc = process;
			bool isPetRoomTips = false;

			// The pet room hint replaces the random hint while the pet room is open and
			// EVENT_TUTORIAL_C is not set; once that flag is set only the random pool is used.
			// Hints are chosen by the same three story bands as GetGuideSpriteName, so
			// MainStory1Clear uses the third band.
			if( GetInstance().IsPetRoomReleased() && !GetInstance().ChkEventFlag(EVENT_TUTORIAL_C) ) {
				isPetRoomTips = true;
			}

			string tips = null;
			if( proc <= eProcess.MainStory1 ) {
				if( isPetRoomTips ) {
					tips = Tutorial.TipsData.PetRoomTips_Mikage;
				} else {
					// GetRand's result is used directly as an index, so it must stay below the
					// pool's length.
					int index = Lib.Calc.GetRand(Tutorial.TipsData.WorldMapTips_Mikage.Length);
					tips = Tutorial.TipsData.WorldMapTips_Mikage[index];
				}
			} else if( proc >= eProcess.MainStory2 && proc <= eProcess.MainStory2_2 ) {
				if( isPetRoomTips ) {
					tips = Tutorial.TipsData.PetRoomTips_Lady;
				} else {
					int index = Lib.Calc.GetRand(Tutorial.TipsData.WorldMapTips_Lady.Length);
					tips = Tutorial.TipsData.WorldMapTips_Lady[index];
				}
			} else {
				if( isPetRoomTips ) {
					tips = Tutorial.TipsData.PetRoomTips_Child;
				} else {
					int index = Lib.Calc.GetRand(Tutorial.TipsData.WorldMapTips_Child.Length);
					tips = Tutorial.TipsData.WorldMapTips_Child[index];
				}
			}

			return tips;
		}

		/*************************************************************
		 * ペット部屋のびっきーヒントを取得する
		 *************************************************************/
		public string GetPetTips() {
			ProcessManager.eProcess proc = process;
			bool isGlowUpTips = false;

			// One true result from the party's IsExistLoyaltyMax switches every band to its
			// glow-up hint; otherwise a random entry of that band's pool is returned.
			if( PartyStorage.GetInstance().IsExistLoyaltyMax() ) {
				isGlowUpTips = true;
			}

			string tips = null;
			if( proc <= eProcess.MainStory1 ) {
				if( isGlowUpTips ) {
					tips = Tutorial.PetTipsData.GlowUpTips_Mikage;
				} else {
					int index = Lib.Calc.GetRand(Tutorial.PetTipsData.PetTips_Mikage.Length);
					tips = Tutorial.PetTipsData.PetTips_Mikage[index];
				}
			} else if( proc >= eProcess.MainStory2 && proc <= eProcess.MainStory2_2 ) {
				if( isGlowUpTips ) {
					tips = Tutorial.PetTipsData.GlowUpTips_Lady;
				} else {
					int index = Lib.Calc.GetRand(Tutorial.PetTipsData.PetTips_Lady.Length);
					tips = Tutorial.PetTipsData.PetTips_Lady[index];
				}
			} else {
				if( isGlowUpTips ) {
					tips = Tutorial.PetTipsData.GlowUpTips_Child;
				} else {
					int index = Lib.Calc.GetRand(Tutorial.PetTipsData.PetTips_Child.Length);
					tips = Tutorial.PetTipsData.PetTips_Child[index];
				}
			}

			return tips;
		}

		/*************************************************************
		 * ゲーム開始時の進行処理
		 *************************************************************/
		private void _ProcessGameStart() {
			// Rebuilds the party from empty with two starting hunters before moving to Tutorial,
			// so any party present when this runs is replaced.
			PartyStorage.GetInstance().Clear();
			PartyStorage.GetInstance().Add(ZenbeZo.eHunter.TutorialA);
			PartyStorage.GetInstance().Add(ZenbeZo.eHunter.TutorialB);
			m_Process = eProcess.Tutorial;
		}

		/*************************************************************
		 * チュートリアル中の進行処理
		 *************************************************************/
		private void _ProcessTutorial() {
			// Reads slot 0 of the record array directly, not through GetStageRecord; the stage
			// moves to MainStory1 once that slot reaches the TutorialA_Boss ID.
			if( m_BestRecord[0] >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_Boss) ) {
				m_Process = eProcess.MainStory1;
			}
		}

		/*************************************************************
		 * メインストーリー１中の進行処理
		 *************************************************************/
		private void _ProcessMainStory1() {
			// All five regions must reach their C boss; a single region short of it keeps the
			// stage at MainStory1.
			ushort prairie = GetInstance().GetStageRecord(ZenbeZo.eStageType.Prairie);
			ushort forest = GetInstance().GetStageRecord(ZenbeZo.eStageType.Forest);
			ushort desert = GetInstance().GetStageRecord(ZenbeZo.eStageType.Desert);
			ushort beach = GetInstance().GetStageRecord(ZenbeZo.eStageType.Beach);
			ushort snowMountain = GetInstance().GetStageRecord(ZenbeZo.eStageType.SnowMountain);

			if( prairie >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieC_Boss)
				&& forest >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.ForestC_Boss)
				&& desert >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.DesertC_Boss)
				&& beach >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachC_Boss)
				&& snowMountain >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SnowMountainC_Boss) ) {
				m_Process = eProcess.MainStory1Clear;
			}
		}

		/*************************************************************
		 * メインストーリー１クリア後の進行処理
		 *************************************************************/
		private void _ProcessMainStory1Clear() {
		}

		/*************************************************************
		 * メインストーリー２中の進行処理
		 *************************************************************/
		private void _ProcessMainStory2() {
			// Requires the D bosses of Prairie and Beach plus the C bosses of YokaiTemple,
			// MysteriousValley and SilkRoad; Forest, Desert and SnowMountain play no part in this
			// step.
			ushort prairie = GetInstance().GetStageRecord(ZenbeZo.eStageType.Prairie);
			ushort beach = GetInstance().GetStageRecord(ZenbeZo.eStageType.Beach);
			ushort yokaiTemple = GetInstance().GetStageRecord(ZenbeZo.eStageType.YokaiTemple);
			ushort mysteriousValley = GetInstance().GetStageRecord(ZenbeZo.eStageType.MysteriousValley);
			ushort silkRoad = GetInstance().GetStageRecord(ZenbeZo.eStageType.SilkRoad);

			if( prairie >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieD_Boss)
				&& beach >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.BeachD_Boss)
				&& yokaiTemple >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.YokaiTempleC_Boss)
				&& mysteriousValley >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MysteriousValleyC_Boss)
				&& silkRoad >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.SilkRoadC_Boss) ) {
				m_Process = eProcess.MainStory2_2;
			}
		}

		/*************************************************************
		 * メインストーリー２_2中の進行処理
		 *************************************************************/
		private void _ProcessMainStory2_2() {
			// MoonCity's D boss is the last condition; once it is met the stage becomes
			// MainStory2Clear, whose handler is empty, ending automatic progression.
			ushort moonCity = GetInstance().GetStageRecord(ZenbeZo.eStageType.MoonCity);

			if( moonCity >= ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.MoonCityD_Boss) ) {
				m_Process = eProcess.MainStory2Clear;
			}
		}

		/*************************************************************
		 * メインストーリー２クリア後の進行処理
		 *************************************************************/
		private void _ProcessMainStory2Clear() {
		}

		/*************************************************************
		 * 保存されたクライアントバージョン
		 * @note	詫びアイテムサプライ用
		 *************************************************************/
		public int savedAppVer {
			get { return m_AppVersion; }
		}

		/*************************************************************
		 * 保存されたセーブデータのバージョン
		 * @note	詫びアイテムサプライ用
		 *************************************************************/
		public int savedSaveVer {
			get { return m_SaveVersion; }
		}
		
		/*************************************************************
		 * 指南役が大人になっているフラグ
		 *************************************************************/
		public bool isGrownUp {
			// True from MainStory1 onward, so GameStart and Tutorial are the only stages where it
			// is false.
			get { return m_Process > eProcess.Tutorial; }
		}

		/*************************************************************
		 * メインストーリー１をクリアしているフラグ
		 *************************************************************/
		public bool isClearedMainStory1 {
			get { return m_Process >= eProcess.MainStory1Clear; }
		}

		/*************************************************************
		 * メインストーリー２をクリアしているフラグ
		 *************************************************************/
		public bool isClearedMainStory2 {
			// Tested against MainStory2_2, the stage Check sets when the second story's regions
			// are done, so this turns true one stage before isClearedMainStory2_2.
			get { return m_Process >= eProcess.MainStory2_2; }
		}

		/*************************************************************
		 * メインストーリー２_2をクリアしているフラグ
		 *************************************************************/
		public bool isClearedMainStory2_2 {
			get { return m_Process >= eProcess.MainStory2Clear; }
		}

		/*************************************************************
		 * ニュースを読んだID
		 *************************************************************/
		public int newsReadedID { 
			// Starts at -1, which Load also uses when the save has no entry; the setter stores any
			// value without checks.
			get { return m_NewsReadedID; }
			set { m_NewsReadedID = value; }
		}

		/*************************************************************
		 * イベントフラグを確認する
		 *************************************************************/
		public bool ChkEventFlag(ulong flag) { return ((m_EventFlag&flag) != 0)? true: false; } 

		/*************************************************************
		 * イベントフラグをクリアする
		 *************************************************************/
		public void ClrEventFlag() { m_EventFlag = 0; } 

		/*************************************************************
		 * イベントフラグを立てる
		 *************************************************************/
		public void SetEventFlag(ulong flag) { m_EventFlag |= flag; } 

		/*************************************************************
		 * イベントフラグを下ろす
		 *************************************************************/
		public void ResEventFlag(ulong flag) { m_EventFlag &= ~flag; } 

		/*************************************************************
		 * フラグを確認する
		 *************************************************************/
		public bool ChkCodeFlag(ulong flag) { return ((m_CodeFlag&flag) != 0)? true: false; } 

		/*************************************************************
		 * フラグをクリアする
		 *************************************************************/
		public void ClrCodeFlag() { m_CodeFlag = 0; } 

		/*************************************************************
		 * フラグを立てる
		 *************************************************************/
		public void SetCodeFlag(ulong flag) { m_CodeFlag |= flag; } 

		/*************************************************************
		 * フラグを下ろす
		 *************************************************************/
		public void ResCodeFlag(ulong flag) { m_CodeFlag &= ~flag; } 

		/*************************************************************
		 * セーブファイル読み込み
		 *************************************************************/
		public void Load(Lib.XmlSaveLoad parser) {
			// Builds each key as a path in keyName: ProcessManager, then one field name, and for
			// records BestRecord then Stage0 through Stage15. After reading, the field name is
			// removed so the path returns to its parent; Remove drops the first matching string,
			// which is the one just added. A missing key leaves a default, while a present but
			// malformed value makes the Parse call throw, with earlier fields already updated.
			System.Collections.Generic.List<string> keyName = new System.Collections.Generic.List<string>();
			keyName.Add("ProcessManager");
			keyName.Add("AppVersion");
			string appVer = parser.LoadUnit(keyName.ToArray());
			if( appVer != null ) {
				m_AppVersion = int.Parse(appVer);
			} else {
				// 古いセーブファイルとの互換性確保
				m_AppVersion = Common.ApplicationManager.GetInstance().appVer;
			}
			keyName.Remove("AppVersion");

			keyName.Add("SaveVersion");
			string saveVer = parser.LoadUnit(keyName.ToArray());
			if( saveVer != null ) {
				m_SaveVersion = int.Parse(saveVer);
			} else {
				// 古いセーブファイルとの互換性確保
				m_SaveVersion = Common.ApplicationManager.GetInstance().saveVer;
			}
			keyName.Remove("SaveVersion");

			keyName.Add("Process");
			string process = parser.LoadUnit(keyName.ToArray());
			if( process != null ) {
				// The stored integer is cast to eProcess without a range check, so a value outside
				// 0 to 6 is kept as it is and matches no case in Check.
				m_Process = (eProcess)(int.Parse(process));
			} else {
				// 古いセーブファイルとの互換性確保
				m_Process = eProcess.GameStart;
			}
			keyName.Remove("Process");

			keyName.Add("BestRecord");
            for( int i=0; i<m_BestRecord.Length; i++ ) {
                keyName.Add("Stage"+i.ToString());
                string record = parser.LoadUnit(keyName.ToArray());
                if( record != null ) {
                    // ushort.Parse throws OverflowException for a stored value above 65535 or
                    // below 0.
                    m_BestRecord[i] = ushort.Parse(record);
				} else {
					// 古いセーブファイルとの互換性確保
					m_BestRecord[i] = 0;
				}
                keyName.Remove("Stage"+i.ToString());
            }
			keyName.Remove("BestRecord");

			keyName.Add("NewsReadedID");
			string newsReadedID = parser.LoadUnit(keyName.ToArray());
			if( newsReadedID != null ) {
				m_NewsReadedID = int.Parse(newsReadedID);
			} else {
				// 古いセーブファイルとの互換性確保
				m_NewsReadedID = -1;
			}
			keyName.Remove("NewsReadedID");

			keyName.Add("EventFlag");
			string eventFlag = parser.LoadUnit(keyName.ToArray());
			if( eventFlag != null ) {
				m_EventFlag = ulong.Parse(eventFlag);
			} else {
				// 古いセーブファイルとの互換性確保
				m_EventFlag = 0;
			}
			keyName.Remove("EventFlag");

			keyName.Add("CodeFlag");
			string codeFlag = parser.LoadUnit(keyName.ToArray());
			if( codeFlag != null ) {
				m_CodeFlag = ulong.Parse(codeFlag);
			} else {
				// 古いセーブファイルとの互換性確保
				m_CodeFlag = 0;
			}
			keyName.Remove("CodeFlag");

			keyName.Remove("ProcessManager");
		}
		
		/*************************************************************
		 * セーブファイル保存
		 *************************************************************/
		public void Save(Lib.XmlSaveLoad parser) {
			// Writes the same key paths Load reads, so any key name changed here must change there
			// too. The version fields are overwritten with the running application's values before
			// writing, so after a Save savedAppVer and savedSaveVer no longer report what the
			// loaded file held.
			System.Collections.Generic.List<string> keyName = new System.Collections.Generic.List<string>();
			keyName.Add("ProcessManager");

			keyName.Add("AppVersion");
			m_AppVersion = Common.ApplicationManager.GetInstance().appVer;
			parser.SaveUnit(keyName.ToArray(), (m_AppVersion).ToString());
			keyName.Remove("AppVersion");

			keyName.Add("SaveVersion");
			m_SaveVersion = Common.ApplicationManager.GetInstance().saveVer;
			parser.SaveUnit(keyName.ToArray(), (m_SaveVersion).ToString());
			keyName.Remove("SaveVersion");

            keyName.Add("Process");
            // The stage is written as its integer value, which Load casts back; renumbering the
            // enum changes how existing saves are read.
            parser.SaveUnit(keyName.ToArray(), ((int)(m_Process)).ToString());
            keyName.Remove("Process");

			keyName.Add("BestRecord");
            for( int i=0; i<m_BestRecord.Length; i++ ) {
                keyName.Add("Stage"+i.ToString());
                // Every slot is written, zeros included, so Load finds all sixteen Stage keys in a
                // file saved here.
                parser.SaveUnit(keyName.ToArray(), m_BestRecord[i].ToString());
                keyName.Remove("Stage"+i.ToString());
            }
			keyName.Remove("BestRecord");

			keyName.Add("NewsReadedID");
			parser.SaveUnit(keyName.ToArray(), (m_NewsReadedID).ToString());
			keyName.Remove("NewsReadedID");

			keyName.Add("EventFlag");
			parser.SaveUnit(keyName.ToArray(), (m_EventFlag).ToString());
			keyName.Remove("EventFlag");

			keyName.Add("CodeFlag");
			parser.SaveUnit(keyName.ToArray(), (m_CodeFlag).ToString());
			keyName.Remove("CodeFlag");

			keyName.Remove("ProcessManager");
		}
		
		/*************************************************************
		 * セーブ情報の補填
		 *************************************************************/
		public void Repair() {
		}
    }
}
