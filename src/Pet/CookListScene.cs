/*
 * Drives a two-tab screen for spending cooking experience. One tab shows the tamer level and eight
 * food-skill levels with their level-up costs; the other pages through recipes ten at a time and
 * shows details of the selected one. Start wires every button to _ButtonCallback, which casts the
 * button's integer id to eButton and then redraws a tab, moves the selection, or opens a yes/no
 * alert. That alert's callback applies the change through Storage.PartyStorage and redraws the
 * affected labels. m_Category, m_Page and m_SelectedBtn carry view state from a tap to the later
 * alert callback, and every widget is reached by a child-name path under this game object.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenbeZo;

//====================================================================================================
//---　料理リスト (Pet)
//====================================================================================================
namespace Pet
{
	/// <summary>
	/// Scene for the pet cooking status screen; all drawing is done by writing label texts, colors,
	/// visibility and scale on existing children, never by creating objects.
	/// </summary>
	public class CookListScene : Scene.SceneBase
	{
		/// <summary>
		/// Number of recipe rows per Cook page. It drives the page arithmetic (row index = m_Page *
		/// 10 + row), and in _CheckFoodSkillDisplay it is also the level at which a skill counts as
		/// maxed.
		/// </summary>
		private const int RECIPE_LIST_IN_PAGE = 10;
		
		/// <summary>
		/// Alert and tutorial popups are components on this same game object, fetched in Start;
		/// every confirmation and message in the scene goes through m_Alert.
		/// </summary>
		private Alert.AlertPopUp m_Alert = null;
		private Tutorial.TutorialBoardPopUp m_TutorialBoard = null;
		
		/// <summary>
		/// Tab currently shown; None only until Start calls _DisplayTabWindow, and compared in
		/// _ButtonCallback so a tap on the open tab does not rebuild it.
		/// </summary>
		private eCategory m_Category = eCategory.None;
		/// <summary>
		/// Button whose action awaits confirmation or, on the Cook tab, the highlighted recipe row.
		/// The alert callbacks read it after the dialog closes, so it must still hold the tapped
		/// button at that time.
		/// </summary>
		private eButton m_SelectedBtn = eButton.None;
		/// <summary>
		/// Zero-based recipe page on the Cook tab; -1 while the Skill tab is shown.
		/// </summary>
		private int m_Page = -1;
		
		/// <summary>
		/// Which of the two tabs is open.
		/// </summary>
		private enum eCategory
		{
			None = -1,
			
			Skill,
			Cook,
			
			Num
		};
		
		/// <summary>
		/// Ids received by _ButtonCallback. The explicit values keep the groups apart so offsets
		/// can be computed: Tamer=10, Grill..Create=11..18, SkillUp=20, List0..List9=21..30,
		/// Back=31, Next=32.
		/// </summary>
		private enum eButton
		{
			None = -1,
			
			// 操作
			Return,
			
			SkillTab,
			CookTab,
			
			// Skill Tab
			Tamer = 10,
			/// <summary>
			/// Grill to Create must stay contiguous and in eFoodSkill order, because a skill is
			/// found as button - Grill (Grill gives 0, Create gives 7).
			/// </summary>
			Grill,
			Boil,
			Fry,
			Cut,
			Decorate,
			Taste,
			Know,
			Create,
			
			SkillUp = 20,
			
			// Cook Tab
			List0,
			/// <summary>
			/// List0..List9 must stay contiguous: the row number is button - List0, e.g. List3
			/// gives row 3.
			/// </summary>
			List1,
			List2,
			List3,
			List4,
			List5,
			List6,
			List7,
			List8,
			List9,
			
			Back,
			Next,
			
			//------------------------------
			Num,
			
			FoodSkillStart = eButton.Grill,
			FoodSkillEnd   = eButton.Create
		};
		
		//--------------------------------------------------------------
		
		public override void Start()
		{
			// ゲームオブジェクトの取得
			m_Alert = base.GetComponent<Alert.AlertPopUp>();
			// Both components must be on this game object, otherwise the next line fails on a null
			// reference.
			m_TutorialBoard = base.GetComponent<Tutorial.TutorialBoardPopUp>();
			
			m_TutorialBoard.callback = this._TutorialBoardCallback;

			// 初期化
			m_Category = eCategory.None;
			// Reset view state before any drawing so _DisplayTabWindow starts from no selection
			// and no page.
			m_SelectedBtn = eButton.None;
			m_Page = -1;
			
			// ボタンの設定
			UI.Button retButton = (UI.Button)base.gameObject.transform.FindChild("Return Button").GetComponent<UI.Button>();
			// Every button shares one handler, which tells them apart only by the id the button
			// passes, not by which variable was wired here.
			retButton.pushedCallback = new UI.Button.PushedCallback( this._ButtonCallback );
			
			UI.Button skillButton = (UI.Button)base.gameObject.transform.FindChild("Skill Button").GetComponent<UI.Button>();
			skillButton.pushedCallback = new UI.Button.PushedCallback( this._ButtonCallback );
			
			UI.Button cookButton = (UI.Button)base.gameObject.transform.FindChild("Cook Button").GetComponent<UI.Button>();
			cookButton.pushedCallback = new UI.Button.PushedCallback( this._ButtonCallback );
			
			UI.Button skillTamerButton = (UI.Button)base.gameObject.transform.FindChild("SkillTab").FindChild("Tamer/Button").GetComponent<UI.Button>();
			skillTamerButton.pushedCallback = new UI.Button.PushedCallback( this._ButtonCallback );
			
			// Eight skill rows List0..List7 on the Skill tab; the same count drives the loop in
			// _CheckFoodSkillDisplay.
			for( int i = 0; i < 8; i++ )
			{
				string skillListName = "List" + i.ToString();
				
				UI.Button skillListButton = (UI.Button)base.gameObject.transform.FindChild("SkillTab").FindChild(skillListName + "/Button").GetComponent<UI.Button>();
				skillListButton.pushedCallback = new UI.Button.PushedCallback( this._ButtonCallback );
			}
			
			UI.Button recipeLearnButton = (UI.Button)base.gameObject.transform.FindChild("CookTab").FindChild("Inspect/Button").GetComponent<UI.Button>();
			recipeLearnButton.pushedCallback = new UI.Button.PushedCallback( this._ButtonCallback );
			
			// Ten recipe rows under CookTab/RecipeList, handled in the switch as
			// eButton.List0..List9.
			for( int i = 0; i < RECIPE_LIST_IN_PAGE; i++ )
			{
				string cookListName = "List" + i.ToString();
				
				UI.Button cookListButton = (UI.Button)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + cookListName + "/Button").GetComponent<UI.Button>();
				cookListButton.pushedCallback = new UI.Button.PushedCallback( this._ButtonCallback );
			}
			
			UI.Button pageBackButton = (UI.Button)base.gameObject.transform.FindChild("CookTab").FindChild("Page/Back").GetComponent<UI.Button>();
			pageBackButton.pushedCallback = new UI.Button.PushedCallback( this._ButtonCallback );
			
			UI.Button pageNextButton = (UI.Button)base.gameObject.transform.FindChild("CookTab").FindChild("Page/Next").GetComponent<UI.Button>();
			pageNextButton.pushedCallback = new UI.Button.PushedCallback( this._ButtonCallback );
			
			// 画面の初期化
			this._CheckExpDisplay();
			// Draw the experience total, then open the Skill tab; the page argument is ignored for
			// that tab, which sets m_Page back to -1.
			this._DisplayTabWindow( eCategory.Skill, 0 );
			
			// チュートリアル表示 (料理)
			if( false == Storage.ProcessManager.GetInstance().ChkEventFlag( 64ul ) )
			{
				// The cooking tutorial opens only while event flag 64ul is still unset.
				m_TutorialBoard.Generate( Tutorial.TutorialBoardPopUp.eType.Cooking );
			}
			
			// Base Start runs last, after the callbacks and the first screen are in place.
			base.Start();
		}
		
		//--------------------------------------------------------------
		
		public override void Update()
		{
			// Base update runs every frame regardless of mode.
			base.Update();
			
			/* メインモードでないなら処理しない */
			if( false == this.IsMainMode() )
				return;
		}
		
		//--------------------------------------------------------------
		
		public void OnGUI()
		{
		}
		
		//--------------------------------------------------------------
		
		public override void OnDestroy()
		{
			base.OnDestroy();
		}
		
		//--------------------------------------------------------------
		
		/*
		 * 入力状態のチェック 
		 * */
		protected override void _InputCheck()
		{
			/* メインモードでないなら処理しない */
			if( false == this.IsMainMode() )
				return;
			
			/// 親も処理する
			base._InputCheck();
		}
		
		//--------------------------------------------------------------
		
		protected override void _LoadGraphics()
		{
			// Scene内で使用するリソースの読み込み
			Lib.TextureResource.Load( "Tutorial/Textures/TutorialBG" );
			// Tutorial board textures for the board opened from Start.
			Lib.TextureResource.Load( "Tutorial/Textures/TutorialBoard03_00" );
			Lib.TextureResource.Load( "Tutorial/Textures/TutorialBoard03_01" );
			Lib.TextureResource.Load( "Tutorial/Textures/TutorialBoard03_02" );
			Lib.TextureResource.Load( "Tutorial/Textures/TutorialBoard03_03" );
			Lib.TextureResource.Load( "Tutorial/Textures/TutorialBoardCanvas" );
			
			Lib.TextureResource.LoadAtlas( "Alert/Textures/AlertPopUpParts" );
			Lib.TextureResource.LoadAtlas( "Common/Textures/PrizeIconList" );
			// CookStatusTabCookingParts must be loaded as an atlas, since _CheckRecipeDisplay
			// swaps row backgrounds by sprite name from it.
			Lib.TextureResource.LoadAtlas( "Pet/Textures/CookStatus" );
			Lib.TextureResource.LoadAtlas( "Pet/Textures/CookStatusTabCooking" );
			Lib.TextureResource.LoadAtlas( "Pet/Textures/CookStatusTabCookingParts" );
			Lib.TextureResource.LoadAtlas( "Pet/Textures/CookStatusTabSkill" );
			Lib.TextureResource.LoadAtlas( "Pet/Textures/CookStatusTabSkillParts" );
			Lib.TextureResource.LoadAtlas( "Tutorial/Textures/TutorialBoardParts" );
		}
		
		/// <summary>
		/// Releases the images by clearing the texture resource schedule instead of unloading each
		/// name loaded above.
		/// </summary>
		protected override void _UnloadGraphics()
		{
			// リソーススケジュールのクリアで画像を解放
			Lib.TextureResource.Clear();	
		}
		
		//--------------------------------------------------------------
		
		protected override void _LoadSound()
		{
			// 効果音の登録
			Lib.Audio.GetClass().RegistSE( -1, "DecideSE",  "Sound/SE/DecideSE" );
			// The names registered here are the keys later passed to PlaySE; each one is removed
			// again in _UnloadSound.
			Lib.Audio.GetClass().RegistSE( -1, "CancelSE",  "Sound/SE/CancelSE" );
			Lib.Audio.GetClass().RegistSE( -1, "OpenSE",    "Sound/SE/OpenSE" );
			Lib.Audio.GetClass().RegistSE( -1, "CloseSE",   "Sound/SE/CloseSE" );
			Lib.Audio.GetClass().RegistSE( -1, "TabSE",     "Sound/SE/TabSE" );
			Lib.Audio.GetClass().RegistSE( -1, "LevelUpSE", "Sound/SE/LevelUpSE" );
		}
		
		/// <summary>
		/// Must unregister the same six names registered in _LoadSound.
		/// </summary>
		protected override void _UnloadSound()
		{
			// 効果音の解除
			Lib.Audio.GetClass().UnregistSE( "DecideSE" );
			Lib.Audio.GetClass().UnregistSE( "CancelSE" );
			Lib.Audio.GetClass().UnregistSE( "OpenSE" );
			Lib.Audio.GetClass().UnregistSE( "CloseSE" );
			Lib.Audio.GetClass().UnregistSE( "TabSE" );
			Lib.Audio.GetClass().UnregistSE( "LevelUpSE" );
		}
		
		/*
		 * 次シーンへ移行
		 * */
		protected override void _GoNextScene( string nextSceneName )
		{
			// Only forwards to the base; the Return button calls it with "PetMain".
			base._GoNextScene( nextSceneName );
		}
		
		/*
		 * 熟練度チェック表示 
		 * */
		protected void _CheckExpDisplay()
		{
			// Shows the food experience total as a plain number; it is redrawn after each level-up
			// and each recipe learned.
			UI.Label expLabel = (UI.Label)base.gameObject.transform.FindChild("Exp").GetComponent<UI.Label>();
			expLabel.text = ( Storage.PartyStorage.GetInstance().GetFoodExp() ).ToString();
		}
		
		/*
		 * 料理スキルチェック表示
		 * */
		protected void _CheckFoodSkillDisplay()
		{
			// Redraws the tamer row and the eight food-skill rows. Each row hides its cost and
			// disables its button at max level; otherwise it shows the cost in white when
			// affordable and in red when not.
			int tamerLv = Storage.PartyStorage.GetInstance().GetTamerLv();
			
			// 調教師スキル
			UI.Label tamerLvLabel = (UI.Label)base.gameObject.transform.FindChild("SkillTab").FindChild("Tamer/LV").GetComponent<UI.Label>();
			tamerLvLabel.text = "Lv" + tamerLv.ToString();
			
			// 最大のとき
			if( RECIPE_LIST_IN_PAGE <= tamerLv )
			{
				// A level of RECIPE_LIST_IN_PAGE (10) or more is treated as maxed, so the cost
				// label is hidden and the row cannot be tapped.
				UI.Label tamerExpLabel = (UI.Label)base.gameObject.transform.FindChild("SkillTab").FindChild("Tamer/Exp").GetComponent<UI.Label>();
				tamerExpLabel.visible = false;
				
				UI.Button tamerButton = (UI.Button)base.gameObject.transform.FindChild("SkillTab").FindChild("Tamer/Button").GetComponent<UI.Button>();
				tamerButton.touchable = false;
			}
			// 最大でないとき
			else
			{
				int foodExp = Storage.PartyStorage.GetInstance().GetFoodExp();
				int nextTamerExp = Storage.PartyStorage.GetInstance().GetNextTamerExp();
				
				UI.Label tamerExpLabel = (UI.Label)base.gameObject.transform.FindChild("SkillTab").FindChild("Tamer/Exp").GetComponent<UI.Label>();
				tamerExpLabel.visible = true;
				tamerExpLabel.text = "必要熟練度　" + nextTamerExp.ToString();
				
				// Example: a cost of 120 with 150 experience is white, and with 100 it is red. The
				// button stays touchable either way, and _ButtonCallback reports the shortfall.
				if( nextTamerExp <= foodExp )
					tamerExpLabel.color = Color.white;
				else
					tamerExpLabel.color = Color.red;
				
				UI.Button tamerButton = (UI.Button)base.gameObject.transform.FindChild("SkillTab").FindChild("Tamer/Button").GetComponent<UI.Button>();
				tamerButton.touchable = true;
			}
			
			for( int skillListNo = 0; skillListNo < 8; skillListNo++ )
			{
				// Row n is filled from eFoodSkill n, and every skill compares its cost against the
				// same food experience pool.
				int skillLv = Storage.PartyStorage.GetInstance().GetFoodSkillLv( (eFoodSkill)skillListNo );
				
				string skillListName = "List" + skillListNo.ToString();
				
				UI.Label skillLvLabel = (UI.Label)base.gameObject.transform.FindChild("SkillTab").FindChild(skillListName + "/LV").GetComponent<UI.Label>();
				skillLvLabel.text = "Lv" + skillLv.ToString();
				
				// 最大のとき
				if( RECIPE_LIST_IN_PAGE <= skillLv )
				{
					UI.Label skillExpLabel = (UI.Label)base.gameObject.transform.FindChild("SkillTab").FindChild(skillListName + "/Exp").GetComponent<UI.Label>();
					skillExpLabel.visible = false;
					
					UI.Button skillButton = (UI.Button)base.gameObject.transform.FindChild("SkillTab").FindChild(skillListName + "/Button").GetComponent<UI.Button>();
					skillButton.touchable = false;
				}
				// 最大でないとき
				else
				{
					int foodExp = Storage.PartyStorage.GetInstance().GetFoodExp();
					int nextFoodSkillExp = Storage.PartyStorage.GetInstance().GetNextFoodExp( (eFoodSkill)skillListNo );
					
					UI.Label skillExpLabel = (UI.Label)base.gameObject.transform.FindChild("SkillTab").FindChild(skillListName + "/Exp").GetComponent<UI.Label>();
					skillExpLabel.visible = true;
					skillExpLabel.text = "必要熟練度　" + nextFoodSkillExp.ToString();
					
					if( nextFoodSkillExp <= foodExp )
						skillExpLabel.color = Color.white;
					else
						skillExpLabel.color = Color.red;
					
					UI.Button skillButton = (UI.Button)base.gameObject.transform.FindChild("SkillTab").FindChild(skillListName + "/Button").GetComponent<UI.Button>();
					skillButton.touchable = true;
				}
			}
		}
		
		/*
		 * 料理リストチェック表示 
		 * */
		protected void _CheckRecipeDisplay()
		{
			// Fills the ten rows of the current page; e.g. page 2, row 3 shows food index 23.
			for( int idx = 0; idx < RECIPE_LIST_IN_PAGE; idx++ )
			{
				int foodIdx = (m_Page * RECIPE_LIST_IN_PAGE) + idx;
				
				// Indices of 60 or more collapse the row by scaling it to zero. With six pages of
				// ten, the last index is 59, so every row is shown.
				if( foodIdx < 60 )
				{
					string recipeListName = "List" + idx.ToString();
					
					Lib.Trans tf = (Lib.Trans)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName).GetComponent<Lib.Trans>();
					tf.scaleF = 1.0f;
					
					stFoodData foodData = ZenbeZoManager.GetFoodDataFromIdx( foodIdx );
					
					UI.Label foodName = (UI.Label)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName + "/Name").GetComponent<UI.Label>();
					foodName.text = foodData.name;
					
					// The food index is cast straight to eFood, so food data and learned state
					// line up only while both use the same order.
					eFood food = (eFood)foodIdx;
					
					// Learned recipes get the finished background and a check mark. Unlearned ones
					// get the default background, and the LearnOK mark appears only when
					// _IsLearnable passes.
					if( Storage.PartyStorage.GetInstance().IsRecipeLearned( food ) )
					{
						Lib.SpriteRend recipeListBG = (Lib.SpriteRend)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName + "/BG").GetComponent<Lib.SpriteRend>();
						recipeListBG.LoadMultiple( "Pet/Textures/CookStatusTabCookingParts", "CookStatusTabCookingParts_EndSkill", -1 );
						
						Lib.SpriteRend recipeListCheck = (Lib.SpriteRend)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName + "/Check").GetComponent<Lib.SpriteRend>();
						recipeListCheck.visible = true;
						
						Lib.SpriteRend learnableMark = (Lib.SpriteRend)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName + "/LearnOK").GetComponent<Lib.SpriteRend>();
						learnableMark.visible = false;
					}
					else
					{
						Lib.SpriteRend recipeListBG = (Lib.SpriteRend)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName + "/BG").GetComponent<Lib.SpriteRend>();
						recipeListBG.LoadMultiple( "Pet/Textures/CookStatusTabCookingParts", "CookStatusTabCookingParts_DefSkill", -1 );
						
						Lib.SpriteRend recipeListCheck = (Lib.SpriteRend)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName + "/Check").GetComponent<Lib.SpriteRend>();
						recipeListCheck.visible = false;
						
						Lib.SpriteRend learnableMark = (Lib.SpriteRend)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName + "/LearnOK").GetComponent<Lib.SpriteRend>();
						
						if( true == this._IsLearnable( food ) )
							learnableMark.visible = true;
						else
							learnableMark.visible = false;
					}
				}
				else
				{
					string recipeListName = "List" + idx.ToString();
					
					Lib.Trans tf = (Lib.Trans)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName).GetComponent<Lib.Trans>();
					tf.scaleF = 0.0f;
				}
			}
		}
		
		//--------------------------------------------------------------
		
		private void _ButtonCallback( int id )
		{
			/* メインモードでないなら処理しない */
			if( false == this.IsMainMode() )
				return;
			
			// The id is whatever value the button passes; an id matching no case falls through the
			// switch and nothing happens.
			eButton button = (eButton)id;
			
			switch( button )
			{
				// 戻る
				case eButton.Return:
				{
					// SEの再生
					Lib.Audio.GetClass().PlaySE( "CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
					
					this._GoNextScene( "PetMain" );
					
				}break;
				
				// タブ変更
				case eButton.SkillTab:
				{
					// The tab sound plays even when the tab is already open, but the window is
					// rebuilt only on a real change, so the current selection survives.
					Lib.Audio.GetClass().PlaySE( "TabSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
					
					if( m_Category != eCategory.Skill )
						this._DisplayTabWindow( eCategory.Skill, 0 );
				
				}break;
				
				case eButton.CookTab:
				{
					Lib.Audio.GetClass().PlaySE( "TabSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
					
					if( m_Category != eCategory.Cook )
						this._DisplayTabWindow( eCategory.Cook, 0 );
				
				}break;
				
				// 調教師
				case eButton.Tamer:
				{
					// The tamer callback does not read this field and clears it to None after the
					// dialog.
					m_SelectedBtn = button;
					
					string skillName = ZenbeZoManager.GetTamerSkillName();
					int needExp = Storage.PartyStorage.GetInstance().GetNextTamerExp();
					int currentExp = Storage.PartyStorage.GetInstance().GetFoodExp();
					
					// Confirmation appears only when current experience reaches the cost. For
					// example, 200 against 150 asks yes or no, while 100 against 150 shows the
					// not-enough message with no callback.
					if( currentExp >= needExp )
					{
						string str = string.Concat(
							"\nレベルアップさせますか？",
							"\nスキル：", skillName,
							"\n必要熟練度：", needExp.ToString(),
							"\n現在の熟練度：", currentExp.ToString() );
						m_Alert.Generate( Alert.AlertPopUp.eType.YesNo, str, _TamerSkillUpCallback, 0, 999, 0 );
					}
					else
					{
						m_Alert.Generate( Alert.AlertPopUp.eType.OK, "\n\n熟練度が足りないようです", null, 0, 999, 0 );
					}
				
				}break;
				
				// 料理スキル
				case eButton.Grill:
				case eButton.Boil:	
				case eButton.Fry:	
				case eButton.Cut:
				case eButton.Decorate:
				case eButton.Taste:
				case eButton.Know:
				case eButton.Create:
				{
					// Must be set before the alert opens, because _FoodSkillUpCallback recomputes
					// the skill from this field.
					m_SelectedBtn = button;
					
					// Button to skill index: Fry (13) - Grill (11) gives eFoodSkill 2.
					eFoodSkill foodSkill = (eFoodSkill)((int)button - (int)eButton.Grill);
					
					string skillName = ZenbeZoManager.GetFoodSkillName( foodSkill );
					int needExp = Storage.PartyStorage.GetInstance().GetNextFoodExp( foodSkill );
					int currentExp = Storage.PartyStorage.GetInstance().GetFoodExp();
					
					if( currentExp >= needExp )
					{
						string str = string.Concat(
							"\nレベルアップさせますか？",
							"\nスキル：", skillName,
							"\n必要熟練度：", needExp.ToString(),
							"\n現在の熟練度：", currentExp.ToString() );
						m_Alert.Generate( Alert.AlertPopUp.eType.YesNo, str, _FoodSkillUpCallback, 0, 999, 0 );
					}
					else
					{
						m_Alert.Generate( Alert.AlertPopUp.eType.OK, "\n\n熟練度が足りないようです", null, 0, 999, 0 );
					}
				
				}break;
				
				// スキルアップ
				case eButton.SkillUp:
					// Opens the learn dialog for the highlighted recipe row, the same path as a
					// second tap on that row.
					this._PopConfirmWindow();
				break;
				
				// 料理リスト
				case eButton.List0:
				case eButton.List1:
				case eButton.List2:
				case eButton.List3:
				case eButton.List4:
				case eButton.List5:
				case eButton.List6:
				case eButton.List7:
				case eButton.List8:
				case eButton.List9:
				{
					// The first tap on a row selects it and fills the inspect panel; a second tap
					// on the same row opens the learn dialog.
					if( m_SelectedBtn == button )
					{
						this._PopConfirmWindow();
					}
					else
					{
						Lib.Audio.GetClass().PlaySE( "DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
						
						this._DispSelectedBtn( button );
					}
					
				}break;
				
				// ページ切り替え
				case eButton.Back:
				{
					Lib.Audio.GetClass().PlaySE( "DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
					
					// Pages wrap: Back from page 0 goes to page 5 (_GetMaxPage() - 1), and Next
					// from page 5 returns to 0.
					int page = m_Page - 1;
					if( page < 0 )
						page = this._GetMaxPage() - 1;
					
					// Changing page goes through _DisplayTabWindow, which drops the current
					// selection.
					this._DisplayTabWindow( eCategory.Cook, page );
				
				}break;
				
				case eButton.Next:
				{
					Lib.Audio.GetClass().PlaySE( "DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
					
					int page = m_Page + 1;
					if( page >= this._GetMaxPage() )
						page = 0;
					
					this._DisplayTabWindow( eCategory.Cook, page );
				
				}break;
			}
		}
		
		//--------------------------------------------------------------
		
		private void _DisplayTabWindow( eCategory cat, int page )
		{
			/* 正しくないか */
			if( eCategory.None == cat )
				return;
			
			// Tabs are shown and hidden by scaling their roots to 1 or 0. Switching tab or page
			// always clears the selection first.
			m_Category = cat;
			m_SelectedBtn = eButton.None;
			
			// 料理スキル
			if( eCategory.Skill == cat )
			{
				Lib.Trans tf1 = (Lib.Trans)base.gameObject.transform.FindChild("SkillTab").GetComponent<Lib.Trans>();
				tf1.scaleF = 1.0f;
				
				Lib.Trans tf2 = (Lib.Trans)base.gameObject.transform.FindChild("CookTab").GetComponent<Lib.Trans>();
				tf2.scaleF = 0.0f;
				
				// The page argument is not used for the Skill tab.
				m_Page = -1;
				
				this._CheckFoodSkillDisplay();
			}
			// 料理リスト
			else
			{
				Lib.Trans tf1 = (Lib.Trans)base.gameObject.transform.FindChild("SkillTab").GetComponent<Lib.Trans>();
				tf1.scaleF = 0.0f;
				
				Lib.Trans tf2 = (Lib.Trans)base.gameObject.transform.FindChild("CookTab").GetComponent<Lib.Trans>();
				tf2.scaleF = 1.0f;
				
				m_Page = page;
				
				UI.Label pageLabel = (UI.Label)base.gameObject.transform.FindChild("CookTab").FindChild("Page/Text").GetComponent<UI.Label>();
				// Shows the page one-based, e.g. m_Page 0 gives "1/6".
				pageLabel.text = (m_Page + 1).ToString() + "/" + this._GetMaxPage().ToString();
				
				// m_SelectedBtn is None at this point, so this clears every highlight and blanks
				// the inspect panel before the rows are refilled.
				this._DispSelectedBtn( m_SelectedBtn );
				this._CheckRecipeDisplay();
			}
		}
		
		private void _DispSelectedBtn( eButton btn )
		{
			// Hides all ten row highlights first, then shows only the selected row's highlight and
			// fills the inspect panel. A button outside None and List0..List9 leaves the
			// highlights off and the panel unchanged.
			m_SelectedBtn = btn;
			
			// 料理リストのタグを初期化
			Lib.SpriteRend[] recipeListTag = new Lib.SpriteRend[ RECIPE_LIST_IN_PAGE ];
			for( int idx = 0; idx < RECIPE_LIST_IN_PAGE; idx++ )
			{
				string recipeListName = "List" + idx.ToString();
				
				recipeListTag[ idx ] = (Lib.SpriteRend)base.gameObject.transform.FindChild("CookTab").FindChild("RecipeList/" + recipeListName + "/SelectedBG").GetComponent<Lib.SpriteRend>();
				recipeListTag[ idx ].visible = false;
			}
			
			switch( m_SelectedBtn )
			{
				// 選択なし
				case eButton.None:
				{
					// 料理データの表示
					this._DispFood( eFood.None );
				
				}break;
				
				// 料理データ
				case eButton.List0:
				case eButton.List1:
				case eButton.List2:
				case eButton.List3:
				case eButton.List4:
				case eButton.List5:
				case eButton.List6:
				case eButton.List7:
				case eButton.List8:
				case eButton.List9:
				{
					int foodNo      = (int)m_SelectedBtn - (int)eButton.List0;
					// Row to food: on page 3, List4 gives 3 * 10 + 4 = 34.
					int foodIdx     = (m_Page * RECIPE_LIST_IN_PAGE) + foodNo;
					eFood food      = (eFood)foodIdx;
					
					// 料理データの表示
					this._DispFood( food );
					
					recipeListTag[ foodNo ].visible = true;
				
				}break;
			}
		}
		
		private void _DispFood( eFood food )
		{
			// With a real food, the inspect panel shows name, cost, rewards, up to three skill
			// conditions and four materials, each colored red when not met. With eFood.None it
			// blanks every field and disables the learn button.
			Transform t = base.gameObject.transform.FindChild("CookTab").FindChild("Inspect");
			
			if( eFood.None != food )
			{
				stFoodData foodData = ZenbeZoManager.GetFoodDataFromIdx( (int)food );
				
				// 料理画像を表示
				Lib.SpriteRend foodIcon = t.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				foodIcon.visible = true;
				
				UI.Button learnHandler = t.FindChild("Button").GetComponent<UI.Button>();
				
				// ボタン有効
				if( false == Storage.PartyStorage.GetInstance().IsRecipeLearned( food ) )
				{
					learnHandler.touchable = true;
				}
				// ボタン無効
				else
				{
					learnHandler.touchable = false;
				}
				
				UI.Label foodLabel = t.FindChild("Name").GetComponent<UI.Label>();
				foodLabel.text = foodData.name;
				
				UI.Label foodPrice = t.FindChild("Price").GetComponent<UI.Label>();
				// 習得ずみ
				if( true == Storage.PartyStorage.GetInstance().IsRecipeLearned( food ) )
				{
					// The price text is blank once the recipe is learned, but its color is still
					// set further down.
					foodPrice.text = string.Empty;
				}
				// 未習得のレシピ
				else
				{
					foodPrice.text = "必要熟練度　" + foodData.exp;
				}
				
				UI.Label expLabel = t.FindChild("Explain").GetComponent<UI.Label>();
				expLabel.text = "上昇忠誠心　+" + foodData.getLoyalty +"　獲得熟練度　+" + foodData.getExp;
				
				UI.Label conditionHeaderLabel = t.FindChild("Condition/Header").GetComponent<UI.Label>();
				conditionHeaderLabel.text = "習得条件：";
				
				UI.Label condition1Label = t.FindChild("Condition/List0").GetComponent<UI.Label>();
				// The first condition slot reads なし when there is no requirement; the other two
				// slots are left blank instead.
				if( eFoodSkill.None != foodData.skill[0] )
				{
					condition1Label.text = ZenbeZoManager.GetFoodSkillName( foodData.skill[0] ) + " Lv" + foodData.skillLv[0];
				}
				else
				{
					condition1Label.text = "なし";
				}
				
				UI.Label condition2Label = t.FindChild("Condition/List1").GetComponent<UI.Label>();
				if( eFoodSkill.None != foodData.skill[1] )
				{
					condition2Label.text = ZenbeZoManager.GetFoodSkillName( foodData.skill[1] ) + " Lv" + foodData.skillLv[1];
				}
				else
				{
					condition2Label.text = string.Empty;
				}
				
				UI.Label condition3Label = t.FindChild("Condition/List2").GetComponent<UI.Label>();
				if( eFoodSkill.None != foodData.skill[2] )
				{
					condition3Label.text = ZenbeZoManager.GetFoodSkillName( foodData.skill[2] ) + " Lv" + foodData.skillLv[2];
				}
				else
				{
					condition3Label.text = string.Empty;
				}
				
				// 素材
				for( int i = 0; i < 4; i++ )
				{
					string materialName = "Material" + i.ToString();
					UI.Label materialLabel = t.FindChild(materialName).GetComponent<UI.Label>();
					
					// Compares the stack held in ItemStorage with the required quantity; e.g.
					// holding 2 of 3 shows the line in red.
					if( eMaterial.None != foodData.material[i] )
					{
						ushort materialID = ZenbeZoManager.GetMaterialID( foodData.material[i] );
						
						materialLabel.text = ZenbeZoManager.GetName( materialID ) + " x" + foodData.materialNum[i];
						
						int materialNum = Storage.ItemStorage.GetInstance().GetStackItemNum( materialID );
						
						if( materialNum >= foodData.materialNum[i] )
							materialLabel.color = Color.white;
						else
							materialLabel.color = Color.red;
					}
					else
					{
						materialLabel.text = string.Empty;
					}
				}
				
				// Colors are applied after all texts are set, and an empty condition slot is
				// always white.
				int currentFoodExp = Storage.PartyStorage.GetInstance().GetFoodExp();
				
				if( currentFoodExp < foodData.exp )
					foodPrice.color = Color.red;
				else
					foodPrice.color = Color.white;
				
				if( eFoodSkill.None != foodData.skill[0] )
				{
					int currentSkillLv = Storage.PartyStorage.GetInstance().GetFoodSkillLv( foodData.skill[0] );
					
					if( currentSkillLv < foodData.skillLv[0] )
						condition1Label.color = Color.red;
					else
						condition1Label.color = Color.white;
				}
				else
				{
					condition1Label.color = Color.white;
				}
				
				if( eFoodSkill.None != foodData.skill[1] )
				{
					int currentSkillLv = Storage.PartyStorage.GetInstance().GetFoodSkillLv( foodData.skill[1] );
					
					if( currentSkillLv < foodData.skillLv[1] )
						condition2Label.color = Color.red;
					else
						condition2Label.color = Color.white;
				}
				else
				{
					condition2Label.color = Color.white;
				}
				
				if( eFoodSkill.None != foodData.skill[2] )
				{
					int currentSkillLv = Storage.PartyStorage.GetInstance().GetFoodSkillLv( foodData.skill[2] );
					
					if( currentSkillLv < foodData.skillLv[2] )
						condition3Label.color = Color.red;
					else
						condition3Label.color = Color.white;
				}
				else
				{
					condition3Label.color = Color.white;
				}
			}
			else
			{
				// 料理画像を非表示
				Lib.SpriteRend foodIcon = t.FindChild("Icon").GetComponent<Lib.SpriteRend>();
				foodIcon.visible = false;
				
				// ボタン無効
				UI.Button learnHandler = t.FindChild("Button").GetComponent<UI.Button>();
				learnHandler.touchable = false;
				
				UI.Label foodLabel = t.FindChild("Name").GetComponent<UI.Label>();
				foodLabel.text = "なし";
				
				UI.Label foodPrice = t.FindChild("Price").GetComponent<UI.Label>();
				foodPrice.text = string.Empty;
				
				UI.Label expLabel = t.FindChild("Explain").GetComponent<UI.Label>();
				expLabel.text = string.Empty;
				
				UI.Label conditionHeaderLabel = t.FindChild("Condition/Header").GetComponent<UI.Label>();
				conditionHeaderLabel.text = string.Empty;
				
				UI.Label condition1Label = t.FindChild("Condition/List0").GetComponent<UI.Label>();
				condition1Label.text = string.Empty;
				
				UI.Label condition2Label = t.FindChild("Condition/List1").GetComponent<UI.Label>();
				condition2Label.text = string.Empty;
				
				UI.Label condition3Label = t.FindChild("Condition/List2").GetComponent<UI.Label>();
				condition3Label.text = string.Empty;
				
				// 素材
				for( int i = 0; i < 4; i++ )
				{
					string materialName = "Material" + i.ToString();
					UI.Label materialLabel = t.FindChild(materialName).GetComponent<UI.Label>();
					
					materialLabel.text = string.Empty;
				}
			}
		}
		
		//--------------------------------------------------------------
		
		private bool _IsLearnable( eFood food )
		{
			// Returns true only when three things hold: food experience reaches the recipe cost,
			// every non-empty skill condition is at or above its level, and the recipe is not yet
			// learned. Materials are not checked here. Example: cost 50 with 80 experience, but a
			// condition of Boil Lv3 with Boil at 2, gives false.
			stFoodData foodData = ZenbeZoManager.GetFoodDataFromIdx( (int)food );
			
			bool ret = true;
			
			int currentFoodExp = Storage.PartyStorage.GetInstance().GetFoodExp();
			if( currentFoodExp < foodData.exp )
				ret = false;
			
			if( eFoodSkill.None != foodData.skill[0] )
			{
				int currentSkillLv = Storage.PartyStorage.GetInstance().GetFoodSkillLv( foodData.skill[0] );
				if( currentSkillLv < foodData.skillLv[0] )
					ret = false;
			}
			
			if( eFoodSkill.None != foodData.skill[1] )
			{
				int currentSkillLv = Storage.PartyStorage.GetInstance().GetFoodSkillLv( foodData.skill[1] );
				if( currentSkillLv < foodData.skillLv[1] )
					ret = false;
			}
			
			if( eFoodSkill.None != foodData.skill[2] )
			{
				int currentSkillLv = Storage.PartyStorage.GetInstance().GetFoodSkillLv( foodData.skill[2] );
				if( currentSkillLv < foodData.skillLv[2] )
					ret = false;
			}
			
			if( Storage.PartyStorage.GetInstance().IsRecipeLearned( food ) )
			{
				ret = false;
			}
			
			return ret;
		}
		
		private int _GetMaxPage()
		{
			// Fixed at six pages, which at ten rows per page matches the 60-index limit in
			// _CheckRecipeDisplay.
			return 6;
		}
		
		private void _PopConfirmWindow()
		{
			// Derives the recipe from m_SelectedBtn and m_Page, so it must run while a List row is
			// selected on the current page.
			int foodNo  = (int)m_SelectedBtn - (int)eButton.List0;
			int foodIdx = (m_Page * RECIPE_LIST_IN_PAGE) + foodNo;
			
			if( true == this._IsLearnable( (eFood)foodIdx ) )
			{
				stFoodData foodData = ZenbeZoManager.GetFoodDataFromIdx( foodIdx );
				
				int currentExp = Storage.PartyStorage.GetInstance().GetFoodExp();
				
				// 習得確認
				string message = string.Concat(
					"\nレシピを習得しますか？",
					"\nレシピ：", foodData.name,
					"\n必要熟練度：", foodData.exp,
					"\n現在の熟練度：", currentExp.ToString() );
				m_Alert.Generate( Alert.AlertPopUp.eType.YesNo, message, _LearnRecipeCallback, 0, 999, 0 );
			}
			else
			{
				// When the recipe is not learnable, the message separates an already learned
				// recipe from unmet conditions.
				if( Storage.PartyStorage.GetInstance().IsRecipeLearned( (eFood)foodIdx ) )
				{
					// すでに習得済みのレシピです
					m_Alert.Generate( Alert.AlertPopUp.eType.OK, "\n\nそのレシピは\n既に習得しています", null, 0, 999, 0 );
				}
				else
				{
					// 条件を満たしていません
					m_Alert.Generate( Alert.AlertPopUp.eType.OK, "\n\n条件を満たしていない為\nレシピを習得する事ができません", null, 0, 999, 0 );
				}
			}
		}
		
		/// <summary>
		/// On yes, raises the tamer level and redraws the experience total and the skill rows; on
		/// either answer it clears the selection.
		/// </summary>
		private void _TamerSkillUpCallback( bool isYesNo, int value )
		{
			if( true == isYesNo )
			{
				// The level is raised before the labels are redrawn, so they show the new level
				// and cost.
				Storage.PartyStorage.GetInstance().GrowTamerLv();
				
				Lib.Audio.GetClass().PlaySE( "LevelUpSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
				
				string skillName = ZenbeZoManager.GetTamerSkillName();
				
				string str = "\n\nスキル「" + skillName + "」を\nアップさせました！";
				m_Alert.Generate( Alert.AlertPopUp.eType.OK, str, null, 0, 999, 0 );
				
				this._CheckExpDisplay();
				this._CheckFoodSkillDisplay();
			}
			
			m_SelectedBtn = eButton.None;
		}
		
		private void _FoodSkillUpCallback( bool isYesNo, int value )
		{
			if( true == isYesNo )
			{
				// The skill is recovered from m_SelectedBtn, set when the skill button was tapped;
				// if the field changed while the dialog was open, a different skill would be
				// raised.
				eFoodSkill foodSkill = (eFoodSkill)((int)m_SelectedBtn - (int)eButton.Grill);
				
				Storage.PartyStorage.GetInstance().GrowFoodSkillLv( foodSkill );
				
				Lib.Audio.GetClass().PlaySE( "LevelUpSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
				
				string skillName = ZenbeZoManager.GetFoodSkillName( foodSkill );
				
				string str = "\n\nスキル「" + skillName + "」を\nアップさせました！";
				m_Alert.Generate( Alert.AlertPopUp.eType.OK, str, null, 0, 999, 0 );
				
				this._CheckExpDisplay();
				this._CheckFoodSkillDisplay();
			}
			
			// Cleared on yes and no alike.
			m_SelectedBtn = eButton.None;
		}
		
		/// <summary>
		/// Unlike the skill callbacks, this keeps m_SelectedBtn, so the learned row stays
		/// highlighted and the inspect panel is redrawn for it from the updated learned state.
		/// </summary>
		private void _LearnRecipeCallback( bool isYesNo, int value )
		{
			if( true == isYesNo )
			{
				// Same row-to-food arithmetic as _PopConfirmWindow; m_Page and m_SelectedBtn must
				// not change while the dialog is open.
				int foodNo  = (int)m_SelectedBtn - (int)eButton.List0;
				int foodIdx = (m_Page * RECIPE_LIST_IN_PAGE) + foodNo;
				
				eFood food = (eFood)foodIdx;
				
				Storage.PartyStorage.GetInstance().LearnRecipe( food );
				
				Lib.Audio.GetClass().PlaySE( "LevelUpSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false) );
				
				stFoodData foodData = ZenbeZoManager.GetFoodDataFromIdx( foodIdx );
				
				string str = "\n\nレシピ「" + foodData.name + "」を\n習得しました！";
				m_Alert.Generate( Alert.AlertPopUp.eType.OK, str, null, 0, 999, 0 );
				
				this._DispFood( food );
				this._CheckExpDisplay();
				// Redrawing the rows refreshes the check marks and LearnOK marks, which depend on
				// the learned state and the experience total.
				this._CheckRecipeDisplay();
			}
		}
		
		protected void _TutorialBoardCallback( Tutorial.TutorialBoardPopUp.eType type )
		{
		}
	}
}
