/*
 * Shows a boss-zone banner with the stage's first enemy drawn in it; the banner slides in from the
 * right, holds, slides out left and destroys itself. Display builds the object and sets Ready.
 * Each _Animate call then moves through BannerIn, BannerInWait and BannerOut, starting Lib.Trans
 * moves and waiting for them or for an alarm to finish.
 */
using UnityEngine;


namespace Overlay
{
	/// <summary>
	/// ボスゾーンのバナー
	/// </summary>
	public class BossZoneBanner : BannerBase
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
			Undisplay();

			m_BannerObj					= Object.Instantiate( Resources.Load( "Overlay/Banner/Prefabs/BossZoneBanner" ) ) as GameObject;
			// Starts off to the right at x 128; the slide-in stops at x -7 and the exit at x -64.
			m_BannerObj.transform.localPosition	= new Vector3( 128.0f, BANNER_Y, 0.0f );

			ushort					stageID		= Hunting.DataCenter.GetInstance().stageID;
			ZenbeZo.stStageData		stageData	= ZenbeZo.ZenbeZoManager.GetStageData( stageID );
			Lib.SpriteRend			animRend	= m_BannerObj.transform.FindChild( "Target" ).GetComponent<Lib.SpriteRend>();

			// The first entry of the stage enemy list picks the icon; in the tutorial it is always
			// RivalBear.
			ZenbeZo.eEnemy			iconType		= stageData.enemy[ 0 ];		// 先頭が代表
			if ( Tutorial.TutorialManager.GetClass().IsTutorial() == true )		{ iconType	= ZenbeZo.eEnemy.RivalBear; }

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
						// Both slides speed up with the battle speed setting, e.g. rate 1.5 gives
						// a speedPosX of -6.
						trans.speedPosX		= -( BANNER_SPEED * Storage.Option.GetInstance().battleSpeedRate );

						m_Step				= eStep.BannerIn;
					}
					break;

				case eStep.BannerIn:
					{
						Lib.Trans	trans	= m_BannerObj.transform.GetComponent<Lib.Trans>();
						if ( trans.isAnimated == false )
						{
							// The hold shrinks as battle speed grows: BANNER_WAIT 2 at rate 2
							// gives 1. The other banner classes set an alarm of this same name.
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
							Object.Destroy( m_BannerObj );

							m_Step			= eStep.None;
						}
					}
					break;
			}
		}

	}
}
