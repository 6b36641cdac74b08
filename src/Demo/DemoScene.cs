/*
 * Plays a paged story cutscene chosen by a static demo type that is set before the scene loads.
 * Start blanks the text labels and the end image. Update then runs an eStep state machine: it
 * waits on a named alarm, fades eight text lines in, waits for Next, fades them out and moves on
 * to the next page. When a page's first line is null, it fades a full-screen end image instead.
 * Skip asks for confirmation through a yes/no alert and jumps to End, where the demo type decides
 * which save, analytics post and scene change happen.
 */
using UnityEngine;
using Scene;

namespace Demo
{
	public class DemoScene : SceneBase
	{
		//------------------------------------------------
		private static eDemoType	m_DemoType = eDemoType.None;
		public static void SetDemoType(eDemoType type)	{ m_DemoType = type; }

		//----------------------------------------------------
		public override void Awake()
		{
			// The alert popup must be on this same object; _ButtonCallback uses it for the skip
			// prompt.
			m_Alert = GetComponent<Alert.AlertPopUp>();

			base.Awake();
		}
		//----------------------------------------------------
		public override void Start()
		{
			UI.Button	keyobj;
			keyobj = ((Transform)gameObject.transform.FindChild("Next")).GetComponent<UI.Button>();
			// Both buttons share one callback, which casts the received id to eButton. Their ids
			// must therefore match Next (0) and Skip (1).
			keyobj.pushedCallback = _ButtonCallback;
			keyobj = ((Transform)gameObject.transform.FindChild("Skip")).GetComponent<UI.Button>();
			keyobj.pushedCallback = _ButtonCallback;
			if (m_DemoType == eDemoType.Ending1 || m_DemoType == eDemoType.Ending2) {
				// Skip cannot be touched in Ending1 and Ending2, so those endings can only be
				// paged through with Next.
				keyobj.touchable = false;
			}

			Lib.SpriteRend	img;
			img = ((Transform)gameObject.transform.FindChild("BG")).GetComponent<Lib.SpriteRend>();
			// TurningPoint2 and Ending2 load a different background texture; other types keep the
			// one already on the object.
			if (m_DemoType == eDemoType.TurningPoint2) {
				img.LoadSingle("WorldMap/Textures/WorldMap2R");
			}
			if (m_DemoType == eDemoType.Ending2) {
				img.LoadSingle("Hunting/Stage/MapTextures/StageMap09_00");
			}

			// Every line of both text layers starts blank and fully transparent, so whichever
			// layer a page uses fades in from nothing.
			for (int i=0 ; i<TELOP_LINE_MAX ; i++) {
				string	label = "Line" + i.ToString();
				UI.Label	telopkey;
				telopkey = ((Transform)gameObject.transform.FindChild("White Telop").FindChild(label)).GetComponent<UI.Label>();
				telopkey.text = string.Empty;
				telopkey.rend.alpha = 0.0f;
				telopkey = ((Transform)gameObject.transform.FindChild("Red Telop").FindChild(label)).GetComponent<UI.Label>();
				telopkey.text = string.Empty;
				telopkey.rend.alpha = 0.0f;
			}

			Lib.SpriteRend	imgkey;
			imgkey = ((Transform)gameObject.transform.FindChild("EndBG")).GetComponent<Lib.SpriteRend>();
			imgkey.alpha = 0.0f;


			// Update leaves this step alone until IsMainMode reports true.
			m_Step = eStep.Start;

			base.Start();
		}
		//----------------------------------------------------
		public override void Update()
		{
			base.Update();

			if (IsMainMode() == false) {
				return;
			}

			switch (m_Step) {
			case eStep.Start:
				// Waits TELOP_START_WAIT (1 second) before showing the first page.
				Lib.Alarm.GetClass().Set(TELOP_ALARM, TELOP_START_WAIT);
				m_Step		= eStep.Check;
				m_Page		= 0;
				break;
			case eStep.Check:
				//----------------------------------------
				if (Lib.Alarm.GetClass().IsRest(TELOP_ALARM) == false) {
					string	telopStr = _GetTelopStr(m_DemoType, m_Page, 0);
					// A null first line marks an image-only page, so the end image fades in
					// instead of text.
					if (telopStr != null) {//文字表示
						for (int i=0 ; i<TELOP_LINE_MAX ; i++) {
							eTelopType	type = _GetTelopType(m_DemoType, m_Page);
							string[]	telopraster = new string[]{"White Telop", "Red Telop"};
							string		label = "Line" + i.ToString();
							// The layer array is indexed by the eTelopType value, so White Telop
							// must be 0 and Red Telop 1 for text to reach the right layer.
							UI.Label	telopkey = ((Transform)gameObject.transform.FindChild(telopraster[(int)type]).FindChild(label)).GetComponent<UI.Label>();
							telopkey.text = _GetTelopStr(m_DemoType, m_Page, i);
							// Each line fades toward alpha 1 at SPEED_ALPHA. The same speed,
							// negated, is used for the fade-out.
							telopkey.rend.dstAlpha = 1.0f;
							telopkey.rend.speedAlpha = SPEED_ALPHA;
						}

						m_Step = eStep.AppearWait;
					} else {//BG表示
						Lib.SpriteRend	imgkey;
						imgkey = ((Transform)gameObject.transform.FindChild("EndBG")).GetComponent<Lib.SpriteRend>();
						imgkey.dstAlpha = 1.0f;
						imgkey.speedAlpha = SPEED_ALPHA;

						m_Step = eStep.AppearBGWait;
					}
				}
				break;
			case eStep.AppearWait:
				{
					string[]	telopraster = new string[]{"White Telop", "Red Telop"};
					eTelopType	type = _GetTelopType(m_DemoType, m_Page);
					// Only Line0 is polled, because every line of a page starts its fade together
					// at the same speed.
					UI.Label	telopkey = ((Transform)gameObject.transform.FindChild(telopraster[(int)type]).FindChild("Line0")).GetComponent<UI.Label>();
					if (telopkey.rend.isAnimated == false) {
						m_Step = eStep.InputWait;
					}
				}
				break;
			case eStep.InputWait:
				// Stays here until Next moves the step to Disappear.
				break;
			case eStep.Disappear:
				for (int i=0 ; i<TELOP_LINE_MAX ; i++) {
					eTelopType	type = _GetTelopType(m_DemoType, m_Page);
					string[]	telopraster = new string[]{"White Telop", "Red Telop"};
					string		label = "Line" + i.ToString();
					UI.Label	telopkey = ((Transform)gameObject.transform.FindChild(telopraster[(int)type]).FindChild(label)).GetComponent<UI.Label>();
					telopkey.rend.dstAlpha = 0.0f;
					telopkey.rend.speedAlpha = -SPEED_ALPHA;
				}

				m_Step = eStep.DisappearWait;
				break;
			case eStep.DisappearWait:
				{
					string[]	telopraster = new string[]{"White Telop", "Red Telop"};
					eTelopType	type = _GetTelopType(m_DemoType, m_Page);
					UI.Label	telopkey = ((Transform)gameObject.transform.FindChild(telopraster[(int)type]).FindChild("Line0")).GetComponent<UI.Label>();
					if (telopkey.rend.isAnimated == false) {
						// Example: Opening1 has 4 pages. After page 3 fades out, m_Page becomes 4,
						// reaches the count and goes to End. Earlier pages wait TELOP_INTERVAL
						// (0.2 s) and return to Check.
						m_Page++;
						if (m_Page >= _GetPageNum(m_DemoType)) {
							m_Step = eStep.End;
						} else {
							Lib.Alarm.GetClass().Set(TELOP_ALARM, TELOP_INTERVAL);
							m_Step = eStep.Check;
						}
					}
				}
				break;
			case eStep.AppearBGWait:
				{
					Lib.SpriteRend	imgkey;
					imgkey = ((Transform)gameObject.transform.FindChild("EndBG")).GetComponent<Lib.SpriteRend>();
					if (imgkey.isAnimated == false) {
						m_Step = eStep.InputBGWait;
					}
				}
				break;
			case eStep.InputBGWait:
				// Stays here until Next moves the step to DisappearBG.
				break;
			case eStep.DisappearBG:
				{
					Lib.SpriteRend	imgkey;
					imgkey = ((Transform)gameObject.transform.FindChild("EndBG")).GetComponent<Lib.SpriteRend>();
					imgkey.dstAlpha = 0.0f;
					imgkey.speedAlpha = -SPEED_ALPHA;

					// Ending1 stops its music as soon as the end image starts fading out.
					if (m_DemoType == eDemoType.Ending1) {
						m_AudioManager.StopBGM(Lib.Audio.eBGMChannel.CH0);
					}

					m_Step = eStep.DisappearBGWait;
				}
				break;
			case eStep.DisappearBGWait:
				{
					Lib.SpriteRend	imgkey;
					imgkey = ((Transform)gameObject.transform.FindChild("EndBG")).GetComponent<Lib.SpriteRend>();
					if (imgkey.isAnimated == false) {
						m_Page++;
						if (m_Page >= _GetPageNum(m_DemoType)) {
							m_Step = eStep.End;
						} else {
							Lib.Alarm.GetClass().Set(TELOP_ALARM, TELOP_INTERVAL);
							m_Step = eStep.Check;
						}
					}
				}
				break;
			case eStep.End:
				// End also waits on the alarm. After the last page the alarm has already run out,
				// and the skip path sets it to 0.
				if (Lib.Alarm.GetClass().IsRest(TELOP_ALARM) == false) {
					if (m_DemoType == eDemoType.Opening1) {
						Hunting.HuntingScene.SetStartStage(ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_1), true);
						// Opening1 continues to the first tutorial stage of the hunting scene.
						_GoNextScene("Hunting");
					} else if (m_DemoType == eDemoType.Ending1) {
						
						//登録モンスターを全回復
						Storage.PartyStorage.GetInstance().RecoveryAll ();
						
						//セーブ.
						Storage.SaveLoad.GetInstance().Save ();
						
						// Before returning to the title, Ending1 heals and saves the party and
						// posts a start, a weapon-type event and an end to the player analytics.
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.WeaponType, 0);
						Analyze.PlayerAnalyze.GetClass().PostEnd();
						_GoNextScene("Title");
					} else if (m_DemoType == eDemoType.Opening2) {
						// Opening2 and TurningPoint2 both continue to the second world map.
						WorldMap.WorldMapScene.SetNowWorld(WorldMap.WorldMapScene.eWorld.Main2nd);
						_GoNextScene("WorldMap");
					} else if (m_DemoType == eDemoType.TurningPoint2) {
						WorldMap.WorldMapScene.SetNowWorld(WorldMap.WorldMapScene.eWorld.Main2nd);
						_GoNextScene("WorldMap");
					} else if (m_DemoType == eDemoType.Ending2) {
						
						//登録モンスターを全回復
						Storage.PartyStorage.GetInstance().RecoveryAll();
						
						//セーブ.
						Storage.SaveLoad.GetInstance().Save ();
						
						_GoNextScene("Title");
					}

					// Cleared after the branch so that End runs only once. A demo type with no
					// branch here stays in this scene with nothing left to do.
					m_Step = eStep.None;
				}
				break;
			}
		}
		//----------------------------------------------------
		public void OnGUI()
		{
		}
		//----------------------------------------------------
		public override void OnDestroy()
		{
			base.OnDestroy ();
		}
		//----------------------------------------------------
		protected override void _LoadSound()
		{
			//BGM
			Lib.Audio.GetClass().RegistBGM(-1, "Demo", "Sound/BGM/Demo");
			Lib.Audio.GetClass().RegistBGM(-1, "SurpriseAttack", "Sound/BGM/SurpriseAttack");
			//SE
			Lib.Audio.GetClass().RegistSE(-1, "DecideSE", "Sound/SE/DecideSE");
			Lib.Audio.GetClass().RegistSE(-1, "CancelSE", "Sound/SE/CancelSE");
			Lib.Audio.GetClass().RegistSE(-1, "OpenSE", "Sound/SE/OpenSE");
			Lib.Audio.GetClass().RegistSE(-1, "CloseSE", "Sound/SE/CloseSE");
			Lib.Audio.GetClass().RegistSE(-1, "TabSE", "Sound/SE/TabSE");

			// TurningPoint2 plays SurpriseAttack on CH0; every other type plays Demo there.
			if (m_DemoType == eDemoType.TurningPoint2) {
				Lib.Audio.stOption	options;
				options = Lib.Audio.stOption.BGMDefault(true);
				Lib.Audio.GetClass().PlayBGM("SurpriseAttack", Lib.Audio.eBGMChannel.CH0, options);
			} else {
				Lib.Audio.stOption	options;
				options = Lib.Audio.stOption.BGMDefault(true);
				Lib.Audio.GetClass().PlayBGM("Demo", Lib.Audio.eBGMChannel.CH0, options);
			}
		}
		//----------------------------------------------------
		protected override void _UnloadSound()
		{
			//BGM
			Lib.Audio.GetClass().UnregistBGM("Demo");
			// Unregisters, by the same keys, every clip that _LoadSound registered.
			Lib.Audio.GetClass().UnregistBGM("SurpriseAttack");
			//SE
			Lib.Audio.GetClass().UnregistSE("DecideSE");
			Lib.Audio.GetClass().UnregistSE("CancelSE");
			Lib.Audio.GetClass().UnregistSE("OpenSE");
			Lib.Audio.GetClass().UnregistSE("CloseSE");
			Lib.Audio.GetClass().UnregistSE("TabSE");
		}
		//----------------------------------------------------
		protected override void _GoNextScene(string nextSceneName)
		{
			// Stops the CH0 music before handing the transition to the base class.
			m_AudioManager.StopBGM(Lib.Audio.eBGMChannel.CH0);
			base._GoNextScene(nextSceneName);
		}
		//------------------------------------------------
		private void _ButtonCallback(int id)
		{
			// Presses are ignored outside main mode.
			if (IsMainMode() == false) {
				return;
			}

			eButton btn = (eButton)id;
			switch (btn) {
			case eButton.Next:
				if (m_Step == eStep.Check) {
					// During the wait before a page, setting the alarm to 0 makes Check show the
					// page on the next Update.
					Lib.Alarm.GetClass().Set(TELOP_ALARM, 0.0f);
				} else if (m_Step == eStep.InputWait || m_Step == eStep.AppearWait) {
					// Pressing while the text is still fading in goes straight to the fade-out.
					m_Step = eStep.Disappear;
				} else if (m_Step == eStep.DisappearWait) {
					for (int i=0 ; i<TELOP_LINE_MAX ; i++) {
						eTelopType	type = _GetTelopType(m_DemoType, m_Page);
						string[]	telopraster = new string[]{"White Telop", "Red Telop"};
						string		label = "Line" + i.ToString();
						UI.Label	telopkey = ((Transform)gameObject.transform.FindChild(telopraster[(int)type]).FindChild(label)).GetComponent<UI.Label>();
						// Ends the fade-out of every line at once, so DisappearWait can move on at
						// its next check.
						telopkey.rend.ForceQuit();
					}
				} else if (m_Step == eStep.InputBGWait || m_Step == eStep.AppearBGWait) {
					m_Step = eStep.DisappearBG;
				}  else if (m_Step == eStep.DisappearBGWait) {
					Lib.SpriteRend	img;
					img = ((Transform)gameObject.transform.FindChild("EndBG")).GetComponent<Lib.SpriteRend>();
					// Does the same for the end image, so DisappearBGWait can move on.
					img.ForceQuit();
				}

				break;
			case eButton.Skip:
				Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
				// The answer arrives in _SkipCallback; the step does not change until then.
				m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, "\n\nデモをスキップしますか？", _SkipCallback);

				break;
			}
		}

		private void _SkipCallback(bool isYesNo, int value)
		{
			if (isYesNo == true) {
				// Yes jumps to End with the alarm at 0, so the scene change runs on the next
				// Update. No leaves the step as it was.
				Lib.Alarm.GetClass().Set(TELOP_ALARM, 0.0f);
				m_Step = eStep.End;
			}
		}

		//----------------------------------------------------
		private int _GetPageNum(eDemoType type)
		{
			if (type == eDemoType.Opening1) {
				// Page count for each demo type. Any other type gives 0, which ends the demo after
				// the first page it shows.
				return 4;
			} else if (type == eDemoType.Ending1) {
				return 8;
			}else if (type == eDemoType.Opening2) {
				return 4;
			}else if (type == eDemoType.TurningPoint2) {
				return 8;
			}else if (type == eDemoType.Ending2) {
				return 8;
			}else {
				return 0;
			}
		}
		//----------------------------------------------------
		private eTelopType _GetTelopType(eDemoType type, int page)
		{
			// Ending1 pages 6 and 7 use the red layer; every other page uses white.
			if (type == eDemoType.Ending1 && page == 6) {//切ない感じの表現が必要
				return eTelopType.RedTelop;
			} else if (type == eDemoType.Ending1 && page == 7) {//切ない感じの表現が必要
				return eTelopType.RedTelop;
			}

			return eTelopType.WhiteTelop;
		}
		//----------------------------------------------------
		private string _GetTelopStr(eDemoType type, int page, int lineIdx)
		{
			if (type == eDemoType.None) {
				return null;
			}
			if (lineIdx < 0 || lineIdx >= TELOP_LINE_MAX) {
				return null;
			}
			if (type == eDemoType.Opening1) {
				// Tables are indexed [page][line], so each demo's table needs at least _GetPageNum
				// pages of eight lines.
				return Msg.StoryTextData.TextData_OP1[page][lineIdx];
			}else if (type == eDemoType.Ending1) {
				return Msg.StoryTextData.TextData_ED1[page][lineIdx];
			}else if (type == eDemoType.Opening2) {
				return Msg.StoryTextData.TextData_OP2[page][lineIdx];
			}else if (type == eDemoType.TurningPoint2) {
				return Msg.StoryTextData.TextData_TP2[page][lineIdx];
			}else if (type == eDemoType.Ending2) {
				return Msg.StoryTextData.TextData_ED2[page][lineIdx];
			}
			return null;
		}

		//----------------------------------------------------
		private enum eButton
		{
			Next		= 0,
			Skip		= 1,
		}
		//----------------------------------------------------
		private enum eStep 
		{
			None				= -1,
			Start				= 0,
			Check				= 1,
			AppearWait			= 2,
			InputWait			= 3,
			Disappear			= 4,
			DisappearWait		= 5,
			AppearBGWait		= 6,
			InputBGWait			= 7,
			DisappearBG			= 8,
			DisappearBGWait		= 9,
			End					= 10,
		}

		//----------------------------------------------------
		private Alert.AlertPopUp m_Alert;

		//----------------------------------------------------
		private	eStep		m_Step	= eStep.None;
		private int			m_Page;

		//----------------------------------------------------
		private	const float	SPEED_ALPHA			= 0.02f;
		/// <summary>
		/// One alarm key is shared by every step and button handler in this scene.
		/// </summary>
		private const string TELOP_ALARM		= "DEMO_ALARM";
		private const float	TELOP_START_WAIT	= 1.0f;
		private const float	TELOP_INTERVAL		= 0.2f;
		/// <summary>
		/// Eight lines per page, Line0 to Line7. The value is a float but is compared with int loop
		/// counters.
		/// </summary>
		private const float	TELOP_LINE_MAX		= 8.0f;
	}
}
