/*
 * Places hunters, prey and traps on the field grid when a stage starts, and adds or moves units
 * during play. Create goes through the tutorial's fixed placement list: an entry with zenbeZo 0
 * runs the lottery from the hunting-ground data (hunters from the party, then prey, rocks and
 * optional traps), and any other entry is placed at its given square. Every new unit goes through
 * _AddUnit, which builds a GameObject with the matching unit component and appends it to
 * DataCenter's unitSetList. That shared list is what _GetEmptyMap, _GetEnemyList and the replace
 * methods read back. Random squares are drawn by _LotterySquare, which keeps only squares that are
 * both free and inside the placement area.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hunting
{
	/// <summary>
	/// ステージ生成（猟師・獲物・罠をフィールドに配置する）
	/// </summary>
	public static class StageGenerator
	{
		/// <summary>
		/// 配置指定（チュートリアルの固定配置）。zenbeZoが0なら狩場データから抽選して配置する
		/// </summary>
		public struct stSetParam
		{
			public ushort	zenbeZo;	// 猟師・獲物・罠のID
			public int		squareX;	// マスX
			public int		squareY;	// マスY

			public stSetParam( ushort valZenbeZo, int valSquareX, int valSquareY )
			{
				zenbeZo = valZenbeZo;
				squareX = valSquareX;
				squareY = valSquareY;
			}
		}

		/// <summary>
		/// 増援の種類
		/// </summary>
		public enum eHelpType
		{
			Slave,		// 人魚姫のトリコ
			Angel,		// 天使兵
			Bat,		// こうもり
			Bio,		// 人工生命体
			/// <summary>
			/// Friend and Summon both draw a non-boss prey from the current stage's weighted table
			/// in Help; every other type maps to one fixed enemy kind.
			/// </summary>
			Friend,		// 狩場の仲間の助太刀
			Police,		// 権力の犬
			Rabbit,		// 帽子から飛び出すうさぎ
			Rat,		// 小玉鼠
			Summon,		// 召喚陣から狩場の獲物
			Zombie,		// ゾンビー
		}

		/// <summary>
		/// ステージ生成（チュートリアル中は固定配置、それ以外は狩場データから抽選）
		/// </summary>
		public static void Create()
		{
			DataCenter		dc		= DataCenter.GetInstance();
			// Entries are handled in list order, and each placement adds to unitSetList, so fixed
			// units placed before a zero entry occupy squares that the lottery then treats as
			// taken.
			stSetParam[]	setList	= Tutorial.TutorialManager.GetTutorialSet( Tutorial.TutorialManager.GetClass().step );
			for( int i = 0; i < setList.Length; i++ )
			{
				if( setList[i].zenbeZo == 0 )
				{
					_CreateFromStageData( ZenbeZo.ZenbeZoManager.GetStageData( dc.stageID ) );
				}
				else
				{
					_AddUnit( setList[i].zenbeZo, setList[i].squareX, setList[i].squareY );
				}
			}
			// チュートリアル：襲ってくる獲物は他の獲物の後に動く（追い払われた獲物が先に逃げ、独りになった獲物も逃げ出す）
			if( Tutorial.TutorialManager.GetClass().IsTutorial() )
			{
				// FindAll, then RemoveAll(active.Contains), then AddRange moves the ACTIVE group
				// to the tail of the list while keeping the relative order inside both groups.
				List<Unit.UnitBase> active = dc.unitSetList.FindAll( unit => ZenbeZo.ZenbeZoManager.IsHavingHabit( unit.zenbeZo, ZenbeZo.HABIT.ACTIVE ) );
				dc.unitSetList.RemoveAll( active.Contains );
				dc.unitSetList.AddRange( active );
			}

			// たからチャンス：獲物の内の一匹が宝箱を持っている
			List<Unit.EnemyUnit> enemyList = _GetEnemyList();
			// The Count check means the random index is only drawn when at least one prey is on
			// the field to hold the box.
			if( dc.roundState == DataCenter.eRoundState.TreasureChance && enemyList.Count > 0 )
			{
				enemyList[Lib.Calc.GetRand( enemyList.Count )].HideTreasure();
			}
			// A null target deals cards to every prey, except the dealers, if a black jack user is
			// present.
			_DealCard( null );
			// Records the prey count after placement; Help later raises it one at a time with
			// AddEnemyNum.
			dc.SetEnemyNum( dc.GetNowEnemyNum() );
		}

		/// <summary>
		/// 落石（猟師の周囲）
		/// </summary>
		public static Unit.TrapUnit FallRock( FieldManager mngr )		{ return _FallTrap( RouteSearcher.GetFallAroundMap( mngr ), ZenbeZo.eTrap.Rock ); }
		/// <summary>
		/// 蜘蛛の巣（猟師の周囲）
		/// </summary>
		public static Unit.TrapUnit FallNest( FieldManager mngr )		{ return _FallTrap( RouteSearcher.GetFallAroundMap( mngr ), ZenbeZo.eTrap.SpiderNet ); }
		/// <summary>
		/// 水たまり（空きマス）
		/// </summary>
		public static Unit.TrapUnit FallPool( FieldManager mngr )		{ return _FallTrap( RouteSearcher.GetFallRandomMap( mngr ), ZenbeZo.eTrap.WaterPool ); }
		/// <summary>
		/// いかがわしい絵（空きマス）
		/// </summary>
		public static Unit.TrapUnit FallPink( FieldManager mngr )		{ return _FallTrap( RouteSearcher.GetFallRandomMap( mngr ), ZenbeZo.eTrap.PictureH ); }
		/// <summary>
		/// 酸溜まり（空きマス）
		/// </summary>
		public static Unit.TrapUnit FallAcidPool( FieldManager mngr )	{ return _FallTrap( RouteSearcher.GetFallRandomMap( mngr ), ZenbeZo.eTrap.AcidPool ); }
		/// <summary>
		/// 硫黄土（空きマス、空きが無ければnull）
		/// </summary>
		public static Unit.TrapUnit FallSulfurEarth( FieldManager mngr )	{ return _FallTrap( RouteSearcher.GetFallRandomMap( mngr ), ZenbeZo.eTrap.SulfurEarth ); }
		/// <summary>
		/// 謎の鉄塔（空きマス、空きが無ければnull）
		/// </summary>
		public static Unit.TrapUnit FallThunderReceiver( FieldManager mngr )	{ return _FallTrap( RouteSearcher.GetFallRandomMap( mngr ), ZenbeZo.eTrap.ThunderReceiver ); }
		/// <summary>
		/// 地雷を隠す（空きマス）
		/// </summary>
		public static void FallExplosion( FieldManager mngr )			{ _FallTrap( RouteSearcher.GetFallRandomMap( mngr ), ZenbeZo.eTrap.Explosion ); }

		/// <summary>
		/// 猟師の周囲に落とせる空きマスがあるか
		/// </summary>
		public static bool IsFallAroundSuccess( FieldManager mngr )	{ return System.Array.IndexOf( RouteSearcher.GetFallAroundMap( mngr ), true ) >= 0; }
		/// <summary>
		/// フィールドに落とせる空きマスがあるか
		/// </summary>
		public static bool IsFallRandomSuccess( FieldManager mngr )	{ return System.Array.IndexOf( RouteSearcher.GetFallRandomMap( mngr ), true ) >= 0; }
		/// <summary>
		/// 増援が来られるか（獲物が最大数に達していない）
		/// </summary>
		public static bool IsHelpSuccess()							{ return DataCenter.GetInstance().GetNowEnemyNum() < FieldManager.ENEMY_MAX; }

		/// <summary>
		/// 増援（空きマスに獲物を一匹追加）
		/// </summary>
		public static void Help( FieldManager mngr, eHelpType type )
		{
			// When the field already holds ENEMY_MAX prey, nothing is placed and the count is left
			// unchanged.
			if( !IsHelpSuccess() )
			{
				return;
			}

			// Stays None if the stage lottery below finds nothing, and None means no
			// reinforcement.
			ZenbeZo.eEnemy enemy = ZenbeZo.eEnemy.None;
			switch( type )
			{
			case eHelpType.Slave:	enemy = ZenbeZo.eEnemy.MarmeidSlave;	break;
			case eHelpType.Angel:	enemy = ZenbeZo.eEnemy.AngelSoldier;	break;
			case eHelpType.Bat:		enemy = ZenbeZo.eEnemy.Bat;				break;
			case eHelpType.Bio:		enemy = ZenbeZo.eEnemy.Homunculus;		break;
			case eHelpType.Police:	enemy = ZenbeZo.eEnemy.PoliceSpy;		break;
			case eHelpType.Rabbit:	enemy = ZenbeZo.eEnemy.RiceRabbit;		break;
			case eHelpType.Rat:		enemy = ZenbeZo.eEnemy.Rat;				break;
			case eHelpType.Zombie:	enemy = ZenbeZo.eEnemy.Zombie;			break;
			case eHelpType.Friend:
			case eHelpType.Summon:	// 狩場に棲む獲物（ボス以外）を呼ぶ
				// Passing true skips boss-rarity entries, so a summon never brings a boss into the
				// field.
				enemy = _LotteryEnemy( ZenbeZo.ZenbeZoManager.GetStageData( DataCenter.GetInstance().stageID ), true );
				break;
			}
			// Random set type adds no area limit, so any square that RouteSearcher's random-fall
			// map marks free may be drawn.
			int squareID = _LotterySquare( RouteSearcher.GetFallRandomMap( mngr ), ZenbeZo.eUnitSetType.Random, false );
			// Both checks come after the square lottery. Either a missing enemy or a full field
			// ends the call before anything is added or counted.
			if( enemy == ZenbeZo.eEnemy.None || squareID < 0 )
			{
				return;
			}

			Unit.EnemyUnit unit = (Unit.EnemyUnit)_AddUnit( ZenbeZo.ZenbeZoManager.GetEnemyID( enemy ), FieldManager.GetSquareX( squareID ), FieldManager.GetSquareY( squareID ) );
			// Keeps the stored count in step, so the next IsHelpSuccess sees the newcomer.
			DataCenter.GetInstance().AddEnemyNum( 1 );
			// Only the new prey is dealt a card, so prey already on the field keep their current
			// state.
			_DealCard( unit );
			// Runs after the unit is in the list and on its square.
			unit.CheckCatching();
		}

		/// <summary>
		/// さくらんぼの生長（枯れ木→五分桜→七分桜→満開→枯れ木）。満開で桜吹雪、枯れると晴れ
		/// </summary>
		/// <returns>生長後の桜（桜が無ければNone）</returns>
		public static ZenbeZo.eTrap GrowCherry( HuntingScene scene )
		{
			// Stays None when the field has no cherry tree, and that None is what the caller gets
			// back.
			ZenbeZo.eTrap next = ZenbeZo.eTrap.None;
			List<Unit.UnitBase> list = scene.fieldMngr.unitSetList;
			for( int i = 0; i < list.Count; i++ )
			{
				if( list[i].unitType != Unit.eUnitType.Trap )
				{
					continue;
				}
				// The trap index is cast to eTrap, so the range check below depends on Cherry0 to
				// Cherry3 being consecutive values.
				ZenbeZo.eTrap now = (ZenbeZo.eTrap)ZenbeZo.ZenbeZoManager.GetTrapIdx( list[i].zenbeZo );
				if( now < ZenbeZo.eTrap.Cherry0 || now > ZenbeZo.eTrap.Cherry3 )
				{
					continue;
				}
				// Advances one stage and wraps at full bloom. For example, Cherry1 becomes
				// Cherry2, and Cherry3 goes back to Cherry0.
				next = ( now == ZenbeZo.eTrap.Cherry3 ) ? ZenbeZo.eTrap.Cherry0 : now + 1;
				((Unit.TrapUnit)list[i]).Change( ZenbeZo.ZenbeZoManager.GetTrapID( next ) );
			}

			// next holds the stage of the last cherry in the list, so with several cherries the
			// last one decides the weather.
			if( next == ZenbeZo.eTrap.Cherry3 )
			{
				scene.ChangeWeather( eWeather.Cherry );
			}
			else if( next == ZenbeZo.eTrap.Cherry0 && scene.GetWeather() == eWeather.Cherry )
			{
				// Sunny is set only if the weather is still cherry blossom, so a withering tree
				// leaves any other weather alone.
				scene.ChangeWeather( eWeather.Sunny );
			}
			return next;
		}

		/// <summary>
		/// 木の置き換え（木と紅葉樹を空きマスへ移し替える）
		/// </summary>
		public static void ReplaceTree()
		{
			List<Unit.UnitBase> list = DataCenter.GetInstance().unitSetList;
			for( int i = 0; i < list.Count; i++ )
			{
				if( list[i].zenbeZo != ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Tree )
				&&	list[i].zenbeZo != ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.RedTree ) )
				{
					continue;
				}
				// The map is rebuilt from unitSetList for each tree. The tree's own square counts
				// as taken, so a warp always goes to a different square, and with no free square
				// the tree stays where it is.
				int squareID = _LotterySquare( _GetEmptyMap( false ), ZenbeZo.eUnitSetType.Random, false );
				if( squareID >= 0 )
				{
					list[i].WarpTo( FieldManager.GetSquareX( squareID ), FieldManager.GetSquareY( squareID ) );
				}
			}
		}

		/// <summary>
		/// 猟師の再配置（法螺貝）。狩場の配置方法で猟師の位置を抽選し直す
		/// </summary>
		public static void ReplaceHunter()
		{
			// Hunters are re-drawn inside the same area the stage used at the start.
			ZenbeZo.eUnitSetType	setType	= ZenbeZo.ZenbeZoManager.GetStageData( DataCenter.GetInstance().stageID ).unitSetType;
			List<Unit.UnitBase>		list	= DataCenter.GetInstance().unitSetList;
			// Hunter squares count as free here, so a hunter may land on any hunter's old square,
			// including its own.
			bool[]					map		= _GetEmptyMap( true );
			for( int i = 0; i < list.Count; i++ )
			{
				if( list[i].unitType != Unit.eUnitType.Hunter )
				{
					continue;
				}
				Unit.HunterUnit hunter = (Unit.HunterUnit)list[i];
				// The hunter's catch is released before the warp, so no catch is carried to the
				// new square.
				hunter.ReleaseCatch();
				int squareID = _LotterySquare( map, setType, true );
				if( squareID >= 0 )
				{
					// The square is marked taken at once, so no two hunters can draw the same
					// square in this loop.
					map[squareID] = false;
					hunter.WarpTo( FieldManager.GetSquareX( squareID ), FieldManager.GetSquareY( squareID ) );
				}
			}
			// Catching is checked in a second pass, after every hunter has moved, so each check
			// sees final positions.
			for( int i = 0; i < list.Count; i++ )
			{
				if( list[i].unitType == Unit.eUnitType.Hunter )
				{
					((Unit.HunterUnit)list[i]).CheckCatching();
				}
			}
		}

		/// <summary>
		/// 狩場データから生成（猟師→獲物→岩→罠の順）
		/// </summary>
		private static void _CreateFromStageData( ZenbeZo.stStageData data )
		{
			// 猟師：パーティ全員を配置方法の猟師側へ
			Storage.PartyStorage party = Storage.PartyStorage.GetInstance();
			// The party size and HUNTER_MAX both cap the loop, so extra party members are not
			// placed.
			for( int i = 0; i < party.GetMemberNum() && i < FieldManager.HUNTER_MAX; i++ )
			{
				// isHunter true makes _IsSetArea use the hunter's row, column or centre for this
				// set type.
				_SetUnit( party.GetMemberFromIdx( i ).unitID, data.unitSetType, true );
			}

			// 獲物：ボス部屋は並び順どおり、それ以外は出現率で抽選。ふいうちなら一匹目が珍しい獲物
			int enemyNum = Lib.Calc.GetRandInc( data.enemyMinNum, data.enemyMaxNum );
			for( int i = 0; i < enemyNum && i < FieldManager.ENEMY_MAX; i++ )
			{
				// In a boss zone, data.enemy is read by position, so it must have at least as many
				// entries as the capped count.
				ZenbeZo.eEnemy enemy = ( data.areaType == ZenbeZo.eAreaType.BossZone ) ? data.enemy[i] : _LotteryEnemy( data, false );
				// On a surprise attack with a boss set, only the first slot is replaced by the
				// boss. Later slots follow the normal rule.
				if( i == 0 && data.boss != ZenbeZo.eEnemy.None && DataCenter.GetInstance().roundState == DataCenter.eRoundState.SurpriseAttack )
				{
					enemy = data.boss;
				}
				// A None slot is skipped, so fewer prey than enemyNum can appear.
				if( enemy != ZenbeZo.eEnemy.None )
				{
					_SetUnit( ZenbeZo.ZenbeZoManager.GetEnemyID( enemy ), data.unitSetType, false );
				}
			}

			// 岩と狩場の罠：空きマスへ
			int rockNum = Lib.Calc.GetRandInc( data.rockMinNum, data.rockMaxNum );
			// Rocks and optional traps use the Random set type, so they may go to any square still
			// free after hunters and prey.
			for( int i = 0; i < rockNum; i++ )
			{
				_SetUnit( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Rock ), ZenbeZo.eUnitSetType.Random, false );
			}
			for( int i = 0; i < data.optTrap.Length; i++ )
			{
				if( data.optTrap[i] != ZenbeZo.eTrap.None )
				{
					_SetUnit( ZenbeZo.ZenbeZoManager.GetTrapID( data.optTrap[i] ), ZenbeZo.eUnitSetType.Random, false );
				}
			}
		}

		/// <summary>
		/// 出現率で獲物を抽選（isExceptBossならボスを除く）
		/// </summary>
		private static ZenbeZo.eEnemy _LotteryEnemy( ZenbeZo.stStageData data, bool isExceptBoss )
		{
			// Skipped entries keep weight 0 in rate, so the pick loop below passes over them.
			int[] rate = new int[data.enemy.Length];
			int total = 0;
			for( int i = 0; i < data.enemy.Length; i++ )
			{
				if( data.enemy[i] == ZenbeZo.eEnemy.None )
				{
					continue;
				}
				if( isExceptBoss && ZenbeZo.ZenbeZoManager.GetEnemyData( ZenbeZo.ZenbeZoManager.GetEnemyID( data.enemy[i] ) ).rarity == ZenbeZo.eRarity.Boss )
				{
					continue;
				}
				rate[i] = data.enemyRate[i];
				total += rate[i];
			}
			// Walks the weights with the drawn value. Weights 30, 0 (boss skipped) and 70 give a
			// total of 100. A draw of 45 fails 45<30, drops to 15, fails 15<0, then hits 15<70 and
			// returns the third entry.
			int rand = Lib.Calc.GetRand( total );
			for( int i = 0; i < rate.Length; i++ )
			{
				if( rand < rate[i] )
				{
					return data.enemy[i];
				}
				rand -= rate[i];
			}
			// Reached only if no slot's weight covers rand.
			return ZenbeZo.eEnemy.None;
		}

		/// <summary>
		/// 配置方法の範囲内の空きマスへユニットを置く
		/// </summary>
		private static void _SetUnit( ushort zenbeZo, ZenbeZo.eUnitSetType setType, bool isHunter )
		{
			// A new empty map is built each call, so units placed by earlier calls block their
			// squares.
			int squareID = _LotterySquare( _GetEmptyMap( false ), setType, isHunter );
			// With no square left, the unit is not created and nothing is reported to the caller.
			if( squareID >= 0 )
			{
				_AddUnit( zenbeZo, FieldManager.GetSquareX( squareID ), FieldManager.GetSquareY( squareID ) );
			}
		}

		/// <summary>
		/// 空きマスに罠を落とす
		/// </summary>
		private static Unit.TrapUnit _FallTrap( bool[] map, ZenbeZo.eTrap trap )
		{
			// The caller's map sets where the trap can fall. Random adds no area limit in
			// _IsSetArea.
			int squareID = _LotterySquare( map, ZenbeZo.eUnitSetType.Random, false );
			if( squareID < 0 )
			{
				return null;
			}
			return (Unit.TrapUnit)_AddUnit( ZenbeZo.ZenbeZoManager.GetTrapID( trap ), FieldManager.GetSquareX( squareID ), FieldManager.GetSquareY( squareID ) );
		}

		/// <summary>
		/// ユニットを作成してユニットリストへ登録（猟師はパーティの並びから）
		/// </summary>
		private static Unit.UnitBase _AddUnit( ushort zenbeZo, int squareX, int squareY )
		{
			Unit.UnitBase unit = null;
			// The ID's category picks which component is attached. An ID outside Hunter, Enemy and
			// Trap creates and registers nothing.
			switch( ZenbeZo.ZenbeZoManager.GetCategory( zenbeZo ) )
			{
			case ZenbeZo.eType.Hunter:
				Unit.HunterUnit hunter = new GameObject( "HunterUnit" ).AddComponent<Unit.HunterUnit>();
				// Hunters are initialised with their party index rather than the ID itself.
				hunter.Init( Storage.PartyStorage.GetInstance().GetHunterIdx( zenbeZo ), squareX, squareY );
				unit = hunter;
				break;
			case ZenbeZo.eType.Enemy:
				unit = new GameObject( "EnemyUnit" ).AddComponent<Unit.EnemyUnit>();
				unit.Init( zenbeZo, squareX, squareY );
				break;
			case ZenbeZo.eType.Trap:
				unit = new GameObject( "TrapUnit" ).AddComponent<Unit.TrapUnit>();
				unit.Init( zenbeZo, squareX, squareY );
				break;
			default:
				return null;
			}
			// Registering here makes the unit visible to every later empty-map and enemy-list
			// lookup.
			DataCenter.GetInstance().unitSetList.Add( unit );
			return unit;
		}

		/// <summary>
		/// ブラックジャックの使い手がいる場では、それ以外の獲物にカードを配る（targetがnullなら全員）
		/// </summary>
		private static void _DealCard( Unit.EnemyUnit target )
		{
			List<Unit.EnemyUnit> enemyList = _GetEnemyList();
			// Nothing is dealt unless at least one prey on the field has the BLACK_JACK style.
			if( !enemyList.Exists( en => ZenbeZo.ZenbeZoManager.IsHavingStyle( en.zenbeZo, ZenbeZo.STYLE.BLACK_JACK ) ) )
			{
				return;
			}
			for( int i = 0; i < enemyList.Count; i++ )
			{
				// Black jack users are never given a card themselves, even when passed as target.
				if( ( target == null || enemyList[i] == target ) && !ZenbeZo.ZenbeZoManager.IsHavingStyle( enemyList[i].zenbeZo, ZenbeZo.STYLE.BLACK_JACK ) )
				{
					enemyList[i].SetDealer();
				}
			}
		}

		/// <summary>
		/// 場の獲物一覧
		/// </summary>
		private static List<Unit.EnemyUnit> _GetEnemyList()
		{
			// A new list is built on each call, in unitSetList order, so callers may keep it
			// without seeing later additions.
			List<Unit.EnemyUnit> enemyList = new List<Unit.EnemyUnit>();
			List<Unit.UnitBase> list = DataCenter.GetInstance().unitSetList;
			for( int i = 0; i < list.Count; i++ )
			{
				if( list[i].unitType == Unit.eUnitType.Enemy )
				{
					enemyList.Add( (Unit.EnemyUnit)list[i] );
				}
			}
			return enemyList;
		}

		/// <summary>
		/// 空きマス（何も置かれていないマス）の一覧。isIgnoreHunterなら猟師のマスも空きとする
		/// </summary>
		private static bool[] _GetEmptyMap( bool isIgnoreHunter )
		{
			// One flag per field square, where true means free.
			bool[] map = new bool[FieldManager.GetSquareNum()];
			for( int i = 0; i < map.Length; i++ )
			{
				map[i] = true;
			}
			List<Unit.UnitBase> list = DataCenter.GetInstance().unitSetList;
			for( int i = 0; i < list.Count; i++ )
			{
				// Units with a negative squareID are not on a square and block nothing. Hunters
				// are left free when isIgnoreHunter is set.
				if( list[i].squareID >= 0 && !( isIgnoreHunter && list[i].unitType == Unit.eUnitType.Hunter ) )
				{
					map[list[i].squareID] = false;
				}
			}
			return map;
		}

		/// <summary>
		/// 空きマスかつ配置方法の範囲内のマスを抽選（無ければ-1）
		/// </summary>
		private static int _LotterySquare( bool[] map, ZenbeZo.eUnitSetType setType, bool isHunter )
		{
			Lib.Calc calc = Lib.Calc.GetInstance();
			// The lottery lives in the shared Calc instance, so Start, the removals, Get and End
			// run in this order with no other lottery in between.
			calc.StartLottery( map.Length );
			for( int i = 0; i < map.Length; i++ )
			{
				if( !map[i] || !_IsSetArea( setType, isHunter, i ) )
				{
					calc.RemoveLottery( i );
				}
			}
			int squareID = calc.GetLottery();
			// Ends the lottery even when no square was left.
			calc.EndLottery();
			return squareID;
		}

		/// <summary>
		/// 配置方法ごとの出現範囲。獲物は猟師から見て前方・後方・左・右・周囲・中心に出る
		/// （猟師は上へ進むものとして、前方なら猟師は最下段、獲物は上半分）
		/// </summary>
		private static bool _IsSetArea( ZenbeZo.eUnitSetType setType, bool isHunter, int squareID )
		{
			FieldManager.stSquarePos pos;
			pos.x = FieldManager.GetSquareX( squareID );
			pos.y = FieldManager.GetSquareY( squareID );
			int numX = FieldManager.GetSquareNumX();
			int numY = FieldManager.GetSquareNumY();
			// Marks the middle 2×2 block. With 6×8 squares, x is 2 or 3 and y is 3 or 4. With an
			// odd width of 5, x is 1 or 2.
			bool isCenter = ( pos.x == numX / 2 - 1 || pos.x == numX / 2 ) && ( pos.y == numY / 2 - 1 || pos.y == numY / 2 );
			switch( setType )
			{
			// With 8 rows, the hunter takes row 7 and prey take rows 0 to 3, the half in front of
			// it.
			case ZenbeZo.eUnitSetType.Front:	return isHunter ? ( pos.y == numY - 1 ) : ( pos.y < numY / 2 );
			case ZenbeZo.eUnitSetType.Back:		return isHunter ? ( pos.y == 0 ) : ( pos.y >= numY / 2 );
			// Left and Right mirror Front and Back on columns. Left puts the hunter in the last
			// column and prey in the left half.
			case ZenbeZo.eUnitSetType.Left:		return isHunter ? ( pos.x == numX - 1 ) : ( pos.x < numX / 2 );
			case ZenbeZo.eUnitSetType.Right:	return isHunter ? ( pos.x == 0 ) : ( pos.x >= numX / 2 );
			// Around and Center swap roles: one side takes the central block and the other takes
			// the squares FieldManager marks as escape squares.
			case ZenbeZo.eUnitSetType.Around:	return isHunter ? isCenter : FieldManager.IsEscapeSquare( pos );
			case ZenbeZo.eUnitSetType.Center:	return isHunter ? FieldManager.IsEscapeSquare( pos ) : isCenter;
			}
			// Set types not listed, including Random, allow every square.
			return true;
		}
	}
}
