/*
 * Shows a fixed set of credit pages one at a time and returns to the title scene. Start wires the
 * three buttons to one callback and shows page 0. Back and Next step m_Page with wraparound and
 * call _CheckPageDisplay, which hides every CreditN child, shows only the current one and sets its
 * label.
 */
using UnityEngine;

namespace Title
{
	public class CopyRightScene : Scene.SceneBase
	{
		/// <summary>
		/// Number of pages. The child objects Credit0 to Credit3 and the label table in
		/// _CheckPageDisplay must each have this many entries.
		/// </summary>
		public const int PAGE_MAX = 4;

		/// <summary>
		/// _ButtonCallback casts the button id to this enum, so the buttons must report 0, 1 or 2.
		/// </summary>
		private enum eButton
		{
			Return,

			Back,
			Next
		};
		
		//----------------------------------------------------------------
		private int	m_Page;

		//----------------------------------------------------------------
		public CopyRightScene():base()
		{
		}

		public override void Awake()
		{
			base.Awake();
		}

		public override void Start()
		{
			m_Page = 0;

			{
				UI.Button btn = transform.FindChild("Return Button").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
			}
			{
				UI.Button btn = transform.FindChild("Page").FindChild("Back").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
				
				btn = transform.FindChild("Page").FindChild("Next").GetComponent<UI.Button>();
				btn.pushedCallback = _ButtonCallback;
			}

			_CheckPageDisplay(m_Page);
			
			base.Start();
		}

		public override void Update()
		{
			base.Update();

			if(IsMainMode() == false)
			{
				return;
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
			Lib.Audio.GetClass().RegistSE(-1,"DecideSE","Sound/SE/DecideSE");
			Lib.Audio.GetClass().RegistSE(-1,"CancelSE","Sound/SE/CancelSE");
		}

		protected override void _UnloadSound()
		{
			Lib.Audio.GetClass().UnregistSE("DecideSE");
			Lib.Audio.GetClass().UnregistSE("CancelSE");
		}
		
		protected override void _GoNextScene(string nextSceneName)
		{
			base._GoNextScene(nextSceneName);
		}

		/// <summary>
		/// Presses are ignored unless the scene is in main mode. Page stepping wraps: Next from
		/// page 3 gives 4, which is reset to 0, and Back from page 0 gives -1, which becomes 3.
		/// </summary>
		private void _ButtonCallback(int id)
		{
			if(IsMainMode() == false)
			{
				return;
			}

			eButton button = (eButton)id;
			switch(button)
			{
			case eButton.Return:
				Lib.Audio.GetClass().PlaySE("CancelSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
				_GoNextScene("Title");
				break;
			case eButton.Back:
				Lib.Audio.GetClass().PlaySE("DecideSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
				m_Page--;
				if(m_Page < 0)
				{
					m_Page = PAGE_MAX-1;
				}
				_CheckPageDisplay(m_Page);
				break;
			case eButton.Next:
				Lib.Audio.GetClass().PlaySE("DecideSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
				m_Page++;
				if(m_Page >= PAGE_MAX)
				{
					m_Page = 0;
				}
				_CheckPageDisplay(m_Page);
				break;
			}
		}

		//----------------------------------------------------------------
		private void _CheckPageDisplay(int page)
		{
			// An out-of-range page leaves the display as it is instead of indexing past the Credit
			// children or the label table.
			if(page < 0 || page >= PAGE_MAX)
			{
				return;
			}

			// Every page is first hidden with zero scale and then the requested one is shown at
			// full scale, so exactly one page is visible.
			for(int i = 0;i < PAGE_MAX;i++)
			{
				string objName = "Credit"+i;
				Lib.Trans trans = transform.FindChild(objName).GetComponent<Lib.Trans>();
				trans.scaleF = 0.0f;
			}

			string objName2 = "Credit"+page;
			Lib.Trans trans2 = transform.FindChild(objName2).GetComponent<Lib.Trans>();
			trans2.scaleF = 1.0f;

			string []pageText = {
					"権利表記",
					"クレジット1",
					"クレジット2",
					"クレジット3"
				};
			UI.Label label = transform.FindChild("Page").FindChild("Text").GetComponent<UI.Label>();
			label.text = pageText[page];
		}
	}
}
