/*
 * Runs the title screen. On wake it loads saved data if any and posts an analytics view. Start
 * then wires five buttons to one callback, sets the mute sprites and the version label, and queues
 * a one-shot ad step that Update runs on its first main-mode frame. The callback sends the start
 * button by save state to the tutorial hunt, the world map or the opening demo, opens the store
 * page, toggles mute or moves to the credits scene. Every scene change goes through _GoNextScene,
 * which stops the title music first.
 */
using UnityEngine;

namespace Title
{
	public class TitleScene : Scene.SceneBase
	{
		public const string REVIEW_URL = "https://play.google.com/store/apps/details?id=jp.co.renvevia.childhunter";

		/// <summary>
		/// Values after DebugTop count on from 100, so FeedBack is 101 and BugReport is 102. The
		/// callback casts button ids to this type.
		/// </summary>
		private enum eButton
		{
			Start,
			CopyRight,
			Review,
			Mute,
			DebugTop = 100,
			FeedBack,
			BugReport
		};

		//----------------------------------------------------------------
		private TitleScene.eStep		m_Step = TitleScene.eStep.None;

		//----------------------------------------------------------------
		public TitleScene():base()
		{
		}

		public override void Awake()
		{
			GreeAdsReward.setAppInfo("YOUR_GREE_ADS_SITE_ID", "YOUR_GREE_ADS_SITE_KEY", false);

			// Saved data is loaded before base.Awake, so later code in this scene sees the stored
			// progress and options, such as the mute flag read in Start.
			if(Storage.SaveLoad.GetInstance().IsExist() == true)
			{
				Storage.SaveLoad.GetInstance().Load();
			}

			// Each analytics post is bracketed by PostStart and PostEnd, the same pattern the
			// store-link press uses.
			Analyze.PlayerAnalyze.GetClass().PostStart();
			Analyze.PlayerAnalyze.GetClass().PostView(Analyze.eViewType.Activity);
			Analyze.PlayerAnalyze.GetClass().PostEnd();

			base.Awake();
		}

		public override void Start()
		{
			{
				UI.Button btn = transform.FindChild("Start").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
			}
			{
				UI.Button btn = transform.FindChild("CopyRight").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
			}
			{
				UI.Button btn = transform.FindChild("Review").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
			}
			{
				UI.Button btn = transform.FindChild("Mute").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
			}
			{
				UI.Button btn = transform.FindChild("DebugTop").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
				// The debug button gets the callback but is made untouchable here.
				btn.touchable = false;
			}

			_DispMuteButton();

			{
				UI.Label label = transform.FindChild("Version").GetComponent<UI.Label>();
				label.text = Common.ApplicationManager.GetInstance().appVerStr;
			}

			// Arms the one-time ad step that Update runs once the scene reaches main mode.
			m_Step = TitleScene.eStep.LoadAd;

			base.Start();
		}

		public override void Update()
		{
			base.Update();

			if(IsMainMode() == false)
			{
				return;
			}

			switch(m_Step)
			{
			case TitleScene.eStep.LoadAd:
				{
					NC.InfoDisplay.InformationControl infoControl = transform.FindChild("NCInfoManager").GetComponent<NC.InfoDisplay.InformationControl>();
					infoControl.ShowNCInfo(false);
					
					GreeAdsReward.sendAction("YOUR_GREE_ADS_CAMPAIGN_ID", "install", "childhunter://greereward");
					
					// Resetting to None keeps the ad action from being sent again on later frames.
					m_Step = TitleScene.eStep.None;
				}
				break;
			}
		}
		
		public void OnGUI()
		{
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		//----------------------------------------------------------------
		protected override void _LoadSound()
		{
			Lib.Audio.GetClass().RegistBGM(-1,"Title","Sound/BGM/Title");
			Lib.Audio.GetClass().RegistSE(-1,"DecideSE","Sound/SE/DecideSE");
			Lib.Audio.GetClass().RegistSE(-1,"LetsGoSE","Sound/SE/LetsGoSE");

			Lib.Audio.stOption opt = Lib.Audio.stOption.BGMDefault();
			Lib.Audio.GetClass().PlayBGM("Title",Lib.Audio.eBGMChannel.CH0,opt);
		}

		protected override void _UnloadSound()
		{
			Lib.Audio.GetClass().UnregistBGM("Title");
			Lib.Audio.GetClass().UnregistSE("DecideSE");
			Lib.Audio.GetClass().UnregistSE("LetsGoSE");
		}
		
		protected override void _GoNextScene(string nextSceneName)
		{
			// Stops the title music on channel 0, which _LoadSound started, before handing over to
			// the base transition.
			m_AudioManager.StopBGM(Lib.Audio.eBGMChannel.CH0);

			base._GoNextScene(nextSceneName);
		}

		private void _ButtonCallback(int id)
		{
			if(IsMainMode() == false)
			{
				return;
			}

			eButton button = (eButton)id;
			switch(button)
			{
			case eButton.Start:
				Lib.Audio.GetClass().PlaySE("LetsGoSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());

				// With a save, isGrownUp chooses between the tutorial stage in the hunting scene
				// and the world map. Without a save, progress is checked and the first opening
				// demo plays.
				if(Storage.SaveLoad.GetInstance().IsExist() == true)
				{
					if(Storage.ProcessManager.GetInstance().isGrownUp == false)
					{
						Storage.ProcessManager.GetInstance().Check();

						ushort stage = Storage.ProcessManager.GetStartStage(ZenbeZo.eStageType.Tutorial,0);
						Hunting.HuntingScene.SetStartStage(stage,true);
						_GoNextScene("Hunting");
					}
					else
					{
						WorldMap.WorldMapScene.SetJumpFromTitle();
						_GoNextScene("WorldMap");
					}
				}
				else
				{
					Storage.ProcessManager.GetInstance().Check();
					Demo.DemoScene.SetDemoType(Demo.eDemoType.Opening1);
					_GoNextScene("Demo");
				}
				break;
			case eButton.CopyRight:
				Lib.Audio.GetClass().PlaySE("DecideSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
				_GoNextScene("CopyRight");
				break;
			case eButton.Review:
				Lib.Audio.GetClass().PlaySE("DecideSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
				
				Analyze.PlayerAnalyze.GetClass().PostStart();
				Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.Review,0,null);
				Analyze.PlayerAnalyze.GetClass().PostEnd();
				
				Application.OpenURL(REVIEW_URL);
				break;
			case eButton.Mute:
				Lib.Audio.GetClass().PlaySE("DecideSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());

				// Flips the stored mute flag, then _DispMuteButton swaps the button sprites to
				// match.
				if(Storage.Option.GetInstance().mute == false)
				{
					Storage.Option.GetInstance().mute = true;
				}
				else
				{
					Storage.Option.GetInstance().mute = false;
				}
				_DispMuteButton();
				break;
			case eButton.DebugTop:
				Lib.Audio.GetClass().PlaySE("DecideSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
				_GoNextScene("DebugTop");
				break;
			}
		}

		/// <summary>
		/// Picks the sound-on or sound-off default and pushed sprites from the title atlas, based
		/// on the current mute flag.
		/// </summary>
		private void _DispMuteButton()
		{
			UI.Button btn = transform.FindChild("Mute").GetComponent<UI.Button>();
			string atlasName = "Title/Textures/TitleParts";
			if(Storage.Option.GetInstance().mute == false)
			{
				Sprite defSpr = Lib.TextureResource.LoadAtlas(atlasName,"TitleParts_DefSoundOn");
				Sprite pushedSpr = Lib.TextureResource.LoadAtlas(atlasName,"TitleParts_PushedSoundOn");
				btn.defaultSprite = defSpr;
				btn.pushedSprite = pushedSpr;
			}
			else
			{
				Sprite defSpr = Lib.TextureResource.LoadAtlas(atlasName,"TitleParts_DefSoundOff");
				Sprite pushedSpr = Lib.TextureResource.LoadAtlas(atlasName,"TitleParts_PushedSoundOff");
				btn.defaultSprite = defSpr;
				btn.pushedSprite = pushedSpr;
			}
		}

		/// <summary>
		/// None is -1, so LoadAd is 0. Update acts only on LoadAd.
		/// </summary>
		private enum eStep
		{
			None = -1
			, LoadAd
		}
	}
}
