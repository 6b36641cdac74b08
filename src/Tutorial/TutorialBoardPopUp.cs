/*
 * Shows a multi-page tutorial board as a pop-up, lets the player page through it, and reports the
 * board type through a callback when it closes. Generate instantiates the prefab, shows the first
 * page and starts the opening state. Each frame, Update runs two state machines: first the
 * page-flip machine in _PageAnimUpdate, then the open/close machine in m_Step. Button presses go
 * through _ButtonCallback, which ignores input while either machine is running. Pressing Next on
 * the last page sets an event flag, plays the closing animation, waits on an alarm, then destroys
 * the pop-up and invokes the callback.
 */
using UnityEngine;
using Common;

namespace Tutorial {
	public class TutorialBoardPopUp : MonoBehaviour {
		//ローカル列挙
		private enum eStep {
			None = -1,
			OpenReady,
			OpenWait,
			CloseReady,
			CloseWait,
			AlarmWait,
		}

		/// <summary>
		/// Page-flip sequence. Ready hides the controls, Angle1st swaps to the blank canvas at the
		/// first angle, Angle2nd loads the new page at the second angle, and WaitEnd waits for the
		/// rotation to stop.
		/// </summary>
		private enum ePageStep {
			None = -1,
			Ready,
			Angle1st,
			Angle2nd,
			WaitEnd,
		}

		/// <summary>
		/// Values 0 to 4 index the rows of TUTORIAL_IMG and the entries of TUTORIAL_PAGE_NUM.
		/// Generate rejects None, and Num equals the row count.
		/// </summary>
		public enum eType {
			None = -1,

			GetItem,		//アイテムを取った時
			GameOver,		//ゲームオーバー直前
			PetStart,		//ペット出現時
			Cooking,		//料理が出来た時
			PetClear,		//ペットの館オープン時

			Num,
		}

		/// <summary>
		/// _ButtonCallback casts the button id to this enum, so 0 means Back and 1 means Next.
		/// </summary>
		private enum eButton {
			Back,
			Next,
		}

		private const float POPUP_DEFAULT_SCALE_X = 1f;
		private const float POPUP_SPEED_SCALE_X = 0.04f;

		private const string WAIT_ALARM = "WAIT_TUTBOARD";
		private const float WAIT_INTERVAL = 0.5f;	//ポップアップ終了待ち間隔

		private const float PAGE_ROTATE_SPEED = 15f;	//ページのめくれる速さ
		/// <summary>
		/// A flip targets a full turn: +360 for Back and -360 for Next.
		/// </summary>
		private const float PAGE_ROTATE_SUM = 360f;		//現在ページと次ページの角度の違い

		/// <summary>
		/// Back uses a positive speed and waits for the angle to reach at least 90 and then 270.
		/// Next uses a negative speed and waits for it to fall to 270 and then 90.
		/// </summary>
		private const float PAGE_FIRST_CHECK_BACK = 90f;
		private const float PAGE_FIRST_CHECK_NEXT = 270f;
		private const float PAGE_SECOND_CHECK_BACK = 270f;
		private const float PAGE_SECOND_CHECK_NEXT = 90f;

		//ステップ
		private eStep m_Step = eStep.None;
		private ePageStep m_PageStep = ePageStep.None;

		//ポップアップ
		private GameObject m_PopUp;

		//ポップアップタイプ
		private eType m_Type = eType.None;
		//コールバック
		private System.Action<eType> m_SelectedCallback;

		//表示データ
		private int m_Page;

		//フラグ
		private uint m_Flag;

		/// <summary>
		/// Bits in m_Flag. GENERATE is set from Generate until Erase. BACK_PAGE or NEXT_PAGE
		/// records the direction of the current flip and is cleared in WaitEnd.
		/// </summary>
		private const uint FLAG_GENERATE	= 0x0001;
		private const uint FLAG_BACK_PAGE	= 0x0002;
		private const uint FLAG_NEXT_PAGE	= 0x0004;

		//テクスチャ
		private string[,] TUTORIAL_IMG = new string[,] {
			{"Tutorial/Textures/TutorialBoard00_00", "Tutorial/Textures/TutorialBoard00_01", "Tutorial/Textures/TutorialBoard00_02", string.Empty, string.Empty},
			{"Tutorial/Textures/TutorialBoard01_00", "Tutorial/Textures/TutorialBoard01_01", "Tutorial/Textures/TutorialBoard01_02", string.Empty, string.Empty},
			{"Tutorial/Textures/TutorialBoard02_00", "Tutorial/Textures/TutorialBoard02_01", "Tutorial/Textures/TutorialBoard02_02", "Tutorial/Textures/TutorialBoard02_03", "Tutorial/Textures/TutorialBoard02_04"},
			{"Tutorial/Textures/TutorialBoard03_00", "Tutorial/Textures/TutorialBoard03_01", "Tutorial/Textures/TutorialBoard03_02", "Tutorial/Textures/TutorialBoard03_03", string.Empty},
			{"Tutorial/Textures/TutorialBoard04_00", "Tutorial/Textures/TutorialBoard04_01", "Tutorial/Textures/TutorialBoard04_02", "Tutorial/Textures/TutorialBoard04_03", string.Empty},
		};

		/// <summary>
		/// A blank board image, shown mid-flip between the old and new page textures.
		/// </summary>
		private string TUTORIAL_CANVAS = "Tutorial/Textures/TutorialBoardCanvas";

		//ページ数
		private int[] TUTORIAL_PAGE_NUM =
		{
			3,	//アイテム
			3,	//ゲームオーバー
			5,	//ペット出現時
			4,	//料理
			4,	//ペットクリア
		};


		//----------------------------
		// 標準関数
		//----------------------------
		public void Awake() {
			// Both machines start idle, so Update does nothing until Generate runs.
			m_Step = eStep.None;
			m_PageStep = ePageStep.None;
		}

		public void Update() {
			// The page machine runs before the open/close machine in every frame.
			_PageAnimUpdate();

			switch(m_Step) {
			case eStep.None:
				break;
			case eStep.OpenReady:
				{
					// Sets the scale target to full width. Generate has already set the scale to
					// 0, so the board grows horizontally from nothing.
					Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
					
					trans.dstScaleX = POPUP_DEFAULT_SCALE_X;
					trans.speedScaleX = POPUP_SPEED_SCALE_X;

					//開く音
					Lib.Audio.GetClass().PlaySE("OpenSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());

					m_Step = eStep.OpenWait;
				}
				break;
			case eStep.OpenWait:
				{
					Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
					// Opening ends when the scale animation stops. From then on IsAnimated can
					// return false, so button presses are accepted.
					if(trans.isAnimated == false) {
						m_Step = eStep.None;
					}
				}
				break;
			case eStep.CloseReady:
				{
					Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
					
					trans.dstScaleX = 0f;
					// The negative speed shrinks the board back toward zero width.
					trans.speedScaleX = -POPUP_SPEED_SCALE_X;
					
					//閉じる音
					Lib.Audio.GetClass().PlaySE("CloseSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					
					m_Step = eStep.CloseWait;
				}
				break;
			case eStep.CloseWait:
				{
					Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
					if(trans.isAnimated == false) {
						//ウェイト開始
						Lib.Alarm.GetClass().Set(WAIT_ALARM, WAIT_INTERVAL);
						
						m_Step = eStep.AlarmWait;
					}
				}
				break;
			case eStep.AlarmWait:
				if(Lib.Alarm.GetClass().IsRest(WAIT_ALARM) == false) {
					// Erase and the reset to None run before the callback, so isOpen is already
					// false inside it. The callback must have been assigned through the callback
					// property beforehand.
					this.Erase();

					m_Step = eStep.None;

					//コールバック
					m_SelectedCallback(m_Type);
				}
				break;
			}
		}

		public void OnGUI() {
		}

		//----------------------------
		// 自作関数
		//----------------------------
		public void Generate(TutorialBoardPopUp.eType tutorialType) {
			//チュートリアルがなかったらポップアップ表示しない
			if(tutorialType == TutorialBoardPopUp.eType.None) {
				return;
			}

			//ポップアップ自体の生成
			m_PopUp = Object.Instantiate(Resources.Load("Tutorial/Prefabs/TutorialBoard")) as GameObject;
			m_PopUp.transform.localPosition = Vector3.zero;

			SetFlag(FLAG_GENERATE);

			this.m_Type = tutorialType;
			this.m_Page = 0;

			//ボタンの初期化
			UI.Button backButton = m_PopUp.transform.FindChild("PopUp").FindChild("Back Button").GetComponent<UI.Button>();
			backButton.pushedCallback = _ButtonCallback;
			// Back is disabled because the board opens on page index 0.
			backButton.touchable = false;
			UI.Button nextButton = m_PopUp.transform.FindChild("PopUp").FindChild("Next Button").GetComponent<UI.Button>();
			nextButton.pushedCallback = _ButtonCallback;

			//ラベルの初期化
			UI.Label pageLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Page").GetComponent<UI.Label>();
			// For example, GetItem on page index 0 shows "1 / 3".
			pageLabel.text = (m_Page+1).ToString() + " / " + TUTORIAL_PAGE_NUM[(int)m_Type].ToString();

			//ボード表示の初期化
			Lib.SpriteRend boardRend = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.SpriteRend>();
			// Rows follow eType and columns follow the page index. TUTORIAL_PAGE_NUM keeps m_Page
			// below each row's count, so the empty trailing slots are never reached.
			boardRend.LoadSingle(TUTORIAL_IMG[(int)m_Type, m_Page]);

			//初期状態を小さくしてから始める
			Lib.Trans toScale = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
			// Starts at zero width so that the OpenReady step in Update can grow it.
			toScale.scaleX = 0f;

			//ステップ
			m_Step = eStep.OpenReady;
		}

		public void Erase() {
			//ポップアップの破棄
			Object.Destroy(m_PopUp);
			m_PopUp = null;

			ResFlag(FLAG_GENERATE);
		}

		/// <summary>
		/// Receives the board type once the board has finished closing. This property is
		/// write-only.
		/// </summary>
		public System.Action<eType> callback {
			set {
				m_SelectedCallback = value;
			}
		}

		/// <summary>
		/// アニメーション中かどうかを返します
		/// </summary>
		public bool IsAnimated() {
			// True while opening, closing, waiting on the alarm, or flipping a page.
			if(m_Step != eStep.None) {
				return true;
			}
			if(m_PageStep != ePageStep.None) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 開いているかどうかを返します
		/// </summary>
		public bool isOpen {
			// True from Generate until Erase, including during the closing animation and the alarm
			// wait.
			get { return ChkFlag(FLAG_GENERATE); }
		}

		//ボタンのコールバック
		private void _ButtonCallback(int id) {
			
			// Presses during any animation are dropped, including while the board is opening.
			if(IsAnimated() == true) {
				return;
			}

			switch((TutorialBoardPopUp.eButton)id) {
			case eButton.Back:
				_GoBackPage();
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
				break;
			case eButton.Next:
				// On the last page, Next closes the board instead of flipping.
				if(m_Page >= TUTORIAL_PAGE_NUM[(int)m_Type]-1) {
					//プロセスフラグを立てる
					if(m_Type == TutorialBoardPopUp.eType.GetItem) {
						Storage.ProcessManager.GetInstance().SetEventFlag(1ul);
					}
					else if(m_Type == TutorialBoardPopUp.eType.GameOver) {
						Storage.ProcessManager.GetInstance().SetEventFlag(2ul);
					}
					else if(m_Type == TutorialBoardPopUp.eType.PetStart) {
						Storage.ProcessManager.GetInstance().SetEventFlag(32ul);
					}
					else if(m_Type == TutorialBoardPopUp.eType.Cooking) {
						Storage.ProcessManager.GetInstance().SetEventFlag(64ul);
					}
					else if(m_Type == TutorialBoardPopUp.eType.PetClear) {
						Storage.ProcessManager.GetInstance().SetEventFlag(128ul);
					}

					//閉じる
					Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
					// The actual closing happens over the following frames in Update, starting
					// with CloseReady.
					m_Step = eStep.CloseReady;
				}
				else {
					//めくる
					_GoNextPage();
					Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
				}
				break;
			}
		}

		//めくる系のアニメーション
		private void _PageAnimUpdate() {
			switch(m_PageStep) {
			case ePageStep.Ready:
				_HideButton();
				m_PageStep = ePageStep.Angle1st;
				break;
			case ePageStep.Angle1st:
				{
					Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.Trans>();
					
					// Only one of BACK_PAGE and NEXT_PAGE is set per flip, by _GoBackPage or
					// _GoNextPage.
					if(ChkFlag(FLAG_BACK_PAGE)) {
						if(trans.eulerRotY >= PAGE_FIRST_CHECK_BACK) {
							//ここでテクスチャ変更
							Lib.SpriteRend boardCanvas = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.SpriteRend>();
							boardCanvas.LoadSingle(TUTORIAL_CANVAS);
							
							m_PageStep = ePageStep.Angle2nd;
						}
					}
					else if(ChkFlag(FLAG_NEXT_PAGE)) {
						if(trans.eulerRotY <= PAGE_FIRST_CHECK_NEXT) {
							//ここでテクスチャ変更
							Lib.SpriteRend boardCanvas = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.SpriteRend>();
							boardCanvas.LoadSingle(TUTORIAL_CANVAS);
							
							m_PageStep = ePageStep.Angle2nd;
						}
					}
				}
				break;
			case ePageStep.Angle2nd:
				{
					Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.Trans>();
					
					if(ChkFlag(FLAG_BACK_PAGE)) {
						if(trans.eulerRotY >= PAGE_SECOND_CHECK_BACK) {
							//ここでテクスチャ変更
							Lib.SpriteRend boardCanvas = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.SpriteRend>();
							// m_Page already holds the destination page, because it was changed
							// when the flip started.
							boardCanvas.LoadSingle(TUTORIAL_IMG[(int)m_Type, m_Page]);
							
							//ページめくり終了
							m_PageStep = ePageStep.WaitEnd;
						}
					}
					else if(ChkFlag(FLAG_NEXT_PAGE)) {
						if(trans.eulerRotY <= PAGE_SECOND_CHECK_NEXT) {
							Lib.SpriteRend boardCanvas = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.SpriteRend>();
							boardCanvas.LoadSingle(TUTORIAL_IMG[(int)m_Type, m_Page]);
							
							//ページめくり終了
							m_PageStep = ePageStep.WaitEnd;
						}
					}
				}
				break;
			case ePageStep.WaitEnd:
				{
					Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.Trans>();
					// The textures swap at the thresholds, but the controls come back only after
					// the full rotation ends.
					if(trans.isAnimated == false) {
						ResFlag(FLAG_BACK_PAGE);
						ResFlag(FLAG_NEXT_PAGE);

						_CheckButton();

						m_PageStep = ePageStep.None;
					}
				}
				break;
			}
		}

		private void _GoBackPage() {
			if(IsAnimated() == true) {
				return;
			}
			// On the first page there is no flip and no flag is set.
			if(m_Page <= 0) {
				return;
			}

			Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.Trans>();
			trans.dstEulerRotY = PAGE_ROTATE_SUM;
			trans.speedEulerRotY = PAGE_ROTATE_SPEED;

			m_PageStep = ePageStep.Ready;
			// The page index changes now, before the animation, so Angle2nd loads the destination
			// page.
			m_Page--;

			SetFlag(FLAG_BACK_PAGE);
		}

		private void _GoNextPage() {
			if(IsAnimated() == true) {
				return;
			}
			// For example, Cooking has 4 pages, so this does nothing from page index 3.
			// _ButtonCallback handles that case by closing instead.
			if(m_Page >= TUTORIAL_PAGE_NUM[(int)m_Type]-1) {
				return;
			}

			Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").FindChild("Board").GetComponent<Lib.Trans>();
			trans.dstEulerRotY = -PAGE_ROTATE_SUM;
			trans.speedEulerRotY = -PAGE_ROTATE_SPEED;

			m_PageStep = ePageStep.Ready;
			m_Page++;

			SetFlag(FLAG_NEXT_PAGE);
		}

		/// <summary>
		/// Disables both buttons and hides the page label and frame during the flip. _CheckButton
		/// restores them.
		/// </summary>
		private void _HideButton() {
			UI.Button backButton = m_PopUp.transform.FindChild("PopUp").FindChild("Back Button").GetComponent<UI.Button>();
			backButton.touchable = false;
			UI.Button nextButton = m_PopUp.transform.FindChild("PopUp").FindChild("Next Button").GetComponent<UI.Button>();
			nextButton.touchable = false;

			UI.Label pageLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Page").GetComponent<UI.Label>();
			pageLabel.visible = false;
			Lib.SpriteRend frame = m_PopUp.transform.FindChild("PopUp").FindChild("PageFrame").GetComponent<Lib.SpriteRend>();
			frame.visible = false;
		}

		/// <summary>
		/// Restores the controls for m_Page. Back is touchable except on index 0. Next gets the
		/// close sprites on the last index and the next sprites elsewhere. For example, PetStart
		/// has 5 pages, so at index 4 the label reads "5 / 5" and Next shows the close sprites.
		/// </summary>
		private void _CheckButton() {
			UI.Button backButton = m_PopUp.transform.FindChild("PopUp").FindChild("Back Button").GetComponent<UI.Button>();
			if(backButton != null) {
				if(m_Page == 0) {
					backButton.touchable = false;
				}
				else {
					backButton.touchable = true;
				}
			}

			UI.Button nextButton = m_PopUp.transform.FindChild("PopUp").FindChild("Next Button").GetComponent<UI.Button>();
			if(nextButton != null) {
				if(m_Page == TUTORIAL_PAGE_NUM[(int)m_Type]-1) {
					//閉じるボタンにする
					Sprite defaultSprite = Lib.TextureResource.LoadAtlas("Tutorial/Textures/TutorialBoardParts", "TutorialBoardParts_DefClose");
					Sprite pushedSprite = Lib.TextureResource.LoadAtlas("Tutorial/Textures/TutorialBoardParts", "TutorialBoardParts_PushedClose");
					nextButton.defaultSprite = defaultSprite;
					nextButton.pushedSprite = pushedSprite;
				}
				else {
					//ページめくりボタンにする
					Sprite defaultSprite = Lib.TextureResource.LoadAtlas("Tutorial/Textures/TutorialBoardParts", "TutorialBoardParts_DefNext");
					Sprite pushedSprite = Lib.TextureResource.LoadAtlas("Tutorial/Textures/TutorialBoardParts", "TutorialBoardParts_PushedNext");
					nextButton.defaultSprite = defaultSprite;
					nextButton.pushedSprite = pushedSprite;
				}
				nextButton.touchable = true;
			}

			UI.Label pageLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Page").GetComponent<UI.Label>();
			pageLabel.text = (m_Page+1).ToString() + " / " + TUTORIAL_PAGE_NUM[(int)m_Type].ToString();
			pageLabel.visible = true;

			Lib.SpriteRend frame = m_PopUp.transform.FindChild("PopUp").FindChild("PageFrame").GetComponent<Lib.SpriteRend>();
			frame.visible = true;
		}

		/// <summary>
		/// Helpers for m_Flag. ChkFlag is true if any bit of the mask is set, SetFlag sets bits,
		/// ResFlag clears them, and ClrFlag clears all of them.
		/// </summary>
		private bool ChkFlag(uint flag) { return ((m_Flag & flag) != 0) ? true: false; }
		private void ClrFlag() { m_Flag = 0; }
		private void SetFlag(uint flag) { m_Flag |= flag; }
		private void ResFlag(uint flag) { m_Flag &= ~flag; }
	}
}
