/*
 * Shows the surprise-attack banner with the stage boss's sprite in it; the banner slides in from x
 * 128 to x -7, holds, then slides out to x -64 before destroying itself. Display builds the object
 * and icon and sets Ready. _Animate then steps through BannerIn, BannerInWait and BannerOut, each
 * waiting on a Lib.Trans move or the BannerIn alarm.
 */
using UnityEngine;


namespace Overlay
{
	/// <summary>
	/// 先制上のリアクション
	/// </summary>
	public class SurpriseBanner : BannerBase
	{
		private enum eStep
		{
			None = -1,
			Ready = 0,						// 待機状態
			BannerIn,						// バナーが表示される
			BannerInWait,					// バナーが滞在する
			BannerOut,						// バナーが消える
			Num,
		}

		private		const float			BANNER_WIDTH		= 78.0f;
		private		const float			BANNER_Y			= 63.0f;
		private		const float			BANNER_SPEED		= 4.0f;
		private		const float			BANNER_WAIT			= 2.0f;

		private		eStep				m_Step				= eStep.None;

//-------------------------------------------------------
// @brief	バナーを表示する
		public override void Display()
		{
			// Destroys any object left from an earlier Display so that only one instance exists
			// per component.
			Undisplay();

			m_BannerObj					= Object.Instantiate( Resources.Load( "Overlay/Banner/Prefabs/SurpriseBanner" ) ) as GameObject;
			m_BannerObj.transform.localPosition	= new Vector3( 128.0f, BANNER_Y, 0.0f );


			
			ushort					stageID		= Hunting.DataCenter.GetInstance().stageID;
			ZenbeZo.stStageData		stageData	= ZenbeZo.ZenbeZoManager.GetStageData( stageID );
			// The prefab needs a child named Target carrying a Lib.SpriteRend, which receives the
			// enemy sprite.
			Lib.SpriteRend			animRend	= m_BannerObj.transform.FindChild( "Target" ).GetComponent<Lib.SpriteRend>();

			// The stage boss picks the icon; the tutorial always uses Wolf instead.
			ZenbeZo.eEnemy			iconType		= stageData.boss;
			if ( Tutorial.TutorialManager.GetClass().IsTutorial() == true )		{ iconType	= ZenbeZo.eEnemy.Wolf; }

			animRend.LoadMultiple( Unit.EnemyUnit.GetEnemyFileName( iconType ), Unit.EnemyUnit.GetEnemySpriteName( iconType ), -1 );


			
			m_Step						= eStep.Ready;
		}

//-------------------------------------------------------
// @brief	アニメーション中かチェック
		public override bool IsAnimating()
		{
			if ( m_Step == eStep.None )									{ return false; }
			return true;
		}

		//-------------------------------------------------------
		protected override void _Animate()
		{
			switch( m_Step )
			{
				case eStep.None:
					break;

				case eStep.Ready:
					{
						Lib.Trans	trans	= m_BannerObj.transform.GetComponent<Lib.Trans>();
						trans.dstPosX		= -7.0f;
						// Speed is BANNER_SPEED times battleSpeedRate, negated to move left: rate
						// 1 gives -4.
						trans.speedPosX		= -( BANNER_SPEED * Storage.Option.GetInstance().battleSpeedRate );

						m_Step				= eStep.BannerIn;
					}
					break;

				case eStep.BannerIn:
					{
						Lib.Trans	trans	= m_BannerObj.transform.GetComponent<Lib.Trans>();
						if ( trans.isAnimated == false )
						{
							// With battleSpeedRate 2 the banner stays for 2 / 2 = 1; the sound
							// starts when the slide-in ends.
							Lib.Alarm.GetClass().Set( "BannerIn", BANNER_WAIT / Storage.Option.GetInstance().battleSpeedRate );
							Lib.Audio.GetClass().PlaySE( "UnluckyBannerSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );
							
							m_Step			= eStep.BannerInWait;
						}
					}
					break;

				case eStep.BannerInWait:
					{
						if ( Lib.Alarm.GetClass().IsRest( "BannerIn" ) == false )
						{
							Lib.Trans	trans	= m_BannerObj.GetComponent<Lib.Trans>();
							trans.dstPosX		= -64.0f;
							trans.speedPosX		= -( BANNER_SPEED * Storage.Option.GetInstance().battleSpeedRate );

							m_Step				= eStep.BannerOut;
						}
					}
					break;

				case eStep.BannerOut:
					{
						Lib.Trans	trans	= m_BannerObj.GetComponent<Lib.Trans>();
						if ( trans.isAnimated == false )
						{
							// Destroying the object ends the sequence; later calls land in the
							// None case and do nothing.
							Object.Destroy( m_BannerObj );

							m_Step			= eStep.None;
						}
					}
					break;
			}
		}

	}
}
