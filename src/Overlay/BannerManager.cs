/*
 * Owns at most one banner of each eBannerType, each added as a component on the manager's own
 * GameObject. Display replaces any banner of that type and starts it, Update forwards the
 * per-frame tick to each live banner, and IsAnimating reports whether any is still running. A
 * finished banner stays referenced until Undisplay or a new Display for its type.
 */
using UnityEngine;


namespace Overlay
{
	public class BannerManager : MonoBehaviour
	{
		private		ChanceBanner		m_ChanceBanner;
		private		SurpriseBanner		m_SurpriseBanner;
		private		MonsterZoneBanner	m_MonsterZoneBanner;
		private		BossZoneBanner		m_BossZoneBanner;

		//------------------------------------------------------
		public void Awake() {}

		//------------------------------------------------------
		public void Update()
		{	// アニメーション用
			// ダサい処理ですが、配置的に仕方なくこうしています。
			if( m_ChanceBanner != null )		{ m_ChanceBanner.Update(); }
			if( m_SurpriseBanner != null )		{ m_SurpriseBanner.Update(); }
			if( m_MonsterZoneBanner != null )	{ m_MonsterZoneBanner.Update(); }
			if( m_BossZoneBanner != null )		{ m_BossZoneBanner.Update(); }
		}

		public void OnDestroy(){}

		//------------------------------------------------------
		// @brief	バナーを表示する
		public void Display( eBannerType type )
		{
			// Removing the old banner first makes a repeated Display restart that type instead of
			// stacking components.
			Undisplay( type );

			if( type == eBannerType.TreasureChance )
			{
				// The string overload of AddComponent looks the type up by name, so the string
				// must match the class name exactly.
				m_ChanceBanner = gameObject.AddComponent( "ChanceBanner" ) as ChanceBanner;
				m_ChanceBanner.SetManager( this );
				m_ChanceBanner.Display();
			}

			if( type == eBannerType.SurpriseAttack )
			{
				m_SurpriseBanner = gameObject.AddComponent( "SurpriseBanner" ) as SurpriseBanner;
				m_SurpriseBanner.SetManager( this );
				m_SurpriseBanner.Display();
			}

			if( type == eBannerType.MonsterZone )
			{
				m_MonsterZoneBanner = gameObject.AddComponent( "MonsterZoneBanner" ) as MonsterZoneBanner;
				m_MonsterZoneBanner.SetManager( this );
				m_MonsterZoneBanner.Display();
			}

			if( type == eBannerType.BossZone )
			{
				m_BossZoneBanner = gameObject.AddComponent( "BossZoneBanner" ) as BossZoneBanner;
				m_BossZoneBanner.SetManager( this );
				m_BossZoneBanner.Display();
			}
		}

		public void Undisplay( eBannerType type )
		{
			if( type == eBannerType.TreasureChance )
			{
				// The banner's object is destroyed before the component, and the field is nulled
				// so Update and IsAnimating skip it.
				if( m_ChanceBanner != null ) { m_ChanceBanner.Undisplay(); }
				Object.Destroy( m_ChanceBanner );
				m_ChanceBanner = null;
			}

			if( type == eBannerType.SurpriseAttack )
			{
				if( m_SurpriseBanner != null ) { m_SurpriseBanner.Undisplay(); }
				Object.Destroy( m_SurpriseBanner );
				m_SurpriseBanner = null;
			}

			if( type == eBannerType.MonsterZone )
			{
				if( m_MonsterZoneBanner != null ) { m_MonsterZoneBanner.Undisplay(); }
				Object.Destroy( m_MonsterZoneBanner );
				m_MonsterZoneBanner = null;
			}

			if( type == eBannerType.BossZone )
			{
				if( m_BossZoneBanner != null ) { m_BossZoneBanner.Undisplay(); }
				Object.Destroy( m_BossZoneBanner );
				m_BossZoneBanner = null;
			}
		}

		//------------------------------------------------------
		// @brief	アニメーション中か
		public bool IsAnimating()
		{
			// True if any live banner has not reached its None step; false when none exist.
			bool		result	= false;
			if( m_ChanceBanner != null )		{ if( m_ChanceBanner.IsAnimating() == true )		{ result = true; }}
			if( m_SurpriseBanner != null )		{ if( m_SurpriseBanner.IsAnimating() == true )		{ result = true; }}
			if( m_MonsterZoneBanner != null )	{ if( m_MonsterZoneBanner.IsAnimating() == true )	{ result = true; }}
			if( m_BossZoneBanner != null )		{ if( m_BossZoneBanner.IsAnimating() == true )		{ result = true; }}
			return	result;
		}

	}	// BannerManager

}	// Overlay
