/*
 * Builds and runs one hunter on the hunting field grid. Init takes the unit ID of a party member,
 * creates the hunter prefab under this unit and picks a face sprite from the weapon type and face
 * index. It sets the act to Wait and can apply the Charge, Venom or Blind state depending on
 * skills, a random roll and the current cook effect. The ChangeAct overloads move the act along
 * Wait, Move, Attack, gated by capture, tutorial, sleep, rock and storm checks. Each act change
 * recomputes m_AtkGuess for four directions before _RefreshActIcon draws per-direction attack
 * cursors from it. The inherited m_EffectObj slot holds at most one effect, tagged by its name as
 * auto-release ("AR") or manual ("MN"), and Update frees a finished auto-release attack effect
 * every frame.
 */
using UnityEngine;

namespace Unit
{
	//--------------------------------------------------------------
	//! @brief ハンターユニットクラス
	//--------------------------------------------------------------
	public class HunterUnit : Unit.BattleUnit
	{
		//! @brief 行動
		public enum eAct
		{
			/// <summary>
			/// None is set on m_Act before Init runs and is refused by ChangeAct(mngr, act);
			/// _RefreshActIcon hides all three backgrounds for it.
			/// </summary>
			None		= -1,
			Wait		= 0,	//!< 待機
			Move		,		//!< 移動
			Attack		,		//!< 攻撃
			/// <summary>
			/// Num follows Attack, so it equals 3, the count of real acts.
			/// </summary>
			Num			,
		};
		/// <summary>
		/// Stays None until Init sets it to Wait; only the methods below change it, and callers
		/// read it through the act property.
		/// </summary>
		protected eAct				m_Act = eAct.None;
		/// <summary>
		/// One entry per direction, indexed by (int)dir in loops that run from Up to Right, so
		/// those four directions must cast to 0..3. An entry with x or y below 0 means no attack
		/// target in that direction.
		/// </summary>
		protected Hunting.FieldManager.stSquarePos[]	m_AtkGuess = new Hunting.FieldManager.stSquarePos[4];

		//-------------------------------------------------
		/*! @brief ハンターの画像ファイル名の取得
		 *  
		 *	テクスチャ名も兼ねている
		 */
		//-------------------------------------------------
		static public string GetHunterFileName()
		{
			// Every hunter shares this one texture file, so only the sprite name differs between
			// hunters.
			string	fileName = "Hunting/Unit/Textures/HunterList";

			return fileName;
		}

		//-------------------------------------------------
		/*! @brief ハンターの画像ファイル内のスプライト名の取得
		 *  
		 */
		//-------------------------------------------------
		static public string GetHunterSpriteName( ushort weaponID, int faceIdx )
		{
			// Face indices 0 to 19 are accepted; any other value returns null before the weapon is
			// looked up, so the face renderer gets a null sprite name.
			if( faceIdx < 0
			||	faceIdx >= 20 ) return null;

			string	spriteName = null;

			// An ID that ZenbeZoManager rejects for the Weapon type falls back to the S series.
			// The index is written as two uppercase hex digits, so faceIdx 10 gives
			// "HunterList_S0A".
			if( !ZenbeZo.ZenbeZoManager.IsCorrectID( weaponID, ZenbeZo.eType.Weapon ) )
			{
				spriteName = "HunterList_S" + faceIdx.ToString( "X2" );
				return spriteName;
			}

			ZenbeZo.stWeaponData	data = ZenbeZo.ZenbeZoManager.GetWeaponData( weaponID );

			// A valid weapon whose type is None uses the same S series as an invalid ID.
			if( ZenbeZo.eWeaponType.None == data.type )
			{
				spriteName = "HunterList_S" + faceIdx.ToString( "X2" );
				return spriteName;
			}
			else if( ZenbeZo.eWeaponType.Bow == data.type )
			{
				spriteName = "HunterList_B" + faceIdx.ToString( "X2" );
				return spriteName;
			}
			else if( ZenbeZo.eWeaponType.Gun == data.type )
			{
				spriteName = "HunterList_G" + faceIdx.ToString( "X2" );
				return spriteName;
			}

			// Any weapon type other than None, Bow and Gun also ends up in the S series.
			spriteName = "HunterList_S" + faceIdx.ToString( "X2" );
			return spriteName;
		}

		//-------------------------------------------------
		/*! @brief 毎フレームの処理
		 */
		//-------------------------------------------------
		public override void Update()
		{
			// The hunter's auto-release check runs before base.Update, so a finished attack effect
			// is already gone when the base frame logic runs.
			this.CheckAutoRelease();

			base.Update();
		}

		//-------------------------------------------------
		/*! @brief エフェクトオブジェクトの自動解放
		 *
		 *	エフェクトは自動解放するものと、一応要求が出るまで残し続けるものがある。(一応というのは回想への移動で放置され、いずれ解放される)
		 *	これは一定時間で自動解放する処理で、ユニットのUpdate中にコールするのが定番(ユニットごとに別のエフェクトを出演させている)。
		 */
		//-------------------------------------------------
		public override void CheckAutoRelease()
		{
			// The attack effect is checked first. If it gets erased, the slot is empty by the time
			// base.CheckAutoRelease runs.
			this.CheckAutoReleaseAttackEffect();

			base.CheckAutoRelease();
		}

		//-------------------------------------------------
		/*! @brief 初期化
		 *  
		 */
		//-------------------------------------------------
		public void Init( int idx, int squareX, int squareY )
		{
			// idx is a party slot index. base.Init runs before the steps below, which read
			// this.param and correctPosX/Y from the base class.
			ushort	hunterUnitID = Storage.PartyStorage.GetInstance().GetMemberFromIdx( idx ).unitID;
			base.Init( hunterUnitID, squareX, squareY );

			// The prefab's children "Face", "Wait BG", "Attack BG" and "Move BG" are found by name
			// here and in _RefreshActIcon, so renaming them in the prefab breaks those lookups.
			m_DrawObj							= (GameObject)Object.Instantiate( Resources.Load( "Hunting/Unit/Prefabs/HunterUnit" ) );
			m_DrawObj.name						= "Hunter";
			m_DrawObj.transform.parent			= this.transform;
			Lib.Trans						trans = m_DrawObj.transform.GetComponent<Lib.Trans>();
			trans.posX							= this.correctPosX;
			trans.posY							= this.correctPosY;

			// 顔セット
			Lib.SpriteRend					renderer = m_DrawObj.transform.FindChild( "Face" ).GetComponent<Lib.SpriteRend>();
			// If faceIdx is outside 0..19, GetHunterSpriteName passes null here.
			renderer.LoadMultiple( GetHunterFileName(), GetHunterSpriteName( this.param.weaponID, this.param.faceIdx ) );

			// 行動初期化
			m_Act								= eAct.Wait;

			// 攻撃予測初期化
			for( Common.Define.eDir dir = Common.Define.eDir.Up; dir <= Common.Define.eDir.Right; ++dir )
			{
				// -1 marks every direction as having no target until ChangeAct, ResetAct or
				// ResetActTurn recomputes it.
				m_AtkGuess[(int)dir].x = -1;
				m_AtkGuess[(int)dir].y = -1;
			}

			// 力溜め発動判定
			if( IsHavingSkill( ZenbeZo.eSkill.ChargeStart ) )
			{
				// Charge is set only when the roll is below 30 and the ChargeStart skill is held.
				int rand = Lib.Calc.GetRand100();

				if( rand < 30 ) {
					this.SetAbnormal(eAbnormal.Charge);
				}
			}

			// cookPower holds a single value, so the Venom and Blind checks below can never both
			// fire. The matching Anti skill blocks each one.
			if( Hunting.DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Chaos_Venom
			&&	!IsHavingSkill( ZenbeZo.eSkill.AntiVenom ) )
			{
				this.SetAbnormal(eAbnormal.Venom);
			}

			if( Hunting.DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Chaos_Blind
			&&	!IsHavingSkill( ZenbeZo.eSkill.AntiBlind ) )
			{
				this.SetAbnormal(eAbnormal.Blind);
			}

			// Redraw runs after all abnormal states are set, so they show on the first frame.
			this._RefreshDraw();
		}

		//-------------------------------------------------
		/*! @brief 行動の変更
		 *
		 *	方向からの攻撃可否計算に時間を喰うので、必要な時だけ行うものとする。
		 */
		//-------------------------------------------------
		public void ChangeAct( Hunting.FieldManager mngr )
		{
			// このターンの移動可不可
			bool	isAbleMove = true;
			// このターンの攻撃可不可
			bool	isAbleAct = true;

			// Only the first matching branch applies. IsCatched blocks both moving and acting,
			// IsCatch blocks only acting. Example: a hunter with DontMove during a Storm hits the
			// DontMove branch first, so isAbleAct stays true.
			if( this.IsCatched(Common.Define.eDir.None) ) {
				// 捕縛中は行動できない
				isAbleMove = false;
				isAbleAct = false;
			}
			else if( this.IsCatch(Common.Define.eDir.None) ) {
				// 捕縛中は行動できない
				isAbleAct = false;
			}
			else if( Tutorial.TutorialManager.GetClass().isNoAttack ){
				// The tutorial flag blocks attacking but leaves moving allowed.
				isAbleAct = false;
			}
			else if( this.IsAbnormal(eAbnormal.Sleep) ) {
				// 睡眠中は行動できない
				isAbleMove = false;
				isAbleAct = false;
			}
			else if( this.IsAbnormal(eAbnormal.DontMove) )
			{
				// 移動できない(岩場出現直後)
				isAbleMove = false;
			}
			else if( mngr.scene.GetWeather() == Hunting.eWeather.Storm )
			{
				isAbleAct = false;
			}

			// The act advances one step per call: Wait goes to Move if moving is allowed,
			// otherwise to Attack if acting is allowed, otherwise stays Wait. Move goes to Attack
			// or back to Wait, and Attack returns to Wait. An asleep hunter in Wait stays in Wait.
			if( this.act == eAct.Wait )
			{
				// ターン始めの行動自動指定
				if( !isAbleMove && !isAbleAct ) {
					m_Act		= eAct.Wait;
				}
				else if( !isAbleMove ) {
					// This is reached only when moving is blocked but acting is not, for example
					// while IsCatch is true or DontMove is set.
					m_Act		= eAct.Attack;
				}
				else{
					m_Act		= eAct.Move;
				}
			}
			else if( this.act == eAct.Move )
			{
				// 攻撃
				if( !isAbleAct ) {
					m_Act		= eAct.Wait;
				} else {
					m_Act		= eAct.Attack;
				}
			}
			else if( this.act == eAct.Attack )
			{
				m_Act			= eAct.Wait;
			}

			// 各方向の予測計算
			for( Common.Define.eDir dir = Common.Define.eDir.Up; dir <= Common.Define.eDir.Right; ++dir )
			{
				// Guesses are refreshed every call, even when m_Act did not change, because
				// targets may have moved since the last computation.
				m_AtkGuess[(int)dir] = Hunting.RouteSearcher.SearchAtkTarget_Hunter( mngr, this, dir, true );
			}

			// Must come after the loop, because the attack cursors are read from m_AtkGuess.
			this._RefreshActIcon();
			this._RefreshCatchIcon();
		}
		
		//-------------------------------------------------
		/*! @brief 行動の変更
		 *
		 *	行動変更設定
		 */
		//-------------------------------------------------
		public void ChangeAct( Hunting.FieldManager mngr, eAct act )
		{
			// このターンの移動可不可
			bool	isAbleMove = true;
			// このターンの攻撃可不可
			bool	isAbleAct = true;

			// Same gating chain as the other overload, here used to validate a requested act
			// instead of choosing the next one.
			if( this.IsCatched(Common.Define.eDir.None) ) {
				// 捕縛中は行動できない
				isAbleMove = false;
				isAbleAct = false;
			}
			else if( this.IsCatch(Common.Define.eDir.None) ) {
				// 捕縛中は行動できない
				isAbleAct = false;
			}
			else if( Tutorial.TutorialManager.GetClass().isNoAttack ){
				isAbleAct = false;
			}
			else if( this.IsAbnormal(eAbnormal.Sleep) ) {
				// 睡眠中は行動できない
				isAbleMove = false;
				isAbleAct = false;
			}
			else if( this.IsAbnormal(eAbnormal.DontMove) )
			{
				// 移動できない(岩場出現直後)
				isAbleMove = false;
			}
			else if( mngr.scene.GetWeather() == Hunting.eWeather.Storm )
			{
				isAbleAct = false;
			}

			// A rejected request returns before m_Act, the guesses or the icons change. A Wait
			// request is never rejected.
			if( act == eAct.None ) {
				return;
			}
			if( act == eAct.Move && !isAbleMove ) {
				return;
			}
			if( act == eAct.Attack && !isAbleAct ) {
				return;
			}

			// Unlike the other overload, this can jump straight to any allowed act, for example
			// from Wait to Attack.
			m_Act		= act;

			// 各方向の予測計算
			for( Common.Define.eDir dir = Common.Define.eDir.Up; dir <= Common.Define.eDir.Right; ++dir )
			{
				m_AtkGuess[(int)dir] = Hunting.RouteSearcher.SearchAtkTarget_Hunter( mngr, this, dir, true );
			}

			this._RefreshActIcon();
			this._RefreshCatchIcon();
		}

		//-------------------------------------------------
		/*! @brief 行動のリセット
		 *
		 *	連続攻撃などで、一度終わったのに、再度その行動を行う際に呼び出す
		 */
		//-------------------------------------------------
		public void ResetAct( Hunting.FieldManager mngr )
		{
			// 各方向の予測計算
			for( Common.Define.eDir dir = Common.Define.eDir.Up; dir <= Common.Define.eDir.Right; ++dir )
			{
				// No gating here: the act is forced back to Wait so a finished step can be chosen
				// again. The catch icon is not refreshed.
				m_AtkGuess[(int)dir] = Hunting.RouteSearcher.SearchAtkTarget_Hunter( mngr, this, dir, true );
			}

			// Set after the guesses so the icon drawn next shows the Wait background.
			m_Act = eAct.Wait;
			this._RefreshActIcon();
		}

		//-------------------------------------------------
		/*! @brief 行動のリセット
		 *
		 *	新しいターンに入った時の判定付行動リセット
		 */
		//-------------------------------------------------
		public void ResetActTurn( Hunting.FieldManager mngr )
		{
			// 各方向の予測計算
			for( Common.Define.eDir dir = Common.Define.eDir.Up; dir <= Common.Define.eDir.Right; ++dir )
			{
				m_AtkGuess[(int)dir] = Hunting.RouteSearcher.SearchAtkTarget_Hunter( mngr, this, dir, true );
			}

			// C# evaluates && before ||, so the last clause amounts to a single Sleep check. The
			// current act is kept unless a branch below blocks it; the tutorial flag is not
			// checked.
			if( this.IsCatch(Common.Define.eDir.None)
			||	this.IsCatched(Common.Define.eDir.None)
			||	IsAbnormal(eAbnormal.Sleep)
			&&	IsAbnormal(eAbnormal.Sleep) )
			{
				// 行動不可能
				m_Act = eAct.Wait;
			}
			else if( IsAbnormal(eAbnormal.DontMove)
					 &&	this.m_Act == eAct.Move )
			{
				// 移動不可
				m_Act = eAct.Wait;
			}
			else if( mngr.scene.GetWeather() == Hunting.eWeather.Storm
				 &&	this.m_Act == eAct.Attack )
			{
				m_Act = eAct.Wait;
			}

			this._RefreshActIcon();
		}

		//-------------------------------------------------
		/*! @brief 所持スキルチェック
		 */
		//-------------------------------------------------
		public bool IsHavingSkill( ZenbeZo.eSkill targetSkill )
		{
			// Skills are gathered from the weapon, accessory and pet together.
			return BattleParam.stAllParam.IsHavingSkill( this.param.weaponID, this.param.accessoryID, this.param.petID, targetSkill );
		}

		//-------------------------------------------------
		/*! @brief 空元気による能力アップ値取得
		 */
		//-------------------------------------------------
		public override int GetAtkUpValueByExtacy()
		{
			return BattleParam.stAllParam.GetPowerUpValueFromExtacy( 1, this.param.weaponID, this.param.accessoryID, this.param.petID );
		}

		//-------------------------------------------------
		/*! @brief 守備力取得
		 */
		//-------------------------------------------------
		public override int GetDefencePoint( Hunting.FieldManager fieldMngr, ZenbeZo.eWeaponType atkWeaponType )
		{
			// Only the highest Protect skill counts: a hunter holding Protect2 and Protect4 gets
			// 4, not 6.
			int		value = 0;

			if( this.IsHavingSkill(ZenbeZo.eSkill.Protect5) )
			{
				value = 5;
			}
			else if( this.IsHavingSkill(ZenbeZo.eSkill.Protect4) )
			{
				value = 4;
			}
			else if( this.IsHavingSkill(ZenbeZo.eSkill.Protect3) )
			{
				value = 3;
			}
			else if( this.IsHavingSkill(ZenbeZo.eSkill.Protect2) )
			{
				value = 2;
			}
			else if( this.IsHavingSkill(ZenbeZo.eSkill.Protect1) )
			{
				value = 1;
			}

			// 怪力スキルは防御力をあげる
			if( this.IsHavingSkill(ZenbeZo.eSkill.Berserker) )
			{
				// Berserker replaces the Protect value only when larger. Example: extacy 3 gives
				// 6, which beats Protect5.
				int		berserkerDef = this.param.extacy * 2;

				if( berserkerDef > value )
				{
					value = berserkerDef;
				}
			}

			// 料理効果
			if( Hunting.DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Tofu )
			{
				// Cook bonuses are added after the maximum is taken. Example: Protect3 with TofuSP
				// gives 5.
				value += 1;
			}
			else if( Hunting.DataCenter.GetInstance().cookPower == ZenbeZo.eCook.TofuSP )
			{
				value += 2;
			}

			return value;
		}

		//-------------------------------------------------
		/*! @brief シールドエフェクトを出現するかどうか
		 *
		 *	GetDefencePoint の結果に加え、料理効果も考慮する
		 */
		//-------------------------------------------------
		public override bool IsAppearShieldEffect( Hunting.FieldManager fieldMngr, ZenbeZo.eWeaponType atkWeaponType )
		{
			// Chaos_Protect shows the shield even when defence comes to 0.
			if( GetDefencePoint( fieldMngr, atkWeaponType ) > 0 )
			{
				return true;
			}

			// 料理 (アイギスベリル)
			if( Hunting.DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Chaos_Protect ) {
				return true;
			}

			return false;
		}

		//-------------------------------------------------
		/*! @brief ターン終了時のHP回復量
		 */
		//-------------------------------------------------
		public override int GetTurnEndRecValue()
		{
			// Effects add up from 0, and a negative result is damage. Example: Venom and
			// Regeneration with extacy 2 cancel out (-3 + 3), Geass gives -1, and VenomMist brings
			// the total to -6.
			int		ret = 0;

			// 毒状態
			if( IsAbnormal( eAbnormal.Venom ) )
			{
				ret -= m_Param.extacy + 1;
			}

			// 自然回復スキルあり
			if( IsHavingSkill( ZenbeZo.eSkill.Regeneration ) )
			{
				ret += m_Param.extacy + 1;
			}

			// 対価スキル
			if( IsHavingSkill( ZenbeZo.eSkill.Geass ) ) {
				--ret;
			}

			// 猛毒霧
			if( Hunting.DataCenter.GetInstance().GetWeather() == Hunting.eWeather.VenomMist )
			{
				ret -= 5;
			}
			return ret;
		}

		//-------------------------------------------------
		/*! @brief 攻撃エフェクト
		 *
		 *	ユニットオブジェクトの処理上は問題無いので、直接は呼べなくない。
		 =	ただ、エフェクトの処理上は状態が色々整った上でコールしないと、変なエフェクトが一瞬出演したりするので、
		 *	(例：ユニットの位置がズレていると、スクリーンのスワイプと位置補正がずれて変なところに一瞬出演する)
		 *	常に各ユニットで自前開放する定番(CheckAutoRelease)を確実に実行する
		 */
		//-------------------------------------------------
		public void SetAttackEffect( Common.Define.eDir dir, bool isAutoRelease = true )
		{
			// Running the release first frees a finished auto-release effect. Any effect still in
			// the slot, of any kind, makes this call do nothing.
			this.CheckAutoRelease();

			// 生成済みなら再発行しない
			if( m_EffectObj != null )
			{
				return;
			}

			// 混乱ならば逆の方向を向く
			if( this.IsAbnormal(eAbnormal.Panic) )
			{
				// Panic mirrors the direction; any other dir value passes through unchanged.
				if( dir == Common.Define.eDir.Up ) {
					dir = Common.Define.eDir.Down;
				}
				else if( dir == Common.Define.eDir.Down ) {
					dir = Common.Define.eDir.Up;
				}
				else if( dir == Common.Define.eDir.Left ) {
					dir = Common.Define.eDir.Right;
				}
				else if( dir == Common.Define.eDir.Right ) {
					dir = Common.Define.eDir.Left;
				}
			}

			if( isAutoRelease )
			{
				// The name is the only tag: CheckAutoReleaseAttackEffect frees only "AR Attack",
				// while "MN Attack" stays until EraseAttackEffect is called.
				m_EffectObj							= new GameObject( "AR Attack" );
			}
			else
			{
				m_EffectObj							= new GameObject( "MN Attack" );
			}

			Effect.AttackEffect		effect = m_EffectObj.AddComponent<Effect.AttackEffect>();
			ZenbeZo.eWeaponType		weaponType = this.weaponType;
			// A hunter with no weapon type shows the SlingShot attack effect.
			if( weaponType == ZenbeZo.eWeaponType.None )
			{
				weaponType = ZenbeZo.eWeaponType.SlingShot;
			}
			effect.Ready( weaponType, dir, this, this.GetAtkTarget(-1) );
		}

		//-------------------------------------------------
		/*! @brief 攻撃エフェクトを出しているか
		 *
		 *	出現待機中も再生中も含む
		 */
		//-------------------------------------------------
		public bool IsAnimatingAttackEffect()
		{
			if( m_EffectObj == null )return false;
			// Returns false when the slot holds another kind of effect, so the cast to
			// AttackEffect below only runs on attack objects.
			if( m_EffectObj.name != "AR Attack" && m_EffectObj.name != "MN Attack" )return false;

			Effect.AttackEffect		effect = m_EffectObj.GetComponent<Effect.AttackEffect>();

			return effect.IsAnimating();
		}

		//-------------------------------------------------
		/*! @brief 攻撃エフェクトを削除
		 */
		//-------------------------------------------------
		public void EraseAttackEffect()
		{
			if( m_EffectObj == null )return;
			// Other effect kinds in the slot are left alone. The field is cleared at once so a new
			// effect can be created in the same frame, even though Unity defers the actual
			// Destroy.
			if( m_EffectObj.name != "AR Attack" && m_EffectObj.name != "MN Attack" )return;

			Object.Destroy( m_EffectObj );
			m_EffectObj = null;
		}

		//-------------------------------------------------
		/*! @brief 攻撃エフェクトオブジェクトの自動解放
		 */
		//-------------------------------------------------
		public void CheckAutoReleaseAttackEffect()
		{
			if( m_EffectObj == null )
			{
				return;
			}
			// Manual "MN Attack" effects are skipped; only the auto-release kind is freed here.
			if( m_EffectObj.name != "AR Attack" )
			{
				return;
			}

			// エフェクトが再生中か
			if( !this.IsAnimatingAttackEffect() )
			{
				// 再生中でなければ
				// エフェクトを削除
				this.EraseAttackEffect();
			}
		}

		//-------------------------------------------------
		/*! @brief 行動アイコンの更新
		 */
		//-------------------------------------------------
		protected override void _RefreshActIcon()
		{
			// The children are found by name on every call rather than cached.
			Lib.SpriteRend renderer		= m_DrawObj.transform.FindChild( "Wait BG" ).GetComponent<Lib.SpriteRend>();
			Lib.SpriteRend atkRenderer	= m_DrawObj.transform.FindChild( "Attack BG" ).GetComponent<Lib.SpriteRend>();
			Lib.SpriteRend moveRenderer	= m_DrawObj.transform.FindChild( "Move BG" ).GetComponent<Lib.SpriteRend>();
			// Exactly one background shows for Wait, Attack or Move, and None hides them all.
			if( m_Act == eAct.Wait )
			{
				renderer.visible		= true;
				atkRenderer.visible		= false;
				moveRenderer.visible	= false;
			}
			else if( m_Act == eAct.Attack )
			{
				renderer.visible		= false;
				atkRenderer.visible		= true;
				moveRenderer.visible	= false;

				// 攻撃
				Lib.SpriteRend cursorRend = m_DrawObj.transform.FindChild( "Attack BG" ).FindChild( "AtkCursor Up" ).GetComponent<Lib.SpriteRend>();
				// A cursor shows only when both coordinates are at least 0, meaning the -1 "no
				// target" marker was replaced by a real square.
				if( m_AtkGuess[(int)Common.Define.eDir.Up].x >= 0 &&  m_AtkGuess[(int)Common.Define.eDir.Up].y >= 0 ) {
					cursorRend.visible	= true;
				}else{
					cursorRend.visible	= false;
				}

				cursorRend = m_DrawObj.transform.FindChild( "Attack BG" ).FindChild( "AtkCursor Down" ).GetComponent<Lib.SpriteRend>();
				if( m_AtkGuess[(int)Common.Define.eDir.Down].x >= 0 &&  m_AtkGuess[(int)Common.Define.eDir.Down].y >= 0 ) {
					cursorRend.visible	= true;
				}else{
					cursorRend.visible	= false;
				}

				cursorRend = m_DrawObj.transform.FindChild( "Attack BG" ).FindChild( "AtkCursor Left" ).GetComponent<Lib.SpriteRend>();
				if( m_AtkGuess[(int)Common.Define.eDir.Left].x >= 0 &&  m_AtkGuess[(int)Common.Define.eDir.Left].y >= 0 ) {
					cursorRend.visible	= true;
				}else{
					cursorRend.visible	= false;
				}

				cursorRend = m_DrawObj.transform.FindChild( "Attack BG" ).FindChild( "AtkCursor Right" ).GetComponent<Lib.SpriteRend>();
				if( m_AtkGuess[(int)Common.Define.eDir.Right].x >= 0 &&  m_AtkGuess[(int)Common.Define.eDir.Right].y >= 0 ) {
					cursorRend.visible	= true;
				}else{
					cursorRend.visible	= false;
				}
			}
			else if( m_Act == eAct.Move )
			{
				renderer.visible		= false;
				atkRenderer.visible		= false;
				moveRenderer.visible	= true;
			}
			else
			{
				renderer.visible		= false;
				atkRenderer.visible		= false;
				moveRenderer.visible	= false;
			}
			// ステータスが見えない時は問答無用で消す
			if( !ChkFlag( FLAG_VISIBLE_OPTION ) )
			{
				renderer.visible	= false;
				atkRenderer.visible	= false;
				moveRenderer.visible = false;
			}
		}

		//-------------------------------------------------
		/*! @brief ハンターの現在の行動
		 */
		//-------------------------------------------------
		public eAct act	{ get { return m_Act; } }

	}
}
