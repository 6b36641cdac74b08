/*
 * Gives a grid unit its battle behaviour: hit points and statuses kept in a BattleParam, two-way
 * catch links with adjacent opposing units, attack-target slots, and a single transient effect
 * object. Catch links are stored in pairs: when this unit catches in direction d, the partner
 * records being caught from GetReverseDir(d). _CheckCatchState and _CheckCatchedState rebuild
 * these pairs from square adjacency, using the DataCenter unit list. Every status or flag change
 * goes through m_Param or the flag word and then _RefreshParam, which redraws labels and sprites
 * on m_DrawObj. Effects share the one m_EffectObj slot, whose name records its kind and whether
 * Update's CheckAutoRelease should destroy it once its animation ends.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Unit
{
	public class BattleUnit : UnitBase
	{
		/// <summary>
		/// Bits in the base flag word, read with ChkFlag and written with SetFlag/ResFlag.
		/// VISIBLE_OPTION lets the ATK window show, HIDE_STATUS hides HP, ATK and status sprites in
		/// _RefreshParam, and ACID_FALLEN backs isAcidFallen.
		/// </summary>
		protected const uint FLAG_VISIBLE_OPTION = 0x00010000;
		protected const uint FLAG_HIDE_STATUS    = 0x00020000;
		protected const uint FLAG_ACID_FALLEN    = 0x00040000;

		/// <summary>
		/// Created in Init, so any member that reads m_Param before Init dereferences null.
		/// </summary>
		protected BattleParam m_Param = null;
		public const int DIR_NUM = (int)Common.Define.eDir.Num;
		/// <summary>
		/// Slots addressed by index through Get/SetAtkTarget. They are sized like the direction
		/// arrays, but the index is clamped rather than treated as a direction.
		/// </summary>
		protected BattleUnit[] m_AtkTarget = new BattleUnit[DIR_NUM];
		/// <summary>
		/// m_Catch[d] is the unit this one catches in direction d, and m_Catched[d] is the unit
		/// catching this one from d. Each entry is meant to mirror the partner's opposite array at
		/// the reversed direction.
		/// </summary>
		protected BattleUnit[] m_Catch     = new BattleUnit[DIR_NUM];
		protected BattleUnit[] m_Catched   = new BattleUnit[DIR_NUM];
		
		
		public BattleUnit()
		: base()
		{
		}
		/// <summary>
		/// Only the attack slots are cleared here. The catch arrays start out null from their field
		/// initializers.
		/// </summary>
		public override void Awake()
		{
			base.Awake();
			
			for(int d=0; d<DIR_NUM; d++)
			{
				m_AtkTarget[d] = null;
			}
		}
		public override void Update()
		{
			// Runs before base.Update, so a finished auto-release effect is destroyed and its slot
			// freed before the base frame logic sees it.
			CheckAutoRelease();
			
			base.Update();
		}
		/// <summary>
		/// Each check acts only when m_EffectObj carries its own kind's "AR " name, so at most one
		/// of the five destroys anything on a given call.
		/// </summary>
		public override void CheckAutoRelease()
		{
			CheckAutoReleaseDamageEffect();
			CheckAutoReleaseTrappedEffect();
			CheckAutoReleaseRecoveryEffect();
			CheckAutoReleasePowerUpEffect();
			CheckAutoReleaseDeathEffect();
			
			base.CheckAutoRelease();
		}

		public override void Init(ushort zenbeZo, int squareX, int squareY)
		{
			base.Init(zenbeZo, squareX, squareY);
			
			// A fresh BattleParam on every Init discards earlier hp, statuses and extacy.
			m_Param = new BattleParam( this );
		}
		
		/// <summary>
		/// Being caught from any direction, DontMove or Sleep blocks acting. Catching another unit
		/// does not.
		/// </summary>
		public bool IsActFree()
		{	// 行動自由
			bool isFree = true;
			if(IsCatched(Common.Define.eDir.None)){
				isFree = false;
			}
			else if(IsAbnormal(eAbnormal.DontMove)){
				isFree = false;
			}
			else if(IsAbnormal(eAbnormal.Sleep)){
				isFree = false;
			}
			return isFree;
		}
		/// <summary>
		/// Blocks are caught, DontMove, Sleep, or a mov of zero. For a non-player, being caught is
		/// waived when the habit test below passes. The cast requires any non-player unit reaching
		/// here to be an EnemyUnit.
		/// </summary>
		public bool IsMoveFree()
		{	// 移動自由
			bool isFree = true;
			if(unitType == eUnitType.Player)
			{
				if(IsCatched(Common.Define.eDir.None)){
					isFree = false;
				}
			}
			else
			{
				EnemyUnit enemy = (EnemyUnit)this;
				if(IsCatched(Common.Define.eDir.None) && enemy.IsHavingHabit(0x4000020000000000ul) == false){
					isFree = false;
				}
			}
			if(IsAbnormal(eAbnormal.DontMove)){
				isFree = false;
			}
			if(IsAbnormal(eAbnormal.Sleep)){
				isFree = false;
			}
			if(m_Param.mov == 0){
				isFree = false;
			}
			return isFree;
		}
		/// <summary>
		/// The contact rule is reversed by side. Players may attack only while neither catching nor
		/// caught, and enemies only while catching or caught in some direction. Sleep forces false
		/// for both. Example: an enemy caught by an adjacent player returns true unless asleep.
		/// </summary>
		public bool IsAttackOK()
		{	// 攻撃可能
			bool isFree = false;
			if(unitType == eUnitType.Player)
			{
				if(IsCatch(Common.Define.eDir.None) == false
					&& IsCatched(Common.Define.eDir.None) == false
				){
					isFree = true;
				}
			}
			else
			{
				if(IsCatch(Common.Define.eDir.None) || IsCatched(Common.Define.eDir.None)){
					isFree = true;
				}
			}
			if(IsAbnormal(eAbnormal.Sleep)){
				isFree = false;
			}
			return isFree;
		}
		
		public void SetHP(int hp)
		{
			// Written without any clamping here, then the HP label is redrawn.
			m_Param.hp = hp;
			_RefreshParam();
		}
		public void RecoveryHP()
		{
			m_Param.RecoveryHPMax();
			_RefreshParam();
		}
		public bool IsHealth()
		{
			return m_Param.IsHealth();
		}
		public bool IsAbnormal(eAbnormal ab)
		{
			return m_Param.ChkStatus(ab);
		}
		/// <summary>
		/// True if any of the nine listed harmful statuses is set. Fear, Angry, Empty, Charge,
		/// MoonLight, card and barrier statuses do not count.
		/// </summary>
		public bool IsBadAbnormal()
		{
			if(IsAbnormal(eAbnormal.DontMove)){	// 行動不能
				return true;
			}
			if(IsAbnormal(eAbnormal.Panic)){	// 混乱
				return true;
			}
			if(IsAbnormal(eAbnormal.Sleep)){	// 睡眠
				return true;
			}
			if(IsAbnormal(eAbnormal.Venom)){	// 猛毒
				return true;
			}
			if(IsAbnormal(eAbnormal.Smell)){	// 臭気
				return true;
			}
			if(IsAbnormal(eAbnormal.Blind)){	// 盲目
				return true;
			}
			if(IsAbnormal(eAbnormal.Ill)){	// 病気
				return true;
			}
			if(IsAbnormal(eAbnormal.SpiderNet)){	// くもの巣
				return true;
			}
			if(IsAbnormal(eAbnormal.Seal)){	// 封印
				return true;
			}
			return false;
		}
		public void ClearAbnormal()
		{
			// Sleep must be sampled before ClrStatus erases it. Afterwards there is no way to know
			// whether catch links need rebuilding.
			bool isSleepCured = false;
			if(IsAbnormal(eAbnormal.Sleep)){
				isSleepCured = true;
			}
			
			m_Param.ClrStatus();
			
			if(isSleepCured){
				_CheckAwaken();
			}
			_RefreshParam();
		}
		public void SetAbnormal(eAbnormal ab)
		{
			m_Param.SetStatus(ab);
			// A sleeping unit must not hold catches. For a player, CheckCatching releases every
			// catch and the Sleep test in _CheckCatchState stops new ones. An enemy called with
			// false only recomputes who catches it.
			if(ab == eAbnormal.Sleep)
			{	// Sleep 付加時はキャッチ 解除
				CheckCatching( false );
			}
			_RefreshParam();
		}
		public void ResAbnormal(eAbnormal ab)
		{
			bool isSleepCured = false;
			// Unlike ClearAbnormal, this runs _CheckAwaken whenever Sleep is the status named,
			// whether or not it was set.
			if(ab == eAbnormal.Sleep){
				isSleepCured = true;
			}
			
			m_Param.ResStatus(ab);
			
			if(isSleepCured){
				_CheckAwaken();
			}
			_RefreshParam();
		}
		public virtual bool AutoCureAbnormal(eAbnormal ab)
		{	// 自然治癒
			bool isSleepCured = false;
			if(ab == eAbnormal.Sleep){
				isSleepCured = true;
			}
			
			// The awaken step depends on the returned flag, so catch links are rebuilt only when
			// Sleep was actually cured.
			bool res = m_Param.AutoCureStatus(ab, false);
			
			if(res && isSleepCured){
				_CheckAwaken();
			}
			_RefreshParam();
			
			return res;
		}
		public void ChangeBarrier()
		{	// バリアチェンジ
			ResAbnormal(eAbnormal.SlingShotOK);
			ResAbnormal(eAbnormal.BowOK);
			ResAbnormal(eAbnormal.GunOK);
			// The modulo keeps the choice to 0–2 whatever GetRand returns. For example, 4 % 3 = 1
			// picks BowOK. All three are cleared first, so exactly one barrier status remains.
			int rand = Lib.Calc.GetRand(3);
			if     (rand % 3 == 0){ SetAbnormal(eAbnormal.SlingShotOK); }
			else if(rand % 3 == 1){ SetAbnormal(eAbnormal.BowOK); }
			else if(rand % 3 == 2){ SetAbnormal(eAbnormal.GunOK); }
			
			_RefreshParam();
		}
		public void SetDealer()
		{
			// Incrementing the enum from CardA to CardK relies on the card statuses being
			// consecutive values. Every card is cleared before one is set.
			for(eAbnormal i=eAbnormal.CardA; i<=eAbnormal.CardK; i++)
			{
				ResAbnormal(i);
			}
			
			int rand = Lib.Calc.GetRand(eAbnormal.CardK - eAbnormal.CardA + 1);
			// The offset comes from GetRand over the card count and is added to CardA without a
			// further range guard.
			SetAbnormal(eAbnormal.CardA + rand);
			
			_RefreshParam();
		}

		public bool IsExtacy()
		{
			// Any positive extacy counts. Zero or below is false.
			return (m_Param.extacy > 0) ? (true) : (false);
		}
		public void ClearExtacy()
		{
			m_Param.extacy = 0;
			_RefreshParam();
		}
		virtual public void ChangeFear(bool isForce, bool isIgnoreSleep = false)
		{	// フィアーっぽくする
			// Fear is set and the other two moods cleared, so only Fear of Fear/Angry/Empty
			// remains. The parameters are not read in this base version.
			SetAbnormal( eAbnormal.Fear );
			ResAbnormal( eAbnormal.Empty );
			ResAbnormal( eAbnormal.Angry );
			
			_RefreshParam();
		}
		virtual public void ChangeAngry()
		{	// アタックっぽくする
			// Mirror of ChangeFear: only Angry of the three moods remains.
			SetAbnormal( eAbnormal.Angry );
			ResAbnormal( eAbnormal.Empty );
			ResAbnormal( eAbnormal.Fear );
			
			_RefreshParam();
		}
		virtual public void ChangeNone()
		{	// なんでもない感じにする
			// Only Empty is cleared. Fear and Angry are left as they are.
			if(IsAbnormal( eAbnormal.Empty )){
				ResAbnormal( eAbnormal.Empty );
			}
			
			_RefreshParam();
		}
		
		public bool IsCatch(Common.Define.eDir dir)
		{
			// eDir.None means "any direction" and checks the four slots. A specific direction
			// tests only its own slot.
			if(dir == Common.Define.eDir.None)
			{	// 全ての方角調べる
				if(m_Catch[(int)Common.Define.eDir.Up] != null){
					return true;
				}
				if(m_Catch[(int)Common.Define.eDir.Left] != null){
					return true;
				}
				if(m_Catch[(int)Common.Define.eDir.Right] != null){
					return true;
				}
				if(m_Catch[(int)Common.Define.eDir.Down] != null){
					return true;
				}
				return false;
			}
			
			return (m_Catch[(int)dir] ? (true) : (false));
		}
		/// <summary>
		/// Count of occupied catch directions, from 0 to 4.
		/// </summary>
		public int GetCatchNum()
		{
			int num = 0;
			if(m_Catch[(int)Common.Define.eDir.Up] != null){
				num++;
			}
			if(m_Catch[(int)Common.Define.eDir.Left] != null){
				num++;
			}
			if(m_Catch[(int)Common.Define.eDir.Right] != null){
				num++;
			}
			if(m_Catch[(int)Common.Define.eDir.Down] != null){
				num++;
			}
			return num;
		}
		public BattleUnit GetCatchTarget(Common.Define.eDir dir)
		{
			// None has no slot, so null is returned instead of indexing with it.
			if(dir == Common.Define.eDir.None){
				return null;
			}
			return m_Catch[(int)dir];
		}
		public BattleUnit[] GetCatchTargets()
		{
			// Returns the array itself, so writes by the caller change this unit's catch state
			// directly.
			return m_Catch;
		}
		/// <summary>
		/// Writes only this unit's side. The caller must also set the partner's caught slot at the
		/// reversed direction, as ReleaseCatch and _CheckCatchState do, to keep the pair mirrored.
		/// </summary>
		virtual public void SetCatchTarget(Common.Define.eDir dir, BattleUnit unit)
		{
			if(dir == Common.Define.eDir.None){
				return;
			}
			
			m_Catch[(int)dir] = unit;
			
			_RefreshDraw();
		}
		public Common.Define.eDir GetCatchDir(BattleUnit btUnit)
		{
			// Returns the first direction holding btUnit, or None. Passing null matches the first
			// empty slot.
			for(Common.Define.eDir dir=Common.Define.eDir.Up; dir<Common.Define.eDir.Max; dir++)
			{
				if(m_Catch[(int)dir] == btUnit){
					return dir;
				}
			}
			return Common.Define.eDir.None;
		}

		/// <summary>
		/// Same scheme as IsCatch, applied to the units catching this one.
		/// </summary>
		public bool IsCatched(Common.Define.eDir dir)
		{
			if(dir == Common.Define.eDir.None)
			{	// 全ての方角調べる
				if(m_Catched[(int)Common.Define.eDir.Up] != null){
					return true;
				}
				if(m_Catched[(int)Common.Define.eDir.Left] != null){
					return true;
				}
				if(m_Catched[(int)Common.Define.eDir.Right] != null){
					return true;
				}
				if(m_Catched[(int)Common.Define.eDir.Down] != null){
					return true;
				}
				return false;
			}
			
			return (m_Catched[(int)dir] ? (true) : (false));
		}
		public int GetCatchedNum()
		{
			int num = 0;
			if(m_Catched[(int)Common.Define.eDir.Up] != null){
				num++;
			}
			if(m_Catched[(int)Common.Define.eDir.Left] != null){
				num++;
			}
			if(m_Catched[(int)Common.Define.eDir.Right] != null){
				num++;
			}
			if(m_Catched[(int)Common.Define.eDir.Down] != null){
				num++;
			}
			return num;
		}
		public BattleUnit GetCatchedTarget(Common.Define.eDir dir)
		{
			if(dir == Common.Define.eDir.None){
				return null;
			}
			return m_Catched[(int)dir];
		}
		public BattleUnit[] GetCatchedTargets()
		{
			return m_Catched;
		}
		/// <summary>
		/// One side only. The partner's catch slot at the reversed direction must be updated by the
		/// caller.
		/// </summary>
		virtual public void SetCatchedTarget(Common.Define.eDir dir, BattleUnit unit)
		{
			if(dir == Common.Define.eDir.None){
				return;
			}
			
			m_Catched[(int)dir] = unit;
			
			_RefreshDraw();
		}
		public Common.Define.eDir GetCatchedDir(BattleUnit btUnit)
		{
			for(Common.Define.eDir dir=Common.Define.eDir.Up; dir<Common.Define.eDir.Max; dir++)
			{
				if(m_Catched[(int)dir] == btUnit){
					return dir;
				}
			}
			return Common.Define.eDir.None;
		}
		
		/// <summary>
		/// Chooses which side of the links to rebuild. Players always catch actively. Enemies catch
		/// actively only when isActiveAct is set and they have the habit bit or are Angry;
		/// otherwise they recompute who catches them.
		/// </summary>
		public void CheckCatching(bool isActiveAct = false)
		{	// キャッチしているか調べ反映させる
			if(unitType == eUnitType.Player)
			{
				_CheckCatchState();
			}
			else if(unitType == eUnitType.Enemy)
			{
				if(isActiveAct)
				{
					// Example: an Angry enemy woken through _CheckAwaken takes the active branch
					// and catches its neighbours.
					if(ZenbeZo.ZenbeZoManager.IsHavingHabit(zenbeZo, 0x4000000000000001ul)
						|| IsAbnormal( eAbnormal.Angry )
					){	// アクティブアクションを持っている(能動)
					
						_CheckCatchState();
					}
					else
					{	// 受動
						_CheckCatchedState();
					}
				}
				else
				{	// 受動的に動作(あいつが攻撃したらそっち向く感じ)
					_CheckCatchedState();
				}
			}
			else
			{	// システムではキャッチチェックを行わない
				// Units that are neither Player nor Enemy are not expected here. The assert flags
				// such a call, and no links change.
				Lib.Debugger.Assert(false);
			}			
		}
		/// <summary>
		/// Clears both ends of every link: first those this unit made, then those made on it.
		/// Otherwise partners would keep references to this unit.
		/// </summary>
		public void ReleaseCatch()
		{	// キャッチ全解除
			for(Common.Define.eDir dir=Common.Define.eDir.Up; dir<Common.Define.eDir.Max; dir++)
			{
				if(IsCatch(dir))
				{
					BattleUnit target = m_Catch[(int)dir];
					target.SetCatchedTarget(GetReverseDir(dir), null);
					SetCatchTarget(dir, null);
				}
			}
			for(Common.Define.eDir dir=Common.Define.eDir.Up; dir<Common.Define.eDir.Max; dir++)
			{
				if(IsCatched(dir))
				{
					BattleUnit target = GetCatchedTarget(dir);
					target.SetCatchTarget(GetReverseDir(dir), null);
					SetCatchedTarget(dir, null);
				}
			}
			_RefreshDraw();
		}
		
		/// <summary>
		/// Panic turns the requested direction into its reverse. Otherwise the direction passes
		/// through unchanged.
		/// </summary>
		public Common.Define.eDir GetAttackDir(Common.Define.eDir dir)
		{	// 攻撃目標を算出
			if(IsAbnormal(eAbnormal.Panic)){
				return GetReverseDir(dir);
			}
			return dir;
		}
		
		/// <summary>
		/// The default -1 and any negative index map to slot 0, and an index at or past DIR_NUM
		/// yields null. Example: GetAtkTarget() reads slot 0.
		/// </summary>
		public BattleUnit GetAtkTarget(int idx=-1)
		{
			if(idx >= DIR_NUM){
				return null;
			}
			if(idx < 0){
				idx = 0;
			}
			return m_AtkTarget[idx];
		}
		/// <summary>
		/// Same index clamping as GetAtkTarget. An out-of-range index drops the write silently.
		/// </summary>
		public void SetAtkTarget(BattleUnit unit, int idx=-1)
		{
			if(idx >= DIR_NUM){
				return;
			}
			if(idx < 0){
				idx = 0;
			}
			m_AtkTarget[idx] = unit;
		}
		/// <summary>
		/// Clears every slot holding the unit, so duplicates are all removed. A null argument is
		/// ignored rather than matching empty slots.
		/// </summary>
		public void SetAtkTargetNull(BattleUnit unit)
		{	// 指定したターゲットを持っていたならヌルに
			if(unit == null){
				return;
			}
			for(int i=0; i<DIR_NUM; i++)
			{
				if(m_AtkTarget[i] == unit){
					m_AtkTarget[i] = null;
				}
			}
		}
		public void DisplayOption()
		{
			// _RefreshParam shows the ATK window and weapon text only while this flag is set and
			// HIDE_STATUS is not.
			SetFlag( FLAG_VISIBLE_OPTION );
			
			_RefreshActIcon();
			_RefreshParam();
		}
		public void UndisplayOption()
		{
			ResFlag( FLAG_VISIBLE_OPTION );
			
			_RefreshActIcon();
			_RefreshParam();
		}
		
		/// <summary>
		/// Base bonuses and defences are fixed values (2, 0, false, 0) that subclasses override.
		/// </summary>
		public virtual int GetAtkUpValueByExtacy()
		{
			return 2;
		}
		public virtual int GetDefencePoint(Hunting.FieldManager fieldMngr, ZenbeZo.eWeaponType atkWeaponType)
		{
			return 0;
		}
		public virtual bool IsAppearShieldEffect(Hunting.FieldManager fieldMngr, ZenbeZo.eWeaponType atkWeaponType)
		{
			return false;
		}
		public virtual int GetTurnEndRecValue()
		{
			return 0;
		}

		public void SetDamageEffect(Hunting.FieldManager fieldMngr, int damage, bool isAutoRelease = true)
		{
			// Convenience overload using the Normal extra-damage type.
			SetDamageEffect(fieldMngr, damage, Effect.DamageEffect.eExtraDamageType.Normal, isAutoRelease);
		}
		public void SetDamageEffect(Hunting.FieldManager fieldMngr, int damage, Effect.DamageEffect.eExtraDamageType type, bool isAutoRelease = true)
		{
			// Clears a finished auto-release effect first so it does not block this one. Any
			// effect still in the slot, including a manual one, makes the request a silent no-op.
			CheckAutoRelease();
			
			if(m_EffectObj != null){
				return;
			}
			
			if(isAutoRelease){
				// The "AR" or "MN" name prefix is the only record of the release mode. Manual ones
				// stay until EraseDamageEffect is called.
				m_EffectObj = new GameObject("AR Damage");
			}else{
				m_EffectObj = new GameObject("MN Damage");
			}
			
			Effect.DamageEffect dmgEffect = m_EffectObj.AddComponent<Effect.DamageEffect>();
			dmgEffect.Ready(fieldMngr, this, m_DrawObj, damage, type);
			
			_RefreshDraw();
		}
		/// <summary>
		/// Unlike the other setters it does not call CheckAutoRelease first. A finished AR effect
		/// therefore still occupies the slot until the next Update clears it.
		/// </summary>
		public void SetDamageEffect(Hunting.FieldManager fieldMngr, Hunting.BattleCalc.stAtkResult result, bool isAutoRelease = true)
		{
			if(m_EffectObj != null){
				return;
			}
			
			if(isAutoRelease){
				m_EffectObj = new GameObject("AR Damage");
			}else{
				m_EffectObj = new GameObject("MN Damage");
			}
			
			Effect.DamageEffect dmgEffect = m_EffectObj.AddComponent<Effect.DamageEffect>();
			dmgEffect.Ready(fieldMngr, this, m_DrawObj, result);
			
			_RefreshDraw();
		}
		public bool IsAnimatingDamageEffect()
		{
			if(m_EffectObj == null){
				return false;
			}
			// The name check guarantees the DamageEffect component exists before GetComponent.
			// Other effect kinds report false.
			if(m_EffectObj.name != "AR Damage" && m_EffectObj.name != "MN Damage"){
				return false;
			}
			Effect.DamageEffect dmgEffect = m_EffectObj.GetComponent<Effect.DamageEffect>();
			return dmgEffect.IsAnimating();
		}
		public void EraseDamageEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			if(m_EffectObj.name != "AR Damage" && m_EffectObj.name != "MN Damage"){
				return;
			}
			
			// Destroy is deferred by Unity to the end of the frame. Nulling the field frees the
			// slot immediately.
			Object.Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		public void CheckAutoReleaseDamageEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			// Only the auto-release form is destroyed here. A manual damage effect ignores its
			// finished animation.
			if(m_EffectObj.name != "AR Damage"){
				return;
			}
			if(IsAnimatingDamageEffect() == false){
				EraseDamageEffect();
			}
		}
		
		public void SetTrappedEffect(ushort trapID, bool isAutoRelease = true)
		{
			CheckAutoRelease();
			
			if(m_EffectObj != null){
				return;
			}
			
			if(isAutoRelease){
				m_EffectObj = new GameObject("AR Trapped");
			}else{
				m_EffectObj = new GameObject("MN Trapped");
			}
			
			Effect.DamageEffect dmgEffect = m_EffectObj.AddComponent<Effect.DamageEffect>();
			// The effect is prepared from the trap id; the same DamageEffect component type as a
			// damage hit is used.
			dmgEffect.ReadyTrap(this, m_DrawObj, trapID);
		}
		public bool IsAnimatingTrappedEffect()
		{
			if(m_EffectObj == null){
				return false;
			}
			if(m_EffectObj.name != "AR Trapped" && m_EffectObj.name != "MN Trapped"){
				return false;
			}
			Effect.DamageEffect dmgEffect = m_EffectObj.GetComponent<Effect.DamageEffect>();
			return dmgEffect.IsAnimating();
		}
		public void EraseTrappedEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			if(m_EffectObj.name != "AR Trapped" && m_EffectObj.name != "MN Trapped"){
				return;
			}
			
			Object.Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		public void CheckAutoReleaseTrappedEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			if(m_EffectObj.name != "AR Trapped"){
				return;
			}
			if(IsAnimatingTrappedEffect() == false){
				EraseTrappedEffect();
			}
		}

		/// <summary>
		/// Only the recovery amount from the result reaches the effect.
		/// </summary>
		public void SetRecoveryEffect(Hunting.BattleCalc.stRecResult result, bool isAutoRelease = true)
		{
			CheckAutoRelease();
			
			if(m_EffectObj != null){
				return;
			}
			
			if(isAutoRelease){
				m_EffectObj = new GameObject("AR Recovery");
			}else{
				m_EffectObj = new GameObject("MN Recovery");
			}
			
			Effect.RecoveryEffect recEffect = m_EffectObj.AddComponent<Effect.RecoveryEffect>();
			recEffect.Ready(this, result.recovery);
			
			_RefreshDraw();
		}
		public bool IsAnimatingRecoveryEffect()
		{
			if(m_EffectObj == null){
				return false;
			}
			if(m_EffectObj.name != "AR Recovery" && m_EffectObj.name != "MN Recovery"){
				return false;
			}
			Effect.RecoveryEffect recEffect = m_EffectObj.GetComponent<Effect.RecoveryEffect>();
			return recEffect.IsAnimating();
		}
		public void EraseRecoveryEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			if(m_EffectObj.name != "AR Recovery" && m_EffectObj.name != "MN Recovery"){
				return;
			}
			
			Object.Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		public void CheckAutoReleaseRecoveryEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			if(m_EffectObj.name != "AR Recovery"){
				return;
			}
			if(IsAnimatingRecoveryEffect() == false){
				EraseRecoveryEffect();
			}
		}
		
		/// <summary>
		/// The power-up kind and value are handed to the effect. Slot rules match the other
		/// setters.
		/// </summary>
		public void SetPowerUpEffect(Effect.PowerUpEffect.ePWType type, int value, bool isAutoRelease = true)
		{
			CheckAutoRelease();
			
			if(m_EffectObj != null){
				return;
			}
			
			if(isAutoRelease){
				m_EffectObj = new GameObject("AR PowerUp");
			}else{
				m_EffectObj = new GameObject("MN PowerUp");
			}
			
			Effect.PowerUpEffect puEffect = m_EffectObj.AddComponent<Effect.PowerUpEffect>();
			puEffect.Ready(this, type, value);
			
			_RefreshDraw();
		}
		public bool IsAnimatingPowerUpEffect()
		{
			if(m_EffectObj == null){
				return false;
			}
			if(m_EffectObj.name != "AR PowerUp" && m_EffectObj.name != "MN PowerUp"){
				return false;
			}
			Effect.PowerUpEffect puEffect = m_EffectObj.GetComponent<Effect.PowerUpEffect>();
			return puEffect.IsAnimating();
		}
		public void ErasePowerUpEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			if(m_EffectObj.name != "AR PowerUp" && m_EffectObj.name != "MN PowerUp"){
				return;
			}
			
			Object.Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		public void CheckAutoReleasePowerUpEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			if(m_EffectObj.name != "AR PowerUp"){
				return;
			}
			if(IsAnimatingPowerUpEffect() == false){
				ErasePowerUpEffect();
			}
		}

		/// <summary>
		/// Same single-slot rules. A death effect is blocked if any other effect is still present.
		/// </summary>
		public void SetDeathEffect(bool isAutoRelease = true)
		{
			CheckAutoRelease();
			
			if(m_EffectObj != null){
				return;
			}
			
			if(isAutoRelease){
				m_EffectObj = new GameObject("AR Death");
			}else{
				m_EffectObj = new GameObject("MN Death");
			}
			
			Effect.DeathEffect deathEffect = m_EffectObj.AddComponent<Effect.DeathEffect>();
			deathEffect.Ready(this);
			
			_RefreshDraw();
		}
		public bool IsAnimatingDeathEffect()
		{
			if(m_EffectObj == null){
				return false;
			}
			if(m_EffectObj.name != "AR Death" && m_EffectObj.name != "MN Death"){
				return false;
			}
			Effect.DeathEffect deathEffect = m_EffectObj.GetComponent<Effect.DeathEffect>();
			return deathEffect.IsAnimating();
		}
		public void EraseDeathEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			if(m_EffectObj.name != "AR Death" && m_EffectObj.name != "MN Death"){
				return;
			}
			
			Object.Destroy( m_EffectObj );
			m_EffectObj = null;
		}
		public void CheckAutoReleaseDeathEffect()
		{
			if(m_EffectObj == null){
				return;
			}
			if(m_EffectObj.name != "AR Death"){
				return;
			}
			if(IsAnimatingDeathEffect() == false){
				EraseDeathEffect();
			}
		}
		
#region basic
		public BattleParam param{ get{ return m_Param; } }
		/// <summary>
		/// Alive means hp strictly above zero, so zero or negative hp is dead.
		/// </summary>
		public bool isAlive{ get{ return (m_Param.hp > 0) ? (true) : (false); } }
		public int extacy{ get{ return m_Param.extacy; } }
		public bool isExtacyMax{ get{ return m_Param.isExtacyMax; } }
		/// <summary>
		/// An id that is not a valid weapon id gives None rather than a lookup into weapon data.
		/// </summary>
		public ZenbeZo.eWeaponType weaponType{ get{ if(ZenbeZo.ZenbeZoManager.IsCorrectID(param.weaponID, ZenbeZo.eType.Weapon) == false){ return ZenbeZo.eWeaponType.None; } return ZenbeZo.ZenbeZoManager.GetWeaponData(param.weaponID).type; } }
		/// <summary>
		/// Gun, Bow and None each have their own label. Any other weapon type falls through to the
		/// final label.
		/// </summary>
		public string weaponTypeStr{ get{ switch(weaponType){ case ZenbeZo.eWeaponType.Gun:{ return "銃"; } case ZenbeZo.eWeaponType.Bow:{ return "弓"; } case ZenbeZo.eWeaponType.None:{ return "石"; } } return "手"; } }
		public bool isAcidFallen{ get{ return ChkFlag(FLAG_ACID_FALLEN); } set{ if(value){ SetFlag(FLAG_ACID_FALLEN); }else{ ResFlag(FLAG_ACID_FALLEN); } } }
#endregion
		
		/// <summary>
		/// Rebuilds the links where this unit is the catcher. The four neighbour squares are Up (x,
		/// y-1), Down (x, y+1), Left (x-1, y) and Right (x+1, y).
		/// </summary>
		public void _CheckCatchState()
		{
			Hunting.FieldManager.stSquarePos[] tar = new Hunting.FieldManager.stSquarePos[DIR_NUM];
			tar[(int)Common.Define.eDir.Up].x   = squareX;	tar[(int)Common.Define.eDir.Up].y   = squareY-1;
			tar[(int)Common.Define.eDir.Down].x = squareX;  tar[(int)Common.Define.eDir.Down].y = squareY+1;
			tar[(int)Common.Define.eDir.Left].x = squareX-1;tar[(int)Common.Define.eDir.Left].y = squareY;
			tar[(int)Common.Define.eDir.Right].x= squareX+1;tar[(int)Common.Define.eDir.Right].y= squareY;
			
			// キャッチ解除
			for(Common.Define.eDir dir=Common.Define.eDir.Up; dir < Common.Define.eDir.Max; dir++)
			{
				// Every existing catch is released on both sides first, so a unit that has moved
				// away does not keep a stale link.
				if(IsCatch(dir))
				{
					BattleUnit target = (BattleUnit)(GetCatchTarget(dir));
					target.SetCatchedTarget(GetReverseDir(dir), null);
					SetCatchTarget(dir, null);
				}
			}
			
			List<UnitBase> set = Hunting.DataCenter.GetInstance().unitSetList;
			int num = set.Count;
			for(int i=0; i<num; i++)
			{
				UnitBase unit = set[i];
				
				// Only opposing sides link, Player with Enemy. Such units in the list must be
				// BattleUnits for the cast to succeed.
				if(unitType == eUnitType.Player && unit.unitType == eUnitType.Enemy
					|| unitType == eUnitType.Enemy && unit.unitType == eUnitType.Player
				){	// プレイヤーならエネミー向け
					BattleUnit target = (BattleUnit)unit;
					for(Common.Define.eDir dir=Common.Define.eDir.Up; dir<Common.Define.eDir.Max; dir++)
					{
						// Example: a player at (3,5) with an enemy at (3,4) matches Up. It is
						// skipped if the player is already caught from Up or is asleep.
						if(target.squareX == tar[(int)dir].x
							&& target.squareY == tar[(int)dir].y
							&& IsCatched(dir) == false
							&& IsAbnormal( eAbnormal.Sleep ) == false
						){
							// The partner is written first, at the reversed direction, so both
							// ends of the pair are set together.
							target.SetCatchedTarget( GetReverseDir(dir), this );	// キャッチされた側へ教え込む
							SetCatchTarget(dir, target);
						}
					}
				}
			}
			
			_RefreshDraw();
		}
		/// <summary>
		/// Mirror of _CheckCatchState for the caught side. It releases every link where this unit
		/// is caught, then links opposing neighbours as its catchers.
		/// </summary>
		public void _CheckCatchedState()
		{
			Hunting.FieldManager.stSquarePos[] tar = new Hunting.FieldManager.stSquarePos[DIR_NUM];
			tar[(int)Common.Define.eDir.Up].x   = squareX;	tar[(int)Common.Define.eDir.Up].y   = squareY-1;
			tar[(int)Common.Define.eDir.Down].x = squareX;  tar[(int)Common.Define.eDir.Down].y = squareY+1;
			tar[(int)Common.Define.eDir.Left].x = squareX-1;tar[(int)Common.Define.eDir.Left].y = squareY;
			tar[(int)Common.Define.eDir.Right].x= squareX+1;tar[(int)Common.Define.eDir.Right].y= squareY;
			
			// キャッチ解除
			for(Common.Define.eDir dir=Common.Define.eDir.Up; dir < Common.Define.eDir.Max; dir++)
			{
				if(IsCatched(dir))
				{
					BattleUnit target = (BattleUnit)(GetCatchedTarget(dir));
					target.SetCatchTarget(GetReverseDir(dir), null);
					SetCatchedTarget(dir, null);
				}
			}
			
			List<UnitBase> set = Hunting.DataCenter.GetInstance().unitSetList;
			int num = set.Count;
			for(int i=0; i<num; i++)
			{
				UnitBase unit = set[i];
				
				if(unitType == eUnitType.Player && unit.unitType == eUnitType.Enemy
					|| unitType == eUnitType.Enemy && unit.unitType == eUnitType.Player
				){	// プレイヤーならエネミー向け
					BattleUnit target = (BattleUnit)unit;
					for(Common.Define.eDir dir=Common.Define.eDir.Up; dir<Common.Define.eDir.Max; dir++)
					{
						// A neighbour becomes a catcher only if this unit is not already catching
						// in that direction. Unlike the catch side, no Sleep test is applied.
						if(target.squareX == tar[(int)dir].x
							&& target.squareY == tar[(int)dir].y
							&& IsCatch(dir) == false
						){
							target.SetCatchTarget( GetReverseDir(dir), this );	// キャッチした側へ教え込む
							SetCatchedTarget(dir, target);
						}
					}
				}
			}
			
			_RefreshDraw();
		}
		virtual protected void _CheckAwaken()
		{	// 起きた時の処理
			// Always asks for the active path, so a woken player re-catches and a qualifying enemy
			// catches instead of waiting to be caught.
			CheckCatching( true );
		}
		
		protected void _RefreshDraw()
		{
			// Parameters first, then the action icon, then the catch icons.
			_RefreshParam();
			_RefreshActIcon();
			_RefreshCatchIcon();
		}
		protected void _RefreshParam()
		{
			// Without a draw object nothing is drawn. With one, it must contain every child named
			// below, or the lookups fail.
			if(m_DrawObj == null){
				return;
			}
			UI.Label hp_t = m_DrawObj.transform.FindChild("HP Text").GetComponent<UI.Label>();
			hp_t.text = "" + m_Param.hp;
			Lib.SpriteRend hp_w = m_DrawObj.transform.FindChild("HP Window").GetComponent<Lib.SpriteRend>();
			if(ChkFlag(FLAG_HIDE_STATUS))
			{
				hp_w.visible = false;
				hp_t.visible = false;
			}
			else
			{
				hp_w.visible = true;
				hp_t.visible = true;
			}
			
			// Only players have a weapon label, filled from weaponTypeStr.
			if(unitType == eUnitType.Player)
			{
				UI.Label wp_t = m_DrawObj.transform.FindChild("Weapon Text").GetComponent<UI.Label>();
				wp_t.text = weaponTypeStr;
			}
			
			UI.Label atk_t = m_DrawObj.transform.FindChild("ATK Text").GetComponent<UI.Label>();
			atk_t.text = "" + m_Param.atk;
			Lib.SpriteRend atk_w = m_DrawObj.transform.FindChild("ATK Window").GetComponent<Lib.SpriteRend>();
			if(ChkFlag(FLAG_HIDE_STATUS) || ChkFlag(FLAG_VISIBLE_OPTION) == false)
			{
				atk_w.visible = false;
				atk_t.visible = false;
				if(unitType == eUnitType.Player)
				{
					UI.Label wp_t = m_DrawObj.transform.FindChild("Weapon Text").GetComponent<UI.Label>();
					wp_t.visible = false;
				}
			}
			else
			{
				atk_w.visible = true;
				atk_t.visible = true;
				if(unitType == eUnitType.Player)
				{
					UI.Label wp_t = m_DrawObj.transform.FindChild("Weapon Text").GetComponent<UI.Label>();
					wp_t.visible = true;
				}
			}
			
			
			Lib.SpriteRend status = m_DrawObj.transform.FindChild("Status").GetComponent<Lib.SpriteRend>();
			// A healthy enemy shows the normal sprite and a healthy player shows none.
			if(m_Param.IsHealth())
			{
				if(unitType == eUnitType.Enemy)
				{
					string file   = BattleParam.GetAbnormalFileName();
					string sprite = BattleParam.GetNormalSpriteName();
					status.LoadMultiple(file, sprite, -1);
					status.visible = true;
				}
				else
				{
					status.visible = false;
				}
			}
			else
			{
				// The first set status in this order wins. For example, Sleep and Venom together
				// show Sleep. If none of the listed statuses is set, None's sprite name is loaded.
				eAbnormal ab = eAbnormal.None;
				if     (m_Param.ChkStatus( eAbnormal.Charge )){ ab = eAbnormal.Charge; }
				else if(m_Param.ChkStatus( eAbnormal.MoonLight )){ ab = eAbnormal.MoonLight; }
				else if(m_Param.ChkStatus( eAbnormal.Sleep )){ ab = eAbnormal.Sleep; }
				else if(m_Param.ChkStatus( eAbnormal.Seal )){ ab = eAbnormal.Seal; }
				else if(m_Param.ChkStatus( eAbnormal.Ill )){ ab = eAbnormal.Ill; }
				else if(m_Param.ChkStatus( eAbnormal.DontMove )){ ab = eAbnormal.DontMove; }
				else if(m_Param.ChkStatus( eAbnormal.SpiderNet )){ ab = eAbnormal.SpiderNet; }
				else if(m_Param.ChkStatus( eAbnormal.Smell )){ ab = eAbnormal.Smell; }
				else if(m_Param.ChkStatus( eAbnormal.Panic )){ ab = eAbnormal.Panic; }
				else if(m_Param.ChkStatus( eAbnormal.Blind )){ ab = eAbnormal.Blind; }
				else if(m_Param.ChkStatus( eAbnormal.Venom )){ ab = eAbnormal.Venom; }
				else if(m_Param.ChkStatus( eAbnormal.Angry )){ ab = eAbnormal.Angry; }
				else if(m_Param.ChkStatus( eAbnormal.Fear )){ ab = eAbnormal.Fear; }
				else if(m_Param.ChkStatus( eAbnormal.Empty )){ ab = eAbnormal.Empty; }
				
				string file   = BattleParam.GetAbnormalFileName();
				string sprite = BattleParam.GetAbnormalSpriteName(ab);
				status.LoadMultiple(file, sprite, -1);
				status.visible = true;
			}
			
			Lib.SpriteRend status2 = null;
			// Enemies get a second sprite, which shows a card status before any barrier status and
			// is hidden when neither is set.
			if(unitType == eUnitType.Enemy)
			{
				status2 = m_DrawObj.transform.FindChild("Status2").GetComponent<Lib.SpriteRend>();
				eAbnormal ab = eAbnormal.None;
				if     (m_Param.ChkStatus( eAbnormal.CardA )){ ab = eAbnormal.CardA; }
				else if(m_Param.ChkStatus( eAbnormal.Card2 )){ ab = eAbnormal.Card2; }
				else if(m_Param.ChkStatus( eAbnormal.Card3 )){ ab = eAbnormal.Card3; }
				else if(m_Param.ChkStatus( eAbnormal.Card4 )){ ab = eAbnormal.Card4; }
				else if(m_Param.ChkStatus( eAbnormal.Card5 )){ ab = eAbnormal.Card5; }
				else if(m_Param.ChkStatus( eAbnormal.Card6 )){ ab = eAbnormal.Card6; }
				else if(m_Param.ChkStatus( eAbnormal.Card7 )){ ab = eAbnormal.Card7; }
				else if(m_Param.ChkStatus( eAbnormal.Card8 )){ ab = eAbnormal.Card8; }
				else if(m_Param.ChkStatus( eAbnormal.Card9 )){ ab = eAbnormal.Card9; }
				else if(m_Param.ChkStatus( eAbnormal.Card10)){ ab = eAbnormal.Card10;}
				else if(m_Param.ChkStatus( eAbnormal.CardJ )){ ab = eAbnormal.CardJ; }
				else if(m_Param.ChkStatus( eAbnormal.CardQ )){ ab = eAbnormal.CardQ; }
				else if(m_Param.ChkStatus( eAbnormal.CardK )){ ab = eAbnormal.CardK; }
				else if(m_Param.ChkStatus( eAbnormal.SlingShotOK )){ ab = eAbnormal.SlingShotOK; }
				else if(m_Param.ChkStatus( eAbnormal.BowOK )){ ab = eAbnormal.BowOK; }
				else if(m_Param.ChkStatus( eAbnormal.GunOK )){ ab = eAbnormal.GunOK; }
				
				string file   = BattleParam.GetAbnormalFileName();
				string sprite = BattleParam.GetAbnormalSpriteName(ab);
				status2.LoadMultiple(file, sprite, -1);
				if(ab != eAbnormal.None){
					status2.visible = true;
				}else{
					status2.visible = false;
				}
			}
			
			// Applied last, so HIDE_STATUS overrides the visibility chosen above even though the
			// sprites were loaded.
			if(ChkFlag(FLAG_HIDE_STATUS))
			{
				status.visible = false;
				if(status2 != null){
					status2.visible = false;
				}
			}
		}
		/// <summary>
		/// Empty hook. Subclasses that have an action icon draw it here.
		/// </summary>
		virtual protected void _RefreshActIcon()
		{
		}
		/// <summary>
		/// Each arrow icon is shown only while this unit catches in that direction. Being caught
		/// does not show an icon.
		/// </summary>
		protected void _RefreshCatchIcon()
		{
			if(m_DrawObj == null){
				return;
			}
			
			Lib.SpriteRend u = m_DrawObj.transform.FindChild("CatchU Icon").GetComponent<Lib.SpriteRend>();
			Lib.SpriteRend d = m_DrawObj.transform.FindChild("CatchD Icon").GetComponent<Lib.SpriteRend>();
			Lib.SpriteRend l = m_DrawObj.transform.FindChild("CatchL Icon").GetComponent<Lib.SpriteRend>();
			Lib.SpriteRend r = m_DrawObj.transform.FindChild("CatchR Icon").GetComponent<Lib.SpriteRend>();
			
			if(IsCatch(Common.Define.eDir.Up))
			{
				u.visible = true;
			}
			else
			{
				u.visible = false;
			}
			if(IsCatch(Common.Define.eDir.Down))
			{
				d.visible = true;
			}
			else
			{
				d.visible = false;
			}
			if(IsCatch(Common.Define.eDir.Left))
			{
				l.visible = true;
			}
			else
			{
				l.visible = false;
			}
			if(IsCatch(Common.Define.eDir.Right))
			{
				r.visible = true;
			}
			else
			{
				r.visible = false;
			}
		}
	}
}
