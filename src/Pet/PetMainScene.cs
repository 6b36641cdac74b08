/*
 * Runs the pet-raising screen: four cage slots named "Target0" to "Target3", each with a pet
 * button and a food button, plus an egg basket, an Ajinotomo counter, navigation buttons and a
 * tips window. Start wires every popup and button callback, records each slot's loyalty and
 * food-rest, applies the time passed since the world map to eggs and hunger, saves, and then opens
 * at most one of a tutorial board or the grow diary. Every button goes to _ButtonCallback, which
 * stores the chosen slot in m_SelectedIdx and opens a popup or alert. The popup callbacks change
 * PartyStorage or ItemStorage, show a result alert and redraw all slots through
 * _CheckPetPlaceDisplay.
 */
using UnityEngine;

namespace Pet
{
	//----------------------------------------------------------------
	/*!
      @brief ペットメインシーンスクリプト
     */
	//----------------------------------------------------------------
	public class PetMainScene : Scene.SceneBase
	{
		/// <summary>
		/// Number of cage slots. It sizes the before-snapshot arrays, bounds every slot loop and
		/// the "Target" child names, and must match the four SetEnemy/SetFood pairs in eButton.
		/// </summary>
		public const int GROWING_PET_MAX	= 4;
		public const int GET_EGG_AT_ONCE	= 4;
		/// <summary>
		/// Material tickets needed to unlock a locked slot. _ButtonCallback checks the player has
		/// at least this many, and _ReleasePlaceCallback subtracts exactly this many.
		/// </summary>
		public const int EXPAND_TICKET_NUM	= 3;

		/// <summary>
		/// Ids reported by the scene's UI.Button components, cast directly in _ButtonCallback, so
		/// each button's id must equal one of these values.
		/// </summary>
		enum eButton
		{
			Return = 0,
			Ajinotomo,
			PetList,
			CookList,
			Grocery,
			Egg,
			/// <summary>
			/// Later members count up from 100, so slot n's pet button is 100 + 2n and its food
			/// button is 101 + 2n. For example, SetEnemy1 is 102 and SetFood3 is 107.
			/// </summary>
			SetEnemy0 = 100,
			SetFood0,
			SetEnemy1,
			SetFood1,
			SetEnemy2,
			SetFood2,
			SetEnemy3,
			SetFood3,
		};

		/// <summary>
		/// Tips window settings, applied to the Msg.MsgWindow in Start.
		/// </summary>
		private const float TIPS_MSG_SPEED = 0.5f;
		private const int TIPS_MSG_WIDTH = 460;
		private const int TIPS_FONT_SIZE = 28;
		
		private Alert.AlertPopUp m_Alert;
		private GetEggPopUp m_GetEgg;
		private GrowDiaryPopUp m_GrowDiary;
		private PetSelectPopUp m_PetSelect;
		private PetFoodSelectPopUp m_PetFoodSelect;
		private Tutorial.TutorialBoardPopUp m_TutorialBoard;
		private ReleasePetPopUp m_ReleasePet;
		private ReleaseFoodPopUp m_ReleaseFood;
		/// <summary>
		/// Slot picked by the last slot button press, or -1 when no slot is picked. The release,
		/// expand and get-pet callbacks read it to know which cage to change, then set it back to
		/// -1.
		/// </summary>
		private int m_SelectedIdx = -1;
		/// <summary>
		/// Elapsed time from _CheckPastTime. It is kept after Start because _TutorialBoardCallback
		/// uses it to open the grow diary once the PetClear board closes.
		/// </summary>
		private int m_PastTime;

		/// <summary>
		/// Static, so the flag survives the scene being rebuilt. SetJumpFromWorldMap sets it, and
		/// _CheckPastTime reads it once and clears it.
		/// </summary>
		private static bool m_isJumpFromWorldMap = false;
		public static bool IsJumpFromWorldMap()
		{
			return m_isJumpFromWorldMap;
		}
		public static void SetJumpFromWorldMap()
		{
			m_isJumpFromWorldMap = true;
		}
		
		private bool m_IsBorn = false;	// 卵が孵化した？
		/// <summary>
		/// Filled in Start before CheckHungry runs, so the grow diary gets each slot's values as
		/// they were before the elapsed time was applied. Empty slots hold 0.
		/// </summary>
		private int[] m_LoyaltyBF = new int[GROWING_PET_MAX];	// 忠誠心(変更前)
		private int[] m_FoodRestBF = new int[GROWING_PET_MAX];	// 餌食い(変更前)
		
		// =================================================================
		// [システム処理] 必ず継承先のスクリプト内にも記述する
		public override void Awake()
		{			
			base.Awake();
		}	
		// =================================================================

		// [システム処理] 継承先で必ずオーバーライドする
		public override void Start()
		{	
			// Start order matters. Callbacks are wired first, then the before-values are recorded,
			// then elapsed time is applied and saved, then one popup is chosen, and slots are
			// drawn last.
			m_SelectedIdx = -1;
			Storage.PartyStorage.GetInstance().InitUnlockState();
			
			// Each popup is a component on this same GameObject. If one is missing, GetComponent
			// returns null and the callback assignment on the next line throws.
			m_Alert = GetComponent<Alert.AlertPopUp>();
			m_GetEgg = GetComponent<GetEggPopUp>();
			m_GetEgg.callback = _GetEggCallback;
			m_GrowDiary = GetComponent<GrowDiaryPopUp>();
			m_GrowDiary.callback = _GrowDiaryCallback;
			m_PetSelect = GetComponent<PetSelectPopUp>();
			m_PetSelect.callback = _PetSelectCallback;
			m_PetFoodSelect = GetComponent<PetFoodSelectPopUp>();
			m_PetFoodSelect.callback = _PetFoodSelectCallback;
			m_TutorialBoard = GetComponent<Tutorial.TutorialBoardPopUp>();
			m_TutorialBoard.callback = _TutorialBoardCallback;
			m_ReleasePet = GetComponent<ReleasePetPopUp>();
			m_ReleasePet.callback = _ReleasePetCallback;
			m_ReleaseFood = GetComponent<ReleaseFoodPopUp>();
			m_ReleaseFood.callback = _ReleaseFoodCallback;
			
			// Every button shares the single dispatcher _ButtonCallback, which can tell them apart
			// only by the id argument.
			UI.Button btn;
			btn = gameObject.transform.FindChild("Return").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("Ajinotomo").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("PetList").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("CookList").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("Grocery").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;
			btn = gameObject.transform.FindChild("Egg").FindChild("Button").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;

			// Each slot has two buttons, found at TargetN/Pet/Button and TargetN/Food/Button.
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				string objName = "Target" + i.ToString();
				
				btn = gameObject.transform.FindChild(objName).FindChild("Pet").FindChild("Button").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
				
				btn = gameObject.transform.FindChild(objName).FindChild("Food").FindChild("Button").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
			}

			// This record must come before CheckHungry below, or the "before" arrays would already
			// include the hunger change.
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				Storage.PartyStorage.stCage student = Storage.PartyStorage.GetInstance().GetStudentFromIdx(i);
				if (student.petID != 0)
				{
					m_LoyaltyBF[i] = student.loyalty;
					m_FoodRestBF[i] = student.foodRest;
				}
				else
				{
					m_LoyaltyBF[i] = 0;
					m_FoodRestBF[i] = 0;
				}
			}
			
			// Elapsed time is used once. It charges egg power, which reports whether an egg
			// hatched, then drives pet hunger. The stored battle time is cleared afterwards so a
			// later visit does not apply it again. The Save call then persists all three changes.
			m_PastTime = _CheckPastTime();
			m_IsBorn = Storage.ItemStorage.GetInstance().ChargeEggPower(m_PastTime);	// 卵に経過時間分加算
			Storage.PartyStorage.GetInstance().CheckHungry(m_PastTime);	// Pet空腹
			Storage.PartyStorage.GetInstance().ClearBattlePastTime();
			
			Storage.SaveLoad.GetInstance().Save();
			
			// The four tips lines are registered in order Line0 to Line3 before the speed, width,
			// size and message are set.
			Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();

	      	UI.Label line0 = gameObject.transform.FindChild("Tips").FindChild("Line0").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(line0);
	      	UI.Label line1 = gameObject.transform.FindChild("Tips").FindChild("Line1").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(line1);
	      	UI.Label line2 = gameObject.transform.FindChild("Tips").FindChild("Line2").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(line2);
	      	UI.Label line3 = gameObject.transform.FindChild("Tips").FindChild("Line3").GetComponent<UI.Label>();
			msgWindow.AddDrawLabel(line3);
			msgWindow.msgSpeed = TIPS_MSG_SPEED;
			msgWindow.msgWidth = TIPS_MSG_WIDTH;
			msgWindow.fontSize = TIPS_FONT_SIZE;
			
			// The guide face sprite beside the tips depends on the current ProcessManager process.
			Storage.ProcessManager.eProcess process = Storage.ProcessManager.GetInstance().process;
	        Lib.SpriteRend spriteRend = gameObject.transform.FindChild("Tips").FindChild("Face").GetComponent<Lib.SpriteRend>();
	        spriteRend.LoadMultiple(Storage.ProcessManager.GetGuideFileName(process), Storage.ProcessManager.GetGuideSpriteName(process), -1);

			
	        string msg = Storage.ProcessManager.GetInstance().GetPetTips();
			msgWindow.AddMsg(msg, true);
			
			// =================================================================
			int num = Storage.PartyStorage.GetInstance().GetStudentNum();
			
	    	// Only one branch can open a popup. If tutorial C is not done, the PetStart board
	    	// shows. Otherwise, if tutorial E is not done and some slot is at max loyalty, the
	    	// PetClear board shows, and its callback opens the diary later. Otherwise the diary
	    	// opens only when time has passed and at least one student exists. With m_PastTime 0,
	    	// no diary opens.
	    	if (!Storage.ProcessManager.GetInstance().ChkEventFlag(Storage.ProcessManager.EVENT_TUTORIAL_C))
	        {
	            m_TutorialBoard.Generate(Tutorial.TutorialBoardPopUp.eType.PetStart);
	        }
			// もし忠誠心が最大の猟犬が一体でもいたら
	    	else if (!Storage.ProcessManager.GetInstance().ChkEventFlag(Storage.ProcessManager.EVENT_TUTORIAL_E) && Storage.PartyStorage.GetInstance().IsExistLoyaltyMax())
	        {
	            m_TutorialBoard.Generate(Tutorial.TutorialBoardPopUp.eType.PetClear);
	        }
	    	else if (m_PastTime > 0 && num > 0)
	        {
	            // The diary gets the elapsed time, the before-snapshots and whether an egg
	            // hatched.
	            m_GrowDiary.Generate(m_PastTime, m_LoyaltyBF, m_FoodRestBF, m_IsBorn);
	        }
			// =================================================================
			
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				// Draws each slot from current storage state, after hunger has been applied.
				_CheckPetPlaceDisplay(i);
			}
			
			_CheckEggDisplay();
			_CheckAjinotomoDisplay();
			
			// Base Start runs only after all the setup above.
			base.Start ();
		}
		
		// =================================================================
		// [システム処理] 継承先で必要なときオーバーライドする
		public override void Update()
		{
			base.Update ();
			
			// Nothing runs past this check, so Update only forwards to the base class.
			if( IsMainMode() == false ) return;
		}
		// =================================================================

		// [システム処理] 継承先で必要なときオーバーライドする
		public void OnGUI()
		{

		}
		
		// [システム処理] 必ず継承先のスクリプト内にも記述する
		public override void OnDestroy()
		{
			base.OnDestroy();
		}	

		// -------------------------------------------------------------
		// [システム処理] 継承先で必要なときオーバーライドする
		protected override void _LoadGraphics()
		{
		   	// Loads the tutorial board textures and every atlas the popups and slot drawing use.
		   	// The sprite names in _CheckPetPlaceDisplay and _CheckEggDisplay depend on the atlases
		   	// "Pet/Textures/PetBGParts" and "Common/Textures/PrizeIconList".
		   	Lib.TextureResource.Load("Tutorial/Textures/TutorialBG");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard02_00");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard02_01");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard02_02");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard02_03");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard02_04");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard04_00");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard04_01");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard04_02");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard04_03");
			Lib.TextureResource.Load("Tutorial/Textures/TutorialBoardCanvas");
		    Lib.TextureResource.LoadAtlas("Alert/Textures/AlertPopUpParts");
			Lib.TextureResource.LoadAtlas("Common/Textures/PrizeIconList");
			Lib.TextureResource.LoadAtlas("Common/Texture/TalkWindow");
			Lib.TextureResource.LoadAtlas("Hunting/Unit/Textures/EnemyList");
			Lib.TextureResource.LoadAtlas("Hunting/Unit/Textures/EnemyList2");
			Lib.TextureResource.LoadAtlas("Pet/Textures/GetEggPopUp");
			Lib.TextureResource.LoadAtlas("Pet/Textures/GrowDiaryPopUp");
			Lib.TextureResource.LoadAtlas("Pet/Textures/GrowDiaryPopUpParts");
			Lib.TextureResource.LoadAtlas("Pet/Textures/PetBG");
			Lib.TextureResource.LoadAtlas("Pet/Textures/PetBGParts");
			Lib.TextureResource.LoadAtlas("Pet/Textures/PetFoodSelect");
			Lib.TextureResource.LoadAtlas("Pet/Textures/PetFoodSelectParts");
			Lib.TextureResource.LoadAtlas("Pet/Textures/PetParts");
			Lib.TextureResource.LoadAtlas("Pet/Textures/PetSelect");
			Lib.TextureResource.LoadAtlas("Pet/Textures/PetSelectParts");
			Lib.TextureResource.LoadAtlas("Pet/Textures/ReleaseFoodPopUp");
			Lib.TextureResource.LoadAtlas("Pet/Textures/ReleasePetPopUp");
			Lib.TextureResource.LoadAtlas("Pet/Textures/ReleasePetPopUpParts");
			Lib.TextureResource.LoadAtlas("Tutorial/Textures/TutorialBoardParts");
		}

		// -------------------------------------------------------------
		// [システム処理] 継承先で必要なときオーバーライドする
		protected override void _UnloadGraphics()
		{
			// One Clear call releases resources, instead of mirroring each Load above.
			Lib.TextureResource.Clear();
		}

		// -------------------------------------------------------------
		// [システム処理] 継承先で必要なときオーバーライドする
		protected override void _LoadSound()
		{
	        // The keys registered here are the names PlaySE uses in this class, and _UnloadSound
	        // unregisters the same seven keys.
	        Lib.Audio.GetClass().RegistSE(-1, "DecideSE",       	"Sound/SE/DecideSE");
	        Lib.Audio.GetClass().RegistSE(-1, "CancelSE",       	"Sound/SE/CancelSE");
	        Lib.Audio.GetClass().RegistSE(-1, "OpenSE",				"Sound/SE/OpenSE");
	        Lib.Audio.GetClass().RegistSE(-1, "CloseSE",        	"Sound/SE/CloseSE");
	        Lib.Audio.GetClass().RegistSE(-1, "TabSE",      		"Sound/SE/TabSE");
	        Lib.Audio.GetClass().RegistSE(-1, "JoinPartySE",		"Sound/SE/JoinPartySE");
	        Lib.Audio.GetClass().RegistSE(-1, "LevelUpSE",			"Sound/SE/LevelUpSE");
		}
		
		// -------------------------------------------------------------
		// [システム処理] 継承先で必要なときオーバーライドする
		protected override void _UnloadSound()
		{
	        Lib.Audio.GetClass().UnregistSE("DecideSE");
	        Lib.Audio.GetClass().UnregistSE("CancelSE");
	        Lib.Audio.GetClass().UnregistSE("OpenSE");
	        Lib.Audio.GetClass().UnregistSE("CloseSE");
	        Lib.Audio.GetClass().UnregistSE("TabSE");
	        Lib.Audio.GetClass().UnregistSE("JoinPartySE");
	        Lib.Audio.GetClass().UnregistSE("LevelUpSE");
		}
		
		// -------------------------------------------------------------
		// [システム処理] 継承先で必要なときオーバーライドする
		protected override void _GoNextScene(string nextSceneName)
	    {
	        // Every scene change made through this override calls hide on the AdMobManager
	        // instance before the base transition.
	        AdMobManager.instance.hide();
	        base._GoNextScene( nextSceneName );
	    }
		// =================================================================

		void _ButtonCallback(int id)
		{
			// Presses are ignored while IsMainMode is false.
			if( IsMainMode() == false ) return;

			// Ids that match no case fall through to default and do nothing.
			eButton eBut = (eButton)id;
			switch(eBut)
			{
				case eButton.Return:	// 戻る
	                Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
					_GoNextScene("WorldMap");
					break;
				case eButton.Ajinotomo:	// 味の友ボタン
					// With Ajinotomo in stock and food on any slot, the player is asked to confirm
					// use. With stock but no food anywhere, an OK alert shows. With none in stock,
					// the player is offered the RMTShop scene through _KakinJumpCallback.
					if(Storage.ItemStorage.GetInstance().GetAjinotomo() > 0)
					{
						if(_IsExistPetFood())
						{
							m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, 
		                         "\n置かれている餌全てに\n味の友をふりかけます。\n本当によろしいですか？", 
		                         _UseAjiCallback, 0);
						}
						else
						{
							m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\n餌がどこにも\n置かれていないようです");
						}
					}
					else
					{
		                m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, 
		                    "\n味の友を持っていません。\n有料で購入する事が出来ますが\n購入画面へ遷移しますか？", 
		                    _KakinJumpCallback, 0);
					}
					break;
				case eButton.PetList:	// 猟犬一覧ボタン
					// The PetList scene opens only when ItemStorage holds at least one pet;
					// otherwise an OK alert shows.
					if(Storage.ItemStorage.GetInstance().GetPetNum() > 0)
					{
						Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
						_GoNextScene("PetList");
					}
					else
					{
						m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\nまだ猟犬がいません");
					}
					break;
				case eButton.CookList:	// 調達書
	                Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
					_GoNextScene("CookList");
					break;
				case eButton.Grocery:	// 万屋
	                Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
					_GoNextScene("Grocery");
					break;
				case eButton.Egg:		// ざる
					{
						// The egg popup opens only when egg data exists; otherwise an alert says
						// the basket is empty.
						int num = Storage.ItemStorage.GetInstance().GetEggDataNum();
						if(num > 0)
						{
							m_GetEgg.Generate();
						}
						else
						{
							m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\nざるの中は\n空っぽのようです…");
						}
					}
					break;
				// Pet button of a slot. A locked slot goes to the ticket check. An occupied slot
				// at max loyalty is offered conversion if there is room, or gets an alert if not.
				// An occupied slot below max opens the release popup. An empty slot opens pet
				// selection.
				case eButton.SetEnemy0:	// 猟犬１(または空き地)
				case eButton.SetEnemy1:
				case eButton.SetEnemy2:
				case eButton.SetEnemy3:
					{
						int partyIdx = -1;
						if(eBut == eButton.SetEnemy0)
							partyIdx = 0;
						else if(eBut == eButton.SetEnemy1)
							partyIdx = 1;
						else if(eBut == eButton.SetEnemy2)
							partyIdx = 2;
						else if(eBut == eButton.SetEnemy3)
							partyIdx = 3;
						
						// Stored before any popup opens, because the popup's callback reads this
						// index later.
						m_SelectedIdx = partyIdx;
						
						if(Storage.PartyStorage.GetInstance().IsExpandablePetPlace(partyIdx))
						{
							// At least EXPAND_TICKET_NUM tickets are needed. For example, with 2
							// tickets the shortage prompt appears instead.
							if(Storage.ItemStorage.GetInstance().GetMatTicket() >= EXPAND_TICKET_NUM)
							{
								// The message shows a 1-based slot number, so partyIdx 2 displays
								// as "3", followed by the current ticket count.
								string msg = "ここは" + (partyIdx+1).ToString() + "番目の飼育場です。\n素材交換券を" + EXPAND_TICKET_NUM.ToString() + 
									"枚使用する事で\nこの場所の改築資材が揃います。\n券を使って改築しますか？\n現在の所持数： " +
									Storage.ItemStorage.GetInstance().GetMatTicket().ToString();
								
								m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, 
								                 msg, 
								_ReleasePlaceCallback, 0);
							}
							else
							{
		                        m_Alert.Generate(Alert.AlertPopUp.eType.YesNo,
		                            "素材交換券が足りません。\n改築には3枚必要となります。\n有料で購入する事が出来ますが\n購入画面へ遷移しますか？",
		                            _KakinJumpCallback, 0);
							}
						}
						else if(_IsExistStudent(partyIdx))
						{
							Storage.PartyStorage.stCage student = Storage.PartyStorage.GetInstance().GetStudentFromIdx(partyIdx);
							if(student.IsLoyaltyMax())
							{
								// GetRestPetNum must be above 0 for conversion to be offered;
								// _GetPetCallback then adds the pet and empties the slot.
								if(Storage.ItemStorage.GetInstance().GetRestPetNum() > 0)
								{
									string msg = "\n" + ZenbeZo.ZenbeZoManager.GetName(student.petID) + "を\n猟犬化しますか？";
									m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, 
									                 msg,
									_GetPetCallback, 0);
								}
								else
								{
									m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\n小屋がいっぱいで\n猟犬化できません");
								}
							}
							else
							{
								// The release popup gets the pet id, and _ReleasePetCallback uses
								// m_SelectedIdx to clear the matching slot.
								m_ReleasePet.Generate(student.petID);
							}
						}
						else
						{
							// An empty slot opens pet selection for that index.
							m_PetSelect.Generate(partyIdx);
						}
					}
					break;
				// Food button of a slot. It only acts when the slot holds a student. Placed food
				// opens the discard popup. At max loyalty an alert says no more feeding is needed.
				// Otherwise the food selection opens.
				case eButton.SetFood0:	// 餌１（もしくは空き地）
				case eButton.SetFood1:
				case eButton.SetFood2:
				case eButton.SetFood3:
					{
						int partyIdx = -1;
						if(eBut == eButton.SetFood0)
							partyIdx = 0;
						else if(eBut == eButton.SetFood1)
							partyIdx = 1;
						else if(eBut == eButton.SetFood2)
							partyIdx = 2;
						else if(eBut == eButton.SetFood3)
							partyIdx = 3;
						
						m_SelectedIdx = partyIdx;
						
						if(_IsExistStudent(partyIdx))
						{
							Storage.PartyStorage.stCage student = Storage.PartyStorage.GetInstance().GetStudentFromIdx(partyIdx);
							
							if(_IsExistPetFood(partyIdx))
							{
								m_ReleaseFood.Generate(student.foodID);
							}
							else if(student.IsLoyaltyMax())
							{
								m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\nすでに忠誠心は最大です。\n新たに懐いた猟犬を\n連れて行ってあげましょう！");
							}
							else
							{
								m_PetFoodSelect.Generate(student.petID, partyIdx);
							}
						}
					}
					break;
				default:
					break;
			}
		}

		// -------------------------------------------------------------
		private int _CheckPastTime()
		{
			// Returns 0 unless the world-map flag is set. The flag is cleared on the first call,
			// so later calls return 0. A battle time of zero or less also gives 0.
			if (!IsJumpFromWorldMap())
			{
				return 0;
			}
			
			int past = 0;

			// 状態をクリア
			m_isJumpFromWorldMap = false;
			
			{
			int pastTime = Storage.PartyStorage.GetInstance().GetBattlePastTime();
				if (pastTime > 0)
				{
					past = pastTime;
				}
			}

			return past;
		}
		
		// -------------------------------------------------------------
		private void _CheckPetPlaceDisplay(int idx)
		{
			// Indexes outside 0..GROWING_PET_MAX-1 are ignored.
			if(idx < 0 || idx >= GROWING_PET_MAX)
				return;
			
			string targetName = "Target" + idx.ToString();
			
			// Three display states: unlocked and occupied, unlocked and empty (the else at the
			// inner level), and locked (the outer else).
			if(!Storage.PartyStorage.GetInstance().IsExpandablePetPlace(idx))
			{
				Storage.PartyStorage.stCage student = Storage.PartyStorage.GetInstance().GetStudentFromIdx(idx);
				
				if(_IsExistStudent(idx))
				{
					ZenbeZo.stPetData grandData = ZenbeZo.ZenbeZoManager.GetPetData(student.petID);
					
					Lib.Trans trans;
					trans = gameObject.transform.FindChild(targetName).FindChild("Window").
						GetComponent<Lib.Trans>();
					
					// scaleF 1 shows the info window; the empty and locked states set it to 0.
					trans.scaleF = 1.0f;

					UnityEngine.Transform tr = gameObject.transform.FindChild(targetName).FindChild("Window");
					UI.Label label;
					label = tr.FindChild("Name").GetComponent<UI.Label>();
					// Slot 0 with a pet named X shows "1.X". Loyalty shows as current/max from the
					// pet data, and food-rest shows as a percentage.
					label.text = (idx + 1).ToString() + "." + grandData.name;
					label = tr.FindChild("Loyalty Value").GetComponent<UI.Label>();
					label.text = student.loyalty.ToString() + "/" + grandData.loyalty;
					label = tr.FindChild("FoodRest Value").GetComponent<UI.Label>();
					label.text = student.foodRest.ToString() + " %";
					
					UnityEngine.Transform tr2 = gameObject.transform.FindChild(targetName).FindChild("Pet");
					Lib.SpriteRend spriteRend;
					spriteRend = tr2.FindChild("Icon").GetComponent<Lib.SpriteRend>();
					spriteRend.visible = true;

					// Icon priority is max loyalty, then fed, then hungry. For example, loyalty 10
					// of 10 with foodRest 0 still shows LoyaltyMax.
					if(student.loyalty >= grandData.loyalty)
					{
						spriteRend.LoadMultiple("Pet/Textures/PetBGParts", "PetBGParts_LoyaltyMax", -1);
					}
					else if(student.foodRest > 0)
					{
						spriteRend.LoadMultiple("Pet/Textures/PetBGParts", "PetBGParts_Fully", -1);
					}
					else
					{
						spriteRend.LoadMultiple("Pet/Textures/PetBGParts", "PetBGParts_Hungry", -1);
					}
					
					// The pet id is mapped to an ePet index, which picks the face sprite file and
					// name.
					ZenbeZo.ePet gID = (ZenbeZo.ePet)ZenbeZo.ZenbeZoManager.GetPetIdx(student.petID);
					
					spriteRend = tr2.FindChild("Face").GetComponent<Lib.SpriteRend>();
					spriteRend.LoadMultiple(Unit.EnemyUnit.GetPetFileName(gID),
		                                   Unit.EnemyUnit.GetPetSpriteName(gID), -1);
					spriteRend.visible = true;
					
					UI.Button btn;
					btn = tr2.FindChild("Button").GetComponent<UI.Button>();
					btn.touchable = true;
					
					UnityEngine.Transform tr3 = gameObject.transform.FindChild(targetName).FindChild("Food");
					spriteRend = tr3.FindChild("Place").GetComponent<Lib.SpriteRend>();
					spriteRend.visible = true;
					spriteRend = tr3.FindChild("Item").GetComponent<Lib.SpriteRend>();
					spriteRend.visible = true;
					
					// A nonzero foodID shows the placed-food sprites; otherwise the empty-food
					// sprites show.
					if(student.foodID != 0)
					{
						spriteRend = tr3.FindChild("Place").GetComponent<Lib.SpriteRend>();
						spriteRend.LoadMultiple("Pet/Textures/PetBGParts", 
		                                       "PetBGParts_SetEndFood", -1);
						spriteRend = tr3.FindChild("Item").GetComponent<Lib.SpriteRend>();
						spriteRend.LoadMultiple("Common/Textures/PrizeIconList", 
		                                       "PrizeIconList_PetFood", -1);
					}
					else
					{
						spriteRend = tr3.FindChild("Place").GetComponent<Lib.SpriteRend>();
						spriteRend.LoadMultiple("Pet/Textures/PetBGParts", 
		                                       "PetBGParts_SetFood", -1);
						spriteRend = tr3.FindChild("Item").GetComponent<Lib.SpriteRend>();
						spriteRend.LoadMultiple("Common/Textures/PrizeIconList", 
		                                       "PrizeIconList_EmptyFood", -1);
					}
					
					btn = tr3.FindChild("Button").GetComponent<UI.Button>();
					btn.touchable = true;
				}
				else
				{
					// Empty unlocked slot: the window is hidden and the SetPlace sprite shows. The
					// pet button stays touchable so pet selection can open, while the food sprites
					// are hidden and the food button is disabled.
					Lib.Trans trans;
					trans = gameObject.transform.FindChild(targetName).FindChild("Window").
						GetComponent<Lib.Trans>();
					
					trans.scaleF = 0.0f;
					
					UnityEngine.Transform tr = gameObject.transform.FindChild(targetName).FindChild("Pet");
					Lib.SpriteRend spriteRend;
					spriteRend = tr.FindChild("Icon").GetComponent<Lib.SpriteRend>();
					spriteRend.visible = false;
					spriteRend = tr.FindChild("Face").GetComponent<Lib.SpriteRend>();
					spriteRend.LoadMultiple("Pet/Textures/PetBGParts", "PetBGParts_SetPlace", -1);
					spriteRend.visible = true;
					UI.Button btn;
					btn = tr.FindChild("Button").GetComponent<UI.Button>();
					btn.touchable = true;
					
					UnityEngine.Transform tr2 = gameObject.transform.FindChild(targetName).FindChild("Food");
					spriteRend = tr2.FindChild("Place").GetComponent<Lib.SpriteRend>();
					spriteRend.visible = false;
					spriteRend = tr2.FindChild("Item").GetComponent<Lib.SpriteRend>();
					spriteRend.visible = false;
					btn = tr2.FindChild("Button").GetComponent<UI.Button>();
					btn.touchable = false;
				}
			}
			else
			{
				// Locked slot: the LockedSetPlace sprite shows. The pet button stays touchable so
				// pressing it reaches the ticket path in _ButtonCallback, while the food button is
				// disabled.
				Lib.Trans trans;
				trans = gameObject.transform.FindChild(targetName).FindChild("Window").
					GetComponent<Lib.Trans>();
				
				trans.scaleF = 0.0f;
				
				UnityEngine.Transform tr = gameObject.transform.FindChild(targetName).FindChild("Pet");
				Lib.SpriteRend spriteRend;
				spriteRend = tr.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				spriteRend.visible = false;
				spriteRend = tr.FindChild("Face").GetComponent<Lib.SpriteRend>();
				spriteRend.LoadMultiple("Pet/Textures/PetBGParts", "PetBGParts_LockedSetPlace", -1);
				spriteRend.visible = true;
				UI.Button btn;
				btn = tr.FindChild("Button").GetComponent<UI.Button>();
				btn.touchable = true;
				
				UnityEngine.Transform tr2 = gameObject.transform.FindChild(targetName).FindChild("Food");
				spriteRend = tr2.FindChild("Place").GetComponent<Lib.SpriteRend>();
				spriteRend.visible = false;
				spriteRend = tr2.FindChild("Item").GetComponent<Lib.SpriteRend>();
				spriteRend.visible = false;
				btn = tr2.FindChild("Button").GetComponent<UI.Button>();
				btn.touchable = false;
			}
		}
		
		// -------------------------------------------------------------
		private void _CheckEggDisplay()
		{
			// The basket icon shows full when egg data exists and empty otherwise. _GetEggCallback
			// redraws it after the egg popup closes.
			if(Storage.ItemStorage.GetInstance().GetEggDataNum() > 0)
			{
				Lib.SpriteRend spriteRend;
				spriteRend = gameObject.transform.FindChild("Egg").FindChild("Icon").
					GetComponent<Lib.SpriteRend>();
				spriteRend.LoadMultiple("Pet/Textures/PetBGParts", "PetBGParts_FullEgg", -1);
			}
			else
			{
				Lib.SpriteRend spriteRend;
				spriteRend = gameObject.transform.FindChild("Egg").FindChild("Icon").
					GetComponent<Lib.SpriteRend>();
				spriteRend.LoadMultiple("Pet/Textures/PetBGParts", "PetBGParts_EmptyEgg", -1);
			}
		}
		
		// -------------------------------------------------------------
		private void _CheckAjinotomoDisplay()
		{
			UI.Label label;
			label = gameObject.transform.FindChild("RestAji").GetComponent<UI.Label>();
			// Shows the Ajinotomo stock, for example "残 2個" for 2.
			label.text = "残 " + Storage.ItemStorage.GetInstance().GetAjinotomo().ToString() + "個";
		}
		
		// -------------------------------------------------------------
		private bool _IsExistStudent(int idx)
		{
			// A negative index means no student. Otherwise a petID of 0 means the slot is empty.
			if(idx < 0) return false;
			
			if(Storage.PartyStorage.GetInstance().GetStudentFromIdx(idx).petID != 0)
				return true;
			
			return false;
		}
		// ---------------------------------------------------------
		private bool _IsExistPetFood(int idx)
		{
			// A negative index means no food. Otherwise a foodID of 0 means no food is placed.
			if(idx < 0) return false;
			
			if(Storage.PartyStorage.GetInstance().GetStudentFromIdx(idx).foodID != 0)
				return true;
			
			return false;
		}
		// ---------------------------------------------------------
		private bool _IsExistPetFood()
		{
			// Overload that checks every slot and returns true at the first nonzero foodID. It
			// gates the Ajinotomo confirmation.
			for(int i=0; i < GROWING_PET_MAX; ++i)
			{
				if(Storage.PartyStorage.GetInstance().GetStudentFromIdx(i).foodID != 0)
					return true;
			}
			
			return false;
		}

		// -------------------------------------------------------------
		private void _GetEggCallback(string msg)
		{
			// Refreshes the basket icon, since the egg popup may have changed the egg count.
			_CheckEggDisplay();
		}

		// -------------------------------------------------------------
		private void _GrowDiaryCallback(string msg)
		{
		}

		// -------------------------------------------------------------
		private void _PetSelectCallback(string msg)
		{
			// The popup reports "Unabled" for a training-level shortage, null for nothing to do,
			// and any other string as the confirmation text to show.
			if(msg == "Unabled")
			{
				m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\n\n調教Lvが足りません");
			}
			else if(msg != null)
			{
				m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, msg, _PetSelectResultCallback, 0);
			}
		}

		// -------------------------------------------------------------
		private void _PetSelectResultCallback(bool isYesNo, int value)
		{
			// Yes commits the selection through AlertDecide and plays JoinPartySE, and no calls
			// AlertCancel. All slots are redrawn either way.
			if(isYesNo)
			{
				m_PetSelect.AlertDecide();
                Lib.Audio.GetClass().PlaySE("JoinPartySE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
			}
			else
			{
				m_PetSelect.AlertCancel();
			}
			
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				_CheckPetPlaceDisplay(i);
			}
		}

		// -------------------------------------------------------------
		private void _PetFoodSelectCallback(string msg)
		{
			// Same protocol as _PetSelectCallback: "Unabled" means missing ingredients, and any
			// other non-null text becomes a Yes/No prompt.
			if(msg == "Unabled")
			{
				m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\n\n材料が足りません");
			}
			else if(msg != null)
			{
				m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, msg, _PetFoodSelectResultCallback, 0);
			}
		}
		
		// -------------------------------------------------------------
		private void _PetFoodSelectResultCallback(bool isYesNo, int value)
		{
			if(isYesNo)
			{
				// AlertDecide returns the result text, which is shown in an OK alert.
				string msg = m_PetFoodSelect.AlertDecide();
				
				m_Alert.Generate(Alert.AlertPopUp.eType.OK, msg);
			}
			else
			{
				m_PetFoodSelect.AlertCancel();
			}
			
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				_CheckPetPlaceDisplay(i);
			}
		}

		// -------------------------------------------------------------
		private void _ReleasePlaceCallback(bool isYesNo, int value)
		{
			if(isYesNo)
			{
				// Spends the tickets, unlocks the slot at m_SelectedIdx, logs a MatTicket event,
				// then saves so the purchase persists.
				Storage.ItemStorage.GetInstance().AddMatTicket(-EXPAND_TICKET_NUM);
				Storage.PartyStorage.GetInstance().ExpandPetPlace(m_SelectedIdx);
				
				Analyze.PlayerAnalyze.GetClass().PostStart();
				Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.MatTicket, 0, "Place");
				Analyze.PlayerAnalyze.GetClass().PostEnd();
				
				m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\n新たな飼育場所を\n解放しました！");
				
				Storage.SaveLoad.GetInstance().Save();
			}
			
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				_CheckPetPlaceDisplay(i);
			}
			// Cleared after redrawing, whether the player chose yes or no.
			m_SelectedIdx = -1;
		}
		
		// -------------------------------------------------------------
		private void _ReleasePetCallback(string msg)
		{
			if(msg == "Yes")
			{
				// The student is read before ClearStudent so its petID is still available for the
				// message.
				Storage.PartyStorage.stCage student = Storage.PartyStorage.GetInstance().GetStudentFromIdx(m_SelectedIdx);
				Storage.PartyStorage.GetInstance().ClearStudent(m_SelectedIdx);
				// 猟犬化前名称で解放
				string msgStr = "\n" + ZenbeZo.ZenbeZoManager.GetName(student.petID) + "を\n飼育小屋から逃がしました。";
				
				m_Alert.Generate(Alert.AlertPopUp.eType.OK, msgStr);
			}
			
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				_CheckPetPlaceDisplay(i);
			}
			m_SelectedIdx = -1;
		}
		
		private void _ReleaseFoodCallback(string msg)
		{
			if(msg == "Yes")
			{
				// The student is read before ClearStudentFood so foodID still names the discarded
				// food.
				Storage.PartyStorage.stCage student = Storage.PartyStorage.GetInstance().GetStudentFromIdx(m_SelectedIdx);
				Storage.PartyStorage.GetInstance().ClearStudentFood(m_SelectedIdx);
				// 料理名称で解放
				string msgStr = "\n" + ZenbeZo.ZenbeZoManager.GetName(student.foodID) + "を\n捨てました。";
				
				m_Alert.Generate(Alert.AlertPopUp.eType.OK, msgStr);
			}
			
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				_CheckPetPlaceDisplay(i);
			}
			m_SelectedIdx = -1;
		}
		
		// -------------------------------------------------------------
		private void _GetPetCallback(bool isYesNo, int value)
		{
			if(isYesNo)
			{
				// The pet is copied into ItemStorage before the slot is cleared, and the name for
				// the analytics event and the alert is taken from the saved copy.
				Storage.PartyStorage.stCage student = Storage.PartyStorage.GetInstance().GetStudentFromIdx(m_SelectedIdx);
				Storage.ItemStorage.GetInstance().AddPet(student.petID);
				Storage.PartyStorage.GetInstance().ClearStudent(m_SelectedIdx);
				
				string petName = ZenbeZo.ZenbeZoManager.GetName(student.petID);
				Analyze.PlayerAnalyze.GetClass().PostStart();
				Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.Pet, 0, petName);
				Analyze.PlayerAnalyze.GetClass().PostEnd();

				string msgStr = "\n" + ZenbeZo.ZenbeZoManager.GetName(student.petID) + "を\n猟犬にしました！";
				m_Alert.Generate(Alert.AlertPopUp.eType.OK, msgStr);
			}
			
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				_CheckPetPlaceDisplay(i);
			}
			m_SelectedIdx = -1;
		}
		
		// -------------------------------------------------------------
		private void _KakinJumpCallback(bool isYesNo, int value)
		{
			// Shared by the ticket-shortage and no-Ajinotomo prompts; yes leaves for the RMTShop
			// scene.
			if(isYesNo)
			{
				_GoNextScene("RMTShop");
			}
		}

		// ---------------------------------------------------------
		private void _UseAjiCallback(bool isYesNo, int value)
		{
			if(isYesNo)
			{
				// One Ajinotomo is used for all slots. MakeHungry is called for every slot index,
				// whatever its state, then the result is logged and saved.
				Storage.ItemStorage.GetInstance().AddAjinotomo(-1);
				
				for(int i=0; i < GROWING_PET_MAX; ++i)
				{
					Storage.PartyStorage.GetInstance().MakeHungry(i);
				}
				
				m_Alert.Generate(Alert.AlertPopUp.eType.OK, 
                         "\n美味しそうな匂いに誘われ\n獲物達は大急ぎで\n目の前の餌を平らげた！");
				
				Analyze.PlayerAnalyze.GetClass().PostStart();
				Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.Ajinotomo, 0, "Pet");
				Analyze.PlayerAnalyze.GetClass().PostEnd();

				Storage.SaveLoad.GetInstance().Save();
			}
			
			for(int i = 0; i < GROWING_PET_MAX; i++)
			{
				_CheckPetPlaceDisplay(i);
			}
			
			// Updates the stock label after the possible decrease.
			_CheckAjinotomoDisplay();
		}
		
		// -------------------------------------------------------------
		protected void _TutorialBoardCallback(Tutorial.TutorialBoardPopUp.eType type)
	    {
	        // When the PetClear board closes, the grow diary that Start held back opens if time
	        // passed. Unlike Start, there is no check on the student count here. Every board close
	        // saves.
	        if(type == Tutorial.TutorialBoardPopUp.eType.PetClear)
	        {
	            if(m_PastTime > 0)
	            {  
					m_GrowDiary.Generate(m_PastTime, m_LoyaltyBF, m_FoodRestBF, m_IsBorn);
	            }
	        }
	        Storage.SaveLoad.GetInstance().Save();
	    }
	}
}
