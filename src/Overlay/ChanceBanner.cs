/*
 * Shows a banner that slides in from the right to x -7, holds, slides out to x -64 and destroys
 * itself. Display instantiates the prefab at x 128 and sets Ready. Each _Animate call then
 * advances one step once its Lib.Trans move or the BannerIn alarm has finished.
 */
using UnityEngine;


namespace Overlay
{
	/// <summary>
	/// 矢印が出てくる
	/// </summary>
	public class ChanceBanner : BannerBase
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
		private		const float			BANNER_Y			= 57.0f;
		private		const float			BANNER_SPEED		= 4.0f;
		private		const float			BANNER_WAIT			= 2.0f;

		private		eStep				m_Step				= eStep.None;


//-------------------------------------------------------
// @brief	バナーを表示する
		public override void Display()
		{
			Undisplay();

			m_BannerObj					= Object.Instantiate( Resources.Load( "Overlay/Banner/Prefabs/ChanceBanner" ) ) as GameObject;
			m_BannerObj.transform.localPosition	= new Vector3( 128.0f, BANNER_Y, 0.0f );

			// IsAnimating reports true from here until BannerOut destroys the object.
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
						// Ready starts the slide one tick after Display; speed scales with
						// battleSpeedRate, e.g. 4 × 1.5 gives a speedPosX of -6.
						Lib.Trans	trans	= m_BannerObj.transform.GetComponent<Lib.Trans>();
						trans.dstPosX		= -7.0f;
						trans.speedPosX		= -( BANNER_SPEED * Storage.Option.GetInstance().battleSpeedRate );

						m_Step				= eStep.BannerIn;
					}
					break;

				case eStep.BannerIn:
					{
						Lib.Trans	trans	= m_BannerObj.transform.GetComponent<Lib.Trans>();
						if ( trans.isAnimated == false )
						{
							// The hold is BANNER_WAIT divided by battleSpeedRate, e.g. 2 / 2 = 1;
							// the sound plays once the slide-in stops.
							Lib.Alarm.GetClass().Set( "BannerIn", BANNER_WAIT / Storage.Option.GetInstance().battleSpeedRate );
							Lib.Audio.GetClass().PlaySE( "LuckyBannerSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault() );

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
							// Only the object is destroyed; the component stays until
							// BannerManager undisplays it.
							Object.Destroy( m_BannerObj );

							m_Step			= eStep.None;
						}
					}
					break;
			}
		}

	}
}
