/*
 * Keeps a grid unit's square position, its drawn object and a straight-line route, and turns
 * square moves into per-frame motion on the Lib.Trans component of the draw object. MoveTo,
 * KnockBack and WarpTo first store the new m_SquareX and m_SquareY. They then read the target
 * pixel position back through correctPosX and correctPosY, so the stored square changes before the
 * drawn object gets there. KnockBack picks a neighbouring square, checks the unit map for it and
 * then calls MoveTo at knock-back speed. Subclasses override the empty lifecycle hooks and keep
 * their own state in the protected bit flags.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;

namespace Unit
{
	/// <summary>
	/// ユニットベース
	/// </summary>
	public class UnitBase :MonoBehaviour
	{
		/// <summary>
		/// MoveTo scales both speeds by the battleSpeedRate option; with a rate of 2, a normal move
		/// covers 3 per frame and a knock-back 6.
		/// </summary>
		private const float MOVE_SPEED = 1.5f;		// 1フレーム間の移動量(ピクセル)
		private const float KNOCK_BACK_SPEED = 3f;	// 1フレーム間の移動量(ピクセル)

		/// <summary>
		/// Identifier passed to ZenbeZoManager to look up this unit's category and trap data.
		/// </summary>
		protected ushort m_ZenbeZo;
		/// <summary>
		/// Stays -1 until Init or a setter stores an in-range value.
		/// </summary>
		protected int m_SquareX = -1;
		protected int m_SquareY = -1;
		/// <summary>
		/// CreateRoute fills this with every square from start to end inclusive, in walking order,
		/// and ClearRoute empties it.
		/// </summary>
		protected List<Hunting.FieldManager.stSquarePos> m_RouteList = new List<Hunting.FieldManager.stSquarePos>();
		/// <summary>
		/// Carries the Lib.Trans and BoxCollider2D components. MoveTo, WarpTo, IsAnimatingMove,
		/// posX and posY read it without a null check, so they need it to exist, and Invisible
		/// destroys it.
		/// </summary>
		protected GameObject m_DrawObj = null;
		protected GameObject m_EffectObj = null;
		protected GameObject m_StateEffectObj = null;
		/// <summary>
		/// Bit set changed only through ChkFlag, SetFlag, ResFlag and ClrFlag.
		/// </summary>
		uint m_Flag = 0;

		/// <summary>
		/// Returns the opposite direction; None or any other value gives None.
		/// </summary>
		public static Define.eDir GetReverseDir( Define.eDir dir )
		{
			switch( dir )
			{
			case Define.eDir.Up:
				return Define.eDir.Down;
			case Define.eDir.Down:
				return Define.eDir.Up;
			case Define.eDir.Left:
				return Define.eDir.Right;
			case Define.eDir.Right:
				return Define.eDir.Left;
			}
			return Define.eDir.None;
		}

		/// <summary>
		/// Lifecycle hooks are left empty here so subclasses can override them.
		/// </summary>
		public virtual void Awake()
		{
		}

		public virtual void Start()
		{
		}

		public virtual void Update()
		{
		}

		public virtual void CheckAutoRelease()
		{
		}

		/// <summary>
		/// Assigns through the squareX and squareY properties rather than the fields, so their
		/// range checks run. After the squareY assignment, which rewrites both pixel coordinates,
		/// an existing draw object sits on the centre of the new square.
		/// </summary>
		public virtual void Init( ushort zenbeZo, int squareX, int squareY )
		{
			m_ZenbeZo = zenbeZo;
			this.squareX = squareX;
			this.squareY = squareY;
		}

		/// <summary>
		/// Returns null when there is no draw object or the draw object has no BoxCollider2D.
		/// </summary>
		public BoxCollider2D GetCollider()
		{
			BoxCollider2D hitCollider = null;
			if( m_DrawObj != null )
			{
				hitCollider = m_DrawObj.GetComponent<BoxCollider2D>();
			}
			return hitCollider;
		}

		public void Invisible()
		{
			if( m_DrawObj != null )
			{
				Object.Destroy( m_DrawObj );
				m_DrawObj = null;
			}
		}

		/// <summary>
		/// ユニットを指定のマスへ移動
		/// </summary>
		public bool MoveTo( int squareX, int squareY, bool isKnockBack = false )
		{
			Hunting.FieldManager.stSquarePos dstSquarePos;
			dstSquarePos.x = squareX;
			dstSquarePos.y = squareY;
			// The route from the current square is rebuilt before any check runs, so routeList
			// changes even when MoveTo then returns false.
			CreateRoute( squarePos, dstSquarePos );
			if( squareX < 0 || squareX >= Hunting.FieldManager.GetSquareNumX() )
			{
				return false;
			}
			if( squareY < 0 || squareY >= Hunting.FieldManager.GetSquareNumY() )
			{
				return false;
			}
			// Only moves along a single axis pass this check; a target that differs in both X and
			// Y is rejected, but the distance along the axis is not limited.
			if( m_SquareX != squareX && m_SquareY != squareY )
			{
				return false;
			}
			if( m_SquareX == squareX && m_SquareY == squareY )
			{
				return false;
			}
			Define.eDir dir = Define.eDir.None;
			// Vertical is tested first, and because diagonals were rejected above, exactly one
			// branch matches. A smaller Y index counts as Up.
			if( squareY < m_SquareY )
			{
				dir = Define.eDir.Up;
			}
			else if( squareY > m_SquareY )
			{
				dir = Define.eDir.Down;
			}
			else if( squareX < m_SquareX )
			{
				dir = Define.eDir.Left;
			}
			else if( squareX > m_SquareX )
			{
				dir = Define.eDir.Right;
			}
			
			// The square must be stored before the pixel target is read, because correctPosX and
			// correctPosY are derived from m_SquareX and m_SquareY.
			m_SquareX = squareX;
			m_SquareY = squareY;
			
			float speed = 0;
			if( isKnockBack == true )
			{
				speed = KNOCK_BACK_SPEED * Storage.Option.GetInstance().battleSpeedRate;
			}
			else
			{
				speed = MOVE_SPEED * Storage.Option.GetInstance().battleSpeedRate;
			}
			Lib.Trans trans = m_DrawObj.transform.GetComponent<Lib.Trans>();
			trans.dstPosX = correctPosX;
			trans.dstPosYOverride = correctPosY;
			// Only the axis of travel gets a speed, with Up positive and Down negative on Y.
			// Example: moving from (3,5) to (3,2) with MOVE_SPEED 1.5 and a rate of 1 sets
			// speedPosY to 1.5.
			if( dir == Define.eDir.Up )
			{
				trans.speedPosY = speed;
			}
			else if( dir == Define.eDir.Down )
			{
				trans.speedPosY = speed * -1;
			}
			else if( dir == Define.eDir.Left )
			{
				trans.speedPosX = speed * -1;
			}
			else if( dir == Define.eDir.Right )
			{
				trans.speedPosX = speed;
			}
			return true;
		}

		public bool IsAnimatingMove()
		{
			Lib.Trans trans = m_DrawObj.transform.GetComponent<Lib.Trans>();
			return trans.isAnimated;
		}

		/// <summary>
		/// ユニットを押された方向へノックバックさせる
		/// </summary>
		public bool KnockBack( Hunting.FieldManager fieldMngr, Define.eDir pushedDir )
		{
			// None gives no square to push toward, so nothing moves.
			if( pushedDir == Define.eDir.None )
			{
				return false;
			}

			Hunting.FieldManager.stSquarePos ownerSquarePos = squarePos;
			Hunting.FieldManager.stSquarePos knockBackSquarePos;
			// Starts at (-1,-1) in case no switch branch assigns it.
			knockBackSquarePos.x = -1;
			knockBackSquarePos.y = -1;
			switch( pushedDir )
			{
			case Define.eDir.Up:// 上へ押された場合は上へ
				knockBackSquarePos = Hunting.FieldManager.GetUpSquare( ownerSquarePos );
				break;
			
			case Define.eDir.Down:// 下へ押された場合は下へ
				knockBackSquarePos = Hunting.FieldManager.GetDownSquare( ownerSquarePos );
				break;
			
			case Define.eDir.Left:// 左へ押された場合は左へ
				knockBackSquarePos = Hunting.FieldManager.GetLeftSquare( ownerSquarePos );
				break;
			
			case Define.eDir.Right:// 右へ押された場合は右へ
				knockBackSquarePos = Hunting.FieldManager.GetRightSquare( ownerSquarePos );
				break;
			}
			// A negative ID means there is no target square, and the knock-back is refused.
			int knockBackSquareID = Hunting.FieldManager.GetSquareID( knockBackSquarePos );
			if( knockBackSquareID < 0 )
			{
				return false;
			}
			
			// The unit map is indexed by square ID, and the knock-back goes ahead only if
			// IsRidable accepts whatever occupies the target square.
			UnitBase[] unitMap = Hunting.RouteSearcher.GetUnitMap( fieldMngr );
			if( Hunting.RouteSearcher.IsRidable( unitMap[knockBackSquareID] ) == false )
			{
				return false;
			}
			// MoveTo's own result is ignored, so KnockBack reports true once the checks above
			// pass.
			MoveTo( knockBackSquarePos.x, knockBackSquarePos.y, true );
			return true;
		}

		/// <summary>
		/// ユニットを指定のマスへ瞬間移動
		/// </summary>
		public bool WarpTo( int squareX, int squareY )
		{
			// Unlike MoveTo, this accepts any in-field square, diagonal ones included. It sets the
			// pixel position at once instead of animating, and it leaves routeList untouched.
			Hunting.FieldManager.stSquarePos dstSquarePos;
			dstSquarePos.x = squareX;
			dstSquarePos.y = squareY;
			if( squareX < 0 || squareX >= Hunting.FieldManager.GetSquareNumX() )
			{
				return false;
			}
			if( squareY < 0 || squareY >= Hunting.FieldManager.GetSquareNumY() )
			{
				return false;
			}
			if( m_SquareX == squareX && m_SquareY == squareY )
			{
				return false;
			}
			
			m_SquareX = squareX;
			m_SquareY = squareY;
			
			Lib.Trans trans = m_DrawObj.transform.GetComponent<Lib.Trans>();
			trans.posX = correctPosX;
			trans.posY = correctPosY;
			return true;
		}

		/// <summary>
		/// マスからマスまでの経路を登録
		/// </summary>
		public void CreateRoute( Hunting.FieldManager.stSquarePos start, Hunting.FieldManager.stSquarePos end )
		{
			// The old route is cleared first, so every early return leaves routeList empty. Only
			// the start square is range-checked; the end square is used as given.
			ClearRoute();
			if( start.x < 0 || start.x >= Hunting.FieldManager.GetSquareNumX() )
			{
				return;
			}
			if( start.y < 0 || start.y >= Hunting.FieldManager.GetSquareNumY() )
			{
				return;
			}
			if( start.x != end.x && start.y != end.y )
			{
				return;
			}
			if( start.x == end.x && start.y == end.y )
			{
				return;
			}

			// Both ends are included, and squares are added in travel order. Example: start (2,5)
			// and end (2,3) add (2,5), (2,4), (2,3).
			if( start.y != end.y )
			{
				if( start.y > end.y )
				{
					for( int y = start.y; y >= end.y; y-- )
					{
						Hunting.FieldManager.stSquarePos square;
						square.x = start.x;
						square.y = y;
						m_RouteList.Add( square );
					}
				}
				else
				{
					for( int y = start.y; y <= end.y; y++ )
					{
						Hunting.FieldManager.stSquarePos square;
						square.x = start.x;
						square.y = y;
						m_RouteList.Add( square );
					}
				}
			}
			else if( start.x != end.x )
			{
				if( start.x > end.x )
				{
					for( int x = start.x; x >= end.x; x-- )
					{
						Hunting.FieldManager.stSquarePos square;
						square.x = x;
						square.y = start.y;
						m_RouteList.Add( square );
					}
				}
				else
				{
					for( int x = start.x; x <= end.x; x++ )
					{
						Hunting.FieldManager.stSquarePos square;
						square.x = x;
						square.y = start.y;
						m_RouteList.Add( square );
					}
				}
			}
		}

		/// <summary>
		/// 経路を消去
		/// </summary>
		public void ClearRoute()
		{
			m_RouteList.Clear();
		}

		/// <summary>
		/// True when any of the given bits is set, not only when all of them are.
		/// </summary>
		protected bool ChkFlag( uint flag )
		{
			return (m_Flag & flag) != 0 ? true : false;
		}
		protected void ClrFlag()
		{
			m_Flag = 0;
		}
		protected void SetFlag( uint flag )
		{
			m_Flag |= flag;
		}
		protected void ResFlag( uint flag )
		{
			// Clears just the given bits and leaves the others as they are.
			m_Flag &= ~flag;
		}

		public ushort zenbeZo
		{
			get{ return m_ZenbeZo; }
		}
		
		/// <summary>
		/// Categories other than Hunter, Enemy and Trap map to None.
		/// </summary>
		public eUnitType unitType
		{
			get
			{
				ZenbeZo.eType type = ZenbeZo.ZenbeZoManager.GetCategory( m_ZenbeZo );
				if( type == ZenbeZo.eType.Hunter )
				{
					return eUnitType.Hunter;
				}
				else if( type == ZenbeZo.eType.Enemy )
				{
					return eUnitType.Enemy;
				}
				else if( type == ZenbeZo.eType.Trap )
				{
					return eUnitType.Trap;
				}
				return eUnitType.None;
			}
		}
		
		/// <summary>
		/// Only a trap can be ridden, and only when its trap data says so; hunters, enemies and
		/// None all give false.
		/// </summary>
		public bool isRide
		{
			get
			{
				if( unitType == eUnitType.None )
				{
					return false;
				}
				else if( unitType == eUnitType.Enemy )
				{
					return false;
				}
				else if( unitType == eUnitType.Trap )
				{
					return ZenbeZo.ZenbeZoManager.GetTrapData( zenbeZo ).isRide;
				}
				return false;
			}
		}

		/// <summary>
		/// 足場IDを取得
		/// </summary>
		public int squareID
		{
			// Built from the stored square, so it changes as soon as MoveTo or WarpTo stores the
			// new square, before the drawn object arrives.
			get{ return Hunting.FieldManager.GetSquareID( squareX, squareY ); }
		}
		
		/// <summary>
		/// 足場パラメータを取得
		/// </summary>
		public Hunting.FieldManager.stSquarePos squarePos
		{
			get
			{
				Hunting.FieldManager.stSquarePos pos;
				pos.x = m_SquareX;
				pos.y = m_SquareY;
				return pos;
			}
		}
		
		/// <summary>
		/// 足場の横位置を取得・設定
		/// </summary>
		public int squareX
		{
			get{ return m_SquareX; }
			// Stores values from 0 to GetSquareNumX inclusive and drops any others. Either way,
			// the draw object is snapped to the centre of the stored square.
			set
			{
				if( value >= 0 && value <= Hunting.FieldManager.GetSquareNumX() )
				{
					m_SquareX = value;
				}
				if( m_DrawObj != null )
				{
					Lib.Trans trans = m_DrawObj.transform.GetComponent<Lib.Trans>();
					trans.posX = correctPosX;
					trans.posY = correctPosY;
				}
			}
		}

		/// <summary>
		/// 足場の縦位置を取得・設定
		/// </summary>
		public int squareY
		{
			get{ return m_SquareY; }
			set
			{
				// Same rule as squareX: values from 0 to GetSquareNumY inclusive are stored,
				// others are dropped, and the draw object is snapped either way.
				if( value >= 0 && value <= Hunting.FieldManager.GetSquareNumY() )
				{
					m_SquareY = value;
				}
				if( m_DrawObj != null )
				{
					Lib.Trans trans = m_DrawObj.transform.GetComponent<Lib.Trans>();
					trans.posX = correctPosX;
					trans.posY = correctPosY;
				}
			}
		}

		/// <summary>
		/// ユニットの座標X
		/// </summary>
		public float posX
		{
			get
			{
				Lib.Trans trans = m_DrawObj.transform.GetComponent<Lib.Trans>();
				return trans.posX;
			}
		}

		/// <summary>
		/// ユニットの座標Y
		/// </summary>
		public float posY
		{
			get
			{
				Lib.Trans trans = m_DrawObj.transform.GetComponent<Lib.Trans>();
				return trans.posY;
			}
		}

		/// <summary>
		/// ユニットの補完座標X(いる位置の中心)
		/// </summary>
		public float correctPosX
		{
			// Pixel centre of the square the unit is assigned to, which can differ from posX while
			// a move is animating.
			get{ return Hunting.FieldManager.GetSquarePixelX( squareID ); }
		}

		/// <summary>
		/// ユニットの補完座標Y(いる位置の中心)
		/// </summary>
		public float correctPosY
		{
			get{ return Hunting.FieldManager.GetSquarePixelY( squareID ); }
		}

		/// <summary>
		/// ユニットの判定横幅
		/// </summary>
		public float width
		{
			// Fixed hit size of 10 by 10, independent of the draw object's collider.
			get{ return 10f; }
		}

		/// <summary>
		/// ユニットの判定縦幅
		/// </summary>
		public float height
		{
			get{ return 10f; }
		}

		/// <summary>
		/// 経路リスト
		/// </summary>
		public List<Hunting.FieldManager.stSquarePos> routeList
		{
			// Returns the live list, so a caller's changes alter this unit's route.
			get{ return m_RouteList; }
		}
		
		/// <summary>
		/// 経路が存在しているかどうか
		/// </summary>
		public bool isRouteExist
		{
			get{ return m_RouteList.Count > 0 ? true : false; }
		}
	}
}
