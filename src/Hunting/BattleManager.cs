/*
 * Runs the battle phases of a grid hunting field as state machines polled once per frame: hunter
 * attacks, hunter moves, item use, enemy actions and end-of-step effects. Each phase has a Start
 * method that sets its step enum and an Update method that advances at most one step per call.
 * Update returns false while it waits for animations or the message window, and returns true
 * exactly once, on the call that completes the phase. The phases work through queues owned by the
 * scene's field manager (attack1stList, moveList, enemyList, trapList), always handling the head
 * entry and removing it when finished; units leave the field through _Dead, _Escape and
 * _RemoveTrap, which also destroy their GameObjects. Every phase ends with _CheckMapEnd, which
 * rebuilds the clear, all-dead and starvation bit flags read by IsMapClear, IsGameOver, IsAllDead
 * and IsStarvation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Hunting{
/// <summary>
/// Holds the scene reference, one current step per phase and a result list shared by the attack and
/// enemy phases; Init must run before any Update method, because every Update reads m_Scene on its
/// first step.
/// </summary>
public class BattleManager
{
    /// <summary>
    /// Steps of the hunter attack phase. _NONE means idle. UpdateAttack cycles CHECK, READY, SHOOT
    /// and the later steps, then goes through MSGWAIT back to CHECK once per queued attacker, and
    /// reaches END when attack1stList is empty.
    /// </summary>
    enum eAttackStep
    {
        _NONE = -1,
        CHECK = 0,      // チェック
        READY,          // カウンター予約
        SHOOT,          // 攻撃(演出開始)
        DAMAGE,         // ダメージ(演出開始)
        CHECK_ADD,      // 追加効果チェック(演出開始)
        TRAPPED,        // 拘束（演出開始->死亡）
        PRIZE,          // 戦利品決定（戦利品が出ない場合は宝箱へ）
        PRIZEWAIT,      // 戦利品獲得（演出開始->拾得待ち）
        TREASURE,       // 宝箱発見(演出開始)
        TREASUREWAIT,   // 宝箱獲得(演出開始->拾得待ち)
        MSGWAIT,        // メッセージウインドウ表示完了待ち
        END,            // 終了(Check再チェック)
        _NUM
    };

    /// <summary>
    /// Steps of the hunter move phase. Each hunter at the head of moveList goes CHECK, READY, MOVE,
    /// optionally TRAPPED, ARRIVE, then MSGWAIT, which loops back to CHECK until the list is empty
    /// and the phase reaches END.
    /// </summary>
    enum eMoveStep
    {
        _NONE = -1,
        CHECK = 0,      // チェック
        READY,          // 移動先決定
        MOVE,           // 移動(演出開始)
        TRAPPED,        // 移動先トラップチェック(演出開始)
        ARRIVE,         // 移動完了
        MSGWAIT,        // メッセージウインドウ表示完了待ち
        END,            // 終了(Check再チェック)
        _NUM
    };

    /// <summary>
    /// Steps of the item phase. Unlike the other phases, one call of StartItem handles exactly one
    /// selected item: CHECK branches to a READY_* step, its USE_* step waits on an effect, and
    /// MSGWAIT leads straight to END instead of back to CHECK.
    /// </summary>
    enum eItemStep
    {
        _NONE = -1,
        CHECK = 0,      // チェック
        READY_ROCK,     // 投石待機
        USE_ROCK,       // 投石（一定時間待機）
        READY_PECKER,   // ピッケル待機
        USE_PECKER,     // ピッケル（一定時間待機）
        READY_POTION,   // 傷薬待機
        USE_POTION,     // 傷薬（一定時間待機）
        READY_DOPING,   // 秘薬待機
        USE_DOPING,     // 秘薬（一定時間待機）
        READY_LOUPE,    // 虫眼鏡待機
        USE_LOUPE,      // 虫眼鏡（一定時間待機）
        READY_BEAR_TRAP,// ケモノ罠待機
        USE_BEAR_TRAP,  // ケモノ罠（一定時間待機）
        READY_THROW_NET,// 投網待機
        USE_THROW_NET,  // 投網（一定時間待機）
        PRIZEWAIT,      // 戦利品獲得（演出開始->拾得待ち）
        READY_SULFUR_BALL,  // 硫黄玉待機
        USE_SULFUR_BALL,    // 硫黄玉（一定時間待機）
        MSGWAIT,        // メッセージウインドウ表示完了待ち
        END,            // 終了(Check再チェック)
        _NUM
    };

    /// <summary>
    /// Steps of the enemy phase. CHECK takes the head of enemyList, READY chooses between attack,
    /// move and escape, and every branch finally removes that enemy and passes MSGWAIT back to
    /// CHECK, until the list is empty and END is reached.
    /// </summary>
    enum eEnemyStep
    {
        _NONE = -1,
        CHECK = 0,      // チェック
        READY,          // 行動予約
        ATTACK,         // 攻撃(演出開始)
        ATTACK_WAIT,    // 攻撃演出待ち
        DAMAGE,         // ダメージ演出待ち
        CHECK_ADD,      // 追加効果チェック(演出開始)
        KNOCKBACK_TRAPPED, // ノックバック/拘束(演出開始)
        MOVE,           // 移動(演出開始)
        MOVE_WAIT,      // 移動演出待ち
        TRAPPED,        // 移動先トラップチェック(演出開始)
        BREAK_WAIT,     // 破壊演出待ち
        ARRIVE,         // 移動終了(戦利品確認などを含む)
        ESCAPE,         // 逃走（演出開始）
        ESCAPE_WAIT,    // 逃走演出待ち
        PRESENT,        // プレゼントドロップ演出(演出開始)
        PRIZE,          // 戦利品決定（戦利品がでない場合はTreasureへ）
        PRIZEWAIT,      // 戦利品獲得（演出開始）
        TREASURE,       // 宝箱発見(演出開始)
        TREASUREWAIT,   // 宝箱獲得(演出開始->拾得待ち)
        MSGWAIT,        // メッセージウインドウ表示完了待ち
        END,            // 終了(Check再チェック)
        _NUM
    };

    /// <summary>
    /// Steps of the end-of-step phase. It runs once straight through from EXATTACK_CHECK to END
    /// with no loop: special field effects, turn-end damage and recovery, enemy skills, then
    /// automatic status cures.
    /// </summary>
    enum eStepEndStep
    {
        _NONE = -1,
        EXATTACK_CHECK,         // 特攻チェック
        EXATTACK_WAIT,          // 特攻待ち
        DAMAGE_CHECK,           // ダメージチェック
        DAMAGE_WAIT,            // ダメージ待ち
        SKILL_CHECK,            // スキルチェック
        SKILL_WAIT,             // スキル演出待ち
        ABNORMAL_CHECK,
        MSGWAIT,        // メッセージウインドウ表示完了待ち
        END,            // 終了(Check再チェック)
        _NUM
    };


	/// <summary>
	/// Bits kept in m_Flag and rebuilt by _CheckMapEnd. CLEAR and ALLDEAD are never set together
	/// there, because the enemy count is checked only when some hunter counts as free; STARVATION
	/// can appear alone or next to ALLDEAD.
	/// </summary>
	private const uint FLAG_CLEAR = (1 << 0);            //<**ゲーム終了検知
	private const uint FLAG_ALLDEAD = (1 << 1);            //<**ゲーム終了検知
	private const uint FLAG_STARVATION = (1 << 2);      //<**餓死

	/// <summary>
	/// Set only by Init; every Update method and helper dereferences it, so calling a phase before
	/// Init fails on the first access.
	/// </summary>
	private HuntingScene m_Scene;
    /// <summary>
    /// Bit set holding the FLAG_* values; ChkFlag, SetFlag, ResFlag and ClrFlag are the only code
    /// that touches it.
    /// </summary>
    private uint m_Flag;

    /// <summary>
    /// One current step per phase. Each phase is independent, so the caller has to decide which
    /// Update method to poll; a phase in _NONE makes its Update return false at once.
    /// </summary>
    private eAttackStep m_AttackStep = eAttackStep._NONE;
    private eMoveStep m_MoveStep = eMoveStep._NONE;
    private eItemStep m_ItemStep = eItemStep._NONE;
    private eEnemyStep m_EnemyStep = eEnemyStep._NONE;
    private eStepEndStep m_StepEndStep = eStepEndStep._NONE;

    /// <summary>
    /// In the attack phase this holds at most the current attacker's single result, because CHECK
    /// clears it for every attacker. In the enemy phase it holds one result per hit target slot,
    /// and DAMAGE and CHECK_ADD read it after ATTACK_WAIT fills it.
    /// </summary>
    private System.Collections.Generic.List<BattleCalc.stAtkResult> m_ResultList = new System.Collections.Generic.List<BattleCalc.stAtkResult>(); //！反撃含む攻撃結果リスト

	public BattleManager()
    {
    }

    /// <summary>
    /// Stores the scene whose field manager, status window and weather every phase reads and
    /// changes.
    /// </summary>
    public void Init(HuntingScene scene)
    {
        m_Scene = scene;
    }

    /// <summary>
    /// Prepares a new battle: clears the game-end flags, sets the attack, move, item and enemy
    /// steps to idle and empties the shared result list.
    /// </summary>
    public void InitBattle()
    {
        ClrFlag();

        m_AttackStep = eAttackStep._NONE;
        m_MoveStep = eMoveStep._NONE;
        m_ItemStep = eItemStep._NONE;
        m_EnemyStep = eEnemyStep._NONE;

        m_ResultList.Clear();

        // Runs the last-enemy check at battle start as well, so a field that begins with exactly
        // one enemy gives that enemy its fear state right away, just as a kill that leaves one
        // enemy would.
        _CheckPowerBalance();
    }

    //===========================
	// 攻撃処理
	//===========================
    public void StartAttack()
    {
		// Arms the attack phase; the caller must then poll UpdateAttack each frame until it
		// returns true.
		m_AttackStep =  eAttackStep.CHECK;
    }

    public bool UpdateAttack()
    {
        // An idle phase returns false without touching the field, so polling after END or before
        // StartAttack does nothing.
        if(m_AttackStep == eAttackStep._NONE)
            return false;

        // 主人公リスト取得
        List<Unit.UnitBase> huntList = m_Scene.fieldMngr.unitSetList;
        // 攻撃者リスト取得
        List<Unit.UnitBase> atkList = m_Scene.fieldMngr.attack1stList;

        // Each case does one step's work and either changes m_AttackStep or returns false to wait
        // for an animation, so one call never runs two steps.
        switch(m_AttackStep)
        {
        case eAttackStep.CHECK:
            {
                // Clearing here for every attacker means the list holds only this attacker's
                // result, which is why DAMAGE can read index 0.
                m_ResultList.Clear();

                // An empty attack list sends the phase to END, where the map-end check and route
                // clearing run even when nobody attacked.
                if(atkList.Count == 0)
                {
                    m_AttackStep = eAttackStep.END;
                }
                else
                {
                    m_AttackStep = eAttackStep.READY;
                }
            }
            break;

        // The head of attack1stList is cast to HunterUnit here and in every later step, so the
        // list has to contain hunters only.
        case eAttackStep.READY:
            {
                // 攻撃者
                Unit.HunterUnit hunter = (Unit.HunterUnit)atkList[0];

                // 対象予約
                FieldManager.stSquarePos targetPos = RouteSearcher.SearchAtkTarget_Hunter(m_Scene.fieldMngr, hunter, m_Scene.fieldMngr.inputDir, false);
                // Builds the hunter's route from its own square to the reserved target square;
                // SHOOT then reads the chosen target through GetAtkTarget.
                hunter.CreateRoute(hunter.squarePos, targetPos);

                // ねばねばなどのチェック
                m_Scene.fieldMngr.CheckNearAttack(hunter);

                // 攻撃演出
                hunter.SetAttackEffect(m_Scene.fieldMngr.inputDir);

                // The attack effect started above has to finish before any damage is worked out,
                // which SHOOT checks first.
                m_AttackStep = eAttackStep.SHOOT;
            }
            break;

        case eAttackStep.SHOOT:
            {
                // 攻撃者
                Unit.HunterUnit hunter = (Unit.HunterUnit)atkList[0];

                // Returning false keeps the step at SHOOT, so the next frame checks the attack
                // animation again.
                if(hunter.IsAnimatingAttackEffect())
                    return false;

                // 対象を取得
                if(hunter.GetAtkTarget() != null)
                {
                    // 標的
                    Unit.EnemyUnit enemy = (Unit.EnemyUnit)(hunter.GetAtkTarget());

                    // 攻撃力計算
                    BattleCalc.stAtkResult result = BattleCalc.CalcAttack(m_Scene.fieldMngr, hunter, enemy, ZenbeZo.eExAttack.None);
                    // The result is stored before ExeAttack applies it; DAMAGE reads the stored
                    // entry only for the attacker and the hit count.
                    m_ResultList.Add(result);

                    // 状態を反映
                    BattleCalc.ExeAttack(m_Scene.fieldMngr, ref result);

                    // ダメージ演出開始
                    enemy.SetDamageEffect(m_Scene.fieldMngr, result);

                    // HIT数を参照してノックバック/拘束開放判定
                    if(result.GetHitNum() >= 1)
                    {
                        // Knockback needs at least one hit and either the KnockBack skill or the
                        // Chaos_KnockBack cook power; an enemy that has the style bit tested just
                        // below is never pushed.
                        if(hunter.IsHavingSkill(ZenbeZo.eSkill.KnockBack)
                            || DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Chaos_KnockBack)
                        {
                            // ノックバック
                            if(!ZenbeZo.ZenbeZoManager.IsHavingStyle(enemy.zenbeZo, 0x1L << 0))
                            {
                                // KnockBack returns whether the enemy actually moved; only a moved
                                // enemy has its catch released, so a blocked push leaves any catch
                                // in place.
                                bool isKnockBacked = enemy.KnockBack(m_Scene.fieldMngr, hunter.GetAttackDir(m_Scene.fieldMngr.inputDir));
                                if(isKnockBacked)
                                {
                                    enemy.ReleaseCatch();
                                }
                            }
                        }
                    }

                    // 攻撃メッセージを作成
                    Msg.MsgSender.GetInstance().SendAttackMsg(m_Scene.fieldMngr, hunter, enemy, result);

                    // 貧乏性
                    if(hunter.IsHavingSkill(ZenbeZo.eSkill.Poor))
                    {
                        // 所持金10％減少
                        m_Scene.statusWindow.ChangeMoney(-10);
                    }

                    // 健啖
                    if(hunter.IsHavingSkill(ZenbeZo.eSkill.FoodFighter))
                    {
                        // 攻撃回数分携帯食料が減る
                        m_Scene.statusWindow.ChangeRestFood(-1);
                    }

                    // The Poor money change of -10 and the FoodFighter food change of -1 above sit
                    // outside the hit check, so they apply once for every attack that found a
                    // target, even one with zero hits.
                    m_AttackStep = eAttackStep.DAMAGE;
                }
                // 外れ
                else
                {
                    // With no target the attacker is dropped and the phase goes straight back to
                    // CHECK, skipping DAMAGE and MSGWAIT; no message was queued for it, so there
                    // is nothing to wait for.
                    atkList.RemoveAt(0);
                    m_AttackStep = eAttackStep.CHECK;
                }
            }
            break;

        case eAttackStep.DAMAGE:
            {
                // 攻撃者
                Unit.HunterUnit hunter = (Unit.HunterUnit)atkList[0];
                // 標的
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)(hunter.GetAtkTarget());

                // Waits for both the damage effect and any knockback movement, because
                // CheckCatching below has to run on the enemy's final square.
                if(enemy.IsAnimatingDamageEffect() || enemy.IsAnimatingMove())
                    return false;

                // 移動を終えたら派生拘束チェック 
                enemy.CheckCatching(false);

                // Index 0 is this attacker's result, because CHECK cleared the list and SHOOT
                // added exactly one entry before coming here.
                BattleCalc.stAtkResult result = m_ResultList[0];
                Unit.HunterUnit attacker = (Unit.HunterUnit)result.attacker;

                // さでぃすと
                if(attacker.IsHavingSkill(ZenbeZo.eSkill.Sadist) && result.GetHitNum() >= 1)
                {
                    // CalcExtacy returns how many excitement levels were gained. The attack bonus
                    // is that count times GetAtkUpValueByExtacy; for example 1 level at 5 per
                    // level shows a bonus of 5, and 0 levels shows no effect and no message.
                    int extacyNum = BattleCalc.CalcExtacy(attacker, 1, BattleCalc.eSource.Else);
                    if(extacyNum > 0)
                    {
                        int atkUpValue = attacker.GetAtkUpValueByExtacy() * extacyNum;
                        attacker.SetPowerUpEffect(Effect.PowerUpEffect.ePWType.Extacy, atkUpValue);
                        Msg.MsgSender.GetInstance().SendSadistMsg(attacker, atkUpValue);
                    }
                }

                // CHECK_ADD first waits for the power-up effect that the Sadist branch may have
                // just started.
                m_AttackStep = eAttackStep.CHECK_ADD;
            }
            break;

        case eAttackStep.CHECK_ADD:
            {
                // 攻撃者
                Unit.HunterUnit hunter = (Unit.HunterUnit)atkList[0];
                // 標的
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)(hunter.GetAtkTarget());

                // The hunter's power-up animation from the Sadist branch must finish before kill
                // or capture results are shown.
                if(hunter.IsAnimatingPowerUpEffect())
                    return false;

                // 撃破したか？
                if(!enemy.isAlive)
                {
                    // 宝箱を隠し持っているなら宝箱トレジャーへ
                    if(enemy.IsHideTreasure())
                    {
                        // A dead enemy that hides a treasure gives a treasure chest instead of a
                        // prize roll; both paths end in _Dead after their effect.
                        m_AttackStep = eAttackStep.TREASURE;
                    }
                    // 戦利品ルーレットへ
                    else
                    {
                        m_AttackStep = eAttackStep.PRIZE;
                    }
                }
                // 攻撃で倒せないので捕獲チェック
                else
                {
                    // A living enemy may still be caught by a trap on its square; trapID 0 means
                    // no trap applies, and isSuccess tells whether the capture worked.
                    BattleCalc.stTrappedResult trappedResult = _CheckTrapped(enemy);
                    if(trappedResult.trapID != 0)
                    {
                        if(trappedResult.isSuccess)
                        {
                            // Success starts the trapped effect, and TRAPPED later applies the
                            // trap through _Trapped once that effect ends.
                            enemy.SetTrappedEffect(trappedResult.trapID);
                            m_AttackStep = eAttackStep.TRAPPED;
                        }
                        // 失敗中止
                        else
                        {
                            // On failure _FailTrapped removes the trap only if it is a consumable
                            // one, the hunter drops its target, and the attacker leaves the queue;
                            // the trapped message below is still sent for both outcomes.
                            _FailTrapped(enemy);
                            hunter.SetAtkTarget(null);
                            atkList.RemoveAt(0);
                            m_AttackStep = eAttackStep.MSGWAIT;
                        }

                        // メッセージ
                        Msg.MsgSender.GetInstance().SendTrappedMsg(enemy, trappedResult);
                    }
                    // ルート見失い中止
                    else
                    {
                        // Neither killed nor trapped: the attack ends here with only the messages
                        // already sent, and MSGWAIT waits for them before the next attacker.
                        hunter.SetAtkTarget(null);
                        atkList.RemoveAt(0);
                        m_AttackStep = eAttackStep.MSGWAIT;
                    }
                }
            }
            break;

        case eAttackStep.TRAPPED:
            {
                // 攻撃者
                Unit.HunterUnit hunter = (Unit.HunterUnit)atkList[0];
                // 標的
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)(hunter.GetAtkTarget());

                // _Trapped must wait for the trap animation, because it can change HP or remove
                // the trap unit that the effect is drawn on.
                if(enemy.IsAnimatingTrappedEffect())
                    return false;

                // _Trapped can kill, for example a Hole sets HP to 0, so the alive check below is
                // made after it and not before.
                _Trapped(enemy);

                // 撃破したか？
                if(!enemy.isAlive)
                {
                    // 宝箱を隠し持っているなら宝箱トレジャーへ
                    if(enemy.IsHideTreasure())
                    {
                        m_AttackStep = eAttackStep.TREASURE;
                    }
                    // 戦利品ルーレットへ
                    else
                    {
                        m_AttackStep = eAttackStep.PRIZE;
                    }
                }
                else
                {
                    // Enemy survived the trap: the attacker clears its target and leaves the
                    // queue, and MSGWAIT then returns to CHECK.
                    hunter.SetAtkTarget(null);
                    atkList.RemoveAt(0);
                    m_AttackStep = eAttackStep.MSGWAIT;
                }
            }
            break;

        case eAttackStep.PRIZE:
            {
                // 攻撃者
                Unit.HunterUnit hunter = (Unit.HunterUnit)atkList[0];
                // 標的
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)(hunter.GetAtkTarget());

                // The prize roll is given the attacker; the returned item ID decides whether this
                // is a shared meat meal or a stored item.
                ushort itemID = enemy.LotteryPrize(hunter, false);
                // Meat is not stored: every hunter on the field recovers the enemy's recovery
                // value and the food count grows by the enemy's foodPt, both read from the enemy
                // data.
                if(itemID == ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.Meat))
                {
                    ZenbeZo.stEnemyData enemyData = ZenbeZo.ZenbeZoManager.GetEnemyData(enemy.zenbeZo);
                    int foodCnt = enemyData.foodPt;
                    int recoveryValue = enemyData.recovery;
                    // huntList is the full unit set list, so the type check skips enemies and
                    // traps; each hunter gets its own recovery effect, which PRIZEWAIT waits on.
                    for(int i = 0;i < huntList.Count;i++)
                    {
                        Unit.UnitBase unit = huntList[i];
                        if(unit.unitType != Unit.eUnitType.Hunter)
                            continue;

                        Unit.HunterUnit targetHunter = (Unit.HunterUnit)unit;

                        BattleCalc.stRecResult result = BattleCalc.CalcRecovery(targetHunter, recoveryValue, BattleCalc.eSource.Meat,false);
                        targetHunter.SetRecoveryEffect(result, true);
                    }
                    // foodCnt is added as a positive change; for example a foodPt of 3 adds 3 to
                    // the remaining food.
                    m_Scene.statusWindow.ChangeRestFood(foodCnt);
                }
                else
                {
                    // Any other prize goes into item storage with no effect on HP or food.
                    Storage.ItemStorage.GetInstance().SetPrize(itemID);
                }

                // 戦利品演出
                enemy.SetPrizeEffect();

                // メッセージを作成
                Msg.MsgSender.GetInstance().SendPrizeMsg(enemy, itemID, false);

                // 戦利品獲得演出
                enemy.Invisible();

                // Invisible hides the enemy while its prize effect plays; the unit is destroyed
                // only later by _Dead in PRIZEWAIT.
                m_AttackStep = eAttackStep.PRIZEWAIT;
            }
            break;

        case eAttackStep.PRIZEWAIT:
            {
                // 回復演出制御
                bool recExec = false;
                // Stops at the first hunter still showing its meat recovery, since one running
                // effect is enough to keep waiting.
                for(int i = 0;i < huntList.Count;i++)
                {
                    Unit.UnitBase unit = huntList[i];
                    if(unit.unitType != Unit.eUnitType.Hunter)
                        continue;

                    Unit.HunterUnit targetHunter = (Unit.HunterUnit)unit;

                    if(targetHunter.IsAnimatingRecoveryEffect())
                    {
                        recExec = true;
                        break;
                    }
                }

                // 攻撃者
                Unit.HunterUnit hunter = (Unit.HunterUnit)atkList[0];
                // 標的
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)(hunter.GetAtkTarget());

                // 表示終了待ち
                if(recExec == false && !enemy.IsAnimatingPrizeEffect())
                {
                    // 死亡確定
                    _Dead(enemy, hunter);

                    // 攻撃リストから削除
                    atkList.RemoveAt(0);
                    // Only after both the recovery and prize animations end is the enemy passed to
                    // _Dead, with the hunter as killer so the hunter's reference to it is cleared
                    // too.
                    m_AttackStep = eAttackStep.MSGWAIT;
                }
            }
            break;

        case eAttackStep.TREASURE:
            {
                // 攻撃者
                Unit.HunterUnit hunter = (Unit.HunterUnit)atkList[0];
                // 標的
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)(hunter.GetAtkTarget());

                // LotteryTreasure fills treasureID and treasureRarity on the enemy, which the next
                // lines read; it has to run first.
                enemy.LotteryTreasure(hunter, DataCenter.GetInstance().stageID);
                ushort treasureID = enemy.treasureID;
                // 宝箱獲得
                Storage.ItemStorage.GetInstance().SetTreasure(treasureID);

                // 宝箱演出
                enemy.SetTreasureEffect(enemy.treasureRarity, true);

                // メッセージを作成
                Msg.MsgSender.GetInstance().SendTreasureMsg(treasureID);
                
                // 宝箱獲得演出
                enemy.Invisible();

                // TREASUREWAIT keeps the hidden enemy alive until its chest effect finishes, then
                // destroys it.
                m_AttackStep = eAttackStep.TREASUREWAIT;
            }
            break;

        case eAttackStep.TREASUREWAIT:
            {
                // 攻撃者
                Unit.HunterUnit hunter = (Unit.HunterUnit)atkList[0];
                // 標的
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)(hunter.GetAtkTarget());

                // Destroying the enemy before the treasure effect ends would also destroy the
                // GameObject that effect belongs to.
                if(!enemy.IsAnimatingTreasureEffect())
                {
                    // 死亡確定
                    _Dead(enemy, hunter);

                    // 攻撃リストから削除
                    atkList.RemoveAt(0);
                    m_AttackStep = eAttackStep.MSGWAIT;
                }
            }
            break;

        case eAttackStep.MSGWAIT:
            {
                // The message window must close before the next attacker, so each attack's text is
                // read before more is queued.
                if(!Msg.MsgSender.GetInstance().window.isDraw)
                {
                    m_AttackStep = eAttackStep.CHECK;
                }
            }
            break;

        case eAttackStep.END:
            {
                // Game-end flags are rebuilt once at the end of the phase, not after each
                // attacker.
                _CheckMapEnd();

                // Every unit in the set list, including enemies and traps, has its route cleared
                // so no path from this phase carries over.
                for(int i = 0;i < huntList.Count;i++)
                {
                    Unit.UnitBase unit = huntList[i];
                    unit.ClearRoute();
                }

                m_AttackStep = eAttackStep._NONE;

                // true is returned only on this call; the step is already _NONE, so later calls
                // return false until StartAttack runs again.
                return true;
            }
        }

        return false;
    }

	//===========================
	// 移動処理
	//===========================
    public void StartMove()
    {
		// Arms the move phase; UpdateMove must then be polled until it returns true.
		m_MoveStep =  eMoveStep.CHECK;
	}

    // 移動読み込み
    public bool UpdateMove()
    {
        // Moves the hunters queued in moveList one at a time, waits for each move and trap effect,
        // and returns true only on the END call.
        if(m_MoveStep == eMoveStep._NONE)
            return false;

        // 移動リスト取得
        List<Unit.UnitBase> moveList = m_Scene.fieldMngr.moveList;

        // One step per call; waiting cases just leave m_MoveStep unchanged.
        switch(m_MoveStep)
        {
        case eMoveStep.CHECK:
            {
                // An empty list goes directly to END, which still runs the map-end check.
                if(moveList.Count == 0)
                {
                    m_MoveStep = eMoveStep.END;
                }
                else
                {
                    m_MoveStep = eMoveStep.READY;
                }
            }
            break;

        // The head of moveList is treated as a hunter; the target square comes from the field
        // manager's current input direction, which is the same for every hunter in the queue.
        case eMoveStep.READY:
            {
                // 主人公
                Unit.HunterUnit hunter = (Unit.HunterUnit)moveList[0];

                FieldManager.stSquarePos targetSPos = RouteSearcher.SearchMovPos_Hunter(m_Scene.fieldMngr, hunter, m_Scene.fieldMngr.inputDir);
                // MoveTo returns whether a move happened; the move sound plays only then, while
                // the catch release and field checks below run either way.
                if(hunter.MoveTo(targetSPos.x, targetSPos.y))
                {
                    Lib.Audio.GetClass().PlaySE("MoveSE");
                }

                // ねばねばなどのチェック
                hunter.ReleaseCatch();

                // 落ちているトラップチェック
                m_Scene.fieldMngr.CheckNearMove(hunter);

                // 残像チェック
                m_Scene.fieldMngr.CheckIllusion(hunter);

                // MOVE waits for the move animation before looking for a trap on the new square.
                m_MoveStep = eMoveStep.MOVE;
            }
            break;

        // This case has no braces; it reads moveList[0] again on each call instead of caching it.
        case eMoveStep.MOVE:
            if(!((Unit.HunterUnit)moveList[0]).IsAnimatingMove())
            {
                // トラップ派生チェック
                BattleCalc.stTrappedResult trappedResult = _CheckTrapped((Unit.HunterUnit)(moveList[0]));
                // A trapID of 0 means there was no trap to trigger, so the hunter goes straight to
                // ARRIVE.
                if(trappedResult.trapID != 0)
                {
                    // メッセージ
                    Msg.MsgSender.GetInstance().SendTrappedMsg((Unit.HunterUnit)(moveList[0]), trappedResult);

                    // The message is queued before the outcome is known, so both success and
                    // failure get one.
                    if(trappedResult.isSuccess)
                    {
                        // 拘束演出
                        ((Unit.HunterUnit)(moveList[0])).SetTrappedEffect(trappedResult.trapID);
                        m_MoveStep = eMoveStep.TRAPPED;
                    }
                    // 失敗で中止
                    else
                    {
                        // A failed trigger still uses up a consumable trap before the hunter
                        // arrives.
                        _FailTrapped((Unit.HunterUnit)(moveList[0]));
                        m_MoveStep = eMoveStep.ARRIVE;
                    }
                }
                else
                {
                    m_MoveStep = eMoveStep.ARRIVE;
                }
            }
            break;

        case eMoveStep.TRAPPED:
            {
                // _Trapped waits for the trapped animation so its HP or status change appears
                // after the effect.
                if(!((Unit.HunterUnit)moveList[0]).IsAnimatingTrappedEffect())
                {
                    _Trapped((Unit.HunterUnit)(moveList[0]));
                    m_MoveStep = eMoveStep.ARRIVE;
                }
            }
            break;

        // ARRIVE checks catches on the destination square, removes the hunter from the queue, then
        // handles death or reports a catch.
        case eMoveStep.ARRIVE:
            {
                // 主人公
                Unit.HunterUnit hunter = (Unit.HunterUnit)moveList[0];
                // 移動先同マス派生チェック
                hunter.CheckCatching(true);

                // リストから除去
                moveList.RemoveAt(0);

                // The hunter was removed from moveList above, so a dead hunter passed to _Dead no
                // longer sits at the head of that queue.
                if(hunter.isAlive)
                {
                    // Only a living hunter that is now caught gets a catch message naming what
                    // holds it.
                    if(hunter.IsCatch(Common.Define.eDir.None))
                    {
                        // 拘束メッセージ
                        Msg.MsgSender.GetInstance().SendCatchMsg(hunter, hunter.GetCatchTargets());
                    }
                }
                else
                {
                    // Death from a trap during the move has no killer, so no attacker's target
                    // needs clearing.
                    _Dead(hunter, null);
                }

                // MSGWAIT returns to CHECK for the next queued hunter after the window closes.
                m_MoveStep = eMoveStep.MSGWAIT;
            }
            break;

        case eMoveStep.MSGWAIT:
            {
                if(!Msg.MsgSender.GetInstance().window.isDraw)
                {
                    m_MoveStep = eMoveStep.CHECK;
                }
            }
            break;

        case eMoveStep.END:
            {
                // The local list below is named enemyList but is the full unit set, so every
                // unit's route is cleared.
                _CheckMapEnd();

                // 敵リスト取得
                List<Unit.UnitBase> enemyList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < enemyList.Count;i++)
                {
                    // 敵
                    Unit.UnitBase enemy = enemyList[i];
                    enemy.ClearRoute();
                }

                m_MoveStep = eMoveStep._NONE;
                // Returned once; m_MoveStep is _NONE from here on.
                return true;
            }
        }

        return false;
    }

	//================================
	//アイテム処理
	//================================
    public void StartItem()
    {
		// Arms the item phase for the item and square already stored in the field manager's
		// selectedItemID and selectedSquareID.
		m_ItemStep = eItemStep.CHECK;
	}

    // アイテム使用読み込み
    public bool UpdateItem()
    {
        // One item use per phase; trapList is used as a queue of whatever unit the USE step has to
        // wait on, which may be a trap, a hunter or an enemy.
        if(m_ItemStep == eItemStep._NONE)
            return false;

        // トラップリスト取得
        List<Unit.UnitBase> trapList = m_Scene.fieldMngr.trapList;

        switch(m_ItemStep)
        {
        // CHECK takes one use off the selected item's remaining count before branching on its ID,
        // then records a use event for analysis.
        case eItemStep.CHECK:
            {
                // 移動アイテム使用数から-1
                ushort selectedItemID = m_Scene.fieldMngr.selectedItemID;
                m_Scene.statusWindow.ChangeRestMovItem(selectedItemID, -1);


                // Each branch compares the selection with one item ID from the manager and picks
                // the matching READY step.
                if(selectedItemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Rock))
                {
                    m_ItemStep = eItemStep.READY_ROCK;
                }
                else if(selectedItemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Pecker))
                {
                    m_ItemStep = eItemStep.READY_PECKER;
                }
                else if(selectedItemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Potion))
                {
                    m_ItemStep = eItemStep.READY_POTION;
                }
                else if(selectedItemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Doping))
                {
                    m_ItemStep = eItemStep.READY_DOPING;
                }
                else if(selectedItemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Loupe))
                {
                    m_ItemStep = eItemStep.READY_LOUPE;
                }
                else if(selectedItemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.BearTrap))
                {
                    m_ItemStep = eItemStep.READY_BEAR_TRAP;
                }
                else if(selectedItemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.ThrowNet))
                {
                    m_ItemStep = eItemStep.READY_THROW_NET;
                }
                else if(selectedItemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.SulfurBall))
                {
                    m_ItemStep = eItemStep.READY_SULFUR_BALL;
                }

                // 解析　アイテム使用
                Analyze.PlayerAnalyze.GetClass().PostStart();
                // The analysis event is sent between PostStart and PostEnd, the same pairing used
                // for every analysis call in this class.
                Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.UseItem, selectedItemID);
                Analyze.PlayerAnalyze.GetClass().PostEnd();
            }
            break;

        case eItemStep.READY_ROCK:
            {
                // The rock is placed on the chosen square near the player; _AddTrap adds it to the
                // unit set list and returns it.
                ushort itemID = m_Scene.fieldMngr.selectedItemID;
                // プレイヤーが選んだプレイヤー周囲マスのID
                int squareID = m_Scene.fieldMngr.selectedSquareID;

                // 石のトラップを生成
                Unit.TrapUnit trap = _AddTrap(ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.Rock), squareID);
                // Queued so USE_ROCK can poll the throw effect of this exact trap at index 0.
                trapList.Add(trap);
                // 石を降らせる演出
                trap.SetThrowEffect();

                // メッセージを作成
                Msg.MsgSender.GetInstance().SendItemMsg(itemID);

                // CheckNearTrap runs on the new rock so the field manager can react to its
                // placement at once.
                m_Scene.fieldMngr.CheckNearTrap(trap);

                m_ItemStep = eItemStep.USE_ROCK;
            }
            break;

        case eItemStep.USE_ROCK:
            {
                // trapList[0] is the rock added in READY_ROCK.
                Unit.TrapUnit trap = (Unit.TrapUnit)trapList[0];
                if(!trap.IsAnimatingThrowEffect())
                {
                    // 入力結果を完了
                    trapList.Clear();
                    // Clearing the list makes it empty for the next item or enemy break action
                    // that uses it.
                    m_ItemStep = eItemStep.MSGWAIT;
                }
            }
            break;

        case eItemStep.READY_PECKER:
            {
                // The pick acts on the chosen square: the first unit there with a rock, sulfur
                // earth or explosion trap ID is damaged and queued.
                ushort itemID = m_Scene.fieldMngr.selectedItemID;

                // プレイヤーが選んだプレイヤー周囲マスのID
                int squareID = m_Scene.fieldMngr.selectedSquareID;

                // 選択したマスを壊す
                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < unitList.Count;i++)
                {
                    Unit.UnitBase unit = unitList[i];
                    // Units on other squares are skipped, so only the selected square is affected.
                    if(unit.squareID != squareID)
                        continue;

                    // Only these three trap kinds can be broken; any other unit on the square is
                    // ignored.
                    if(unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.Rock)
                        || unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SulfurEarth)
                        || unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.Explosion))
                    {
                        Unit.TrapUnit trap = (Unit.TrapUnit)unit;
                        trapList.Add(trap);

                        trap.SetDamageEffect(unit.zenbeZo);

                        m_Scene.fieldMngr.CheckNearTrap(trap);

                        // Stops at the first match, so USE_PECKER waits on exactly one trap.
                        break;
                    }
                }

                // メッセージを作成
                Msg.MsgSender.GetInstance().SendItemMsg(itemID);
                    
                // The item message is sent whether or not a breakable trap was found.
                m_ItemStep = eItemStep.USE_PECKER;
            }
            break;

        case eItemStep.USE_PECKER:
            {
                Unit.TrapUnit trap = (Unit.TrapUnit)trapList[0];
                // The trap stays until its damage effect finishes, then _RemoveTrap takes it off
                // the field and destroys it.
                if(!trap.IsAnimatingDamageEffect())
                {
                    _RemoveTrap(trap);

                    // 入力結果を完了
                    trapList.Clear();
                    m_ItemStep = eItemStep.MSGWAIT;
                }
            }
            break;

        case eItemStep.READY_POTION:
            {
                // プレイヤーが選んだプレイヤーマスのID
                int squareID = m_Scene.fieldMngr.selectedSquareID;

                // Searches the whole unit set for the hunter standing on the chosen square.
                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < unitList.Count;i++)
                {
                    // 主人公
                    Unit.UnitBase unit = unitList[i];
                    // IsCorrectID filters by the unit's ID type, so only hunters can be healed
                    // with the potion.
                    if(!ZenbeZo.ZenbeZoManager.IsCorrectID(unit.zenbeZo, ZenbeZo.eType.Hunter))
                        continue;
                    if(unit.squareID != squareID)
                        continue;

                    Unit.HunterUnit targetHunter = (Unit.HunterUnit)unit;

                    // 回復量計算
                    int maxHP = targetHunter.param.maxHP;
                    // The amount asked for is the hunter's full maxHP with the Medicine source;
                    // CalcRecovery works out what is actually applied.
                    BattleCalc.stRecResult result = BattleCalc.CalcRecovery(targetHunter, maxHP, BattleCalc.eSource.Medicine);
                    // 回復演出
                    targetHunter.SetRecoveryEffect(result);
                    // The hunter is queued in trapList only so USE_POTION can poll its recovery
                    // effect.
                    trapList.Add(targetHunter);

                    // 効果実行はメッセージ読み込み終了後
                    // 回復メッセージ
                    Msg.MsgSender.GetInstance().SendPotionMsg(targetHunter, result);
                    break;
                }

                // USE_POTION reads trapList[0] next.
                m_ItemStep = eItemStep.USE_POTION;
            }
            break;

        case eItemStep.USE_POTION:
            {
                Unit.HunterUnit hunter = (Unit.HunterUnit)trapList[0];
                // Ends the potion use once the hunter's recovery effect is no longer playing.
                if(!hunter.IsAnimatingRecoveryEffect())
                {
                    // 入力結果を完了
                    trapList.Clear();
                    m_ItemStep = eItemStep.MSGWAIT;
                }
            }
            break;

        case eItemStep.READY_DOPING:
            {
                // プレイヤーが選んだプレイヤーマスのID
                int squareID = m_Scene.fieldMngr.selectedSquareID;

                // Doping looks for the hunter on the chosen square, like the potion.
                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < unitList.Count;i++)
                {
                    // 主人公
                    Unit.UnitBase unit = unitList[i];
                    if(!ZenbeZo.ZenbeZoManager.IsCorrectID(unit.zenbeZo, ZenbeZo.eType.Hunter))
                        continue;
                    if(unit.squareID != squareID)
                        continue;

                    Unit.HunterUnit targetHunter = (Unit.HunterUnit)unit;

                    // 興奮度増加
                    int extacyResult = BattleCalc.CalcExtacy(targetHunter, 1, BattleCalc.eSource.Medicine);
                    // Stays 0 when no level was gained, and the message is still sent with that 0
                    // bonus.
                    int atkUpValue = 0;
                    if(extacyResult > 0)
                    {
                        // Bonus equals per-level value times levels; 2 levels at 4 per level shows
                        // 8.
                        atkUpValue = targetHunter.GetAtkUpValueByExtacy() * extacyResult;
                        targetHunter.SetPowerUpEffect(Effect.PowerUpEffect.ePWType.Extacy, atkUpValue);
                    }
                    // Queued so USE_DOPING can wait for this hunter's power-up effect.
                    trapList.Add(targetHunter);

                    // 興奮度増加メッセージ
                    Msg.MsgSender.GetInstance().SendDopingMsg(targetHunter, atkUpValue);
                    break;
                }

                m_ItemStep = eItemStep.USE_DOPING;
            }
            break;

        case eItemStep.USE_DOPING:
            {
                Unit.HunterUnit hunter = (Unit.HunterUnit)trapList[0];
                // Waits on the power-up effect started above before ending the item use.
                if(!hunter.IsAnimatingPowerUpEffect())
                {
                    // 入力結果を完了
                    trapList.Clear();
                    m_ItemStep = eItemStep.MSGWAIT;
                }
            }
            break;

        case eItemStep.READY_LOUPE:
            {
                // The loupe works on the enemy on the chosen square and shows its details through
                // the scene's inspector display.
                ushort itemID = m_Scene.fieldMngr.selectedItemID;

                // プレイヤーが選んだプレイヤーマスのID
                int squareID = m_Scene.fieldMngr.selectedSquareID;

                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < unitList.Count;i++)
                {
                    // 敵
                    Unit.UnitBase unit = unitList[i];
                    // Only enemy IDs pass, so the loupe cannot be used on a hunter or a trap.
                    if(!ZenbeZo.ZenbeZoManager.IsCorrectID(unit.zenbeZo, ZenbeZo.eType.Enemy))
                        continue;
                    if(unit.squareID != squareID)
                        continue;

                    // 調べる
                    Unit.EnemyUnit targetEnemy = (Unit.EnemyUnit)unit;
                    // Inspect runs on the enemy before the popup is opened below.
                    targetEnemy.Inspect();

                    // メッセージを作成
                    Msg.MsgSender.GetInstance().SendItemMsg(itemID);

                    // UI制御
                    m_Scene.DisplayInspectorEN(targetEnemy);
                    break;
                }

                // USE_LOUPE does not use trapList; it waits for the scene's popup instead.
                m_ItemStep = eItemStep.USE_LOUPE;
            }
            break;

        case eItemStep.USE_LOUPE:
            {
                // The item use ends only after the player closes the inspector popup.
                if(m_Scene.isOpenPopUp == false)
                {
                    // 入力結果を完了
                    m_ItemStep = eItemStep.MSGWAIT;
                }
            }
            break;

        case eItemStep.READY_BEAR_TRAP:
            {
                // Places a bear trap on the chosen square; unlike the rock, CheckNearTrap is not
                // called here.
                ushort itemID = m_Scene.fieldMngr.selectedItemID;
                // プレイヤーが選んだプレイヤー周囲マスのID
                int squareID = m_Scene.fieldMngr.selectedSquareID;

                // 罠を作成
                Unit.TrapUnit trap = _AddTrap(ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.BearTrap), squareID);
                // Queued for USE_BEAR_TRAP to wait on its throw effect.
                trapList.Add(trap);
                // 投擲演出
                trap.SetThrowEffect();

                // メッセージを作成
                Msg.MsgSender.GetInstance().SendItemMsg(itemID);

                m_ItemStep = eItemStep.USE_BEAR_TRAP;
            }
            break;

        case eItemStep.USE_BEAR_TRAP:
            {
                Unit.TrapUnit trap = (Unit.TrapUnit)trapList[0];
                // Once the throw animation ends the trap stays on the field; only the wait queue
                // is cleared.
                if(!trap.IsAnimatingThrowEffect())
                {
                    // 入力結果を完了
                    trapList.Clear();
                    m_ItemStep = eItemStep.MSGWAIT;
                }
            }
            break;

        case eItemStep.READY_THROW_NET:
            {
                // プレイヤーが選んだプレイヤーマスのID
                int squareID = m_Scene.fieldMngr.selectedSquareID;

                // The net acts on the enemy on the chosen square.
                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < unitList.Count;i++)
                {
                    // 敵
                    Unit.UnitBase unit = unitList[i];
                    if(!ZenbeZo.ZenbeZoManager.IsCorrectID(unit.zenbeZo, ZenbeZo.eType.Enemy))
                        continue;
                    if(unit.squareID != squareID)
                        continue;

                    // 捕縛
                    Unit.EnemyUnit targetEnemy = (Unit.EnemyUnit)unit;
                    // CalcNetted decides capture; success continues to the prize steps and failure
                    // ends the use after a message.
                    bool isCatched = BattleCalc.CalcNetted(targetEnemy);

                    // 成功
                    if(isCatched)
                    {
                        // 投網演出
                        targetEnemy.SetThrowNetEffect();
                        // Only a captured enemy is queued, and USE_THROW_NET and PRIZEWAIT both
                        // read it at index 0.
                        trapList.Add(targetEnemy);
                        // 投網メッセージ
                        Msg.MsgSender.GetInstance().SendThrowNetMsg(targetEnemy, true);

                        m_ItemStep = eItemStep.USE_THROW_NET;
                    }
                    // 失敗
                    else
                    {
                        // 投網メッセージ
                        Msg.MsgSender.GetInstance().SendThrowNetMsg(targetEnemy, false);
                        // A failed net skips the prize steps and only waits for the message.
                        m_ItemStep = eItemStep.MSGWAIT;
                    }
                    // Stops after the first enemy found on the square.
                    break;
                }
            }
            break;

        case eItemStep.USE_THROW_NET:
            {
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)trapList[0];
                // Waits for the net animation, then rolls the captured enemy's prize without an
                // attacker.
                if(!enemy.IsAnimatingThrowNetEffect())
                {
                    // 戦利品ルーレット
                    ushort itemID = enemy.LotteryPrize(null, true);  // 確定

                    // The net prize always goes to item storage; this path has no meat meal.
                    Storage.ItemStorage.GetInstance().SetPrize(itemID);

                    // 戦利品演出
                    enemy.SetPrizeEffect();

                    // メッセージを作成
                    Msg.MsgSender.GetInstance().SendPrizeMsg(enemy, itemID, false);

                    // 戦利品獲得演出
                    enemy.Invisible();

                    // The enemy is hidden now and destroyed in PRIZEWAIT when its prize effect
                    // ends.
                    m_ItemStep = eItemStep.PRIZEWAIT;
                }
            }
            break;

        case eItemStep.PRIZEWAIT:
            {
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)trapList[0];
                // _Dead gets no killer because no hunter holds a target reference to a netted
                // enemy.
                if(!enemy.IsAnimatingPrizeEffect())
                {
                    // 死亡確定
                    _Dead(enemy, null);

                    trapList.Clear();
                    m_ItemStep = eItemStep.MSGWAIT;
                }
            }
            break;

        case eItemStep.READY_SULFUR_BALL:
            {
                // The sulfur ball affects the chosen square and its four neighbours, based on the
                // unit map indexed by square ID.
                ushort itemID = m_Scene.fieldMngr.selectedItemID;

                // プレイヤーが選んだプレイヤー周囲マスのID
                int squareID = m_Scene.fieldMngr.selectedSquareID;
                // GetUnitMap gives one entry per square, with null for an empty square; it is read
                // before any traps are added, so traps placed here do not change later checks in
                // this step.
                Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(m_Scene.fieldMngr);

                // 空きマスに配置
                if(unitMap[squareID] == null)
                {
                    // An empty centre square gets a sulfur earth trap with a throw effect.
                    Unit.TrapUnit trap = _AddTrap(ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SulfurEarth), squareID);
                    trapList.Add(trap);
                    // 投擲演出
                    trap.SetThrowEffect();
                }
                // 獲物は起動
                else if(unitMap[squareID].unitType == Unit.eUnitType.Enemy)
                {
                    // An enemy in the centre is told it is caught, with no catcher passed.
                    Unit.EnemyUnit target = (Unit.EnemyUnit)unitMap[squareID];
                    target.NoticeCatched(null);
                }

                // Walks the directions from Up through Left in enum order, one neighbour each.
                for(Common.Define.eDir dir = Common.Define.eDir.Up;dir <= Common.Define.eDir.Left;dir++)
                {
                    // A negative ID means the neighbour is off the field, and that direction is
                    // skipped.
                    int aroundSqID = FieldManager.GetNextSquareID(squareID, dir);
                    if(aroundSqID < 0)
                        continue;

                    // 空きマスに配置
                    if(unitMap[aroundSqID] == null)
                    {
                        // Empty neighbours get their own sulfur earth trap, so up to five traps
                        // can be queued.
                        Unit.TrapUnit trap = _AddTrap(ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SulfurEarth), aroundSqID);
                        trapList.Add(trap);
                        // 投擲演出
                        trap.SetThrowEffect();
                    }
                    // 獲物は起動
                    else if(unitMap[aroundSqID].unitType == Unit.eUnitType.Hunter)
                    {
                        // A hunter next to the blast gets the Smell status unless it has AntiSmell
                        // or the cook power is Cheese.
                        Unit.HunterUnit target = (Unit.HunterUnit)unitMap[aroundSqID];
                        // 狩人の鼻が利かない場合で、チーズ料理以外なら直撃
                        if(!target.IsHavingSkill(ZenbeZo.eSkill.AntiSmell) && DataCenter.GetInstance().cookPower != ZenbeZo.eCook.Cheese)
                        {
                            target.SetAbnormal(Unit.eAbnormal.Smell);
                        }
                    }
                    // 獲物は起動
                    else if(unitMap[aroundSqID].unitType == Unit.eUnitType.Enemy)
                    {
                        // Neighbouring enemies are also told they are caught, as in the centre.
                        Unit.EnemyUnit target = (Unit.EnemyUnit)unitMap[aroundSqID];
                        target.NoticeCatched(null);
                    }
                }


                // メッセージを作成
                Msg.MsgSender.GetInstance().SendItemMsg(itemID);

                // USE_SULFUR_BALL waits on trapList[0], the first trap placed, and lets the others
                // finish on their own.
                m_ItemStep = eItemStep.USE_SULFUR_BALL;
            }
            break;

        case eItemStep.USE_SULFUR_BALL:
            {
                Unit.TrapUnit trap = (Unit.TrapUnit)trapList[0];
                // Once the first thrown trap lands the wait queue is cleared; the traps stay in
                // the unit set list.
                if(!trap.IsAnimatingThrowEffect())
                {
                    // 入力結果を完了
                    trapList.Clear();
                    m_ItemStep = eItemStep.MSGWAIT;
                }
            }
            break;

        case eItemStep.MSGWAIT:
            {
                // The item phase ends after this single message wait and does not go back to
                // CHECK.
                if(!Msg.MsgSender.GetInstance().window.isDraw)
                {
                    m_ItemStep = eItemStep.END;
                }
            }
            break;

        case eItemStep.END:
            {
                // Rebuilds the game-end flags after the item, since nets and traps can remove
                // enemies.
                _CheckMapEnd();

                List<Unit.UnitBase> enemyList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < enemyList.Count;i++)
                {
                    // 敵
                    Unit.UnitBase enemy = enemyList[i];
                    enemy.ClearRoute();
                }

                m_ItemStep = eItemStep._NONE;
                // Returned once; m_ItemStep is now _NONE.
                return true;
            }
        }

        return false;
    }


	//===========================
	// 敵移動処理
	//===========================
    public void StartEnemy()
    {
		// Arms the enemy phase; UpdateEnemy must be polled until it returns true.
		m_EnemyStep =  eEnemyStep.CHECK;
	}

    // 移動読み込み
    public bool UpdateEnemy()
    {
        // Works through enemyList one enemy at a time, sharing m_ResultList across ATTACK_WAIT,
        // DAMAGE and CHECK_ADD.
        if(m_EnemyStep == eEnemyStep._NONE)
            return false;

        // 敵リスト取得
        List<Unit.UnitBase> enemyList = m_Scene.fieldMngr.enemyList;

        switch(m_EnemyStep)
        {
        case eEnemyStep.CHECK:
            {
                // Cleared for each enemy, so results from the previous enemy's counterattack are
                // never read again.
                m_ResultList.Clear();

                // An empty enemy list ends the phase at once.
                if(enemyList.Count == 0)
                {
                    m_EnemyStep = eEnemyStep.END;
                }
                else
                {
                    m_EnemyStep = eEnemyStep.READY;
                }
            }
            break;

        case eEnemyStep.READY:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // JudgeNextAct picks the action; a Prey enemy that is not yet ready to bite moves
                // instead of attacking.
                Unit.EnemyUnit.eAct act = enemy.JudgeNextAct();
                // 逃走
                if(act == Unit.EnemyUnit.eAct.Escape)
                {
                    m_EnemyStep = eEnemyStep.ESCAPE;
                }
                // 移動
                else if(act == Unit.EnemyUnit.eAct.Move)
                {
                    m_EnemyStep = eEnemyStep.MOVE;
                }
                // 攻撃
                else if(act == Unit.EnemyUnit.eAct.Resist)
                {
                    m_EnemyStep = eEnemyStep.ATTACK;
                }
                // 捕食
                else if(act == Unit.EnemyUnit.eAct.Prey)
                {
                    // 食い付いているか
                    if(enemy.IsReadyPrey())
                    {
                        // 攻撃（捕食食らいつき攻撃）
                        m_EnemyStep = eEnemyStep.ATTACK;
                    }
                    else
                    {
                        m_EnemyStep = eEnemyStep.MOVE;
                    }
                }
                else
                {
                    // Any other action drops the enemy with no effect and no message wait.
                    enemyList.RemoveAt(0);
                    m_EnemyStep = eEnemyStep.CHECK;
                }
            }
            break;

        case eEnemyStep.ATTACK:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // 攻撃対象を選出
                enemy.SearchResistTarget();

                // IsActExAttack chooses the special attack, or None, which is shown in the resist
                // effect; CalcAttack later reads it back through actExAttack.
                ZenbeZo.eExAttack exAttack = BattleCalc.IsActExAttack(enemy);
                enemy.SetResistEffect(exAttack);
                // 敵反撃メッセージ
                Msg.MsgSender.GetInstance().SendRevengeStartMsg(enemy);

                // ATTACK_WAIT starts damage only after the resist animation.
                m_EnemyStep = eEnemyStep.ATTACK_WAIT;
            }
            break;

        case eEnemyStep.ATTACK_WAIT:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // 反撃演出終了待ち
                if(!enemy.IsAnimatingResistEffect())
                {
                    // 攻撃結果登録
                    for(int i = 0;i < 4;i++)
                    {
                        // The enemy can hold up to four target slots; empty slots are skipped.
                        Unit.BattleUnit target = enemy.GetAtkTarget(i);

                        if(target == null)
                            continue;

                        // 主人公
                        Unit.HunterUnit hunter = (Unit.HunterUnit)target;

                        // 攻撃力計算
                        BattleCalc.stAtkResult result = BattleCalc.CalcAttack(m_Scene.fieldMngr, enemy, hunter, enemy.actExAttack);
                        // One result per target is appended in slot order, so result order follows
                        // slot order.
                        m_ResultList.Add(result);
                    }

                    // ダメージ演出開始
                    for(int i = 0;i < m_ResultList.Count;i++)
                    {
                        BattleCalc.stAtkResult result = m_ResultList[i];

                        // 状態を反映
                        BattleCalc.ExeAttack(m_Scene.fieldMngr, ref result);
                        // ExeAttack changes its argument by ref, so the changed result is written
                        // back for DAMAGE and CHECK_ADD to read.
                        m_ResultList[i] = result;

                        // Every defender here was a slot target cast to a hunter.
                        Unit.HunterUnit target = (Unit.HunterUnit)m_ResultList[i].defender;

                        // ダメージ演出開始
                        target.SetDamageEffect(m_Scene.fieldMngr, m_ResultList[i]);

                        // 特殊攻撃にいて
                        if(enemy.actExAttack != ZenbeZo.eExAttack.None)
                        {
                            // The special attack enum value is used as the index into the special
                            // attack data.
                            ZenbeZo.stExAttackData exAttackData = ZenbeZo.ZenbeZoManager.GetExAttackDataFromIdx((int)enemy.actExAttack);

                            // ノックバック
                            if(exAttackData.isKnockBack)
                            {
                                // HIT数分ノックバックチェック
                                if(m_ResultList[i].GetHitNum() >= 1)
                                {
                                    // Knockback needs the direction in which the enemy holds this
                                    // hunter; a hunter not held (None) is never pushed.
                                    Common.Define.eDir catchDir = enemy.GetCatchedDir(target);
                                    if(catchDir != Common.Define.eDir.None)
                                    {
                                        // As with the hunter's attack, only a successful push
                                        // releases the target's catch.
                                        bool isKnockBacked = target.KnockBack(m_Scene.fieldMngr, enemy.GetAttackDir(catchDir));
                                        if(isKnockBacked)
                                        {
                                            target.ReleaseCatch();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                    // 敵反撃メッセージ
                    Msg.MsgSender.GetInstance().SendRevengeMsg(m_Scene.fieldMngr, enemy, m_ResultList.ToArray());
                    //　敵全体攻撃の判定
                    BattleCalc.stExAtkResultAll exAtkAll = BattleCalc.CalcAllExAttack(m_Scene, enemy, m_ResultList.ToArray());
                    // The all-target special attack is worked out from every single-target result,
                    // after the per-target messages are queued.
                    Msg.MsgSender.GetInstance().SendAllExAttackMsg(enemy, exAtkAll);

                    m_EnemyStep = eEnemyStep.DAMAGE;
                }
            }
            break;

        case eEnemyStep.DAMAGE:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // Any target still moving from knockback or playing damage keeps the whole step
                // waiting.
                bool isExecAnimation = false;
                for(int i = 0;i < m_ResultList.Count;i++)
                {
                    BattleCalc.stAtkResult result = m_ResultList[i];
                    Unit.HunterUnit target = (Unit.HunterUnit)result.defender;

                    // 移動演出終了待ち
                    if(target.IsAnimatingMove())
                    {
                        isExecAnimation = true;
                    }

                    // ダメージ演出終了待ち
                    if(target.IsAnimatingDamageEffect())
                    {
                        isExecAnimation = true;
                    }
                }

                // 演出終了
                if(!isExecAnimation)
                {
                    // Runs after every animation has ended, so catches are checked on the targets'
                    // final squares.
                    for(int i = 0;i < m_ResultList.Count;i++)
                    {
                        BattleCalc.stAtkResult result = m_ResultList[i];
                        Unit.HunterUnit target = (Unit.HunterUnit)result.defender;

                        // 移動を終えたら派生拘束チェック 
                        target.CheckCatching(false);

                        // Net excitement change: +1 for Masochist with a hit, +1 for an Extacy
                        // special hit, -1 for a Freeze special hit. For example a Masochist hit by
                        // Freeze nets 0 and nothing is shown, while a Masochist hit by Extacy gets
                        // +2.
                        int extacyNum = 0;
                        // マゾ性癖 ダメージHIT数分興奮値上昇
                        if(target.IsHavingSkill(ZenbeZo.eSkill.Masochist) && result.GetHitNum() >= 1)
                        {
                            extacyNum++;
                        }
                        // 特攻判定
                        if(result.exAtk == ZenbeZo.eExAttack.Extacy && result.GetHitNum() >= 1)
                        {
                            extacyNum++;
                        }
                        if(result.exAtk == ZenbeZo.eExAttack.Freeze && result.GetHitNum() >= 1)
                        {
                            extacyNum--;
                        }

                        // マゾ性癖の興奮上昇
                        if(extacyNum != 0)
                        {
                            // CalcExtacy can return fewer levels, or a negative count when the
                            // request is negative.
                            int extacyResult = BattleCalc.CalcExtacy(target, extacyNum, BattleCalc.eSource.Else);
                            if(extacyResult > 0)
                            {
                                int atkUpValue = target.GetAtkUpValueByExtacy() * extacyResult;
                                target.SetPowerUpEffect(Effect.PowerUpEffect.ePWType.Extacy, atkUpValue);
                                Msg.MsgSender.GetInstance().SendMasochistMsg(target, atkUpValue);
                            }
                            else if(extacyResult < 0)
                            {
                                // extacyResult is negative here, so atkDownValue is negative too;
                                // e.g. -1 at 5 per level gives -5.
                                int atkDownValue = target.GetAtkUpValueByExtacy() * extacyResult;
                                target.SetPowerUpEffect(Effect.PowerUpEffect.ePWType.ExtacyDown, atkDownValue);
                                Msg.MsgSender.GetInstance().SendMasochistMsg(target, atkDownValue);
                            }
                        }
                    }

                    // 自爆
                    int suicideDmg = 0;
                    // Suicide damage adds up every dealt hit over all Suicide results; hits of 12
                    // and 8 make 20, which the enemy then takes.
                    for(int i = 0;i < m_ResultList.Count;i++)
                    {
                        BattleCalc.stAtkResult result = m_ResultList[i];
                        if(result.exAtk == ZenbeZo.eExAttack.Suicide)
                        {
                            // Only the first attackNum entries of the damage array count as real
                            // hits.
                            for(int n = 0;n < result.attackNum;n++)
                            {
                                suicideDmg += result.damage[n];
                            }
                        }
                    }
                    if(suicideDmg > 0)
                    {
                        // The self-damage is passed to CalcRecovery as a negative recovery; a
                        // negative result is shown as damage of the same size.
                        BattleCalc.stRecResult recResult = BattleCalc.CalcRecovery(enemy, suicideDmg * -1, BattleCalc.eSource.Else, false);
                        if(recResult.recovery < 0)
                        {
                            enemy.SetDamageEffect(m_Scene.fieldMngr, recResult.recovery * -1);

                            Msg.MsgSender.GetInstance().SendSuicideMsg(enemy, recResult);
                        }
                    }

                    // ドレイン
                    int drainValue = 0;
                    // Drain and SPCherryDance results both add their hit damage to the enemy's
                    // healing.
                    for(int i = 0;i < m_ResultList.Count;i++)
                    {
                        BattleCalc.stAtkResult result = m_ResultList[i];
                        if(result.exAtk == ZenbeZo.eExAttack.Drain || result.exAtk == ZenbeZo.eExAttack.SPCherryDance)
                        {
                            for(int n = 0;n < result.attackNum;n++)
                            {
                                drainValue += result.damage[n];
                            }
                        }
                    }
                    if(drainValue > 0)
                    {
                        // A positive recovery result starts the enemy's healing effect and a drain
                        // message.
                        BattleCalc.stRecResult recResult = BattleCalc.CalcRecovery(enemy, drainValue, BattleCalc.eSource.Else, false);
                        if(recResult.recovery > 0)
                        {
                            enemy.SetRecoveryEffect(recResult);

                            Msg.MsgSender.GetInstance().SendDrainMsg(enemy, recResult);
                        }
                    }
                    
                    // CHECK_ADD waits for the power-up and recovery effects started in this step.
                    m_EnemyStep = eEnemyStep.CHECK_ADD;
                }
            }
            break;

        case eEnemyStep.CHECK_ADD:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // 回復演出終了待ち その後捕獲チェック
                bool execRecovery = false;
                // Any target still showing a power-up or recovery effect keeps the step waiting.
                for(int i = 0;i < m_ResultList.Count;i++)
                {
                    BattleCalc.stAtkResult result = m_ResultList[i];
                    Unit.HunterUnit hunter = (Unit.HunterUnit)result.defender;

                    // 効果演出
                    if(hunter.IsAnimatingPowerUpEffect())
                    {
                        execRecovery = true;
                    }

                    // 回復演出終了待ち
                    if(hunter.IsAnimatingRecoveryEffect())
                    {
                        execRecovery = true;
                    }
                }

                if(!execRecovery)
                {
                    // Set when at least one target starts a trapped effect that KNOCKBACK_TRAPPED
                    // must wait out.
                    bool knockBackTrapped = false;
                    // Slots are read again rather than the results, because they show which
                    // targets are still held.
                    for(int i = 0;i < 4;i++)
                    {
                        // 主人公
                        Unit.HunterUnit hunter = (Unit.HunterUnit)enemy.GetAtkTarget(i);

                        if(hunter != null)
                        {
                            // 撃破したか？
                            if(!hunter.isAlive)
                            {
                                // _Dead with the enemy as killer also clears this slot through
                                // SetAtkTargetNull.
                                _Dead(hunter, enemy);
                            }
                            // 派生拘束
                            else
                            {
                                // A surviving target may trigger a trap on the square it was
                                // pushed to.
                                BattleCalc.stTrappedResult trappedResult = _CheckTrapped(hunter);
                                if(trappedResult.trapID != 0)
                                {
                                    Msg.MsgSender.GetInstance().SendTrappedMsg(hunter, trappedResult);

                                    if(trappedResult.isSuccess)
                                    {
                                        hunter.SetTrappedEffect(trappedResult.trapID);
                                        // The slot is kept on success, so KNOCKBACK_TRAPPED finds
                                        // this hunter through it.
                                        knockBackTrapped = true;
                                    }
                                    else
                                    {
                                        _FailTrapped(hunter);
                                        // A failed trap or no trap clears the slot, so only
                                        // pending trapped hunters are left.
                                        enemy.SetAtkTarget(null, i);
                                    }
                                }
                                else
                                {
                                    enemy.SetAtkTarget(null, i);
                                }
                            }
                        }
                    }

                    // ノックバック/拘束が予定されているなら演出へ移る
                    if(knockBackTrapped)
                    {
                        // Non-null slots now hold exactly the hunters whose trapped effect is
                        // playing.
                        m_EnemyStep = eEnemyStep.KNOCKBACK_TRAPPED;
                    }
                    // でないなら
                    else
                    {
                        // Without a pending trap the enemy's turn is over and it leaves the queue.
                        enemyList.RemoveAt(0);
                        m_EnemyStep = eEnemyStep.MSGWAIT;
                    }
                }
            }
            break;

        case eEnemyStep.KNOCKBACK_TRAPPED:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                bool isExecExtra = false;
                // Each held slot is resolved on its own as soon as its effect ends, so effects can
                // finish on different frames.
                for(int i = 0;i < 4;i++)
                {
                    Unit.BattleUnit target = enemy.GetAtkTarget(i);

                    // ノックバック/拘束が予定されていた場合
                    if(target != null)
                    {
                        Unit.HunterUnit hunter = (Unit.HunterUnit)target;

                        // ノックバック/拘束演出が終了したものから順次死亡
                        if(!hunter.IsAnimatingTrappedEffect())
                        {
                            _Trapped(hunter);
                            // Clearing the slot keeps a resolved hunter from getting _Trapped
                            // again on a later frame.
                            enemy.SetAtkTarget(null, i);
                            
                            // 撃破したか？
                            if(!hunter.isAlive)
                            {
                                // A trap like Hole can set HP to 0, so death is checked after
                                // _Trapped.
                                _Dead(hunter, null);
                            }
                        }
                        // でないなら
                        else
                        {
                            // Any trapped effect still playing keeps the enemy at the head of the
                            // queue.
                            isExecExtra = true;
                        }
                    }
                }

                // 演出終了
                if(!isExecExtra)
                {
                    enemyList.RemoveAt(0);
                    m_EnemyStep = eEnemyStep.MSGWAIT;
                }
            }
            break;

        case eEnemyStep.MOVE:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // A Prey enemy moves toward its prey; the other branches depend on the enemy's
                // habit values.
                if(enemy.act == Unit.EnemyUnit.eAct.Prey)
                {
                    FieldManager.stSquarePos targetPos = RouteSearcher.SearchMovPos_Enemy(m_Scene.fieldMngr, enemy, RouteSearcher.eEnMoveReason.Prey);
                    // MoveTo reports whether a move happened; the sound plays only on a real move.
                    if(enemy.MoveTo(targetPos.x, targetPos.y))
                    {
                        Lib.Audio.GetClass().PlaySE("MoveSE");
                    }

                    // ねばねばなどのチェック
                    enemy.ReleaseCatch();

                    m_EnemyStep = eEnemyStep.MOVE_WAIT;
                }
                // 壊すタイプの敵
                else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000000400000UL)    // 岩を壊す
                     || ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000000800000UL))   // 木を壊す
                {
                    // 対象を取得
                    ZenbeZo.eTrap breakTrapID = ZenbeZo.eTrap.None;
                    // If both break habits are present the rock one wins, because it is tested
                    // first.
                    if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000000400000UL))       // 岩を壊す
                    {
                        breakTrapID = ZenbeZo.eTrap.Rock;
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000000800000UL))  // 木を壊す
                    {
                        breakTrapID = ZenbeZo.eTrap.Tree;
                    }
                    // SearchBreakTrap returns null when no trap of that kind can be reached, and
                    // the enemy then moves with the Aim reason.
                    Unit.TrapUnit breakTarget = RouteSearcher.SearchBreakTrap(m_Scene.fieldMngr, enemy, breakTrapID);

                    if(breakTarget != null)
                    {
                        List<Unit.UnitBase> trapList = m_Scene.fieldMngr.trapList;
                        // The target trap is queued in the field manager's trapList so BREAK_WAIT
                        // can poll its damage effect.
                        trapList.Add(breakTarget);

                        // 破壊演出
                        breakTarget.SetDamageEffect(breakTarget.zenbeZo);
                        // 破壊メッセージ
                        Msg.MsgSender.GetInstance().SendBreakTrapMsg(enemy, breakTrapID);

                        m_EnemyStep = eEnemyStep.BREAK_WAIT;
                    }
                    else
                    {
                        FieldManager.stSquarePos targetPos = RouteSearcher.SearchMovPos_Enemy(m_Scene.fieldMngr, enemy, RouteSearcher.eEnMoveReason.Aim);
                        // In this branch the catch is released both before and after MoveTo.
                        enemy.ReleaseCatch();
                        if(enemy.MoveTo(targetPos.x, targetPos.y))
                        {
                            Lib.Audio.GetClass().PlaySE("MoveSE");
                        }

                        // ねばねばなどのチェック
                        enemy.ReleaseCatch();

                        m_EnemyStep = eEnemyStep.MOVE_WAIT;
                    }
                }
                // 気まぐれ敵はランダム移動
                else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000800000000UL))   // 場所決まらない
                {
                    // Enemies with this habit move to a square chosen with the Random reason.
                    FieldManager.stSquarePos targetPos = RouteSearcher.SearchMovPos_Enemy(m_Scene.fieldMngr, enemy, RouteSearcher.eEnMoveReason.Random);
                    if(enemy.MoveTo(targetPos.x, targetPos.y))
                    {
                        Lib.Audio.GetClass().PlaySE("MoveSE");
                    }

                    // ねばねばなどのチェック
                    enemy.ReleaseCatch();

                    m_EnemyStep = eEnemyStep.MOVE_WAIT;
                }
                else
                {
                    // All other enemies move with the Aim reason.
                    FieldManager.stSquarePos targetPos = RouteSearcher.SearchMovPos_Enemy(m_Scene.fieldMngr, enemy, RouteSearcher.eEnMoveReason.Aim);
                    if(enemy.MoveTo(targetPos.x, targetPos.y))
                    {
                        Lib.Audio.GetClass().PlaySE("MoveSE");
                    }

                    // ねばねばなどのチェック
                    enemy.ReleaseCatch();

                    m_EnemyStep = eEnemyStep.MOVE_WAIT;
                }
            }
            break;

        case eEnemyStep.MOVE_WAIT:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // Waits for both walking and warping, since ESCAPE can send a warped enemy here.
                if(!enemy.IsAnimatingMove() && !enemy.IsAnimatingWarpEffect())
                {
                    // After moving, the enemy's new square is checked for a trap in the same way
                    // as for hunters.
                    BattleCalc.stTrappedResult trappedResult = _CheckTrapped(enemy);
                    if(trappedResult.trapID != 0)
                    {
                        Msg.MsgSender.GetInstance().SendTrappedMsg(enemy, trappedResult);

                        if(trappedResult.isSuccess)
                        {
                            enemy.SetTrappedEffect(trappedResult.trapID);
                            // Success waits for the trapped effect in TRAPPED before _Trapped
                            // applies it.
                            m_EnemyStep = eEnemyStep.TRAPPED;
                        }
                        else
                        {
                            // A failed trigger still uses up a consumable trap.
                            _FailTrapped(enemy);
                            m_EnemyStep = eEnemyStep.ARRIVE;
                        }
                    }
                    else
                    {
                        m_EnemyStep = eEnemyStep.ARRIVE;
                    }
                }
            }
            break;

        case eEnemyStep.TRAPPED:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // トラップ作動演出終了待ち
                if(!enemy.IsAnimatingTrappedEffect())
                {
                    // 捕縛発動
                    _Trapped(enemy);
                    // ARRIVE runs after the trap so death from it is caught there.
                    m_EnemyStep = eEnemyStep.ARRIVE;
                }
            }
            break;

        case eEnemyStep.BREAK_WAIT:
            {
                List<Unit.UnitBase> trapList = m_Scene.fieldMngr.trapList;

                // trapList[0] is the trap queued in MOVE's break branch.
                Unit.TrapUnit trap = (Unit.TrapUnit)trapList[0];
                if(!trap.IsAnimatingDamageEffect())
                {
                    // The broken trap is removed and destroyed after its damage effect.
                    _RemoveTrap(trap);

                    // 入力結果を完了
                    trapList.Clear();
                    m_EnemyStep = eEnemyStep.ARRIVE;
                }
            }
            break;

        case eEnemyStep.ARRIVE:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // 派生拘束開始
                enemy.CheckCatching(true);

                // 撃破しているか？
                if(!enemy.isAlive)
                {
                    // 宝箱を隠し持っているなら宝箱トレジャーへ
                    if(enemy.IsHideTreasure())
                    {
                        // Like a hunter's kill, a dead enemy with a hidden treasure gives a chest,
                        // otherwise a prize roll.
                        m_EnemyStep = eEnemyStep.TREASURE;
                    }
                    // 戦利品ルーレットへ
                    else
                    {
                        m_EnemyStep = eEnemyStep.PRIZE;
                    }
                }
                else
                {
                    // A living enemy's turn ends here.
                    enemyList.RemoveAt(0);
                    m_EnemyStep = eEnemyStep.MSGWAIT;
                }
            }
            break;

        case eEnemyStep.ESCAPE:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // A caught enemy cannot leave yet: it moves or warps first and tries to leave on a
                // later turn.
                if(enemy.IsCatched(Common.Define.eDir.None))
                {
                    // Enemies with this habit warp instead of walking; the sound, warp effect and
                    // message happen only when WarpTo succeeds.
                    if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000040000000000UL))   // サンドワーム 逃げると拘束解除できないので転移する
                    {
                        FieldManager.stSquarePos targetPos = RouteSearcher.SearchWarpPos_Enemy(m_Scene.fieldMngr, enemy);
                        if(enemy.WarpTo(targetPos.x, targetPos.y))
                        {
                            Lib.Audio.GetClass().PlaySE("PowerUpSE");
                            // 転移演出
                            enemy.SetWarpEffect();
                            // メッセージを作成
                            Msg.MsgSender.GetInstance().SendWarpMsg(enemy);
                        }
                        
                        // ねばねばなどのチェック
                        enemy.ReleaseCatch();
                        // MOVE_WAIT also waits for the warp effect, then checks for traps.
                        m_EnemyStep = eEnemyStep.MOVE_WAIT;
                    }
                    else
                    {
                        FieldManager.stSquarePos targetPos = RouteSearcher.SearchMovPos_Enemy(m_Scene.fieldMngr, enemy, RouteSearcher.eEnMoveReason.Escape);
                        // Moves with the Escape reason toward the field edge.
                        if(enemy.MoveTo(targetPos.x, targetPos.y))         // フィールド端に移動
                        {
                            Lib.Audio.GetClass().PlaySE("MoveSE");
                        }

                        // ねばねばなどのチェック
                        enemy.ReleaseCatch();

                        m_EnemyStep = eEnemyStep.MOVE_WAIT;
                    }
                }
                else
                {
                    // Only an enemy that is not caught and already stands on an escape square
                    // leaves the field now.
                    if(FieldManager.IsEscapeSquare(enemy.squarePos))
                    {
                        // 逃走演出
                        enemy.SetEscapeEffect();

                        // メッセージを作成
                        Msg.MsgSender.GetInstance().SendEscapeMsg(enemy);

                        // ESCAPE_WAIT picks how it leaves once the animation ends.
                        m_EnemyStep = eEnemyStep.ESCAPE_WAIT;
                    }
                    else
                    {
                        // Not yet on an escape square, so it moves closer and tries again on its
                        // next turn.
                        FieldManager.stSquarePos targetPos = RouteSearcher.SearchMovPos_Enemy(m_Scene.fieldMngr, enemy, RouteSearcher.eEnMoveReason.Escape);
                        if(enemy.MoveTo(targetPos.x, targetPos.y))         // フィールド端に移動
                        {
                            Lib.Audio.GetClass().PlaySE("MoveSE");
                        }

                        // ねばねばなどのチェック
                        enemy.ReleaseCatch();

                        m_EnemyStep = eEnemyStep.MOVE_WAIT;
                    }
                }
            }
            break;

        case eEnemyStep.ESCAPE_WAIT:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];
                // After the escape animation there are three outcomes: leave a present, clear the
                // shown item space, or just leave.
                if(!enemy.IsAnimatingEscapeEffect())
                {
                    // 死兵でプレゼント持ちなら
                    if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000080000000000UL)
                        && !enemy.param.ChkStatus(Unit.eAbnormal.Angry))
                    {
                        // The present comes from the Source material type and goes to storage;
                        // this needs the habit and no Angry status.
                        ushort itemID = enemy.SetPrize(ZenbeZo.eMaterialType.Source);

                        // 戦利品を獲得
                        Storage.ItemStorage.GetInstance().SetPrize(itemID);

                        // 戦利品演出
                        enemy.SetPrizeEffect();

                        // メッセージを作成
                        Msg.MsgSender.GetInstance().SendPrizeMsg(enemy, itemID, true);

                        // 戦利品獲得演出
                        enemy.Invisible();

                        // 戦利品獲得演出待ち→死亡
                        m_EnemyStep = eEnemyStep.PRESENT;
                    }
                    // いたずら
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4040000000000000UL))
                    {
                        // 表示している罠を解除
                        m_Scene.UseItemSpace(false);

                        // 逃走メッセージ
                        Msg.MsgSender.GetInstance().SendMischieveMsg(enemy);

                        // _Escape removes the enemy without counting a kill; the item space was
                        // turned off first.
                        _Escape(enemy);
                        enemyList.RemoveAt(0);
                        m_EnemyStep = eEnemyStep.MSGWAIT;
                    }
                    else
                    {
                        // A plain escape also goes through _Escape, so no prize and no kill is
                        // recorded.
                        _Escape(enemy);
                        enemyList.RemoveAt(0);
                        m_EnemyStep = eEnemyStep.MSGWAIT;
                    }
                }
            }
            break;

        case eEnemyStep.PRESENT:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // 戦利品獲得演出待ち
                if(!enemy.IsAnimatingPrizeEffect())
                {
                    // 死亡確定
                    _Escape(enemy);

                    // 敵リストから削除
                    enemyList.RemoveAt(0);
                    // The enemy leaves through _Escape, not _Dead, after its present is shown.
                    m_EnemyStep = eEnemyStep.MSGWAIT;
                }
            }
            break;

        case eEnemyStep.PRIZE:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // The roll has no hunter, and the item goes straight to storage; this path has no
                // per-hunter meat recovery.
                ushort itemID = enemy.LotteryPrize(null, false);
                
                Storage.ItemStorage.GetInstance().SetPrize(itemID);

                // 戦利品演出
                enemy.SetPrizeEffect();

                // メッセージを作成
                Msg.MsgSender.GetInstance().SendPrizeMsg(enemy, itemID, false);

                // 戦利品獲得演出
                enemy.Invisible();

                // PRIZEWAIT destroys the hidden enemy once the effect ends.
                m_EnemyStep = eEnemyStep.PRIZEWAIT;
            }
            break;

        case eEnemyStep.PRIZEWAIT:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // 表示終了待ち
                if(!enemy.IsAnimatingPrizeEffect())
                {
                    // 死亡確定
                    _Dead(enemy, null);

                    // 敵リストから削除
                    enemyList.RemoveAt(0);
                    // Killed during its own move, for example by a trap, so no killer is passed.
                    m_EnemyStep = eEnemyStep.MSGWAIT;
                }
            }
            break;

        case eEnemyStep.TREASURE:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                // LotteryTreasure fills treasureID and treasureRarity for the next lines.
                enemy.LotteryTreasure(null, DataCenter.GetInstance().stageID);
                ushort treasureID = enemy.treasureID;
                // 宝箱獲得
                Storage.ItemStorage.GetInstance().SetTreasure(treasureID);

                // 宝箱演出
                enemy.SetTreasureEffect(enemy.treasureRarity, true);

                // メッセージを作成
                Msg.MsgSender.GetInstance().SendTreasureMsg(treasureID);

                // 戦利品獲得演出
                enemy.Invisible();

                m_EnemyStep = eEnemyStep.TREASUREWAIT;
            }
            break;

        case eEnemyStep.TREASUREWAIT:
            {
                // 敵
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)enemyList[0];

                if(!enemy.IsAnimatingTreasureEffect())
                {
                    // 死亡確定
                    _Dead(enemy, null);

                    // 敵リストから削除
                    enemyList.RemoveAt(0);
                    // The enemy is removed after its chest effect.
                    m_EnemyStep = eEnemyStep.MSGWAIT;
                }
            }
            break;

        case eEnemyStep.MSGWAIT:
            {
                // Returns to CHECK for the next enemy once the window is closed.
                if(!Msg.MsgSender.GetInstance().window.isDraw)
                {
                    m_EnemyStep = eEnemyStep.CHECK;
                }
            }
            break;

        case eEnemyStep.END:
            {
                // Enemy actions can kill hunters or change catches, so the end flags are rebuilt
                // here.
                _CheckMapEnd();

                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < unitList.Count;i++)
                {
                    Unit.UnitBase unit = unitList[i];
                    unit.ClearRoute();
                }

                m_EnemyStep = eEnemyStep._NONE;

                // Returned once; m_EnemyStep is now _NONE.
                return true;
            }
        }

        return false;
    }


    //===========================
	// ステップ終了時処理
	//===========================
    public void StartStepEnd()
    {
		// Arms the end-of-step phase at its first step; unlike the others it has no CHECK step.
		m_StepEndStep = eStepEndStep.EXATTACK_CHECK;
    }

    /// <summary>
    /// Runs the end-of-step effects in a fixed order, waiting for animations between groups, and
    /// returns true once at END.
    /// </summary>
    public bool UpdateStepEnd()
    {
        if(m_StepEndStep == eStepEndStep._NONE)
            return false;

        switch(m_StepEndStep)
        {
        // Handles blizzard damage, then lets at most one enemy with a sulfur or thunder habit act,
        // then sets off the existing traps if that enemy chose to hold back.
        case eStepEndStep.EXATTACK_CHECK:
            {
                //=====================================
                // ユニットリスト取得
                //=====================================
                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

                // 特殊攻撃チェック
                if(m_Scene.GetWeather() == eWeather.Brizzard)
                {
                    // 吹雪
                    for(int i = 0;i < unitList.Count;i++)
                    {
                        // The blizzard hits every hunter whose excitement is 0 or lower; excited
                        // hunters are skipped.
                        Unit.UnitBase battleUnit = unitList[i];

                        // 主人公かつ発情していないとき
                        if(battleUnit.unitType == Unit.eUnitType.Hunter && ((Unit.BattleUnit)battleUnit).extacy <= 0)
                        {
                            Unit.HunterUnit hunter = (Unit.HunterUnit)battleUnit;

                            // CalcLastDamage gets the fixed value 20 and returns the damage
                            // actually dealt, which the effect and message both use.
                            BattleCalc.stLastAtkResult atkResult = BattleCalc.CalcLastDamage(hunter, 20);
                            hunter.SetDamageEffect(m_Scene.fieldMngr, atkResult.damage, Effect.DamageEffect.eExtraDamageType.Brizzard);
                            // メッセージを作成
                            Msg.MsgSender.GetInstance().SendBrizzardDamageMsg(hunter, atkResult);
                        }
                    }
                }
                // 硫黄土罠
                ulong fallTrap = 0;
                // fallTrap stays 0 unless the acting enemy holds back, and then it is set to that
                // enemy's habit value to pick the detonation branch below.
                for(int i = 0;i < unitList.Count;i++)
                {
                    Unit.UnitBase unit = unitList[i];
                    if(unit.unitType != Unit.eUnitType.Enemy)
                        continue;

                    Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
                    // An enemy with this habit drops sulfur earth traps, or sets off the ones
                    // already placed when there are many.
                    if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4800000000000000UL)) // 硫黄土罠
                    {
                        // 硫黄罠が６つ以上場にある場合は目的のため悪あがきしなくなる
                        if(m_Scene.fieldMngr.GetTrapNum(ZenbeZo.eTrap.SulfurEarth) >= 6)
                        {
                            // 50％でなにもしない
                            int rand = Lib.Calc.GetRand100();
                            // With 6 or more sulfur earth traps on the field a 50 percent roll
                            // decides: below 50 sets off the placed traps, otherwise three more
                            // drop.
                            if(rand < 50)
                            {
                                // Setting the habit value here picks the sulfur detonation block
                                // after the loop.
                                fallTrap = 0x4800000000000000UL;  // ダミーで判定になんとか
                            }
                            else
                            {
                                // 硫黄土
                                Unit.TrapUnit s1Trap = StageGenerator.FallSulfurEarth(m_Scene.fieldMngr);
                                // FallSulfurEarth can return no trap, and then its throw effect is
                                // skipped; the three drops are tried independently.
                                if(s1Trap)
                                {
                                    // メッセージを作成
                                    s1Trap.SetThrowEffect();
                                }
                                Unit.TrapUnit s2Trap = StageGenerator.FallSulfurEarth(m_Scene.fieldMngr);
                                if(s2Trap)
                                {
                                    // メッセージを作成
                                    s2Trap.SetThrowEffect();
                                }
                                Unit.TrapUnit s3Trap = StageGenerator.FallSulfurEarth(m_Scene.fieldMngr);
                                if(s3Trap)
                                {
                                    // メッセージを作成
                                    s3Trap.SetThrowEffect();
                                }

                                // メッセージを作成
                                Msg.MsgSender.GetInstance().SendFallSulfurEarthMsg(enemy);
                            }
                        }
                        else
                        {
                            // 硫黄土
                            Unit.TrapUnit s1Trap = StageGenerator.FallSulfurEarth(m_Scene.fieldMngr);
                            // Below 6 traps three sulfur earth traps are always tried, with no
                            // roll.
                            if(s1Trap)
                            {
                                // メッセージを作成
                                s1Trap.SetThrowEffect();
                            }
                            Unit.TrapUnit s2Trap = StageGenerator.FallSulfurEarth(m_Scene.fieldMngr);
                            if(s2Trap)
                            {
                                // メッセージを作成
                                s2Trap.SetThrowEffect();
                            }
                            Unit.TrapUnit s3Trap = StageGenerator.FallSulfurEarth(m_Scene.fieldMngr);
                            if(s3Trap)
                            {
                                // メッセージを作成
                                s3Trap.SetThrowEffect();
                            }

                            // メッセージを作成
                            Msg.MsgSender.GetInstance().SendFallSulfurEarthMsg(enemy);
                        }

                        // Only the first enemy with either habit acts in a step, even if others
                        // have it too.
                        break;
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x5000000000000000UL)) // 投雷罠
                    {
                        // 雷投雷機が２つ以上場にある場合は目的のため悪あがきしなくなる
                        if(m_Scene.fieldMngr.GetTrapNum(ZenbeZo.eTrap.ThunderReceiver) >= 2)
                        {
                            // 50％でなにもしない
                            int rand = Lib.Calc.GetRand100();
                            // With 2 or more receivers a 50 percent roll decides between setting
                            // them off and dropping one more.
                            if(rand < 50)
                            {
                                // Picks the thunder detonation block after the loop.
                                fallTrap = 0x5000000000000000UL;  // ダミーで判定になんとか
                            }
                            else
                            {
                                // 投雷機を落とす
                                Unit.TrapUnit c1Trap = StageGenerator.FallThunderReceiver(m_Scene.fieldMngr);
                                if(c1Trap)
                                {
                                    // メッセージを作成
                                    c1Trap.SetThrowEffect();
                                }

                                // メッセージを作成
                                Msg.MsgSender.GetInstance().SendFallThunderReceiverMsg(enemy);
                            }
                        }
                        else
                        {
                            // With fewer than 2 receivers one more is always tried.
                            Unit.TrapUnit c1Trap = StageGenerator.FallThunderReceiver(m_Scene.fieldMngr);
                            if(c1Trap)
                            {
                                // メッセージを作成
                                c1Trap.SetThrowEffect();
                            }

                            // メッセージを作成
                            Msg.MsgSender.GetInstance().SendFallThunderReceiverMsg(enemy);
                        }

                        // Ends the loop after this enemy acts.
                        break;
                    }
                }

                // 硫黄土
                if(fallTrap == 0x4800000000000000UL)
                {
                    // Counts removed sulfur traps so the erase message is sent only when at least
                    // one was removed.
                    int trapCnt = 0;
                    for(int i = 0;i < unitList.Count;i++)
                    {
                        Unit.UnitBase unit = unitList[i];
                        if((int)unit.unitType == (int)Unit.eUnitType.Hunter)
                        {
                            Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
                            // Only a hunter standing on a sulfur earth trap is burned.
                            Unit.TrapUnit trap = m_Scene.fieldMngr.GetTrapFromSquareID(hunter.squareID);
                            if(trap != null && trap.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SulfurEarth))
                            {
                                // A burned hunter takes CalcLastDamage with 40, shown as fire
                                // damage.
                                BattleCalc.stLastAtkResult atkResult = BattleCalc.CalcLastDamage(hunter, 40);
                                hunter.SetDamageEffect(m_Scene.fieldMngr, atkResult.damage, Effect.DamageEffect.eExtraDamageType.Fire);
                                // メッセージを作成
                                Msg.MsgSender.GetInstance().SendFallSulfurEarthDamageMsg(hunter, atkResult);
                            }
                        }
                    }

                    // 発生罠を消す
                    for(int i = unitList.Count-1;i >= 0 ;i--)
                    {
                        // Goes backwards because _RemoveTrap removes entries from this same list.
                        Unit.UnitBase unit = unitList[i];
                        if(unit.unitType == Unit.eUnitType.Trap)
                        {
                            Unit.TrapUnit trap = (Unit.TrapUnit)unit;
                            if(trap != null && trap.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SulfurEarth))
                            {
                                // Every sulfur earth trap on the field is removed after the burn.
                                _RemoveTrap(trap);
                                trapCnt++;
                            }
                        }
                    }

                    // The erase message is sent only if a trap was actually removed.
                    if(trapCnt > 0)
                    {
                        Msg.MsgSender.GetInstance().SendEraseSulfurEarthMsg();
                    }
                }
                // 雷
                else if(fallTrap == 0x5000000000000000UL)
                {
                    // Each hunter takes thunder damage from the receivers next to it.
                    for(int i = 0;i < unitList.Count;i++)
                    {
                        Unit.UnitBase unit = unitList[i];
                        if((int)unit.unitType == (int)Unit.eUnitType.Hunter)
                        {
                            Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
                            // 周囲のマスを確認する
                            int thunderNum = 0;
                            // Every neighbouring receiver adds 30, so a hunter with receivers on
                            // two sides gets 60 passed to CalcLastDamage.
                            for(Common.Define.eDir dir = Common.Define.eDir.Up;dir <= Common.Define.eDir.Left;dir++)
                            {
                                // 周囲のマス
                                int aroundSquareID = FieldManager.GetNextSquareID(hunter.squareID, dir);
                                // トラップを取得
                                Unit.TrapUnit trap = m_Scene.fieldMngr.GetTrapFromSquareID(aroundSquareID);

                                if(trap != null && trap.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.ThunderReceiver))
                                {
                                    thunderNum += 30;
                                }
                            }

                            // 雷判定
                            if(thunderNum > 0)
                            {
                                // Only hunters with at least one neighbouring receiver are hit.
                                BattleCalc.stLastAtkResult atkResult = BattleCalc.CalcLastDamage(hunter, thunderNum);
                                hunter.SetDamageEffect(m_Scene.fieldMngr, atkResult.damage, Effect.DamageEffect.eExtraDamageType.Thunder);
                                // メッセージを作成
                                Msg.MsgSender.GetInstance().SendFallThunderReceiverDamageMsg(hunter, atkResult);
                            }
                        }
                    }

                    // 発生罠を消す
                    int trapCnt = 0;
                    // Backwards again because removal changes the list being walked.
                    for(int i = unitList.Count-1;i >= 0 ;i--)
                    {
                        Unit.UnitBase unit = unitList[i];
                        if(unit.unitType == Unit.eUnitType.Trap)
                        {
                            Unit.TrapUnit trap = (Unit.TrapUnit)unit;
                            if(trap != null && trap.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.ThunderReceiver))
                            {
                                _RemoveTrap(trap);
                                trapCnt++;
                            }
                        }
                    }

                    if(trapCnt > 0)
                    {
                        // 雷投雷罠を消す演出と音
                        Msg.MsgSender.GetInstance().SendEraseThunderReceiverMsg();
                    }
                }

                // EXATTACK_WAIT waits for the damage effects started here.
                m_StepEndStep = eStepEndStep.EXATTACK_WAIT;
            }
            break;

        case eStepEndStep.EXATTACK_WAIT:
            {
                // ダメージ演出終了待ち
                bool isAnimation = false;
                // Checks hunters and enemies only, and stops at the first damage effect still
                // playing.
                List<Unit.UnitBase> huntList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < huntList.Count;i++)
                {
                    Unit.UnitBase unit = huntList[i];
                    if( unit.unitType == Unit.eUnitType.Hunter || unit.unitType == Unit.eUnitType.Enemy)
                    {
                        Unit.BattleUnit battle = (Unit.BattleUnit)unit;
                        if(battle.IsAnimatingDamageEffect())
                        {
                            isAnimation = true;
                        }
                        if(isAnimation)
                            break;
                    }
                }

                // 演出終了
                if(!isAnimation)
                {
                    // Dead units are removed from the end of the list backwards, since _Dead takes
                    // them out of it.
                    for(int i = huntList.Count-1;i >= 0 ;i--)
                    {
                        Unit.UnitBase unit = huntList[i];
                        if( unit.unitType == Unit.eUnitType.Hunter || unit.unitType == Unit.eUnitType.Enemy)
                        {
                            Unit.BattleUnit battle = (Unit.BattleUnit)unit;

                            // 速攻で撃破したか？
                            if(!battle.isAlive)
                            {
                                // No killer is passed, because field effects caused this damage.
                                _Dead(battle, null);
                            }
                        }
                    }

                    // Turn-end damage and recovery come only after field-effect deaths are
                    // settled.
                    m_StepEndStep = eStepEndStep.DAMAGE_CHECK;
                }
            }
            break;

        case eStepEndStep.DAMAGE_CHECK:
            {
                // Applies each hunter's and enemy's turn-end recovery value, which may be
                // negative.
                List<Unit.UnitBase> huntList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < huntList.Count;i++)
                {
                    Unit.UnitBase unit = huntList[i];
                    if((int)unit.unitType == (int)Unit.eUnitType.Hunter)
                    {
                        Unit.HunterUnit hunter = (Unit.HunterUnit)unit;

                        // In Pink weather a hunter at maximum excitement dies at once instead of
                        // getting turn-end recovery.
                        if(m_Scene.GetWeather() == Hunting.eWeather.Pink && hunter.isExtacyMax)
                        {
                            // 興奮最大で即死
                            hunter.SetHP(0);
                            // The death effect plays here, and DAMAGE_WAIT waits on it before
                            // _Dead removes the hunter.
                            hunter.SetDeathEffect();

                            // メッセージを作成
                            Msg.MsgSender.GetInstance().SendPinkDeathMsg(hunter);
                        }
                        else
                        {
                            // 継続ダメージ処理
                            int recValue = hunter.GetTurnEndRecValue();
                            // A positive result shows healing, a negative one shows damage of that
                            // size, and 0 shows nothing.
                            BattleCalc.stRecResult result = BattleCalc.CalcRecovery(hunter, recValue, BattleCalc.eSource.Else, false);
                            // 回復
                            if(result.recovery > 0)
                            {
                                hunter.SetRecoveryEffect(result);
                            }
                            // ダメージ
                            else if(result.recovery < 0)
                            {
                                hunter.SetDamageEffect(m_Scene.fieldMngr, result.recovery * -1);
                            }
                        }
                    }
                    else if(unit.unitType == Unit.eUnitType.Enemy)
                    {
                        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;

                        // The enemy's turn-end value can be raised by 10 below before
                        // CalcRecovery.
                        int recValue = enemy.GetTurnEndRecValue();
                        // 機械人形は水たまりの上では回復
                        if(ZenbeZo.ZenbeZoManager.IsHavingStyle(enemy.zenbeZo, 0x1L << 16))
                        {
                            // Enemies with this style bit get the bonus only while standing on a
                            // water pool trap.
                            Unit.TrapUnit trap = m_Scene.fieldMngr.GetTrapFromSquareID(enemy.squareID);
                            if(trap != null && trap.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.WaterPool))
                            {
                                // +10 can turn damage into healing; -5 becomes +5.
                                recValue += 10;
                            }
                        }

                        // 継続ダメージ処理
                        BattleCalc.stRecResult result = BattleCalc.CalcRecovery(enemy, recValue, BattleCalc.eSource.Else, false);
                        // 回復
                        if(result.recovery > 0)
                        {
                            enemy.SetRecoveryEffect(result);
                        }
                        // ダメージ
                        else if(result.recovery < 0)
                        {
                            // A negative recovery is shown as damage with its sign flipped.
                            enemy.SetDamageEffect(m_Scene.fieldMngr, result.recovery * -1);
                        }
                    }
                }

                // DAMAGE_WAIT waits for the recovery, damage and death effects started here.
                m_StepEndStep = eStepEndStep.DAMAGE_WAIT;
            }
            break;

        case eStepEndStep.DAMAGE_WAIT:
            {
                // ダメージ演出終了待ち
                bool isAnimation = false;
                // Recovery, damage and death effects all count as still running.
                List<Unit.UnitBase> huntList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < huntList.Count;i++)
                {
                    Unit.UnitBase unit = huntList[i];
                    if( unit.unitType == Unit.eUnitType.Hunter || unit.unitType == Unit.eUnitType.Enemy)
                    {
                        Unit.BattleUnit battle = (Unit.BattleUnit)unit;

                        if(battle.IsAnimatingRecoveryEffect())
                        {
                            isAnimation = true;
                        }
                        if(battle.IsAnimatingDamageEffect())
                        {
                            isAnimation = true;
                        }
                        if(battle.IsAnimatingDeathEffect())
                        {
                            isAnimation = true;
                        }
                        if(isAnimation)
                            break;
                    }
                }

                // 演出終了
                if(!isAnimation)
                {
                    // Removes every dead unit backwards after all effects end.
                    for(int i = huntList.Count-1;i >= 0 ;i--)
                    {
                        Unit.UnitBase unit = huntList[i];
                        if( unit.unitType == Unit.eUnitType.Hunter || unit.unitType == Unit.eUnitType.Enemy)
                        {
                            Unit.BattleUnit battle = (Unit.BattleUnit)unit;

                            // 速攻で撃破したか？
                            if(!battle.isAlive)
                            {
                                _Dead(battle, null);
                            }
                        }
                    }

                    // Enemy skills run only after turn-end deaths are settled.
                    m_StepEndStep = eStepEndStep.SKILL_CHECK;
                }
            }
            break;

            // Runs several skill groups in order: barrier change, harvest, help, trap drop,
            // weather, then rain pools. Within a group at most one enemy acts, because each
            // success breaks out of its loop.
            case eStepEndStep.SKILL_CHECK:
            {
                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

                // バリア切り替え
                for(int i = 0;i < unitList.Count;i++)
                {
                    Unit.UnitBase unit = unitList[i];
                    if(unit.unitType != Unit.eUnitType.Enemy)
                        continue;

                    Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;

                    // An enemy with this style bit changes its barrier on a roll below 30.
                    if(ZenbeZo.ZenbeZoManager.IsHavingStyle(enemy.zenbeZo, 0x1L << 0x20))    // バリア切り替えスキル
                    {
                        int rand = Lib.Calc.GetRand100();
                        if(rand < 30)
                        {
                            enemy.ChangeBarrier();
                            // 使用アイコン演出
                            enemy.SetAppearEffect(Effect.AppearEffect.eAppearType.BarrierChange);
                            // メッセージを表示
                            Msg.MsgSender.GetInstance().SendBarrierChangeMsg(enemy);
                            // Only the first enemy whose roll succeeds changes its barrier this
                            // step.
                            break;
                        }
                    }
                }

                // 収穫
                for(int i = 0;i < unitList.Count;i++)
                {
                    Unit.UnitBase unit = unitList[i];
                    if(unit.unitType != Unit.eUnitType.Enemy)
                        continue;

                    Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;

                    // An enemy with this habit replaces trees on a roll below 40.
                    if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000100000000000UL))    // 収穫スキル
                    {
                        int rand = Lib.Calc.GetRand100();
                        if(rand < 40)
                        {
                            // 収穫
                            m_Scene.fieldMngr.ReplaceTree();

                            // 収穫メッセージ
                            Msg.MsgSender.GetInstance().SendReplaceTreeMsg(enemy);
                            break;
                        }
                    }
                }

                // 救援
                if(StageGenerator.IsHelpSuccess())
                {
                    // Help only happens when StageGenerator allows it; each helper habit then has
                    // its own roll, and the first success ends the group.
                    for(int i = 0;i < unitList.Count;i++)
                    {
                        Unit.UnitBase unit = unitList[i];
                        if(unit.unitType != Unit.eUnitType.Enemy)
                            continue;

                        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
                        // Each helper habit calls StageGenerator.Help with its own help type and
                        // plays the move sound.
                        if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000004000000UL))   // 亡霊
                        {
                            int rand = Lib.Calc.GetRand100();
                            // A roll below 25 succeeds.
                            if(rand < 25)
                            {
                                // 奴隷を発動
                                StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Slave);
                                Lib.Audio.GetClass().PlaySE("MoveSE");

                                Msg.MsgSender.GetInstance().SendJoinMsg();
                                break;
                            }
                        }
                        else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000008000000UL))   // 天使
                        {
                            int rand = Lib.Calc.GetRand100();
                            if(rand < 25)
                            {
                                // 天使を発動
                                StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Angel);
                                Lib.Audio.GetClass().PlaySE("MoveSE");

                                Msg.MsgSender.GetInstance().SendJoinMsg();
                                break;
                            }
                        }
                        else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000010000000UL))   // 忍び寄り蝙蝠
                        {
                            // This and several helpers below are skipped while the enemy has the
                            // Empty status.
                            if(enemy.IsAbnormal(Unit.eAbnormal.Empty) == false)
                            {
                                int rand = Lib.Calc.GetRand100();
                                if(rand < 25)
                                {
                                    // 蝙蝠を発動
                                    StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Bat);
                                    Lib.Audio.GetClass().PlaySE("MoveSE");

                                    Msg.MsgSender.GetInstance().SendJoinMsg();
                                    break;
                                }
                            }
                        }
                        else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000020000000UL))   // 友人
                        {
                            if(enemy.IsAbnormal(Unit.eAbnormal.Empty) == false)
                            {
                                int rand = Lib.Calc.GetRand100();
                                // This helper has a 50 percent roll and sends its own join
                                // message.
                                if(rand < 50)
                                {
                                    // 速人を発動
                                    StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Friend);
                                    Lib.Audio.GetClass().PlaySE("MoveSE");

                                    Msg.MsgSender.GetInstance().SendJoinFriendMsg();
                                    break;
                                }
                            }
                        }
                        else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000040000000UL))   // 人食い鼠
                        {
                            if(enemy.IsAbnormal(Unit.eAbnormal.Empty) == false)
                            {
                                int rand = Lib.Calc.GetRand100();
                                // A roll below 40 succeeds here.
                                if(rand < 40)
                                {
                                    // 鼠を発動
                                    StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Rat);
                                    Lib.Audio.GetClass().PlaySE("MoveSE");

                                    Msg.MsgSender.GetInstance().SendJoinMsg();
                                    break;
                                }
                            }
                        }
                        else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000080000000UL))   // 生物学的研究者
                        {
                            // A roll below 25; the join message names the enemy.
                            int rand = Lib.Calc.GetRand100();
                            if(rand < 25)
                            {
                                // 生物学的複合体を発動
                                StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Bio);
                                Lib.Audio.GetClass().PlaySE("MoveSE");

                                Msg.MsgSender.GetInstance().SendJoinBioMsg(enemy);
                                break;
                            }
                        }
                        else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000100000000UL))   // ウサギな彼女
                        {
                            // ウサギ男に変える
                            StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Rabbit);
                            // This branch has no roll, so it fires whenever help is allowed, and
                            // it plays the transform sound instead of the move sound.
                            Lib.Audio.GetClass().PlaySE("TransformSE");
                            Msg.MsgSender.GetInstance().SendJoinRabbitMsg(enemy);
                            break;
                        }
                        else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000200000000UL))   // ちよし君
                        {
                            if(enemy.IsAbnormal(Unit.eAbnormal.Empty) == false)
                            {
                                int rand = Lib.Calc.GetRand100();
                                // A roll below 25, skipped while the enemy has the Empty status.
                                if(rand < 25)
                                {
                                    // ポリするを発動
                                    StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Police);
                                    Lib.Audio.GetClass().PlaySE("MoveSE");

                                    Msg.MsgSender.GetInstance().SendJoinMsg();
                                    break;
                                }
                            }
                        }
                        else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000400000000UL)) // ゾンビ
                        {
                            // A roll below 40 with no status check.
                            int rand = Lib.Calc.GetRand100();
                            if(rand < 40)
                            {
                                // 追加ゾンビを発動
                                StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Zombie);
                                Lib.Audio.GetClass().PlaySE("MoveSE");

                                Msg.MsgSender.GetInstance().SendJoinMsg();
                                break;
                            }
                        }
                    }
                }

                // 岩を落とす
                for(int i = 0;i < unitList.Count;i++)
                {
                    // Trap-dropping group; the first enemy that drops something ends it.
                    Unit.UnitBase unit = unitList[i];
                    if(unit.unitType != Unit.eUnitType.Enemy)
                        continue;

                    Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;

                    // Needs both IsFallAroundSuccess and the Fear status before a rock is dropped.
                    if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000200000000000UL)) // 不眠鳥・土中
                    {
                        // 周辺に罠を設置
                        if(StageGenerator.IsFallAroundSuccess(m_Scene.fieldMngr))
                        {
                            // 不眠時で成功判定
                            if(enemy.IsAbnormal(Unit.eAbnormal.Fear))
                            {
                                // 石を落とす
                                Unit.TrapUnit rockTrap = StageGenerator.FallRock(m_Scene.fieldMngr);
                                // The rock from FallRock gets its throw effect at once, and
                                // SKILL_WAIT waits for it.
                                rockTrap.SetThrowEffect();

                                // メッセージを作成
                                Msg.MsgSender.GetInstance().SendFallRockMsg(enemy);
                                break;
                            }
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000400000000000UL)) // ユグドラシル
                    {
                        // 周辺に罠を設置
                        if(StageGenerator.IsFallAroundSuccess(m_Scene.fieldMngr))
                        {
                            // 不眠時で成功判定
                            if(enemy.IsAbnormal(Unit.eAbnormal.Fear))
                            {
                                // Same gates as the rock; a nest trap is dropped.
                                Unit.TrapUnit trap = StageGenerator.FallNest(m_Scene.fieldMngr);
                                trap.SetThrowEffect();
                                // メッセージを作成
                                Msg.MsgSender.GetInstance().SendFallNestMsg(enemy);
                                break;
                            }
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000800000000000UL)) // 神主
                    {
                        // ランダムで罠を設置
                        if(StageGenerator.IsFallRandomSuccess(m_Scene.fieldMngr))
                        {
                            // フィールド上で成功判定
                            if(enemy.IsAbnormal(Unit.eAbnormal.Fear))
                            {
                                // Needs IsFallRandomSuccess and Fear; a pool trap is dropped.
                                Unit.TrapUnit poolTrap = StageGenerator.FallPool(m_Scene.fieldMngr);
                                poolTrap.SetThrowEffect();
                                // メッセージを作成
                                Msg.MsgSender.GetInstance().SendFallPoolMsg(enemy);
                                break;
                            }
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4001000000000000UL)) // 鵠の目鶏の手
                    {
                        // ランダムでフィールド罠爆発
                        if(StageGenerator.IsFallRandomSuccess(m_Scene.fieldMngr))
                        {
                            // フィールド上で成功判定
                            int rand = Lib.Calc.GetRand100();
                            // After IsFallRandomSuccess a roll below 40 sets off explosions
                            // through FallExplosion, which returns nothing to animate here.
                            if(rand < 40)
                            {
                                StageGenerator.FallExplosion(m_Scene.fieldMngr);
                                // メッセージを作成
                                Msg.MsgSender.GetInstance().SendFallExplosionMsg(enemy);
                                break;
                            }
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4100000000000000UL)) // ガール・ハント・ゴール
                    {
                        // フィールド桃っ子罠
                        if(m_Scene.GetWeather() == eWeather.Pink)
                        {
                            // ランダムで罠を設置
                            if(StageGenerator.IsFallRandomSuccess(m_Scene.fieldMngr))
                            {
                                // Works only in Pink weather, then needs IsFallRandomSuccess and a
                                // roll below 50.
                                int rand = Lib.Calc.GetRand100();
                                if(rand < 50)
                                {
                                    Unit.TrapUnit pinkTrap = StageGenerator.FallPink(m_Scene.fieldMngr);
                                    pinkTrap.SetThrowEffect();
                                    // メッセージを作成
                                    Msg.MsgSender.GetInstance().SendFallPinkMsg(enemy);
                                    break;
                                }
                            }
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4002000000000000UL))
                    {
                        // ランダムで罠を設置
                        if(StageGenerator.IsFallRandomSuccess(m_Scene.fieldMngr))
                        {
                            // フィールド上で成功判定
                            if(enemy.IsAbnormal(Unit.eAbnormal.Fear))
                            {
                                // Needs IsFallRandomSuccess, Fear and a roll below 50 before an
                                // acid pool is dropped.
                                int rand = Lib.Calc.GetRand100();
                                if(rand < 50)
                                {
                                    Unit.TrapUnit trap = StageGenerator.FallAcidPool(m_Scene.fieldMngr);
                                    trap.SetThrowEffect();
                                    // メッセージを作成
                                    Msg.MsgSender.GetInstance().SendFallAcidPoolMsg(enemy);
                                    break;
                                }
                            }
                        }
                    }
                }

                // 天候変化
                bool isFallCureZone = false;
                // Set whenever an enemy changes the weather or grows cherries, which stops the
                // rain-pool drops below for this step.
                for(int i = 0;i < unitList.Count;i++)
                {
                    Unit.UnitBase unit = unitList[i];
                    if(unit.unitType != Unit.eUnitType.Enemy)
                        continue;

                    Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;

                    // On a roll below 40 this enemy switches Storm on, or back to Sunny if it is
                    // already Storm.
                    if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4020000000000000UL))    // 雨ガエル
                    {
                        int rand = Lib.Calc.GetRand100();
                        if(rand < 40)
                        {
                            if(m_Scene.GetWeather() != eWeather.Storm)
                            {
                                m_Scene.ChangeWeather(eWeather.Storm);

                                isFallCureZone = true;
                                // 天候メッセージ
                                Msg.MsgSender.GetInstance().SendWeatherMsg(enemy, eWeather.Storm);
                                break;
                            }
                            else
                            {
                                m_Scene.ChangeWeather(eWeather.Sunny);
                                isFallCureZone = true;
                                // 天候メッセージ
                                Msg.MsgSender.GetInstance().SendWeatherMsg(enemy, eWeather.Sunny);
                                break;
                            }
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4004000000000000UL))    // レインボー商人
                    {
                        // 不眠で雨以外
                        if(enemy.IsAbnormal(Unit.eAbnormal.Fear) && m_Scene.GetWeather() != eWeather.Rain)
                        {
                            // Needs Fear and non-Rain weather, then a roll below 60 sets Rain.
                            int rand = Lib.Calc.GetRand100();
                            if(rand < 60)
                            {
                                m_Scene.ChangeWeather(eWeather.Rain);

                                isFallCureZone = true;
                                // 天候メッセージ
                                Msg.MsgSender.GetInstance().SendWeatherMsg(enemy, eWeather.Rain);
                                break;
                            }
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4008000000000000UL))    // 霧取り鍾恋主
                    {
                        // 不眠で霧以外
                        if(enemy.IsAbnormal(Unit.eAbnormal.Fear) && m_Scene.GetWeather() != eWeather.Mist)
                        {
                            // Needs Fear and non-Mist weather, then a roll below 40.
                            int rand = Lib.Calc.GetRand100();
                            if(rand < 40)
                            {
                                m_Scene.ChangeWeather(eWeather.Mist);

                                isFallCureZone = true;
                                // 天候メッセージ
                                Msg.MsgSender.GetInstance().SendWeatherMsg(enemy, eWeather.Mist);
                                break;
                            }
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4010000000000000UL))    // 酸の肆
                    {
                        // 不眠で酸雨以外
                        if(enemy.IsAbnormal(Unit.eAbnormal.Fear) && m_Scene.GetWeather() != eWeather.AcidRain)
                        {
                            // Needs Fear and non-AcidRain weather, then a roll below 50.
                            int rand = Lib.Calc.GetRand100();
                            if(rand < 50)
                            {
                                m_Scene.ChangeWeather(eWeather.AcidRain);

                                isFallCureZone = true;
                                // 天候メッセージ
                                Msg.MsgSender.GetInstance().SendWeatherMsg(enemy, eWeather.AcidRain);
                                break;
                            }
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4080000000000000UL))    // 淫月汰
                    {
                        // Sets Pink with no roll when the weather is not already Pink.
                        if(m_Scene.GetWeather() != eWeather.Pink)
                        {
                            m_Scene.ChangeWeather(eWeather.Pink);

                            isFallCureZone = true;
                            // 天候メッセージ
                            Msg.MsgSender.GetInstance().SendWeatherMsg(enemy, eWeather.Pink);
                            break;
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4200000000000000UL))   // チエリーモンキー
                    {
                        int rand = Lib.Calc.GetRand100();
                        if(rand < 50)
                        {
                            // A roll below 50 grows cherries instead of changing weather, and
                            // still sets the flag.
                            ZenbeZo.eTrap growTrapID = m_Scene.fieldMngr.GrowCherry();

                            isFallCureZone = true;
                            // 天候メッセージ
                            Msg.MsgSender.GetInstance().SendCherryMsg(growTrapID);
                            break;
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4400000000000000UL))   // 雪てるてる
                    {
                        // Sets Brizzard with no roll when not already active; blizzard damage
                        // starts from the next EXATTACK_CHECK.
                        if(m_Scene.GetWeather() != eWeather.Brizzard)
                        {
                            m_Scene.ChangeWeather(eWeather.Brizzard);
                            isFallCureZone = true;
                            // 天候メッセージ
                            Msg.MsgSender.GetInstance().SendWeatherMsg(enemy, eWeather.Brizzard);
                            break;
                        }
                    }
                    else if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x6000000000000000UL))   // 草もちまろ
                    {
                        // Needs Fear and non-VenomMist weather, then a roll below 40.
                        if(enemy.IsAbnormal(Unit.eAbnormal.Fear) && m_Scene.GetWeather() != eWeather.VenomMist)
                        {
                            int rand = Lib.Calc.GetRand100();
                            if(rand < 40)
                            {
                                m_Scene.ChangeWeather(eWeather.VenomMist);
                                isFallCureZone = true;
                                // 天候メッセージ
                                Msg.MsgSender.GetInstance().SendWeatherMsg(enemy, eWeather.VenomMist);
                                break;
                            }
                        }
                    }
                }

                // 雨＆プール罠
                if(m_Scene.GetWeather() == eWeather.Rain && !isFallCureZone)
                {
                    // ランダムで罠を設置
                    if(StageGenerator.IsFallRandomSuccess(m_Scene.fieldMngr))
                    {
                        // In Rain, with no weather change this step, a pool drops when
                        // IsFallRandomSuccess passes and the roll is below 50.
                        int rand = Lib.Calc.GetRand100();
                        if(rand < 50)
                        {
                            Unit.TrapUnit poolTrap = StageGenerator.FallPool(m_Scene.fieldMngr);
                            poolTrap.SetThrowEffect();
                            // メッセージを作成
                            Msg.MsgSender.GetInstance().SendFallPoolMsg();
                        }
                    }
                }
                else if(m_Scene.GetWeather() == eWeather.AcidRain && !isFallCureZone)
                {
                    // ランダムで罠を設置
                    if(StageGenerator.IsFallRandomSuccess(m_Scene.fieldMngr))
                    {
                        // Acid rain drops an acid pool under the same two checks.
                        int rand = Lib.Calc.GetRand100();
                        if(rand < 50)
                        {
                            Unit.TrapUnit trap = StageGenerator.FallAcidPool(m_Scene.fieldMngr);
                            trap.SetThrowEffect();
                            // メッセージを作成
                            Msg.MsgSender.GetInstance().SendFallAcidPoolMsg();
                        }
                    }
                }


                // SKILL_WAIT waits for every thrown trap to land.
                m_StepEndStep = eStepEndStep.SKILL_WAIT;
            }
            break;
        
        case eStepEndStep.SKILL_WAIT:
            {
                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

                bool isAnimation = false;
                // Every trap on the field is checked, including ones dropped in earlier groups of
                // this step.
                for(int i = 0;i < unitList.Count;i++)
                {
                    Unit.UnitBase unit = unitList[i];
                    if(unit.unitType == Unit.eUnitType.Trap)
                    {
                        Unit.TrapUnit trap = (Unit.TrapUnit)unit;
                        if(trap.IsAnimatingThrowEffect())
                        {
                            isAnimation = true;
                        }
                    }
                }
                
                // 演出終了
                if(!isAnimation)
                {
                    // Status cures run only after all throws have landed.
                    m_StepEndStep = eStepEndStep.ABNORMAL_CHECK;
                }
            }
            break;

        case eStepEndStep.ABNORMAL_CHECK:
            {
                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

                // Two parallel lists: entry k of cureUnit was cured of entry k of cureAbnormal, so
                // one unit can appear more than once.
                List<Unit.BattleUnit> cureUnit = new List<Unit.BattleUnit>();
                List<Unit.eAbnormal> cureAbnormal = new List<Unit.eAbnormal>();

                // ターン終了時状態異常回復スキル
                for(int i = 0;i < unitList.Count;i++)
                {
                    // Only hunters and enemies are checked for cures.
                    Unit.UnitBase unit = unitList[i];
                    if((int)unit.unitType == (int)Unit.eUnitType.Hunter
                       || unit.unitType == Unit.eUnitType.Enemy)
                    {
                        Unit.BattleUnit b = (Unit.BattleUnit)unit;

                        // 全状態異常について調べる
                        for(int n = 0; n < 30;n++)
                        {
                            // 回復
                            bool isCured = b.AutoCureAbnormal((Unit.eAbnormal)n);
                            // Tries each status index from 0 to 29 and records every cure reported
                            // as true.
                            if(isCured)
                            {
                                cureUnit.Add(b);
                                cureAbnormal.Add((Unit.eAbnormal)n);
                            }
                        }
                    }
                }
                // One combined message covers every cure, and it is sent only when something was
                // cured.
                if(cureUnit.Count > 0)
                {
                    // メッセージを作成
                    Msg.MsgSender.GetInstance().SendTurnEndCureMsg(cureUnit.ToArray(), cureAbnormal.ToArray());
                }

                m_StepEndStep = eStepEndStep.MSGWAIT;
            }
            break;

        case eStepEndStep.MSGWAIT:
            {
                // EndStep on the field manager runs only after the window closes, so every
                // end-of-step message has been shown first.
                if(!Msg.MsgSender.GetInstance().window.isDraw)
                {
                    m_Scene.fieldMngr.EndStep();

                    m_StepEndStep = eStepEndStep.END;
                }
            }
            break;

        case eStepEndStep.END:
            {
                // Rebuilds the game-end flags after turn-end deaths and summons.
                _CheckMapEnd();

                List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;
                for(int i = 0;i < unitList.Count;i++)
                {
                    Unit.UnitBase c = unitList[i];
                    c.ClearRoute();
                }

                m_StepEndStep = eStepEndStep._NONE;

                // Returned once; m_StepEndStep is now _NONE.
                return true;
            }
        }

        return false;
    }

    //===========================
    // ゲーム終了検知
    //===========================

    //<--ゲームクリア検知
    public bool IsMapClear()
    {
        // True when the last _CheckMapEnd found enemies gone while at least one hunter was free.
        return ChkFlag(FLAG_CLEAR);
    }
    
    //<--ゲームオーバー検知  
    public bool IsGameOver()
    {
        // Game over covers both the all-dead and the starvation flag.
        if( ChkFlag(FLAG_ALLDEAD) || ChkFlag(FLAG_STARVATION) )
        {
            return true;
        }

        return false;
    }
    
    //<--全滅
    public bool IsAllDead()
    {
        if( ChkFlag(FLAG_ALLDEAD) )
        {
            return true;
        }

        return false;
    }

	//<--餓死
	public bool IsStarvation()
    {
		if( ChkFlag(FLAG_STARVATION) )
        {
			return true;
		}

		return false;
	}

    //<--全滅処理（リタイア）
    public void AllDead()
    {
        // Public entry for retiring, which removes every hunter; it does not change the flags.
        _AllDead();
    }

    //<--指定対象のHP判定
    private void _Dead(Unit.BattleUnit target, Unit.BattleUnit killer)
    {
        // Enemy deaths record a kill, the bestiary entry and an analysis event; hunter deaths
        // return equipment and pet. Both then remove and destroy the unit and recheck the power
        // balance.
        if(target == null)
            return;

        // ユニットリスト取得
        List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

        // 倒したのがハンター
        if(target.unitType == Unit.eUnitType.Enemy)
        {
            // 敵キル登録
            DataCenter.GetInstance().KillEnemy((Unit.EnemyUnit)target);

            // 狩猟録に登録
            Storage.Library.GetInstance().Beat(target.zenbeZo);

            // 特定モンスター撃破で起動
            if(ZenbeZo.ZenbeZoManager.IsHavingHabit(target.zenbeZo, 0x4000000000000002UL))
            {
                // When an enemy with this habit dies, every remaining enemy gets ChangeFear(true,
                // false).
                for(int i = 0;i < unitList.Count;i++)
                {
                    Unit.UnitBase unit = unitList[i];
                    if(unit.unitType != Unit.eUnitType.Enemy)
                        continue;

                    Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;

                    enemy.ChangeFear(true, false);
                }
            }

            // 解析　敵撃破
            Analyze.PlayerAnalyze.GetClass().PostStart();
            // This event uses the RareMonster type and is sent for every enemy kill.
            Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.RareMonster, target.zenbeZo);
            Analyze.PlayerAnalyze.GetClass().PostEnd();
        }
        // 倒されたのが狩人
        else
        {
            // 狩人に装備していた武器を回収
            ushort weaponID = target.param.weaponID;
            // An ID of 0 means nothing is equipped, so nothing is recycled.
            if(weaponID > 0)
            {
                Storage.ItemStorage.GetInstance().AddRecycleItem(weaponID);
            }

            // 狩人に装備していたアクセを回収
            ushort accID = target.param.accessoryID;
            if(accID > 0)
            {
                Storage.ItemStorage.GetInstance().AddRecycleItem(accID);
            }

            // 狩人についていたペットを開放
            ushort petID = target.param.petID;
            if(petID > 0)
            {
                // A single hunter death returns the pet through AddComeBackPet.
                Storage.ItemStorage.GetInstance().AddComeBackPet(petID);
            }
            // 解析　狩人死亡
            Analyze.PlayerAnalyze.GetClass().PostStart();
            // The death event records the current stage ID, not the hunter.
            Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.DieUnit, DataCenter.GetInstance().stageID);
            Analyze.PlayerAnalyze.GetClass().PostEnd();
        }

        // 撃破したユニットを解除
        if(killer)
        {
            // The implicit Unity bool test skips a null killer; a given killer clears its own
            // reference to the dead target.
            killer.SetAtkTargetNull(target);
        }

        // 解放されないので解放
        target.ReleaseCatch();

        // リストから除去
        unitList.Remove(target);
        // 状態を持たせているので
        target.CheckAutoRelease();

        // オブジェクト破棄
        GameObject.Destroy(target.gameObject);

        // Removing an enemy can leave exactly one, so that last enemy may now get fear.
        _CheckPowerBalance();
    }

    /// <summary>
    /// Removes every hunter at once for a retire: equipment is recycled and pets go back through
    /// AddPet; no analysis event or power check runs.
    /// </summary>
    private void _AllDead()
    {
        // ユニットリスト取得
        List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

        // Walks backwards because each hunter is removed from the list inside the loop.
        for(int i = unitList.Count-1;i >= 0 ;i--)
        {
            if(unitList[i].unitType != Unit.eUnitType.Hunter)
                continue;

            Unit.HunterUnit hunter = (Unit.HunterUnit)(unitList[i]);

            // 狩人に装備していた武器を回収
            ushort weaponID = hunter.param.weaponID;
            if(weaponID > 0)
            {
                Storage.ItemStorage.GetInstance().AddRecycleItem(weaponID);
            }

            // 狩人に装備していたアクセを回収
            ushort accID = hunter.param.accessoryID;
            if(accID > 0)
            {
                Storage.ItemStorage.GetInstance().AddRecycleItem(accID);
            }

            // 狩人についていたペットを開放
            ushort petID = hunter.param.petID;
            if(petID > 0)
            {
                // Here the pet goes back through AddPet, unlike the AddComeBackPet call in _Dead.
                Storage.ItemStorage.GetInstance().AddPet(petID);
            }

            // 解放されないので解放
            hunter.ReleaseCatch();

            // リストから除去
            unitList.Remove(hunter);
            // 状態を持たせているので
            hunter.CheckAutoRelease();

            // オブジェクト破棄
            GameObject.Destroy(hunter.gameObject);
        }
    }

    // 逃走
    private void _Escape(Unit.BattleUnit target)
    {
        // Removes a unit that left the field without counting it as a kill. zenbeZo is still read
        // after Destroy, which is allowed because Unity destroys objects at the end of the frame.
        if(target == null)
            return;

        // ユニットリスト取得
        List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

        // 解放されないので解放
        target.ReleaseCatch();

        // リストから除去
        unitList.Remove(target);
        // 状態を持たせているので
        target.CheckAutoRelease();

        // オブジェクト破棄
        GameObject.Destroy(target.gameObject);

        // 特定モンスター撃破で起動
        if(ZenbeZo.ZenbeZoManager.IsHavingHabit(target.zenbeZo, 0x4000000000000002UL))
        {
            // The same habit reaction as a kill in _Dead: remaining enemies get ChangeFear(true,
            // false) when this enemy escapes.
            for(int i = 0;i < unitList.Count;i++)
            {
                Unit.UnitBase unit = unitList[i];
                if(unit.unitType != Unit.eUnitType.Enemy)
                    continue;

                Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;

                enemy.ChangeFear(true, false);
            }
        }

        // An escape can leave one enemy, so the balance check runs here too.
        _CheckPowerBalance();
    }

    // 拘束判定
    private BattleCalc.stTrappedResult _CheckTrapped(Unit.BattleUnit btUnit)
    {
        // 初期化
        BattleCalc.stTrappedResult ret;
        // trapID 0 and isSuccess false are returned whenever any check below stops early.
        ret.trapID = 0;
        ret.isSuccess = false;
        
        // 攻撃対象が目的地にいない場合は判定をしない
        if(!btUnit.isRouteExist)
            return ret;

        // 選択したのが罠のマスなら
        Unit.TrapUnit trap = m_Scene.fieldMngr.GetTrapFromSquareID(btUnit.squareID);
        // A unit without a trap on its square cannot be trapped.
        if(trap == null)
            return ret;

        // 罠データを取得
        if(!ZenbeZo.ZenbeZoManager.GetTrapData(trap.zenbeZo).isTrap)    // 罠じゃなければここで終了
            return ret;

        // 捕縛判定
        ret = BattleCalc.CalcTrapped(btUnit, trap.zenbeZo);

        // CalcTrapped decides the trap ID and success for trap units whose data marks them as
        // traps.
        return ret;
    }

    // 捕縛発動
    private void _Trapped(Unit.BattleUnit btUnit)
    {
        // Applies the trap on the unit's square by trap ID; every effect is followed by removing
        // consumable traps.
        Unit.TrapUnit trap = m_Scene.fieldMngr.GetTrapFromSquareID(btUnit.squareID);

        // 罠データを取得
        ZenbeZo.stTrapData trapData = ZenbeZo.ZenbeZoManager.GetTrapData(trap.zenbeZo);

        // ケモノ罠
        if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.BearTrap)
           || trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.IceFloor)) // 凍土
        {
            // Set to true, isCatched skips DontMove; only a hunter under the Cheese cook power
            // gets that.
            bool isCatched = false;
            // 狩人かつチーズ調理の場合は足止めしない
            if(btUnit.unitType == Unit.eUnitType.Hunter
               && DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Cheese)
            {
                isCatched = true;
            }

            // 捕縛
            if(isCatched == false)
            {
                // 捕縛
                btUnit.SetAbnormal(Unit.eAbnormal.DontMove);
            }
        }
        else if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.VenomMad))         // 猛毒原液
        {
            // A hunter with AntiVenom or the Cheese cook power does not get Venom.
            bool isCatched = false;
            // 狩人かつチーズ調理の場合は毒にならない
            if(btUnit.unitType == Unit.eUnitType.Hunter)
            {
                Unit.HunterUnit hunter = (Unit.HunterUnit)btUnit;
                if(hunter.IsHavingSkill(ZenbeZo.eSkill.AntiVenom)
                   || DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Cheese)
                {
                    isCatched = true;
                }
            }

            // 捕縛
            if(isCatched == false)
            {
                // 捕縛
                btUnit.SetAbnormal(Unit.eAbnormal.Venom);
            }
        }
        else if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.HotSpring))
        {
            // 携帯食料消費
            m_Scene.statusWindow.ChangeRestFood(-1);
        }
        else if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SummonTerritory))
        {
            // 追加モンスター
            StageGenerator.Help(m_Scene.fieldMngr, StageGenerator.eHelpType.Summon);
        }
        else if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SpiderNet))          // 蜘蛛巣
        {
            // Spider nets skip SpiderNet only for hunters under Cheese.
            bool isCatched = false;
            // 狩人かつチーズ調理の場合は捕縛しない
            if(btUnit.unitType == Unit.eUnitType.Hunter
               && DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Cheese)
            {
                isCatched = true;
            }

            // 捕縛
            if(isCatched == false)
            {
                // 捕縛
                btUnit.SetAbnormal(Unit.eAbnormal.SpiderNet);
            }
        }
        else if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.MoonLight))          // 月光
        {
            // 敵限定
            if(btUnit.unitType == Unit.eUnitType.Enemy)
            {
                Unit.EnemyUnit enemy = (Unit.EnemyUnit)btUnit;
                // Only enemies with either style bit get MoonLight; hunters and other enemies are
                // untouched.
                if(enemy.IsHavingStyle(0x1L << 0x1e) || enemy.IsHavingStyle(0x1L << 0x1f))
                {
                    // 狼男
                    btUnit.SetAbnormal(Unit.eAbnormal.MoonLight);
                }
            }
        }
        else if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.Hole))
        {
            // A Hole sets HP to 0 unless the unit is a hunter with AntiDeath or the Cheese cook
            // power.
            bool isCatched = false;
            // 狩人かつチーズ調理の場合は死なない
            if(btUnit.unitType == Unit.eUnitType.Hunter)
            {
                Unit.HunterUnit hunter = (Unit.HunterUnit)btUnit;
                if(hunter.IsHavingSkill(ZenbeZo.eSkill.AntiDeath)
                   || DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Cheese)
                {
                    isCatched = true;
                }
            }

            // ダメージ（defは無視）
            if(isCatched == false)
            {
                // 死亡演出
                btUnit.SetHP(0);
            }
        }
        else if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.AcidPool))
        {
            // The acid pool uses the same AntiDeath or Cheese protection as the Hole.
            bool isCatched = false;
            // 狩人かつチーズ調理の場合は死なない
            if(btUnit.unitType == Unit.eUnitType.Hunter)
            {
                Unit.HunterUnit hunter = (Unit.HunterUnit)btUnit;
                if(hunter.IsHavingSkill(ZenbeZo.eSkill.AntiDeath)
                   || DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Cheese)
                {
                    isCatched = true;
                }
            }

            // ダメージ（defは無視）
            if(isCatched == false)
            {
                // Units with this style bit take a -20 recovery instead of dying; a negative
                // result is shown as damage.
                if(ZenbeZo.ZenbeZoManager.IsHavingStyle(btUnit.zenbeZo, (0x1L << 35)))
                {
                    // 通常，:対象マックスHPの最大20％固定ダメージを与える（防御無視）
                    BattleCalc.stRecResult result = BattleCalc.CalcRecovery(btUnit, -20, BattleCalc.eSource.Else, false);
                    if(result.recovery < 0)
                    {
                        btUnit.SetDamageEffect(m_Scene.fieldMngr, result.recovery * -1);
                    }
                }
                else
                {
                    // 死亡演出
                    btUnit.SetHP(0);
                }
                // The acid flag is set on every unaffected unit, whether it died or only took
                // damage.
                btUnit.isAcidFallen = true;
            }
        }
        else if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.PictureH)) // エロいポスター
        {
            // One excitement step; a gain shows a power-up effect with the per-level bonus times
            // levels.
            int extacyResult = BattleCalc.CalcExtacy(btUnit, 1, BattleCalc.eSource.Else);
            if(extacyResult > 0)
            {
                int atkUpValue = btUnit.GetAtkUpValueByExtacy() * extacyResult;
                btUnit.SetPowerUpEffect(Effect.PowerUpEffect.ePWType.Extacy, atkUpValue);
            }
        }
        else if(trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.Explosion))
        {
            // HP１を残し
            btUnit.SetHP(1);
        }

        // 罠に区分されるもので、消耗品フラグがついていれば消える
        if(trapData.isConsumable)
        {
            // Consumable traps are removed after their effect, whatever unit triggered them.
            _RemoveTrap(trap);
        }
    }

    /// <summary>
    /// Called when a trap fails; it removes the trap on the unit's square only when it is
    /// consumable.
    /// </summary>
    private void _FailTrapped(Unit.BattleUnit btUnit)
    {
        Unit.TrapUnit trap = m_Scene.fieldMngr.GetTrapFromSquareID(btUnit.squareID);

        // 消耗品フラグがついていれば消える
        if(ZenbeZo.ZenbeZoManager.GetTrapData(trap.zenbeZo).isConsumable)
        {
            _RemoveTrap(trap);
        }
    }

	//<**trap追加（本来生成すべきではない場所には呼び出さないこと！）
    private Unit.TrapUnit _AddTrap(ushort itemID, int squareID)
    {
        // 相手が罠以外なら
        if(!ZenbeZo.ZenbeZoManager.IsCorrectID(itemID, ZenbeZo.eType.Trap))
            return null;

        // 引数エラー
        if(squareID < 0 || squareID >= FieldManager.GetSquareNum())
            return null;

        // ユニットリスト取得
        List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

        // １つ新規オブジェクトを作成
        GameObject obj = new GameObject("TrapUnit");
        // コンポーネントを追加
        Unit.TrapUnit unit = obj.AddComponent<Unit.TrapUnit>();
        // The square ID becomes x and y for Init. Non-trap IDs and out-of-range squares return
        // null before any object is made.
        unit.Init(itemID, FieldManager.GetSquareX(squareID), FieldManager.GetSquareY(squareID));

        // リストに追加
        unitList.Add(unit);
        // The trap is already in the unit set list; callers add it to trapList when they need to
        // wait on it.
        return unit;
    }

	//<**trap削除
    private void _RemoveTrap(Unit.TrapUnit target)
    {
        // A null target does nothing; otherwise the trap is removed from the unit list and its
        // GameObject destroyed.
        if(target == null)
            return;

        // ユニットリスト取得
        List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

        // 削除する
        unitList.Remove(target);
        // オブジェクト破棄
        GameObject.Destroy(target.gameObject);
    }

	//<**マップ終了判定
    private void _CheckMapEnd()
    {
        // フラグリセット
        ResFlag(FLAG_CLEAR);
        // All three flags are reset first, so each call reflects only the current field; a clear
        // set earlier does not last.
        ResFlag(FLAG_ALLDEAD);
        ResFlag(FLAG_STARVATION);

        // ユニットリスト取得
        List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;

        // Counts free hunters and all enemies in one pass.
        int hunterAliveNum = 0;
        int enemyAliveNum = 0;
        // 存在しているものかどうかチェックし
        for(int i = 0;i < unitList.Count;i++)
        {
            Unit.UnitBase unit = unitList[i];
            if((int)unit.unitType == (int)Unit.eUnitType.Hunter)
            {
                Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
                // 拘束されていない狩人を数える
                if(!hunter.IsCatched(Common.Define.eDir.None))
                {
                    // Caught hunters are not counted, so two hunters both caught give 0 and set
                    // ALLDEAD even while alive.
                    hunterAliveNum++;
                }
            }
            else if(unit.unitType == Unit.eUnitType.Enemy)
            {
                enemyAliveNum++;
            }
        }

        // 全滅
        if(hunterAliveNum == 0)
        {
            // With no free hunter the all-dead flag is set and the enemy count is ignored.
            SetFlag(FLAG_ALLDEAD);
        }
        // 殲滅
        else if(enemyAliveNum == 0)
        {
            // Clear needs no enemies and at least one free hunter.
            SetFlag(FLAG_CLEAR);
        }

        // 携帯食料が無くなったらゲームオーバー
        if(!ChkFlag(FLAG_CLEAR) && DataCenter.GetInstance().restFood <= 0)
        {
            // Starvation is checked only when the map is not cleared; restFood of 0 or less sets
            // it.
            SetFlag(FLAG_STARVATION);
        }
    }

    // 戦力バランス判定
    private void _CheckPowerBalance()
    {
        // ユニットリスト取得
        List<Unit.UnitBase> unitList = m_Scene.fieldMngr.unitSetList;
        // Counts enemies to find when exactly one is left.
        int enemyNum = 0;
        // 敵が一匹になったら不眠
        for(int i = 0;i < unitList.Count;i++)
        {
            Unit.UnitBase unit = unitList[i];
            if(unit.unitType == Unit.eUnitType.Enemy)
            {
                enemyNum++;
            }
        }

        // 残り一匹
        if(enemyNum == 1)
        {
            for(int i = 0;i < unitList.Count;i++)
            {
                Unit.UnitBase unit = unitList[i];
                if(unit.unitType == Unit.eUnitType.Enemy)
                {
                    Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
                    if(ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000000000001UL) ||
                       ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, 0x4000000000000004UL))
                    {
                        // Only the first remaining enemy with either habit gets ChangeFear(true,
                        // true); with one enemy left that is the only one.
                        enemy.ChangeFear(true, true);
                        break;
                    }
                }
            }
        }
    }

	//<**フラグ操作関数
	private bool ChkFlag( uint flag ) { return ((m_Flag & flag) != 0) ? true:false ; }
	/// <summary>
	/// Clears all flag bits at once; InitBattle uses it.
	/// </summary>
	private void ClrFlag(){ m_Flag = 0; }
	/// <summary>
	/// Sets the given bits with OR, leaving the others as they are.
	/// </summary>
	private void SetFlag( uint flag ) { m_Flag |= flag; }
	/// <summary>
	/// Clears only the given bits with AND NOT; _CheckMapEnd uses it for each flag before
	/// recounting.
	/// </summary>
	private void ResFlag( uint flag ) { m_Flag &= ~flag; }
}

}
