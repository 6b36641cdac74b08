/*
 * Runs one enemy on the hunting field. Init builds its sprite, which may be a disguise, and sets
 * its starting moods from its habits. JudgeNextAct then picks an action each turn from its
 * abnormal states and habits, and the Notice methods change its mood when a hunter moves, attacks,
 * lays a trap or catches it nearby. GetDefencePoint decides how much an attack is reduced or
 * whether it is blocked. Six effect kinds share one slot, m_EffectObj, and are told apart by
 * GameObject name; the state effect has its own slot. Init must run before anything that reads
 * m_DrawObj.
 */
using System.Collections.Generic;
using UnityEngine;
using static Common.Define;
using ZenbeZo;
using Hunting;
using Lib;
using Storage;

namespace Unit
{
	/// <summary>
	/// Enemy deal.
	/// </summary>
	public class EnemyUnit : BattleUnit
	{
		//================================================================
		// 定数
		//================================================================
		private const uint FLAG_TRANSFORM	= 0x10000000;						// 変形状態
		/// <summary>
		/// These bits go into the same flag word as the base class flags such as FLAG_HIDE_STATUS,
		/// through SetFlag, ResFlag and ChkFlag, so each must stay a single bit distinct from the
		/// others. Only HideTreasure sets this one, and it is never cleared here.
		/// </summary>
		private const uint FLAG_HIDE_TREASURE = 0x20000000;						// お宝が死亡時に出現しない
		/// <summary>
		/// Only Inspect sets this flag. IsInspected can still return true without it while the Oden
		/// cook power is active.
		/// </summary>
		private const uint FLAG_INSPECTED	= 0x40000000;						// 図鑑を調べた

		//================================================================
		// 列挙型
		//================================================================
		/// <summary>
		/// 行動.
		/// </summary>
		public enum eAct : int
		{
			/// <summary>
			/// None is m_Act's value until JudgeNextAct first runs.
			/// </summary>
			None = -1,
			/// <summary>
			/// Wait is pinned to 0, so Escape, Move, Resist and Prey take 1 to 4 and Num is 5.
			/// </summary>
			Wait = 0,
			Escape,
			Move,
			Resist,
			Prey,
			Num,
		}

		//================================================================
		// 構造体
		//================================================================
		/// <summary>
		/// 秘密の箱用構造体.
		/// </summary>
		public struct stBox
		{
			public eRarity			rarity;									// 表示色
			public ushort			itemID;									// アイテム

			/// <summary>
			/// 初期値設定.
			/// </summary>
			public static stBox		Default()
			{
				// Init calls this so every unit starts with no rarity and item 0. An itemID of 0
				// is what the isHideTreasure property reads as no treasure drawn yet.
				stBox				data;

				data.rarity = eRarity.None;
				data.itemID = 0;

				return data;
			}
		}

		//----------------------------------------------------------------
		// メンバ変数
		//----------------------------------------------------------------
		protected ushort			m_PrizeID;								// 取得できる素材
		/// <summary>
		/// Filled by LotteryTreasure and read through treasureRarity and treasureID.
		/// </summary>
		protected stBox				m_Treasure;								// 箱
		/// <summary>
		/// Written only by JudgeNextAct and exposed read-only through act.
		/// </summary>
		protected eAct				m_Act = eAct.None;						// 行動
		/// <summary>
		/// Set and read only through the actExAttack property; nothing else in this class touches
		/// it.
		/// </summary>
		protected eExAttack			m_ExAttack = eExAttack.None;			// 何の特効で死んだか

		//================================================================
		/// <summary>
		/// Contructor
		/// </summary>
		public EnemyUnit() {}

		/// <summary>
		/// ファイル名取得.
		/// </summary>
		public static string	GetEnemyFileName( eEnemy en )
		{
			string				file = null;

			// Enemies up to Taisyakuten use the first sheet and later ones use the second. The
			// cut-off must match GetEnemySpriteName.
			if(		en <= eEnemy.Taisyakuten )	{	file = "Hunting/Unit/Textures/EnemyList";		}
			else								{	file = "Hunting/Unit/Textures/EnemyList2";		}

			return file;
		}

		/// <summary>
		/// スプライト名取得.
		/// </summary>
		public static string	GetEnemySpriteName( eEnemy en )
		{
			// None returns null before any formatting. "X2" gives at least two uppercase hex
			// digits, so an offset above 255 would produce a three-digit suffix.
			if( en == eEnemy.None ) { return null; }

			string				name = null;

			// Second-sheet names count from YomogiRabbit as 00. For example, YomogiRabbit+3 gives
			// "EnemyList2_03", and id 26 on the first sheet gives "EnemyList_1A".
			if(		en <= eEnemy.Taisyakuten )	{	name = "EnemyList_" + ((int)en).ToString("X2");		}
			else								{	name = "EnemyList2_" + ((int)(en-eEnemy.YomogiRabbit)).ToString("X2");	}

			return name;
		}

		/// <summary>
		/// ファイル名取得.
		/// </summary>
		public static string	GetPetFileName( ePet pet )
		{
			// Uses the same two sheets as GetEnemyFileName, but the cut-off and, in
			// GetPetSpriteName, the second-sheet offset come from ePet's own Taisyakuten and
			// YomogiRabbit members.
			string				file = null;

			if(		pet <= ePet.Taisyakuten )	{	file = "Hunting/Unit/Textures/EnemyList";		}
			else								{	file = "Hunting/Unit/Textures/EnemyList2";		}

			return file;
		}

		/// <summary>
		/// スプライト名取得.
		/// </summary>
		public static string	GetPetSpriteName( ePet pet )
		{
			if( pet == ePet.None ) { return null; }

			string				name = null;

			if(		pet <= ePet.Taisyakuten )	{	name = "EnemyList_" + ((int)pet).ToString("X2");		}
			else								{	name = "EnemyList2_" + ((int)(pet-ePet.YomogiRabbit)).ToString("X2");	}

			return name;
		}

		//----------------------------------------------------------------
		/// <summary>
		/// 変身対象取得.
		/// </summary>
		public static eEnemy	GetTransformationTarget()
		{
			// The disguise pool for the TRANSFORMATION style. The index is drawn with the table
			// length, so adding or removing entries changes the pool with no other edit. Each call
			// may return a different animal, and ReleaseTransform never needs to know which one
			// was chosen.
			eEnemy[]			table =
			{
				eEnemy.RiceRabbit, eEnemy.SnowRabbit, eEnemy.Crane, eEnemy.Hyena,
				eEnemy.Salmon, eEnemy.ChildBear, eEnemy.PrettyFairy, eEnemy.LuckyCat
			};

			int					id;
			id = Lib.Calc.GetRand(table.Length);

			return table[id];
		}

		//================================================================
		/// <summary>
		/// 更新処理.
		/// </summary>
		public override void	Update()
		{
			// Finished auto-release effects are destroyed before base.Update, so their slot is
			// free again within the same frame.
			CheckAutoRelease();

			base.Update();
		}
		//----------------------------------------------------------------
		/// <summary>
		/// いらなくなったエフェクトの後始末.
		/// </summary>
		public override void	CheckAutoRelease()
		{
			// Each checker returns at once unless the slot holds its own "AR" name, so at most one
			// of the first seven does anything. The state checker looks at m_StateEffectObj
			// instead. Objects named "MN" are never removed here; they stay until their Erase
			// method is called.
			CheckAutoReleaseEscapeEffect();
			CheckAutoReleaseWarpEffect();
			CheckAutoReleaseResistEffect();
			CheckAutoReleasePrizeEffect();
			CheckAutoReleaseTreasureEffect();
			CheckAutoReleaseAppearEffect();
			CheckAutoReleaseThrowNetEffect();
			CheckAutoReleaseStateEffect();

			base.CheckAutoRelease();
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 初期化.
		/// </summary>
		public override void	Init( ushort zenbeZo, int squareX, int squareY )
		{
			// base.Init runs before everything below that reads unit state, sets flags or sets
			// abnormal states.
			base.Init( zenbeZo, squareX, squareY );

			m_PrizeID = 0;
			m_Treasure = stBox.Default();

			// The prefab is parented to this unit. Later code looks up its "Face" child for
			// sprites, and effects receive m_DrawObj, so this object must exist before either
			// happens.
			m_DrawObj = Instantiate( Resources.Load("Hunting/Unit/Prefabs/EnemyUnit") ) as GameObject;
			m_DrawObj.name = "Enemy";
			m_DrawObj.transform.parent = transform;

			Trans trans = m_DrawObj.transform.GetComponent<Trans>();
			trans.posX		= correctPosX;
			trans.posY		= correctPosY;

			SpriteRend face = m_DrawObj.transform.FindChild("Face").GetComponent<SpriteRend>();

			// Cast to eEnemy, this index gives the unit's true look. Every branch that does not
			// disguise the unit uses it.
			int enemyIdx = ZenbeZoManager.GetEnemyIdx( zenbeZo );

			// Only the first matching style applies. For example, a unit with both TRANSFORMATION
			// and TRANSFORM_TREE shows a random animal and gets FLAG_TRANSFORM but not
			// FLAG_HIDE_STATUS.
			if(		ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORMATION )	)
			{
				eEnemy enemyFake = GetTransformationTarget();
				face.LoadMultiple( GetEnemyFileName(enemyFake), GetEnemySpriteName(enemyFake) );

				// 各特異能力
				SetFlag( FLAG_TRANSFORM );
			}
			else if( ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.SP_TRANSFORMATION )		)
			{
				face.LoadMultiple( GetEnemyFileName(eEnemy.GodServant), GetEnemySpriteName(eEnemy.GodServant) );

				// 各特異能力
				SetFlag( FLAG_TRANSFORM );
			}
			else if( ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.MAGIC_TRANS )	)
			{
				// MAGIC_TRANS disguises the unit only in an illusion room. Elsewhere the unit
				// shows its true face and gets no FLAG_TRANSFORM, so it is entered in the library
				// straight away at the end of Init.
				if
				(
					Hunting.DataCenter.GetInstance().isIllusionRoom
				)
				{
					face.LoadMultiple( GetEnemyFileName(eEnemy.MoonLight), GetEnemySpriteName(eEnemy.MoonLight) );

					// 各特異能力
					SetFlag( FLAG_TRANSFORM );
				}
				else
				{
					face.LoadMultiple( GetEnemyFileName((eEnemy)enemyIdx), GetEnemySpriteName((eEnemy)enemyIdx) );
				}
			}
			else if( ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_TREE )					)
			{
				// The trap-look disguises also set FLAG_HIDE_STATUS. IsTransformPerfect reports
				// that flag, and ReleaseTransform clears it.
				face.LoadMultiple( TrapUnit.GetTrapFileName(eTrap.Tree), TrapUnit.GetTrapSpriteName(eTrap.Tree) );

				// 各特異能力
				SetFlag( FLAG_TRANSFORM );
				SetFlag( FLAG_HIDE_STATUS );
			}
			else if( ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_REDTREE )				)
			{
				face.LoadMultiple( TrapUnit.GetTrapFileName(eTrap.RedTree), TrapUnit.GetTrapSpriteName(eTrap.RedTree) );

				// 各特異能力
				SetFlag( FLAG_TRANSFORM );
				SetFlag( FLAG_HIDE_STATUS );
			}
			else if( ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_ROCK )					)
			{
				face.LoadMultiple( TrapUnit.GetTrapFileName(eTrap.Rock), TrapUnit.GetTrapSpriteName(eTrap.Rock) );

				// 各特異能力
				SetFlag( FLAG_TRANSFORM );
				SetFlag( FLAG_HIDE_STATUS );
			}
			else if( ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_MAD )				)
			{
				face.LoadMultiple( TrapUnit.GetTrapFileName(eTrap.Mad), TrapUnit.GetTrapSpriteName(eTrap.Mad) );

				// 各特異能力
				SetFlag( FLAG_TRANSFORM );
				SetFlag( FLAG_HIDE_STATUS );
			}
			else if( ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.PROTECT_COLOR )				)
			{
				face.LoadMultiple( TrapUnit.GetTrapFileName(eTrap.Invisible), TrapUnit.GetTrapSpriteName(eTrap.Invisible) );

				// 各特異能力
				SetFlag( FLAG_TRANSFORM );
				SetFlag( FLAG_HIDE_STATUS );
			}
			else if( ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_ILLUSION )				)
			{
				if
				(
					Hunting.DataCenter.GetInstance().isIllusionRoom
				)
				{
					face.LoadMultiple( TrapUnit.GetTrapFileName(eTrap.Butterfly), TrapUnit.GetTrapSpriteName(eTrap.Butterfly) );

					// 各特異能力
					SetFlag( FLAG_TRANSFORM );
					SetFlag( FLAG_HIDE_STATUS );
				}
				else
				{
					face.LoadMultiple( GetEnemyFileName((eEnemy)enemyIdx), GetEnemySpriteName((eEnemy)enemyIdx) );
				}
			}
			else
			{
				// No disguise style: the unit shows its true face, gets no FLAG_TRANSFORM, and is
				// recorded as met at the end of Init.
				face.LoadMultiple( GetEnemyFileName((eEnemy)enemyIdx), GetEnemySpriteName((eEnemy)enemyIdx) );
			}

			// 各特異能力
			if(		ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.SLEEP )	    	)
			{
				// SLEEP is checked on its own, so it can be combined with one of the three moods
				// below. For example, SLEEP plus CAUTION makes calls for both Sleep and Fear.
				SetAbnormal( eAbnormal.Sleep );
			}

			// Angry, Fear and Empty exclude each other, and ANGRY wins if several habits are
			// present.
			if(		ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.ANGRY )			)
			{
				SetAbnormal( eAbnormal.Angry );
			}
			else if( ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.CAUTION )		)
			{
				SetAbnormal( eAbnormal.Fear );
			}
			else if( ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.EMPTY )		)
			{
				SetAbnormal( eAbnormal.Empty );
			}

			// セットしたので反映
			_RefreshDraw();

			// 出会った獲物を図鑑に載せる(化けている獲物は正体を見せた時)
			if( ! ChkFlag( FLAG_TRANSFORM ) ) { Library.GetInstance().Encounter( zenbeZo ); }
		}
		//----------------------------------------------------------------
		// 以下は外部トリガー
		//----------------------------------------------------------------
		/// <summary>
		/// 猟師に倒されたときに落とすアイテムを抽選する.
		/// </summary>
		public ushort	LotteryPrize( HunterUnit attacker, bool isCaptured )
		{
			// The result is kept so that SetPrizeEffect and prizeID show the same item later.
			m_PrizeID = BattleCalc.CalcGetPrize( attacker, zenbeZo, isCaptured );
			return m_PrizeID;
		}
		/// <summary>
		/// 中立生物に倒されたときに落とすアイテムを設定する.
		/// </summary>
		public ushort	SetPrize( ZenbeZo.eMaterialType type )
		{
			// Maps the material type to a field of the enemy data: Capture to capture, Liquid to
			// normal, Source to rare. Any other type gives 0. The result is stored like
			// LotteryPrize's.
			stEnemyData			enData = ZenbeZoManager.GetEnemyData( zenbeZo );

			if(		type == ZenbeZo.eMaterialType.Capture	)
			{
				m_PrizeID = ZenbeZoManager.GetMaterialID( enData.capture );
			}
			else if( type == ZenbeZo.eMaterialType.Liquid	)
			{
				m_PrizeID = ZenbeZoManager.GetMaterialID( enData.normal );
			}
			else if( type == ZenbeZo.eMaterialType.Source	)
			{
				m_PrizeID = ZenbeZoManager.GetMaterialID( enData.rare );
			}
			else
			{
				m_PrizeID = 0;
			}

			return m_PrizeID;
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 箱を出現しないようにする.
		/// </summary>
		public void		HideTreasure()
		{
			// Sets a flag only; nothing here ever clears it.
			SetFlag( FLAG_HIDE_TREASURE );
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 猟師に倒されたときに箱から出すアイテムを抽選する.
		/// </summary>
		public void		LotteryTreasure( HunterUnit attacker, ushort stageID )
		{
			// Rarity must be drawn first, because the content draw takes the rarity just stored.
			m_Treasure.rarity = BattleCalc.CalcTreasureBoxColor( attacker, zenbeZo );
			m_Treasure.itemID = BattleCalc.CalcTreasureBoxContent( stageID, m_Treasure.rarity );
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 箱を出現しないようにしているか.
		/// </summary>
		public bool		IsHideTreasure()
		{
			return ChkFlag(FLAG_HIDE_TREASURE);
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 図鑑を調べる.
		/// </summary>
		public void		Inspect()
		{
			// Records the inspection in the library and marks this unit instance, so IsInspected
			// returns true from now on.
			Library.GetInstance().Inspect( zenbeZo );
			SetFlag( FLAG_INSPECTED );
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 図鑑を調べたか.
		/// </summary>
		public bool		IsInspected()
		{
			// The cook power is checked on every call and nothing is stored, so the Oden override
			// never sets FLAG_INSPECTED.
			if( Hunting.DataCenter.GetInstance().cookPower == eCook.Oden ) { return true; }
			return ChkFlag(FLAG_INSPECTED);
		}
		/// <summary>
		/// 図鑑欄は開ける.
		/// </summary>
		public bool		IsLibraryOpen()
		{
			// Opens for every enemy under Oden; otherwise the library decides per zenbeZo.
			if( Hunting.DataCenter.GetInstance().cookPower == eCook.Oden ) { return true; }

			if(	Library.GetInstance().IsLibraryOpen(zenbeZo) ) { return true; }

			return false;
		}
		//----------------------------------------------------------------
		public bool		IsHavingStyle( ulong style )
		{
			// Thin wrappers that look the zenbeZo up in ZenbeZoManager for callers holding only
			// the unit.
			return ZenbeZoManager.IsHavingStyle( zenbeZo, style );
		}
		public bool		IsHavingHabit( ulong habit )
		{
			return ZenbeZoManager.IsHavingHabit( zenbeZo, habit );
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 怖がる状態に変更.
		/// </summary>
		public override void	ChangeFear( bool isForce, bool isIgnoreSleep = false )
		{
			// Without isForce, the change is blocked if the unit is asleep (unless isIgnoreSleep
			// is set), already frightened, or angry without the TIMID habit. For example, an angry
			// TIMID unit does become frightened, but an angry unit without TIMID stays angry.
			bool				isAct = true;

			if
			(
				!isForce
			)
			{
				if(		IsAbnormal(eAbnormal.Sleep) && !isIgnoreSleep	)
				{
					isAct = false;
				}
				else if(IsAbnormal(eAbnormal.Fear)	)
				{
					isAct = false;
				}
				else if( IsAbnormal(eAbnormal.Angry) && !ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.TIMID )	)
				{
					isAct = false;
				}
			}

			if( isAct )
			{
				// Any disguise style calls ReleaseTransform. That method checks FLAG_TRANSFORM
				// itself, so a MAGIC_TRANS unit outside an illusion room, which was never
				// disguised, is left unchanged.
				if
				(
					ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORMATION )
				||	ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.SP_TRANSFORMATION )
				||	ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.MAGIC_TRANS )
				||	ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_TREE )
				||	ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_REDTREE )
				||	ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_ROCK )
				||	ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_MAD )
				||	ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.PROTECT_COLOR )
				||	ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TRANSFORM_ILLUSION )
				)
				{
					ReleaseTransform();
				}

				base.ChangeFear( isForce, isIgnoreSleep );
			}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 次の行動を決定.
		/// </summary>
		public eAct	JudgeNextAct()
		{
			// Checks run in priority order: Sleep, Empty, Fear, Angry, the ACTIVE habit, attack
			// possible, the NEAR/BREAK habits. The first one that matches decides. Wait is both
			// the starting value and the fallback.
			m_Act = eAct.Wait;

			if( m_Param.ChkStatus(eAbnormal.Sleep) )
			{
				m_Act = eAct.Wait;
			}
			else if( m_Param.ChkStatus(eAbnormal.Empty) )
			{
				m_Act = eAct.Wait;
			}
			else if( m_Param.ChkStatus(eAbnormal.Fear) )
			{
				// A frightened unit that is held first tries to warp, then to ghost, each with its
				// own random roll. If both fail it fights back. If it is free to move it escapes;
				// if it can't move it waits.
				if( IsCatched(eDir.None) )
				{
					if( _IsAct_Warp() )
					{
						m_Act = eAct.Escape;
					}
					else if( _IsAct_Ghost(true) )
					{
						m_Act = eAct.Escape;
					}
					else
					{
						m_Act = eAct.Resist;
					}
				}
				else if( !IsMoveFree() )
				{
					m_Act = eAct.Wait;
				}
				else
				{
					m_Act = eAct.Escape;
				}
			}
			else if( m_Param.ChkStatus(eAbnormal.Angry))
			{
				// An angry unit with this habit mask acts like a frightened one, but without the
				// warp or ghost rolls.
				if( ZenbeZoManager.IsHavingHabit(zenbeZo,0x4000000000000800UL) )
				{
					if( IsCatched(eDir.None) )			{	m_Act = eAct.Resist;	}
					else if( !IsMoveFree() )			{	m_Act = eAct.Wait;		}
					else								{	m_Act = eAct.Escape;	}
				}
				else
				{
					// Any other angry unit prefers Prey when it can move, then Resist, then Wait.
					if( IsMoveFree() )					{	m_Act = eAct.Prey;		}
					else if( IsAttackOK() )				{	m_Act = eAct.Resist;	}
					else								{	m_Act = eAct.Wait;		}
				}
			}
			else if( ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.ACTIVE ) )
			{
				if( IsMoveFree() )						{	m_Act = eAct.Prey;		}
				else if( IsAttackOK() )					{	m_Act = eAct.Resist;	}
				else									{	m_Act = eAct.Wait;		}
			}
			else if( IsAttackOK() )
			{
				// A calm unit that can attack fights back before any movement habit is considered.
				m_Act = eAct.Resist;
			}
			else if(	ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_HUNTER)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_TREE)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_BUG)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_OASIS)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_KOUMOKUTEN)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_TERRITORY)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_BUTTERFLY)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_MARMEID)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_WATER)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.NEAR_SULFUR)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.BREAK_ROCK)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,HABIT.BREAK_TREE)	||
						ZenbeZoManager.IsHavingHabit(zenbeZo,0x4000000800000000UL)
			)
			{
				// A held unit with a movement habit moves only if the ghost roll succeeds. The
				// roll is made with isEscape false, so the escape-square check is skipped.
				if( IsCatched(eDir.None) )
				{
					if( _IsAct_Ghost(false) )			{	m_Act = eAct.Move;		}
					else								{	m_Act = eAct.Wait;		}
				}
				else if( !IsMoveFree() )				{	m_Act = eAct.Wait;		}
				else									{	m_Act = eAct.Move;		}
			}
			else
			{
				m_Act = eAct.Wait;
			}

			return m_Act;
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 攻撃対象探索.
		/// </summary>
		public void	SearchResistTarget()
		{
			// All slots are cleared first so that no target from an earlier turn remains.
			for( int i=0; i<(int)eDir.Num; ++i )
			{
				SetAtkTarget( null, i );
			}

			// Slots fill from 0 in eDir order, and within one direction the unit it holds comes
			// before the unit holding it. For example, holding Up and held from Left gives slot 0
			// the Up target and slot 1 the Left catcher.
			int n = 0;		// 何体目か
			for( eDir dir=eDir.Up; dir<eDir.Num; ++dir )
			{
				if( IsCatch(dir) )
				{
					SetAtkTarget( GetCatchTarget(dir), n );
					n++;
				}

				if( IsCatched(dir) )
				{
					SetAtkTarget( GetCatchedTarget(dir), n );
					n++;
				}
			}
		}
		/// <summary>
		/// 捕らえた対象セット.
		/// </summary>
		public override void	SetCatchedTarget( eDir dir, BattleUnit unit )
		{
			// eDir.None is ignored before anything else happens.
			if( dir == eDir.None ) { return; }

			// 攻撃対象が猟師だったら
			if(
				unit != null
			&&	unit.unitType == eUnitType.Hunter
			)
			{
				// The hunter notification runs before base.SetCatchedTarget, so the reaction in
				// NoticeCatched sees the catch state as it was before this call.
				HunterUnit		ht = (HunterUnit)unit;
				NoticeCatched( ht );							// 猟師に捕まったことを通知
			}

			base.SetCatchedTarget( dir, unit );
		}
		/// <summary>
		/// 自分の行動時に狂暴化攻撃が可能か.
		/// </summary>
		public bool	IsReadyPrey()
		{
			// True when the unit holds something or is held, with both queried using eDir.None.
			return
			(
				IsCatch(eDir.None)
			||	IsCatched(eDir.None)
			);
		}
		/// <summary>
		/// 変形が完璧に行われているか.
		/// </summary>
		public bool	IsTransformPerfect()
		{
			// In Init, only the trap-look disguises (tree, red tree, rock, mad, invisible,
			// butterfly) set this flag.
			return ChkFlag( FLAG_HIDE_STATUS );
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 変身を解く.
		/// </summary>
		public void	ReleaseTransform()
		{
			// Does nothing unless FLAG_TRANSFORM is set, so repeated calls are harmless.
			if(		ChkFlag( FLAG_TRANSFORM ) )
			{
				int				enemyIdx = ZenbeZoManager.GetEnemyIdx( zenbeZo );
				SpriteRend face = m_DrawObj.transform.FindChild("Face").GetComponent<SpriteRend>();
				// The true sprite is restored, status display is re-enabled, parameters are
				// refreshed and an auto-release state effect starts. The transform flag is cleared
				// only after that, and then the encounter is recorded.
				face.LoadMultiple( GetEnemyFileName((eEnemy)enemyIdx), GetEnemySpriteName((eEnemy)enemyIdx) );

				ResFlag( FLAG_HIDE_STATUS );
				_RefreshParam();
				SetStateEffect( true );

				ResFlag( FLAG_TRANSFORM );
				Library.GetInstance().Encounter( zenbeZo );
			}
		}
		//----------------------------------------------------------------
		// 以下は外部トリガー
		//----------------------------------------------------------------
		/// <summary>
		/// 近くで自分か猟師が移動したことを通知.
		/// </summary>
		public void		NoticeNearMove( HunterUnit ht )
		{
			// チュートリアル中は反応しない
			if( Tutorial.TutorialManager.GetClass().IsTutorial() ) { return; }

			// 接近すると	→ マント着てれば無視
			// 怖がる		→ 状態を怖がるに変更
			// 怒る			→ 状態を怒るに変更

			// マント着てたら無視
			if(	ht.IsHavingSkill( eSkill.SilentStep ) )
			{
				// ht is read without a null check, so callers must pass a hunter. A hunter with
				// SilentStep leaves the unit untouched.
				return;
			}

			// 各特異能力
			if(		ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.AIMED_NONE )	)
			{
				// Unlike NoticeNearAttack, which calls ChangeNone for AIMED_NONE, a nearby move is
				// simply ignored.
				return;
			}

			// AIMED_ANGRY takes priority over AIMED_VARIOUS. With AIMED_VARIOUS, an already frightened or
			// angry unit keeps its state because ab stays None.
			if( ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.AIMED_ANGRY) )
			{
				ChangeAngry();
			}
			else if( ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.AIMED_VARIOUS)	)
			{
				eAbnormal		ab = eAbnormal.None;

				// 怖がってる、怒ってるは無視
				if( !IsAbnormal(eAbnormal.Fear) && !IsAbnormal(eAbnormal.Angry) )
				{
					// ランダムで怖がる怒る
					if( Lib.Calc.IsRandSucceed( 50,100 ) )
					{	ab = eAbnormal.Angry;	}
					else
					{	ab = eAbnormal.Fear;	}
				}

				if(		ab == eAbnormal.Angry	)
				{
					ChangeAngry();
				}
				else if( ab == eAbnormal.Fear	)
				{
					ChangeFear(false, false);
				}
			}
			else
			{
				// With no AIMED habit, an unforced fear applies. Sleeping, already frightened, or
				// angry units without TIMID stay as they are.
				ChangeFear(false, false);
			}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 近くで明確な攻撃を受けたことを通知.
		/// </summary>
		public void		NoticeNearAttack( HunterUnit ht, bool isDirect, bool isIgnoreSleep )
		{
			// 猟師からの遠距離攻撃の場合は、
			// 音を立てない技を身に付けてたら
			// 影響を受けない
			if( !isDirect && ht != null && ht.IsHavingSkill( eSkill.Silencer ) )
			{
				// Only a ranged attack from a Silencer hunter is ignored, and the helper loops
				// below are skipped too. With ht null this check fails, so the unit reacts
				// normally.
				return;
			}

			// 各特異能力
			if(		ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.AIMED_NONE )	)
			{
				// ChangeNone does not end the method; the helper loops below still run.
				ChangeNone();
			}
			else
			{
				eAbnormal		ab = eAbnormal.None;

				// 怒る
				if(		ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.AIMED_ANGRY )	)
				{
					ab = eAbnormal.Angry;
				}
				else if( ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.AIMED_VARIOUS )	)
				{
					// 怖がってる、怒ってるは無視
					if( !IsAbnormal(eAbnormal.Fear) && !IsAbnormal(eAbnormal.Angry) )
					{
						// ランダムで怖がる怒る
						if( Lib.Calc.IsRandSucceed( 50,100 ) )
						{	ab = eAbnormal.Angry;	}
						else
						{	ab = eAbnormal.Fear;	}
					}
				}
				// 近くで大きな音をたてると怖がる
				else
				{
					// isIgnoreSleep is forwarded here, so a caller can frighten even a sleeping
					// unit. NoticeNearMove and NoticeCatched always pass false.
					ab = eAbnormal.Fear;
				}

				if(		ab == eAbnormal.Angry	)
				{
					ChangeAngry();
				}
				else if( ab == eAbnormal.Fear	)
				{
					ChangeFear(false, isIgnoreSleep);
				}
			}

			// Each helper style below is tested on its own, so one attack can set off several
			// loops. Targets are matched by zenbeZo, and the EnemyUnit casts rely on unitType
			// being Enemy.
			List<UnitBase>			unitList		= DataCenter.GetInstance().unitSetList;

			if( unitList != null )
			{
				// 母象を興奮させる
				if(		ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.HELP_ELEPHANT) )
				{
					for( int i=0; i<unitList.Count; ++i )
					{
						UnitBase		unit = unitList[i];
						if(		unit.unitType == eUnitType.Enemy &&	unit.zenbeZo == ZenbeZoManager.GetEnemyID(eEnemy.MotherElephant) )
						{
							EnemyUnit		en = (EnemyUnit)unit;
							en.ChangeAngry();
						}
					}
				}

				// 幼生体を興奮させる
				if(		ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.HELP_DRAGON) )
				{
					// Every DRAGON-style enemy except ChildDragon is angered. This includes the
					// unit itself if it has both HELP_DRAGON and DRAGON and is not ChildDragon.
					for( int i=0; i<unitList.Count; ++i )
					{
						UnitBase		unit = unitList[i];

						if
						(
							unit.unitType == eUnitType.Enemy
						)
						{
							EnemyUnit		en = (EnemyUnit)unit;

							if
							(
								ZenbeZoManager.IsHavingStyle(en.zenbeZo, STYLE.DRAGON)
							&&	en.zenbeZo != ZenbeZoManager.GetEnemyID(eEnemy.ChildDragon)
							)
							{
								en.ChangeAngry();
							}
						}
					}
				}

				// 女神の下僕を興奮させる
				if(		ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.HELP_SLAVE) )
				{
					for( int i=0; i<unitList.Count; ++i )
					{
						UnitBase		unit = unitList[i];
						if(		unit.unitType == eUnitType.Enemy &&	unit.zenbeZo == ZenbeZoManager.GetEnemyID(eEnemy.MarmeidSlave) )
						{
							EnemyUnit		en = (EnemyUnit)unit;
							en.ChangeAngry();
						}
					}
				}

				// 女神を怖がらせる
				if(		ZenbeZoManager.IsHavingStyle( zenbeZo, STYLE.TELEPATHY) )
				{
					// The Goddess is frightened with isForce true, which skips the sleep, fear and
					// anger blocks in ChangeFear.
					for( int i=0; i<unitList.Count; ++i )
					{
						UnitBase		unit = unitList[i];
						if(		unit.unitType == eUnitType.Enemy &&	unit.zenbeZo == ZenbeZoManager.GetEnemyID(eEnemy.Goddess) )
						{
							EnemyUnit		en = (EnemyUnit)unit;
							en.ChangeFear(true, false);
						}
					}
				}
			}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 近くでワナが出ていることを通知.
		/// </summary>
		public void		NoticeNearTrap( TrapUnit trap )
		{
			// チュートリアル中は反応しない
			if( Tutorial.TutorialManager.GetClass().IsTutorial() ) { return; }

			// The trap argument is not read; any nearby trap causes an unforced fear.
			ChangeFear(false, false);
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 猟師に捕まったことを通知.
		/// </summary>
		public void		NoticeCatched( HunterUnit ht )
		{
			// A capture counts as a direct attack, so the Silencer check never applies and a
			// sleeping unit is not woken into fear by the default branch.
			NoticeNearAttack( ht, true, false );
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 防御効果の強さ取得.
		/// </summary>
		public override int	GetDefencePoint( FieldManager fieldMngr, eWeaponType atkWeaponType )
		{
			// The highest PROTECT level wins, because the chain checks 8 down to 1. For example,
			// PROTECT_3 plus PROTECT_5 gives 5, and none gives 0. The checks that follow can
			// override it with 999.
			int				def = 0;

			if
			(
				IsHavingStyle( STYLE.PROTECT_8 )
			)
			{
				def = 8;
			}
			else if(
				IsHavingStyle( STYLE.PROTECT_7 )
			)
			{
				def = 7;
			}
			else if(
				IsHavingStyle( STYLE.PROTECT_6 )
			)
			{
				def = 6;
			}
			else if(
				IsHavingStyle( STYLE.PROTECT_5 )
			)
			{
				def = 5;
			}
			else if(
				IsHavingStyle( STYLE.PROTECT_4 )
			)
			{
				def = 4;
			}
			else if(
				IsHavingStyle( STYLE.PROTECT_3 )
			)
			{
				def = 3;
			}
			else if(
				IsHavingStyle( STYLE.PROTECT_2 )
			)
			{
				def = 2;
			}
			else if(
				IsHavingStyle( STYLE.PROTECT_1 )
			)
			{
				def = 1;
			}

			// MOON_CURSE units block every attack while they are outside the MoonLight state.
			if
			(
				IsGetMoonDefence()
			)
			{
				// 攻撃無効
				def = 999;
			}

			// While SlingShotOK is set, only an attack with weapon type SlingShot gets through. BowOK
			// and GunOK likewise admit only the bow or the gun.
			if
			(
				IsAbnormal(eAbnormal.SlingShotOK)
			&&	atkWeaponType != eWeaponType.SlingShot
			)
			{
				// 攻撃無効
				def = 999;
			}

			if
			(
				IsAbnormal(eAbnormal.BowOK)
			&&	atkWeaponType != eWeaponType.Bow
			)
			{
				// 攻撃無効
				def = 999;
			}

			if
			(
				IsAbnormal(eAbnormal.GunOK)
			&&	atkWeaponType != eWeaponType.Gun
			)
			{
				// 攻撃無効
				def = 999;
			}

			// With card sum S and DEFAULT_SUM D, a sum of D−1 or less or of D+2 or more blocks the
			// attack. Only D and D+1 let it through.
			if
			(
				IsHavingStyle( STYLE.BLACK_JACK )
			)
			{
				// 攻撃無効
				if( fieldMngr.GetCardSum() <= FieldManager.DEFAULT_SUM-1 )
				{
					def = 999;
				}

				if( fieldMngr.GetCardSum() >= FieldManager.DEFAULT_SUM+2 )
				{
					def = 999;
				}
			}

			// The barrier holds only while a Bat is on the field.
			if
			(
				IsHavingStyle( STYLE.ONMYO_BARRIER )
			&&	fieldMngr.IsExistEnemy( eEnemy.Bat )
			)
			{
				// 攻撃無効
				def = 999;
			}

			// 999 is a marker value that IsAppearBarrierEffect compares exactly, so any new
			// blocking rule must use the same number.
			return def;
		}
		public bool	IsAppearBarrierEffect( FieldManager fieldMngr, eWeaponType atkWeaponType )
		{
			// Recomputes the full defence each call and reports only the blocking case.
			if
			(
				GetDefencePoint( fieldMngr, atkWeaponType ) == 999
			)
			{
				return true;
			}

			return false;
		}
		public override bool	IsAppearShieldEffect( FieldManager fieldMngr, eWeaponType atkWeaponType )
		{
			// Any positive value, 999 included, shows the shield. A blocked attack therefore
			// reports both barrier and shield.
			if
			(
				GetDefencePoint( fieldMngr, atkWeaponType ) > 0
			)
			{
				return true;
			}

			return false;
		}
		public bool	IsGetMoonPower()
		{
			// True only with MOON_POWER while in the MoonLight state.
			if( IsHavingStyle( STYLE.MOON_POWER ) )
			{
				if( IsAbnormal(eAbnormal.MoonLight) )
				{
					return true;
				}

				return false;
			}

			return false;
		}
		public bool	IsGetMoonDefence()
		{
			// The reverse of IsGetMoonPower: MOON_CURSE protects while the unit is not in
			// MoonLight.
			if( IsHavingStyle( STYLE.MOON_CURSE ) )
			{
				if( !IsAbnormal(eAbnormal.MoonLight) )
				{
					return true;
				}

				return false;
			}

			return false;
		}
		public override bool	AutoCureAbnormal( eAbnormal ab )
		{
			// Bosses pass true to AutoCureStatus, and every other rarity passes false.
			bool				isSleepAwaken = false;

			// 眠りから起きる
			if( ab == eAbnormal.Sleep )
			{
				isSleepAwaken = true;
			}

			// 状態異常回復
			bool				isSuc = false;

			// ボスは別扱い
			if( ZenbeZoManager.GetEnemyData(zenbeZo).rarity == eRarity.Boss )
			{
				isSuc = m_Param.AutoCureStatus(ab, true);
			}
			else
			{
				isSuc = m_Param.AutoCureStatus(ab, false);
			}

			// _CheckAwaken runs only when Sleep itself was cured successfully, so a hunter still
			// holding the unit is notified again.
			if( isSuc && isSleepAwaken )
			{
				_CheckAwaken();
			}

			return isSuc;
		}
		//----------------------------------------------------------------
		public override int	GetTurnEndRecValue()
		{
			// The result is zero or a loss. For example, with extacy 2, venom plus venom mist
			// gives −3 − 5 = −8.
			int					value = 0;

			// 毒
			if( IsAbnormal(eAbnormal.Venom) ) { value -= m_Param.extacy+1; }

			// [天気]毒霧
			if(	DataCenter.GetInstance().GetWeather() == eWeather.VenomMist )
			{
				value -= 5;
			}

			return value;
		}
		//================================================================
		// エフェクト関連
		//================================================================
		/// <summary>
		/// 逃走エフェクトセット.
		/// </summary>
		public void	SetEscapeEffect( bool isAutoRelease = true )
		{
			// Each Set method first clears finished auto effects to free the shared slot. If the
			// slot is still in use (by a manual effect or one still animating), the request is
			// dropped silently. The "AR" or "MN" prefix records whether auto-release applies, and
			// the rest of the name records the kind.
			CheckAutoRelease();

			if( m_EffectObj != null ) { return; }

			if( isAutoRelease ) { m_EffectObj = new GameObject( "AR Escape" ); }
			else{				  m_EffectObj = new GameObject( "MN Escape" ); }

			Effect.EscapeEffect ef = m_EffectObj.AddComponent<Effect.EscapeEffect>();
			ef.Ready(this, m_DrawObj);
		}
		/// <summary>
		/// 逃走エフェクト起動中フラグ取得.
		/// </summary>
		public bool	IsAnimatingEscapeEffect()
		{
			if( m_EffectObj == null ) { return false; }
			// The name check lets another effect kind in the shared slot return false instead of
			// being queried for a component it doesn't have.
			if( m_EffectObj.name != "AR Escape" && m_EffectObj.name != "MN Escape" ) { return false; }

			Effect.EscapeEffect ef = m_EffectObj.GetComponent<Effect.EscapeEffect>();
			return ef.IsAnimating();
		}
		/// <summary>
		/// 逃走エフェクト削除命令.
		/// </summary>
		public void EraseEscapeEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Escape" && m_EffectObj.name != "MN Escape" ) { return; }

			// Setting the field to null after Destroy frees the slot for the next Set call. A
			// manual "MN" effect is removed only through this call.
			Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		/// <summary>
		/// オートで破棄処理.
		/// </summary>
		public void	CheckAutoReleaseEscapeEffect()
		{
			if( m_EffectObj == null ) { return; }
			// A manual "MN Escape" is skipped here and stays until EraseEscapeEffect is called.
			if( m_EffectObj.name != "AR Escape" ) { return; }

			if( !IsAnimatingEscapeEffect() ){	EraseEscapeEffect();	}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// ワープエフェクトセット.
		/// </summary>
		public void	SetWarpEffect( bool isAutoRelease = true )
		{
			// Warp shares m_EffectObj with every other kind except the state effect, so only one
			// of them can be shown at a time.
			CheckAutoRelease();

			if( m_EffectObj != null ) { return; }

			if( isAutoRelease ) { m_EffectObj = new GameObject( "AR Warp" ); }
			else{				  m_EffectObj = new GameObject( "MN Warp" ); }

			Effect.WarpEffect ef = m_EffectObj.AddComponent<Effect.WarpEffect>();
			ef.Ready(this, m_DrawObj);
		}
		/// <summary>
		/// ワープエフェクト起動中フラグ取得.
		/// </summary>
		public bool	IsAnimatingWarpEffect()
		{
			if( m_EffectObj == null ) { return false; }
			if( m_EffectObj.name != "AR Warp" && m_EffectObj.name != "MN Warp" ) { return false; }

			Effect.WarpEffect ef = m_EffectObj.GetComponent<Effect.WarpEffect>();
			return ef.IsAnimating();
		}
		/// <summary>
		/// ワープエフェクト削除命令.
		/// </summary>
		public void EraseWarpEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Warp" && m_EffectObj.name != "MN Warp" ) { return; }

			Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		/// <summary>
		/// オートで破棄処理.
		/// </summary>
		public void	CheckAutoReleaseWarpEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Warp" ) { return; }

			if( !IsAnimatingWarpEffect() ){	EraseWarpEffect();	}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 迎撃エフェクトセット.
		/// </summary>
		public void	SetResistEffect( eExAttack exAttack, bool isAutoRelease = true )
		{
			CheckAutoRelease();

			if( m_EffectObj != null ) { return; }

			if( isAutoRelease ) { m_EffectObj = new GameObject( "AR Resist" ); }
			else{				  m_EffectObj = new GameObject( "MN Resist" ); }

			Effect.ResistEffect ef = m_EffectObj.AddComponent<Effect.ResistEffect>();
			// The exAttack value goes straight to the effect; it is not stored in m_ExAttack.
			ef.Ready(this, m_DrawObj, exAttack);
		}
		/// <summary>
		/// 迎撃エフェクト起動中フラグ取得.
		/// </summary>
		public bool	IsAnimatingResistEffect()
		{
			if( m_EffectObj == null ) { return false; }
			if( m_EffectObj.name != "AR Resist" && m_EffectObj.name != "MN Resist" ) { return false; }

			Effect.ResistEffect ef = m_EffectObj.GetComponent<Effect.ResistEffect>();
			return ef.IsAnimating();
		}
		/// <summary>
		/// 迎撃エフェクト削除命令.
		/// </summary>
		public void EraseResistEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Resist" && m_EffectObj.name != "MN Resist" ) { return; }

			Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		/// <summary>
		/// オートで破棄処理.
		/// </summary>
		public void	CheckAutoReleaseResistEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Resist" ) { return; }

			if( !IsAnimatingResistEffect() ){	EraseResistEffect();	}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 素材エフェクトセット.
		/// </summary>
		public void	SetPrizeEffect( bool isAutoRelease = true )
		{
			CheckAutoRelease();

			if( m_EffectObj != null ) { return; }

			if( isAutoRelease ) { m_EffectObj = new GameObject( "AR Prize" ); }
			else{				  m_EffectObj = new GameObject( "MN Prize" ); }

			Effect.PrizeEffect ef = m_EffectObj.AddComponent<Effect.PrizeEffect>();
			// The effect shows whatever is in m_PrizeID at this moment, so LotteryPrize or
			// SetPrize must run first. Otherwise it shows 0 or an older value.
			ef.Ready(this, m_PrizeID);
		}
		/// <summary>
		/// 素材エフェクト起動中フラグ取得.
		/// </summary>
		public bool	IsAnimatingPrizeEffect()
		{
			if( m_EffectObj == null ) { return false; }
			if( m_EffectObj.name != "AR Prize" && m_EffectObj.name != "MN Prize" ) { return false; }

			Effect.PrizeEffect ef = m_EffectObj.GetComponent<Effect.PrizeEffect>();
			return ef.IsAnimating();
		}
		/// <summary>
		/// 素材エフェクト削除命令.
		/// </summary>
		public void ErasePrizeEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Prize" && m_EffectObj.name != "MN Prize" ) { return; }

			Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		/// <summary>
		/// オートで破棄処理.
		/// </summary>
		public void	CheckAutoReleasePrizeEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Prize" ) { return; }

			if( !IsAnimatingPrizeEffect() ){	ErasePrizeEffect();		}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 箱エフェクトセット.
		/// </summary>
		public void	SetTreasureEffect( eRarity rarity, bool isAutoRelease )
		{
			// Unlike the other Set methods, isAutoRelease has no default here, and the rarity
			// comes from the caller rather than m_Treasure.
			CheckAutoRelease();

			if( m_EffectObj != null ) { return; }

			if( isAutoRelease ) { m_EffectObj = new GameObject( "AR Treasure" ); }
			else{				  m_EffectObj = new GameObject( "MN Treasure" ); }

			Effect.TreasureEffect ef = m_EffectObj.AddComponent<Effect.TreasureEffect>();
			ef.Ready( this, rarity );
		}
		/// <summary>
		/// 箱エフェクト起動中フラグ取得.
		/// </summary>
		public bool	IsAnimatingTreasureEffect()
		{
			if( m_EffectObj == null ) { return false; }
			if( m_EffectObj.name != "AR Treasure" && m_EffectObj.name != "MN Treasure" ) { return false; }

			Effect.TreasureEffect ef = m_EffectObj.GetComponent<Effect.TreasureEffect>();
			return ef.IsAnimating();
		}
		/// <summary>
		/// 箱エフェクト削除命令.
		/// </summary>
		public void EraseTreasureEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Treasure" && m_EffectObj.name != "MN Treasure" ) { return; }

			Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		/// <summary>
		/// オートで破棄処理.
		/// </summary>
		public void	CheckAutoReleaseTreasureEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Treasure" ) { return; }

			if( !IsAnimatingTreasureEffect() ){	EraseTreasureEffect();	}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 登場エフェクトセット.
		/// </summary>
		public void	SetAppearEffect( Effect.AppearEffect.eAppearType type, bool isAutoRelease = true )
		{
			CheckAutoRelease();

			if( m_EffectObj != null ) { return; }

			if( isAutoRelease ) { m_EffectObj = new GameObject( "AR Appear" ); }
			else{				  m_EffectObj = new GameObject( "MN Appear" ); }

			Effect.AppearEffect ef = m_EffectObj.AddComponent<Effect.AppearEffect>();
			// The appear type is passed to the effect as given.
			ef.Ready(this, type);
		}
		/// <summary>
		/// 登場エフェクト起動中フラグ取得.
		/// </summary>
		public bool	IsAnimatingAppearEffect()
		{
			if( m_EffectObj == null ) { return false; }
			if( m_EffectObj.name != "AR Appear" && m_EffectObj.name != "MN Appear" ) { return false; }

			Effect.AppearEffect ef = m_EffectObj.GetComponent<Effect.AppearEffect>();
			return ef.IsAnimating();
		}
		/// <summary>
		/// 登場エフェクト削除命令.
		/// </summary>
		public void EraseAppearEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Appear" && m_EffectObj.name != "MN Appear" ) { return; }

			Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		/// <summary>
		/// オートで破棄処理.
		/// </summary>
		public void	CheckAutoReleaseAppearEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR Appear" ) { return; }

			if( !IsAnimatingAppearEffect() ){	EraseAppearEffect();	}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// 投網エフェクトセット.
		/// </summary>
		public void	SetThrowNetEffect( bool isAutoRelease = true )
		{
			CheckAutoRelease();

			if( m_EffectObj != null ) { return; }

			if( isAutoRelease ) { m_EffectObj = new GameObject( "AR ThrowNet" ); }
			else{				  m_EffectObj = new GameObject( "MN ThrowNet" ); }

			Effect.ThrowNetEffect ef = m_EffectObj.AddComponent<Effect.ThrowNetEffect>();
			// Like escape and warp, the effect is given m_DrawObj as well as this unit.
			ef.Ready(this, m_DrawObj);
		}
		/// <summary>
		/// 投網エフェクト起動中フラグ取得.
		/// </summary>
		public bool	IsAnimatingThrowNetEffect()
		{
			if( m_EffectObj == null ) { return false; }
			if( m_EffectObj.name != "AR ThrowNet" && m_EffectObj.name != "MN ThrowNet" ) { return false; }

			Effect.ThrowNetEffect ef = m_EffectObj.GetComponent<Effect.ThrowNetEffect>();
			return ef.IsAnimating();
		}
		/// <summary>
		/// 投網エフェクト削除命令.
		/// </summary>
		public void EraseThrowNetEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR ThrowNet" && m_EffectObj.name != "MN ThrowNet" ) { return; }

			Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		/// <summary>
		/// オートで破棄処理.
		/// </summary>
		public void	CheckAutoReleaseThrowNetEffect()
		{
			if( m_EffectObj == null ) { return; }
			if( m_EffectObj.name != "AR ThrowNet" ) { return; }

			if( !IsAnimatingThrowNetEffect() ){	EraseThrowNetEffect();	}
		}
		//----------------------------------------------------------------
		/// <summary>
		/// ステート変化時エフェクトセット.
		/// </summary>
		public void	SetStateEffect( bool isAutoRelease )
		{
			CheckAutoRelease();

			// The state effect has its own slot, so it can run alongside any of the other six.
			// ReleaseTransform starts it in auto-release mode.
			if( m_StateEffectObj != null ) { return; }

			if( isAutoRelease ) { m_StateEffectObj = new GameObject( "AR State" ); }
			else{				  m_StateEffectObj = new GameObject( "MN State" ); }

			Effect.StateEffect ef = m_StateEffectObj.AddComponent<Effect.StateEffect>();
			ef.Ready(this);
		}
		/// <summary>
		/// ステート変化時エフェクト起動中フラグ取得.
		/// </summary>
		public bool	IsAnimatingStateEffect()
		{
			if( m_StateEffectObj == null ) { return false; }
			if( m_StateEffectObj.name != "AR State" && m_StateEffectObj.name != "MN State" ) { return false; }

			Effect.StateEffect ef = m_StateEffectObj.GetComponent<Effect.StateEffect>();
			return ef.IsAnimating();
		}
		/// <summary>
		/// ステート変化時エフェクト削除命令.
		/// </summary>
		public void EraseStateEffect()
		{
			if( m_StateEffectObj == null ) { return; }
			if( m_StateEffectObj.name != "AR State" && m_StateEffectObj.name != "MN State" ) { return; }

			Destroy( m_StateEffectObj );
			m_StateEffectObj = null;
		}
		/// <summary>
		/// オートで破棄処理.
		/// </summary>
		public void	CheckAutoReleaseStateEffect()
		{
			if( m_StateEffectObj == null ) { return; }
			if( m_StateEffectObj.name != "AR State" ) { return; }

			if( !IsAnimatingStateEffect() ){	EraseStateEffect();	}
		}

		/// <summary>
		/// 解放チェック.
		/// </summary>
		protected override void	_CheckAwaken()
		{
			// 親クラス
			base._CheckAwaken();

			// base._CheckAwaken runs first, then every direction from Up to before Num is scanned.
			for( eDir dir=eDir.Up; dir<eDir.Num; ++dir )
			{
				if( IsCatched(dir) )
				{
					// Only a hunter catcher is re-notified. NoticeCatched then re-sends the
					// capture so that a unit waking up reacts to being held.
					BattleUnit		unit = GetCatchedTarget(dir);
					if( unit.unitType == eUnitType.Hunter )
					{
						HunterUnit		ht = (HunterUnit)unit;
						NoticeCatched( ht );				// 通知しなおす
					}
				}
			}
		}

		//================================================================
		// プロパティ
		//================================================================
		public eAct	act
		{
			// Holds the last result of JudgeNextAct, and None before it has run.
			get{	return m_Act;	}
		}
		public eExAttack	actExAttack
		{
			get{	return m_ExAttack;	}

			set{	m_ExAttack = value;	}
		}
		public ushort	prizeID
		{
			get{	return m_PrizeID;	}
		}
		public bool	isHideTreasure
		{
			get
			{
				// True if HideTreasure was called or a treasure item has already been drawn. For
				// example, after LotteryTreasure yields item 12 this is true even without the
				// flag. IsHideTreasure checks the flag only.
				bool		ans = false;

				if(		ChkFlag( FLAG_HIDE_TREASURE ) ) { ans = true;			}
				else if( treasureID != 0			  ) { ans = true;			}

				return ans;
			}
		}
		public eRarity		treasureRarity
		{
			get{	return m_Treasure.rarity;	}
		}
		public ushort		treasureID
		{
			get{	return m_Treasure.itemID;	}
		}

		//================================================================
		// きまぐれ忍びの行動判定
		//================================================================
		/// <summary>
		/// ゴースト発動が可能な状態か.
		/// </summary>
		private bool	_IsAct_Ghost( bool isEscape )
		{
			// Ghost requires this habit mask. It is blocked with two or more catchers, when the
			// unit can't move, or on an exit square when escaping.
			if( !ZenbeZoManager.IsHavingHabit( zenbeZo, 0x4000020000000000UL ) )
			{
				return false;
			}
			/*
			 * 敵が2体以上捕まっていたらＮＧ
			 */
			if( GetCatchedNum() >= 2 )
			{
				return false;
			}
			/*
			 * 自分が動けなかったらＮＧ
			 */
			if( !IsMoveFree() )
			{
				return false;
			}
			/*
			 * 出口にいたらＮＧ
			 */
			if( isEscape && FieldManager.IsEscapeSquare( squarePos ) )
			{
				return false;
			}
			/*
			 * 確率
			 */
			int			rnd = Calc.GetRand100();						// 発動率 1/2
			// Roll values below 50 fail.
			if( rnd < 50 )		{	return false;	}					// 未達成

			return true;
		}
		//----------------------------------------------------------------
		/// <summary>
		/// テレポート発動が可能な状態か.
		/// </summary>
		private bool	_IsAct_Warp()
		{
			// Only the habit and the roll are checked, so a held unit can warp no matter how many
			// catchers it has or whether it can move.
			if( !ZenbeZoManager.IsHavingHabit( zenbeZo, HABIT.WARP ) )
			{
				return false;
			}
			/*
			 * 確率
			 */
			int			rnd = Calc.GetRand100();						// 発動率 1/2
			if( rnd < 50 )		{	return false;	}					// 未達成

			return true;
		}
	}	// EnemyUnit
}	// Unit
