/*
 * Common base for slide-in banners: Update drives the subclass steps through _Animate each frame,
 * Undisplay destroys the instantiated banner object, and SetManager records the owning
 * BannerManager.
 */
using UnityEngine;

namespace Overlay
{
	public abstract class BannerBase : MonoBehaviour
	{
		protected BannerManager	m_BannerManager;
		/// <summary>
		/// Prefab instance created by Display.
		/// </summary>
		protected GameObject	m_BannerObj;


		public void Update() { _Animate(); }
		protected abstract void _Animate();

		//-------------------------------------------------------
		// @brief	バナー表示を行います
		public abstract void Display();

		//-------------------------------------------------------
		// @brief	バナーで使われているUIと画像を破棄する
		public void Undisplay(){ Object.Destroy( m_BannerObj ); }

		//-------------------------------------------------------
		// @brief	アニメーション中かチェック
		public abstract bool IsAnimating();

		//-------------------------------------------------------
		// @brief	バナーマネージャの設定
		public void SetManager( BannerManager mngr ){ m_BannerManager = mngr; }

	}	// BannerBase

}	// Overlay
