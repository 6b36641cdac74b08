/*
 * Builds the options pop-up, shows and toggles the stored sound and battle-speed settings, and
 * forwards navigation choices. Generate wires every button to _ButtonCallback and sets the sound
 * and speed button sprites from the stored options. It then registers and starts the full-screen
 * ad spot in portrait and starts the opening animation. Return, News and Library save and close
 * the pop-up; News and Library also set a flag that _CallClosed reports as a News or Library
 * selection. Site and Help post an analytics event and open a page, and Link shows the full-screen
 * ad.
 */
using UnityEngine;
using UI;

namespace WorldMap
{
	public class OptionPopUp : Scene.PopUpBase
	{
		/// <summary>
		/// Read by casting the int id given to _ButtonCallback, so ids follow this order, from 0
		/// for Return to 7 for Link.
		/// </summary>
		private enum eButton
		{
			Return,
			Sound,
			Speed,
			Site,
			Help,
			News,
			Library,
			Link,
		}

		private const string OFFICIAL_SITE_URL = "http://www.game-studio.example/game/matagi/";
		private const string OFFICIAL_QA_URL = "http://www.game-studio.example/game/matagi/kyouhon.html";
		/// <summary>
		/// Bits in the flag set inherited from PopUpBase; they record which choice _CallClosed
		/// should report.
		/// </summary>
		protected const uint FLAG_NEWS = 1 << 0;
		protected const uint FLAG_LIBRARY = 1 << 1;

		public OptionPopUp()
		{
		}

		public void Generate()
		{
			//ポップアップ生成
			{
				m_PopUp = Object.Instantiate(Resources.Load("WorldMap/Prefabs/Option")) as GameObject;
				m_PopUp.transform.localPosition = Vector3.zero;
				SetFlag(FLAG_GENERATE);
			}

			//戻るボタン
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("Return Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;
			}

			//サウンド
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("Sound").FindChild("Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;
			}

			//バトルスピード
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("Speed").FindChild("Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;
			}

			//公式サイト
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("Site").FindChild("Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;
			}

			//ヘルプ
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("Help").FindChild("Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;
			}

			//お知らせ
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("News").FindChild("Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;
			}

			//図鑑
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("Library").FindChild("Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;

			}

			//リンクボタン
			{
				Button button = m_PopUp.transform.FindChild("PopUp").FindChild("Link Button").GetComponent<Button>();
				button.pushedCallback = _ButtonCallback;			
			}

			//サウンド表示切替
			_DispSoundButton();

			//バトルスピード表示切替
			_DispSpeedButton();

			//全画面広告の登録
			IMobileSdkAdsUnityPlugin.registerFullScreen("YOUR_PUBLISHER_ID","YOUR_MEDIA_ID","YOUR_SPOT_ID");
			// Starts the spot registered on the previous line and fixes its orientation to
			// portrait; a Link press later shows this spot.
			IMobileSdkAdsUnityPlugin.start("YOUR_SPOT_ID");
			IMobileSdkAdsUnityPlugin.setAdOrientation(IMobileSdkAdsUnityPlugin.ImobileSdkAdsAdOrientation.PORTRAIT);

			//ポップアップを伸ばす演出
			_InitAnim();
		}

		private void _ButtonCallback(int id)
		{
			//演出中は押せない
			if(true == IsAnimated())
			{
				return;
			}

			eButton btn = (eButton)id;
			switch(btn)
			{
			case eButton.Return:
				Lib.Audio.GetClass().PlaySE("CancelSE");
				// Option changes are saved only on these closing presses; the Sound and Speed
				// toggles themselves do not save.
				Storage.SaveLoad.GetInstance().Save();
				m_Step = Scene.PopUpBase.eStep.CloseReady;
				break;
			case eButton.Sound:
				Lib.Audio.GetClass().PlaySE("DecideSE");
				// Flips mute, then redraws the button right away so its sprites match the new
				// value.
				if(false == Storage.Option.GetInstance().mute)
				{
					Storage.Option.GetInstance().mute = true;
				}
				else
				{
					Storage.Option.GetInstance().mute = false;
				}
				_DispSoundButton();
				break;
			case eButton.Speed:
				Lib.Audio.GetClass().PlaySE("DecideSE");
				// Any speed other than Normal, not only Fast, switches back to Normal.
				if(Storage.Option.GetInstance().battleSpeed == Storage.Option.eBattleSpeed.Normal)
				{
					Storage.Option.GetInstance().battleSpeed = Storage.Option.eBattleSpeed.Fast;
				}
				else
				{
					Storage.Option.GetInstance().battleSpeed = Storage.Option.eBattleSpeed.Normal;
				}
				_DispSpeedButton();
				break;
			case eButton.Site:
				Lib.Audio.GetClass().PlaySE("DecideSE");
				{
					// Site and Help both post under the OfficialSite event type; only the label
					// string tells them apart.
					Analyze.PlayerAnalyze.GetClass().PostStart();
					Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.OfficialSite, 0, "OfficialSite");
					Analyze.PlayerAnalyze.GetClass().PostEnd();
				}
				Application.OpenURL(OFFICIAL_SITE_URL);
				break;
			case eButton.Help:
				Lib.Audio.GetClass().PlaySE("DecideSE");
				{
					Analyze.PlayerAnalyze.GetClass().PostStart();
					Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.OfficialSite, 0, "Help");
					Analyze.PlayerAnalyze.GetClass().PostEnd();
				}
				Application.OpenURL(OFFICIAL_QA_URL);
				break;
			case eButton.News:
				Lib.Audio.GetClass().PlaySE("CancelSE");
				// The flag is set before closing starts so that _CallClosed reports News.
				SetFlag(FLAG_NEWS);
				Storage.SaveLoad.GetInstance().Save();
				m_Step = Scene.PopUpBase.eStep.CloseReady;
				break;
			case eButton.Library:
				Lib.Audio.GetClass().PlaySE("CancelSE");
				SetFlag(FLAG_LIBRARY);
				Storage.SaveLoad.GetInstance().Save();
				m_Step = Scene.PopUpBase.eStep.CloseReady;
				break;
			case eButton.Link:
				//全画面広告の表示
				IMobileSdkAdsUnityPlugin.show("YOUR_SPOT_ID");
				
				break;
			default:
				break;
			}
		}

		protected override void _CallClosed()
		{
			// News is checked first, and each flag is cleared before its callback so it is
			// reported once; after a plain Return neither flag is set and nothing is reported.
			if(true == ChkFlag(FLAG_NEWS))
			{
				ResFlag(FLAG_NEWS);
				m_SelectedCallback("News");
			}
			else if(true == ChkFlag(FLAG_LIBRARY))
			{
				ResFlag(FLAG_LIBRARY);
				m_SelectedCallback("Library");
			}
		}

		private void _DispSoundButton()
		{
			Button soundButton = m_PopUp.transform.FindChild("PopUp").FindChild("Sound").FindChild("Button").GetComponent<Button>();
			const string FILE_NAME = "WorldMap/Textures/OptionPopUpParts";
			// When not muted the SoundOn sprites are shown, otherwise the SoundOff ones.
			if(false == Storage.Option.GetInstance().mute)
			{
				Sprite sprDef = Lib.TextureResource.LoadAtlas(FILE_NAME, "OptionPopUpParts_DefSoundOn");
				Sprite sprPushed = Lib.TextureResource.LoadAtlas(FILE_NAME, "OptionPopUpParts_PushedSoundOn");
				soundButton.defaultSprite = sprDef;
				soundButton.pushedSprite = sprPushed;
			}
			else
			{
				Sprite sprDef = Lib.TextureResource.LoadAtlas(FILE_NAME, "OptionPopUpParts_DefSoundOff");
				Sprite sprPushed = Lib.TextureResource.LoadAtlas(FILE_NAME, "OptionPopUpParts_PushedSoundOff");
				soundButton.defaultSprite = sprDef;
				soundButton.pushedSprite = sprPushed;
			}
		}

		private void _DispSpeedButton()
		{
			Button speedButton = m_PopUp.transform.FindChild("PopUp").FindChild("Speed").FindChild("Button").GetComponent<Button>();
			const string FILE_NAME = "WorldMap/Textures/OptionPopUpParts";
			// Only Fast shows the SpeedOn sprites; any other value shows SpeedOff.
			if(Storage.Option.GetInstance().battleSpeed == Storage.Option.eBattleSpeed.Fast)
			{
				Sprite sprOn = Lib.TextureResource.LoadAtlas(FILE_NAME, "OptionPopUpParts_DefSpeedOn");
				Sprite sprPushed = Lib.TextureResource.LoadAtlas(FILE_NAME, "OptionPopUpParts_PushedSpeedOn");
				speedButton.defaultSprite = sprOn;
				speedButton.pushedSprite = sprPushed;
			}
			else
			{
				Sprite sprOff = Lib.TextureResource.LoadAtlas(FILE_NAME, "OptionPopUpParts_DefSpeedOff");
				Sprite sprPushed = Lib.TextureResource.LoadAtlas(FILE_NAME, "OptionPopUpParts_PushedSpeedOff");
				speedButton.defaultSprite = sprOff;
				speedButton.pushedSprite = sprPushed;
			}
		}
	}
}
