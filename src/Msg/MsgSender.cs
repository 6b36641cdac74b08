/*
 * Builds the battle-log text for hunting combat and hands each finished message to one shared
 * MsgWindow through AddMsg. GetInstance lazily creates the single instance, and SetMsgWindow must
 * be called before anything shows. Every Send method first checks the window and returns if it is
 * null. Each method looks up names and data through ZenbeZo.ZenbeZoManager, reads results from
 * Hunting.BattleCalc structs, and joins short lines ending in "\n". Turn start and end, the
 * item-use confirmation and all but the last chunk of batched results pass true to AddMsg. Every
 * other message passes false.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Msg
{
	//========================================
	// class MsgSender
	//========================================
	public class MsgSender
	{
		//========================================
		// private 
		//========================================
		private MsgSender(){}
		/// <summary>
		/// Stays null until SetMsgWindow is called. ClearMsg and every Send method return at once
		/// while it is null, so messages sent before a window is registered are dropped rather than
		/// queued.
		/// </summary>
		private MsgWindow		m_TargetWindow;		// セット対象とするメッセージウィンドウ
		//========================================
		// static public 
		//========================================
		static public MsgSender m_Instance = null;
		/// <summary>
		/// Creates the instance on first call and returns the same object afterwards. Every caller
		/// therefore shares one registered window. The constructor is private, so this is the way
		/// to get a sender.
		/// </summary>
		static public MsgSender GetInstance()
		{
			if( m_Instance == null )
			{
				m_Instance = new MsgSender();
			}
			return m_Instance;
		}
		//========================================
		// public 
		//========================================
		public MsgWindow window {
			// Read-only view of the registered window. It may be null.
			get { return m_TargetWindow; }
		}
		public void SetMsgWindow( MsgWindow window )
		{
			// Replaces the target without any check. Passing null makes every later Send call a
			// no-op until another window is set.
			m_TargetWindow = window;
		}
		public void ClearMsg()
		{
			if( m_TargetWindow == null ) return;
			// Clearing is done by the window itself. Nothing happens when no window is registered.
			m_TargetWindow.ClearMsg();
		}
		public void SendFreeMsg( string str )
		{
			if( m_TargetWindow == null ) return;

			// The caller's text is forwarded unchanged, with false like most result messages here.
			m_TargetWindow.AddMsg( str, false );
		}
		//---------------------------
		// ターン開始メッセージを送る
		//---------------------------
		public void SendTurnStartMsg( Hunting.FieldManager fieldMngr )
		{
			if( m_TargetWindow == null ) return;

			// All three food states share the same opening line. Warning and Error each append a
			// second line that warns about low food.
			string msg		= null;
			if( Hunting.DataCenter.GetInstance().foodState == Hunting.DataCenter.eRestState.Warning )
			{
				string	m0	= "あなたのターンです\n";
				string	m1	= "食料が　心許ない…\n";
				msg = m0 + m1;
			}
			else if( Hunting.DataCenter.GetInstance().foodState == Hunting.DataCenter.eRestState.Error )
			{
				string	m0	= "あなたのターンです\n";
				string	m1	= "食料が　無くなりそう！\n";
				msg = m0 + m1;
			}
			else
			{
				msg = "あなたのターンです\n";
			}
			// The card sum picks the strength suffix. Above 21 it shows BUST with no trailing
			// newline. From 1 to 21 it shows the number, so 18 gives "(あなたの強さ： 18)\n". At 0 or
			// below nothing is added.
			int sum = fieldMngr.GetCardSum();
			if( sum > 21 )
			{
				msg += "(あなたの強さ： BUST)";
			}
			else if( sum > 0 )
			{
				msg += "(あなたの強さ： " + sum.ToString() + ")\n";
			}
			// Passes true, unlike the result messages, which pass false.
			m_TargetWindow.AddMsg( msg, true );
		}
		//---------------------------
		// ターン終了メッセージを送る
		//---------------------------
		public void SendTurnEndMsg()
		{
			if( m_TargetWindow == null ) return;

			string	msg		= "『いまだっ　かかれぃ！！』\n";
			// Fixed text, sent with true like the turn-start message.
			m_TargetWindow.AddMsg( msg, true );
		}
		//---------------------------
		// ターンエンド状態異常回復メッセージを送る
		//---------------------------
		public void SendTurnEndCureMsg( Unit.BattleUnit[] targets, Unit.eAbnormal[] abnormals )
		{
			if( m_TargetWindow == null ) return;
			
			// targets and abnormals are parallel arrays read at the same index, so abnormals must
			// be at least as long as targets. Each pair becomes a separate message.
			for( int i = 0; i < targets.Length; i++ )
			{
				// The name comes from the unit's zenbeZo ID, and the effect name comes from the
				// abnormal value at the same index.
				string name			= ZenbeZo.ZenbeZoManager.GetName( targets[i].zenbeZo );
				string abnormalName	= Unit.BattleParam.GetAbnormalName( abnormals[i] );
				
				// 加護消失
				if( abnormals[i] == Unit.eAbnormal.MoonLight || abnormals[i] == Unit.eAbnormal.Charge )
				{
					// MoonLight and Charge are reported as an effect that vanished from the unit.
					// Every other abnormal uses the recovered wording in the else branch.
					string	msg0	= name + "の\n";
					string	msg1	= abnormalName + "が　消失した\n";
					string	msg		= msg0 + msg1;
					m_TargetWindow.AddMsg( msg, false );
				}
				// 状態異常回復
				else
				{
					string	msg0	= name + "が\n";
					string	msg1	= abnormalName + "から回復した\n";
					string	msg		= msg0 + msg1;
					m_TargetWindow.AddMsg( msg, false );
				}
			}
		}
		//---------------------------
		// 攻撃結果メッセージを送る
		//---------------------------
		public void SendAttackMsg( Hunting.FieldManager fieldMngr, Unit.HunterUnit attacker, Unit.BattleUnit defender, Hunting.BattleCalc.stAtkResult result )
		{
			if( m_TargetWindow == null ) return;
			
			// Both names are resolved up front. The three parts below start null and are joined at
			// the end, and C# treats a null operand in string concatenation as empty. A branch may
			// therefore leave any part unset.
			string attackerName		= ZenbeZo.ZenbeZoManager.GetName( attacker.zenbeZo );
			string defenderName		= ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo );
			string atkHitMsg		= null;
			string defDamageMsg		= null;
			string defOtherMsg		= null;

			// 連続攻撃なら
			if( result.attackNum == 3 )
			{
				// For three and two hits, one combined figure from GetTotalDamage is shown once
				// GetHitNum is 1 or more. With zero hits a dodge line takes its place.
				atkHitMsg		= attackerName + "の　怒涛の三連撃！\n";

				if( result.GetHitNum() >= 1 )
				{
					defDamageMsg	= defenderName + "に　計 " + result.GetTotalDamage().ToString() + "のダメージ！\n";
				}
				else
				{
					defDamageMsg	= defenderName + "は　身をかわした\n";
				}
			}
			else if( result.attackNum == 2 )
			{
				atkHitMsg		= attackerName + "の　素早い連撃！\n";

				if( result.GetHitNum() >= 1 )
				{
					defDamageMsg	= defenderName + "に　計 " + result.GetTotalDamage().ToString() + "のダメージ！\n";
				}
				else
				{
					// On a two-hit miss, the water-pool dive wording needs two things: the
					// defender has the style tested with 32768ul, and the trap on its square is
					// the WaterPool trap. Otherwise the plain dodge line is used. The three-hit
					// miss path never checks this.
					bool isAvoid	= false;
					
					// 水たまり隠れ回避があるなら
					if( ZenbeZo.ZenbeZoManager.IsHavingStyle( defender.zenbeZo, 32768ul ) )
					{
						// GetTrapFromSquareID may return null for a square without a trap, so the
						// next condition tests for null before reading zenbeZo.
						Unit.TrapUnit trapUnit = fieldMngr.GetTrapFromSquareID( defender.squareID );
						if( trapUnit != null && trapUnit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.WaterPool ) )
						{
							defDamageMsg	= defenderName + "は　潜って回避した！\n";
							isAvoid			= true;
						}
					}
					if( isAvoid == false )
					{
						defDamageMsg		= defenderName + "は　身をかわした\n";
					}
				}
			}
			// 1回
			else
			{
				// 会心
				if( result.result[0] == Hunting.BattleCalc.eAtkResult.Critical )
				{
					// Single attacks are sorted by result[0]. Critical and Normal differ only in
					// the attacker line. If result[0] is none of Critical, Normal or Miss, both
					// parts stay null and only the extra-effect line, if any, is shown.
					atkHitMsg		= attackerName + "の　会心の一撃！\n";
					defDamageMsg	= defenderName + "に　" + result.GetTotalDamage() + "のダメージ！\n";
				}
				// 通常攻撃
				else if( result.result[0] == Hunting.BattleCalc.eAtkResult.Normal )
				{
					atkHitMsg		= attackerName + "の　攻撃！\n";
					defDamageMsg	= defenderName + "に　" + result.GetTotalDamage() + "のダメージ！\n";
				}
				// 外れた
				else if( result.result[0] == Hunting.BattleCalc.eAtkResult.Miss )
				{
					atkHitMsg		= attackerName + "の　攻撃！\n";
					// The same water-pool dive check as the two-hit miss path, using the
					// defender's square and the 32768ul style.
					bool isAvoid	= false;
					
					// 水たまり隠れ回避があるなら
					if( ZenbeZo.ZenbeZoManager.IsHavingStyle( defender.zenbeZo, 32768ul ) )
					{
						Unit.TrapUnit trapUnit = fieldMngr.GetTrapFromSquareID( defender.squareID );
						if( trapUnit != null && trapUnit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.WaterPool ) )
						{
							defDamageMsg	= defenderName + "は　潜って回避した！\n";
							isAvoid			= true;
						}
					}
					if( isAvoid == false )
					{
						defDamageMsg		= defenderName + "は　身をかわした\n";
					}
				}
			}
			
			// 追加効果
			if( result.exAtk == ZenbeZo.eExAttack.VenomDeath )
			{
				// Only one extra line is chosen, and the order of checks decides which. VenomDeath
				// and MoonShadowAttack come before the defeat line. Defeat comes before Venom,
				// SpiderNet, OrangeBlind, Seal and MoonLightAttack. Waking comes after those, and
				// the barrier check is reached only when nothing else matched.
				defOtherMsg = ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "を　毒死させた！\n";
			}
			else if( result.exAtk == ZenbeZo.eExAttack.MoonShadowAttack )
			{
				defOtherMsg = ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "に　急所への一撃！\n";
			}
			else if( defender.isAlive == false ) // とどめ
			{
				// Reached only when exAtk is neither VenomDeath nor MoonShadowAttack. A defeated
				// defender whose hit also carried Venom therefore gets this line instead of the
				// poison line.
				defOtherMsg = ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "を　やっつけた！\n";
			}
			else if( result.exAtk == ZenbeZo.eExAttack.Venom )
			{
				defOtherMsg = ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "に　毒を与えた！\n";
			}
			else if( result.exAtk == ZenbeZo.eExAttack.SpiderNet )
			{
				defOtherMsg = ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "に　粘着糸を絡ませた！\n";
			}
			else if( result.exAtk == ZenbeZo.eExAttack.OrangeBlind )
			{
				defOtherMsg = ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "の　目を眩ませた！\n";
			}
			else if( result.exAtk == ZenbeZo.eExAttack.Seal )
			{
				defOtherMsg = ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "の　特殊攻撃を封印した！\n";
			}
			else if( result.exAtk == ZenbeZo.eExAttack.MoonLightAttack )
			{
				defOtherMsg = ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "に　月型の傷をつけた！\n";
			}
			else if( result.isAwaken == true )
			{
				// isAwaken is considered only when no listed extra attack matched and the defender
				// is still alive.
				defOtherMsg = defenderName + "は　目が覚めた！\n";
			}
			// 特殊防壁効果による結果
			else if( ZenbeZo.ZenbeZoManager.IsCorrectID( defender.zenbeZo, ZenbeZo.eType.Enemy ) )
			{
				// The cast happens only after IsCorrectID confirms an enemy ID, so defenders of
				// other types skip the barrier check.
				Unit.EnemyUnit defEn	= (Unit.EnemyUnit)defender;
				// Whether the barrier line appears is decided by the enemy from the field state
				// and the attacker's weapon type.
				if( defEn.IsAppearBarrierEffect( fieldMngr, attacker.weaponType ) )
				{
					defOtherMsg		= "不思議な力が　ダメージを通さない！\n";
				}
			}

			// For example, a normal hit with no extra effect gives just the attack line and the
			// damage line, because the null third part adds nothing.
			string msg = atkHitMsg + defDamageMsg + defOtherMsg;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 落とし物獲得メッセージを送る
		//---------------------------
		public void SendPrizeMsg( Unit.EnemyUnit holder, ushort prizeID, bool isPresent )
		{
			if( m_TargetWindow == null ) return;
			
			// 正しいIDじゃなければ無視
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( holder.zenbeZo, ZenbeZo.eType.Enemy ) == false )
			{
				// The holder must carry an enemy ID. Otherwise nothing is sent, even for a valid
				// prize.
				return;
			}

			string enemyName = ZenbeZo.ZenbeZoManager.GetName( holder.zenbeZo );
			
			// Only material prizes produce a message. Any other prize ID returns silently.
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( prizeID, ZenbeZo.eType.Material ) )
			{
				// お肉獲得
				if( prizeID == ZenbeZo.ZenbeZoManager.GetMaterialID( ZenbeZo.eMaterial.Meat ) )
				{
					// For meat, the recovery and food values come from the holder's enemy data,
					// not from the prize.
					ZenbeZo.stEnemyData enemyData = ZenbeZo.ZenbeZoManager.GetEnemyData( holder.zenbeZo );

					string	msg0		= enemyName + "の　おにくだ！\n";
					string	msg1		= string.Empty;
					string	msg2		= string.Empty;
					// Positive recovery is shown as healing. Zero or negative uses the poison
					// wording with the sign flipped, so -5 prints 5.
					if( enemyData.recovery > 0 )
					{
						msg1			= "みんなの体力が　" + enemyData.recovery + "回復！\n";
					}
					else
					{
						msg1			= "毒が回って　みんなに　" + (enemyData.recovery*-1) + "ダメージ！\n";
					}
					
					// A foodPt of 0 leaves msg2 empty, so only two lines appear. A negative value
					// is printed with the sign flipped, so -3 prints 3.
					if( enemyData.foodPt > 0 )
					{
						msg2			= "食料が　" + enemyData.foodPt + "増えた！\n";
					}
					else if( enemyData.foodPt < 0 )
					{
						msg2			= "あまりの不味さに　食料が　" + (enemyData.foodPt*-1) + "減った！\n";
					}
					
					string msg			= msg0 + msg1 + msg2;
					m_TargetWindow.AddMsg( msg, false );
				}
				else
				{
					// The material data is read only for its type, which detects a capture.
					ZenbeZo.stMaterialData m = ZenbeZo.ZenbeZoManager.GetMaterialData( prizeID );
					
					string	materialName = ZenbeZo.ZenbeZoManager.GetName( prizeID );
					string	msg0		= null;
					string	msg1		= null;
					
					// 残していくのなら
					if( isPresent )
					{
						// isPresent is tested first, so a material that is left behind uses this
						// wording even when its type is Capture.
						msg0	= enemyName + "は　" + materialName + "を\n";
						msg1	= "残して去っていった\n";
					}
					// 生け捕りなら
					else if( m.type == ZenbeZo.eMaterialType.Capture )
					{
						msg0	= enemyName + "を\n";
						msg1	= "生け捕りにした！\n";
					}
					else
					{
						msg0	= enemyName + "から\n";
						msg1	= materialName + "を入手した\n";
					}
					string msg = msg0 + msg1;
					m_TargetWindow.AddMsg( msg, false );
				}
			}
		}
		//---------------------------
		// 宝箱入手メッセージを送る
		//---------------------------
		public void SendTreasureMsg( ushort treasureID )
		{
			if( m_TargetWindow == null ) return;
			
			string msg0 = "宝箱が　落ちている！\n";
			string msg1 = "中のアイテムを　入手した\n";
			string msg2 = msg0 + msg1;
			m_TargetWindow.AddMsg( msg2, false );
		}
		//---------------------------
		// 生捕り結果メッセージを送る
		//---------------------------
		public void SendCatchMsg( Unit.HunterUnit attacker, Unit.BattleUnit[] targets )
		{
			if( m_TargetWindow == null ) return;
			
			// The attacker's name is used once, in the charge line.
			string name				= ZenbeZo.ZenbeZoManager.GetName( attacker.zenbeZo );
			List<string> msgs		= new List<string>();
			
			// まず特攻メッセージを追加
			string atkMsg			= name + "の　突撃！\n";
			// The charge line is always added first, so msgs is never empty and the chunk loop
			// below always runs at least once.
			msgs.Add( atkMsg );
			
			// 開始メッセージもまとめて生成
			for( int i = 0; i < targets.Length; i++ )
			{
				// Null slots are skipped, so targets may be sparse. If every slot is null, only
				// the charge line is shown.
				if( targets[i] == null ) continue; // いないなら無視
				
				string defMsg0			= ZenbeZo.ZenbeZoManager.GetName( targets[i].zenbeZo );
				string defMsg1			= "を　捕まえた！\n";
				string defMsg			= defMsg0 + defMsg1;
				msgs.Add( defMsg );
			}
			
			// 登録している文字列を必要数分だけ まとめて表示する
			int num		= ( msgs.Count+2 )/3;
			// num is ceiling division by three. One charge line plus four captures gives five
			// lines, and (5+2)/3 = 2 chunks: the first with three lines, the second with two.
			for( int i = 0; i < num; i++ )
			{
				// Each pass joins up to three lines from the front, and the Count checks stop a
				// short final chunk from reading past the end.
				string add = msgs[0];
				if( msgs.Count >= 2 )
				{
					add		+= msgs[1];
				}
				if( msgs.Count >= 3 )
				{
					add		+= msgs[2];
				}
				// The removals come after all reads because msgs[1] and msgs[2] are indexed before
				// the list shrinks. One to three items are removed, matching the number joined.
				msgs.RemoveAt( 0 );
				if( msgs.Count > 0 )
				{
					msgs.RemoveAt( 0 );
				}
				if( msgs.Count > 0 )
				{
					msgs.RemoveAt( 0 );
				}
				// キー入力で進ませる
				if( i == num - 1 )
				{
					// Only the last chunk passes false. The earlier ones pass true, in line with
					// the key-input note above.
					m_TargetWindow.AddMsg( add, false );
				}
				else
				{
					m_TargetWindow.AddMsg( add, true );
				}
			}
		}
		//---------------------------
		// 反撃攻撃開始メッセージを送る
		//---------------------------
		public void SendRevengeStartMsg( Unit.EnemyUnit attacker )
		{
			if( m_TargetWindow == null ) return;

			// A single message is sent per call, chosen by the attacker's actExAttack.
			string attackerName		= ZenbeZo.ZenbeZoManager.GetName( attacker.zenbeZo );
			string atkStartMsg		= null;
			
			// SPCherryDance has the cherry-dance text. None and any unlisted attack fall back
			// to wording chosen by the attacker's act state.
			if( attacker.actExAttack == ZenbeZo.eExAttack.SPCherryDance )
			{
				// This text has no trailing newline, unlike the other start lines.
				atkStartMsg			= attackerName + "は　華麗に舞い踊り\n周りの木々から光が集まる！";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.WAttack )
			{
				atkStartMsg			= attackerName + "の　素早い連撃！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.TAttack )
			{
				atkStartMsg			= attackerName + "の　強烈な三連撃！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.RoarAttack )
			{
				atkStartMsg			= attackerName + "は　雄叫びをあげて攻撃！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.Suicide )
			{
				atkStartMsg			= attackerName + "の　捨て身の攻撃！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.Free )
			{
				atkStartMsg			= attackerName + "の　大暴れ！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.FakeAttack )
			{
				atkStartMsg			= attackerName + "の　おっかなびっくりの攻撃！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.MoonLightAttack )
			{
				atkStartMsg			= attackerName + "は　勢いよく刀を振り下ろした！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.MoonShadowAttack )
			{
				atkStartMsg			= attackerName + "は　静かに刀を一閃した！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.Fire )
			{
				atkStartMsg			= attackerName + "の　燃え盛る火炎！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.BlueFire )
			{
				atkStartMsg			= attackerName + "の　蒼く輝く炎！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.Thunder )
			{
				atkStartMsg			= attackerName + "の　雷をまとった攻撃！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.Freeze )
			{
				atkStartMsg			= attackerName + "の　凍てつく一撃！\n";
			}
			else if( attacker.actExAttack == ZenbeZo.eExAttack.Spirit )
			{
				atkStartMsg			= attackerName + "は　怪しい呪文を唱え出す！\n";
			}
			else
			{
				// The Prey act picks the raid wording. Every other act state picks the resisting
				// wording.
				if( attacker.act == Unit.EnemyUnit.eAct.Prey )
				{
					atkStartMsg		= attackerName + "の　恐怖の襲撃！\n";
				}
				else
				{
					atkStartMsg		= attackerName + "は　必死に抵抗！\n";
				}
			}
			m_TargetWindow.AddMsg( atkStartMsg, false );
		}
		//---------------------------
		// 反撃結果メッセージを送る
		//---------------------------
		public void SendRevengeMsg( Hunting.FieldManager fieldMngr, Unit.EnemyUnit attacker, Hunting.BattleCalc.stAtkResult[] results )
		{
			if( m_TargetWindow == null ) return;

			// The lines for every result are gathered into msgs in order and then packed three per
			// window. The lines of one defender may therefore be split across two chunks.
			string attackerName		= ZenbeZo.ZenbeZoManager.GetName( attacker.zenbeZo );
			List<string> msgs		= new List<string>();
			
			for( int i = 0; i < results.Length; i++ )
			{
				// Each result carries its own defender, so one call can report hits on several
				// targets.
				Unit.BattleUnit defender= results[i].defender;
				string	defDamageMsg	= null;
				
				// NeckHunt is checked before the hit count in both the multi-hit and single
				// branches. It adds only the attacker's killing-blow line and never a damage line.
				if( results[i].attackNum >= 2 )
				{
					if( results[i].exAtk == ZenbeZo.eExAttack.NeckHunt )
					{
						string atkHitMsg = attackerName + "の　必殺の一撃！\n";
						msgs.Add( atkHitMsg );
					}
					else if( results[i].GetHitNum() >= 1 )
					{
						// The multi-hit total is shown with 計, the same way as in the player's
						// multi-hit message.
						defDamageMsg	= ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo )
										+ "に　計 " + results[i].GetTotalDamage() + "のダメージ！\n";
					}
					else
					{
						defDamageMsg	= ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "は　身をかわした\n";
					}
				}
				else if( results[i].exAtk == ZenbeZo.eExAttack.NeckHunt )
				{
					string atkHitMsg = attackerName + "の　必殺の一撃！\n";
					msgs.Add( atkHitMsg );
				}
				// 通常攻撃
				else if( results[i].result[0] == Hunting.BattleCalc.eAtkResult.Normal )
				{
					defDamageMsg	= ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo )
									+ "に　" + results[i].GetTotalDamage() + "のダメージ！\n";
				}
				// 会心
				else if( results[i].result[0] == Hunting.BattleCalc.eAtkResult.Critical )
				{
					// A critical hit adds the attacker line before the damage line. Normal and
					// Miss add only the defender's line.
					string atkHitMsg = attackerName + "の　痛恨の一撃！\n";
					msgs.Add( atkHitMsg );
					defDamageMsg	= ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo )
									+ "に　" + results[i].GetTotalDamage() + "のダメージ！\n";
				}
				// 外れた
				else if( results[i].result[0] == Hunting.BattleCalc.eAtkResult.Miss )
				{
					defDamageMsg	= ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo ) + "は　身をかわした\n";
				}
				
				// defDamageMsg stays null for NeckHunt and for a single result[0] outside Normal,
				// Critical and Miss, and then no damage line is added.
				if( defDamageMsg != null )
				{
					msgs.Add( defDamageMsg );
				}
				
				// 追加のステータス異常
				string	defName			= ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo );
				// Status lines follow the damage line of the same defender. Thunder shares the
				// paralysis wording with DontMove, and Spirit shares the illness wording with Ill.
				// exAtk values not listed add nothing.
				switch( results[i].exAtk )
				{
					case ZenbeZo.eExAttack.MoonLightAttack:	{ string str = defName + "の　刀傷がほのかに光った\n";	msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.MoonShadowAttack: { string str = defName + "は　きれいに真っ二つ！\n";	msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.Thunder:
					case ZenbeZo.eExAttack.DontMove: 	{ string str = defName + "は　足が痺れて動けない！\n";		msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.Panic:	{ string str = defName + "は　頭が混乱した！\n";			msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.Sleep: 	{ string str = defName + "は　睡魔に襲われた！\n";			msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.Venom:	{ string str = defName + "は　猛毒に冒された！\n";			msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.VenomDeath: { string str = defName + "は　全身に\n毒が回って力尽きた…\n";msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.Smell:	{ string str = defName + "の体に悪臭が付着した…\n";			msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.Spirit:
					case ZenbeZo.eExAttack.Ill:	{ string str = defName + "は　流行り病に冒された…\n";		msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.NeckHunt:	{ string str = defName + "は　首を刎ねられた！\n";		msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.OrangeBlind:	{ string str = defName + "は　みかん汁で目を潰された！\n";msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.Hide:	{ string str = defName + "は　履物を隠され動けない！\n";	msgs.Add( str );	} break;
					case ZenbeZo.eExAttack.CarrotDeath:	{ string str = defName + "は　人参に姿を変えられた！\n";msgs.Add( str );		} break;
				}
				
				// とどめ攻撃
				string defOtherMsg	= null;
				// NeckHunt, VenomDeath and CarrotDeath already added a death line in the switch,
				// so the generic defeat line is skipped for them to avoid a second one.
				if( defender.isAlive == false
					&& results[i].exAtk != ZenbeZo.eExAttack.NeckHunt
					&& results[i].exAtk != ZenbeZo.eExAttack.VenomDeath
					&& results[i].exAtk != ZenbeZo.eExAttack.CarrotDeath // NeckHuntは前で出す
					)
				{
					defOtherMsg = defName + "は　力つきた\n";
				}
				if( defOtherMsg != null )
				{
					msgs.Add( defOtherMsg );
				}
			}
			
			// 登録している文字列を必要数分だけ まとめて表示する
			int num		= ( msgs.Count+2 )/3;
			// Same chunking as SendCatchMsg, except msgs can be empty here, with no results or
			// results that add nothing. num is then 0 and nothing is sent. Seven lines, for
			// example, give chunks of three, three and one.
			for( int i = 0; i < num; i++ )
			{
				string add = msgs[0];
				if( msgs.Count >= 2 )
				{
					add		+= msgs[1];
				}
				if( msgs.Count >= 3 )
				{
					add		+= msgs[2];
				}
				msgs.RemoveAt( 0 );
				if( msgs.Count > 0 )
				{
					msgs.RemoveAt( 0 );
				}
				if( msgs.Count > 0 )
				{
					msgs.RemoveAt( 0 );
				}
				// キー入力で進ませる
				if( i == num - 1 )
				{
					// As in SendCatchMsg, only the last chunk passes false.
					m_TargetWindow.AddMsg( add, false );
				}
				else
				{
					m_TargetWindow.AddMsg( add, true );
				}
			}
		}
		//---------------------------
		// 発動したアタックスキルに関する通知メッセージを送る
		//---------------------------
		public void SendAllExAttackMsg( Unit.EnemyUnit attacker, Hunting.BattleCalc.stExAtkResultAll result )
		{
			if( m_TargetWindow == null ) return;
			
			// None means no skill fired, so the call sends nothing.
			if( result.exAtk == ZenbeZo.eExAttack.None ) return;

			string attackerName		= ZenbeZo.ZenbeZoManager.GetName( attacker.zenbeZo );
			string exMsg			= null;

			if( result.exAtk == ZenbeZo.eExAttack.RoarAttack )
			{
				// For each skill, an exValue above zero means success with that amount. Zero or
				// less takes the failure wording, except for RobbedFood and RobbedMoney, which
				// then send nothing.
				if( result.exValue > 0 )
				{
					string	msg0		= attackerName + "は　張り切っている！\n";
					exMsg = msg0;
				}
				else
				{
					string	msg0		= attackerName + "の　張り切りは\n";
					string	msg1		= "空回りしてしまったようだ…\n";
					exMsg = msg0 + msg1;
				}
			}
			else if( result.exAtk == ZenbeZo.eExAttack.RobFood )
			{
				if( result.exValue > 0 )
				{
					string	msg0		= attackerName + "は　こちらの隙を突いて\n";
					// The stolen amount is printed as given in exValue.
					string	msg1		= "食料を　" + result.exValue.ToString() + "奪ってきた！\n";
					exMsg = msg0 + msg1;
				}
				else
				{
					string	msg0		= attackerName + "は\n";
					string	msg1		= "食料を　奪おうとしたが\n";
					string	msg2		= "上手く行かなかった\n";
					exMsg = msg0 + msg1 + msg2;
				}
			}
			else if( result.exAtk == ZenbeZo.eExAttack.RobbedFood )
			{
				if( result.exValue > 0 )
				{
					string	msg0		= attackerName + "が　体を震わせると\n";
					string	msg1		= "食料が　" + result.exValue.ToString() + "こぼれ落ちた！\n";
					exMsg = msg0 + msg1;
				}
			}
			else if( result.exAtk == ZenbeZo.eExAttack.RobMoney )
			{
				if( result.exValue > 0 )
				{
					string	msg0		= attackerName + "に　こちらの隙を突かれ\n";
					// The amount taken from the party is printed in 貫.
					string	msg1		= result.exValue.ToString() + "貫を　奪われた！\n";
					exMsg = msg0 + msg1;
				}
				else
				{
					string	msg0		= attackerName + "は　攻撃のついでに\n";
					string	msg1		= "お金を奪おうとしたが\n";
					string	msg2		= "上手く行かなかった\n";
					exMsg = msg0 + msg1 + msg2;
				}
			}
			else if( result.exAtk == ZenbeZo.eExAttack.RobbedMoney )
			{
				// msg0 is built before the amount check but is used only when exValue is positive.
				string	msg0		= attackerName + "が　泣きながら抵抗すると\n";
				if( result.exValue > 0 )
				{
					string	msg1		= result.exValue.ToString() + "貫の宝石の涙を流した！\n";
					exMsg = msg0 + msg1;
				}
			}
			// exMsg stays null for unlisted skills and for RobbedFood or RobbedMoney without an
			// amount, and then nothing is sent.
			if( exMsg != null )
			{
				m_TargetWindow.AddMsg( exMsg, false );
			}
		}
		//---------------------------
		// 反動ダメージメッセージを送る
		//---------------------------
		public void SendSuicideMsg( Unit.EnemyUnit attacker, Hunting.BattleCalc.stRecResult result )
		{
			if( m_TargetWindow == null ) return;

			string attackerName		= ZenbeZo.ZenbeZoManager.GetName( attacker.zenbeZo );
			// recovery is negated for display, so a recovery of -12 prints 12 recoil damage.
			string msg				= attackerName + "は　反動で" + ( result.recovery * -1 ).ToString() + "ダメージ！\n";
			if( msg != null )
			{
				m_TargetWindow.AddMsg( msg, false );
			}
		}
		//---------------------------
		// 吸収エネルギー量メッセージを送る
		//---------------------------
		public void SendDrainMsg( Unit.EnemyUnit attacker, Hunting.BattleCalc.stRecResult result )
		{
			if( m_TargetWindow == null ) return;

			string attackerName		= ZenbeZo.ZenbeZoManager.GetName( attacker.zenbeZo );
			// Drain prints recovery unchanged, while SendSuicideMsg flips the sign of the same
			// field.
			string msg				= attackerName + "は　体力を　" + result.recovery.ToString() + "吸収した！\n";
			if( msg != null )
			{
				m_TargetWindow.AddMsg( msg, false );
			}
		}
		//---------------------------
		// サディスト上昇メッセージを送る
		//---------------------------
		public void SendSadistMsg( Unit.BattleUnit attacker, int upAtk )
		{
			if( m_TargetWindow == null ) return;

			string attackerName		= ZenbeZo.ZenbeZoManager.GetName( attacker.zenbeZo );
			string	msg0			= attackerName + "は　獲物の傷つく姿に興奮し\n";
			// upAtk is printed as given, with no sign branch, unlike SendMasochistMsg.
			string	msg1			= "攻撃が　" + upAtk.ToString() + "上がった！\n";
			string msg				= msg0 + msg1;
			if( msg != null )
			{
				m_TargetWindow.AddMsg( msg, false );
			}
		}
		//---------------------------
		// マゾ上昇メッセージを送る
		//---------------------------
		public void SendMasochistMsg( Unit.BattleUnit defender, int upAtk )
		{
			if( m_TargetWindow == null ) return;

			string defenderName		= ZenbeZo.ZenbeZoManager.GetName( defender.zenbeZo );
			
			// A positive upAtk reports a rise from excitement. A negative one reports a drop from
			// cold with the sign flipped, so -4 prints 4. Zero sends nothing.
			if( upAtk > 0 )
			{
				string	msg0		= defenderName + "は　ダメージを受けて興奮し\n";
				string	msg1		= "攻撃が　" + upAtk.ToString() + "上がった！\n";
				string msg			= msg0 + msg1;
				if( msg != null )
				{
					m_TargetWindow.AddMsg( msg, false );
				}
			}
			else if( upAtk < 0 )
			{
				string	msg0		= defenderName + "は　身が凍りつく寒さで\n";
				string	msg1		= "攻撃が　" + ( upAtk*-1 ).ToString() + "下がった！\n";
				string msg			= msg0 + msg1;
				if( msg != null )
				{
					m_TargetWindow.AddMsg( msg, false );
				}
			}
		}
		//---------------------------
		// ワープ発動メッセージを送る
		//---------------------------
		public void SendWarpMsg( Unit.EnemyUnit target )
		{
			if( m_TargetWindow == null ) return;

			string targetName		= ZenbeZo.ZenbeZoManager.GetName( target.zenbeZo );
			string msg0				= targetName + "は　目前から消え去り\n";
			string msg1				= "突然どこからともなく現れた！\n";
			string msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 逃げるメッセージを送る
		//---------------------------
		public void SendEscapeMsg( Unit.EnemyUnit target )
		{
			if( m_TargetWindow == null ) return;

			string targetName		= ZenbeZo.ZenbeZoManager.GetName( target.zenbeZo );
			string msg0				= targetName + "は　逃げだした！\n";
			string msg				= msg0;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// トラップ攻撃メッセージを送る
		//---------------------------
		public void SendTrappedMsg( Unit.BattleUnit target, Hunting.BattleCalc.stTrappedResult result )
		{
			if( m_TargetWindow == null ) return;

			// 存在しないトラップなら無視
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( result.trapID, ZenbeZo.eType.Trap ) == false ) return;

			//------------------
			string msg			= null;
			// Names are looked up only after the trap ID has passed validation.
			string	 targetName	= ZenbeZo.ZenbeZoManager.GetName( target.zenbeZo );
			string	trapName	= ZenbeZo.ZenbeZoManager.GetName( result.trapID );
			// isSuccess chooses between the triggered text and the avoided text. Triggered text
			// opens with the target and trap names, followed by a trap-specific line.
			if( result.isSuccess )
			{
				string	msg0	= targetName + "は　" + trapName + "に\n";
				// Traps are matched by comparing result.trapID with GetTrapID for each eTrap
				// value. Traps not listed get the generic caught line in the final else.
				if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.BearTrap ) == result.trapID )
				{
					string	msg1= "引っかかり　動けなくなった！\n";
					msg			= msg0 + msg1;
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Mad ) == result.trapID
					|| ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.VenomMad ) == result.trapID
				)
				{
					string	msg1= "はまってしまった！\n";
					msg			= msg0 + msg1;
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.WaterPool ) == result.trapID )
				{
					// 水たまり隠れが発動したなら
					if( ZenbeZo.ZenbeZoManager.IsHavingStyle( target.zenbeZo, 32768ul ) )
					{
						// The 32768ul style is checked before the 65536ul one, so a target with
						// both gets the dive wording.
						string	msg1= "潜りこんだ！\n";
						msg			= msg0 + msg1;
					}
					// 水たまり隠れ水泳が発動したなら
					else if( ZenbeZo.ZenbeZoManager.IsHavingStyle( target.zenbeZo, 65536ul ) )
					{
						string	msg1= "深く身を浸した！\n";
						msg			= msg0 + msg1;
					}
					
					// 水たまりハマリ
					else
					{
						string	msg1= "はまってしまった！\n";
						msg			= msg0 + msg1;
					}
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.AcidPool ) == result.trapID )
				{
					// 酸水たまり脱出が発動したなら
					if( ZenbeZo.ZenbeZoManager.IsHavingStyle( target.zenbeZo, 34359738368ul ) )
					{
						// With the style tested by 34359738368ul, the stuck line is followed by a
						// climb-out line. The climb-out line has no trailing newline.
						string	msg1= "はまってしまった！\n";
						string	msg2= "しかし\u3000執念で這い上がった！";
						msg			= msg0 + msg1 + msg2;
					}
					else
					{
						string	msg1= "はまってしまった！\n";
						msg			= msg0 + msg1;
					}
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.IceFloor ) == result.trapID )
				{
					string	msg1	= "足を滑らせて　転んでしまった！\n";
					string	msg2	= "足をくじいてしまったようだ\n";
					msg				= msg0 + msg1 + msg2;
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.HotSpring ) == result.trapID )
				{
					string	msg1	= "はまってしまった！\n";
					string	msg2	= "一部の食糧が　腐ってしまったようだ…\n";
					msg				= msg0 + msg1 + msg2;
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.SummonTerritory ) == result.trapID )
				{
					string	msg1	= "乗っかってしまった！\n";
					string	msg2	= "どこからともなく　獲物が召喚される…\n";
					msg				= msg0 + msg1 + msg2;
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.SpiderNet ) == result.trapID )
				{
					string	msg1	= "引っかかり　動きづらくなった！\n";
					msg				= msg0 + msg1;
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.MoonLight ) == result.trapID )
				{
					// MoonLight sets text only when the target has the style tested with
					// 1073741824ul, which is checked first, or the one tested with 2147483648ul.
					// Other targets leave msg null and get no message.
					string	msg1	= "全身が晒された！\n";
					if( ZenbeZo.ZenbeZoManager.IsHavingStyle( target.zenbeZo, 1073741824ul ) )
					{
						string	msg2= "月の光を浴びて　雄叫びをあげる！\n";
						msg			= msg0 + msg1 + msg2;
					}
					else if( ZenbeZo.ZenbeZoManager.IsHavingStyle( target.zenbeZo, 2147483648ul ) )
					{
						string	msg2= "月の光を浴びて　のたうちまわる！\n";
						msg			= msg0 + msg1 + msg2;
					}
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.PictureH ) == result.trapID )
				{
					string	msg1	= "目を奪われて　足元を凝視した\n";
					string	msg2	= "年甲斐もなく　興奮が収まらない！\n";
					msg				= msg0 + msg1 + msg2;
				}
				else if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.Explosion ) == result.trapID )
				{
					string	msg1	= "引っかかり　足元が爆発した！\n";
					string	msg2	= "何とか一命だけは取り留めた…\n";
					msg				= msg0 + msg1 + msg2;
				}
				else
				{
					string	msg1	= "引っかかった！\n";
					msg				= msg0 + msg1;
				}
			}
			else
			{
				// Moon罠は回避メッセージはいらない
				if( ZenbeZo.ZenbeZoManager.GetTrapID( ZenbeZo.eTrap.MoonLight ) != result.trapID )
				{
					// The avoided text names the trap first, then the target who escaped it.
					string	msg0	= trapName + "だ！\n";
					string	msg1	= "しかし　" + targetName + "は回避した\n";
					msg				= msg0 + msg1;
				}
			}
			// msg is null for a triggered MoonLight without either style and for an avoided
			// MoonLight. In both cases the window receives nothing.
			if( msg != null )
			{
				m_TargetWindow.AddMsg( msg, false );
			}
		}
		//---------------------------
		// 障害物破壊メッセージを送る
		//---------------------------
		public void SendBreakTrapMsg( Unit.BattleUnit target, ZenbeZo.eTrap trap )
		{
			if( m_TargetWindow == null ) return;

			string msg									= string.Empty;
			// Only Rock and Tree have wording.
			if( (ZenbeZo.eTrap.Rock) == trap )
			{
				// Only the target's name is used in this text. The trap determines the wording.
				string targetName						= ZenbeZo.ZenbeZoManager.GetName( target.zenbeZo );
				msg										= targetName + "は　なんと岩を破壊した！\n";
			}
			else if( (ZenbeZo.eTrap.Tree) == trap )
			{
				string targetName						= ZenbeZo.ZenbeZoManager.GetName( target.zenbeZo );
				msg										= targetName + "は　なんと木を切り崩した！\n";
			}
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// アイテム使用確認メッセージを送る
		//---------------------------
		public void SendItemPlaceMsg( System.UInt16 zenbeZo )
		{
			if( m_TargetWindow == null ) return;
			
			// Non-item IDs are ignored, so nothing is shown for them.
			if( ( ZenbeZo.ZenbeZoManager.IsCorrectID( zenbeZo, ZenbeZo.eType.Item ) ) == false ) return;
			
			string grandName					= ZenbeZo.ZenbeZoManager.GetName( zenbeZo );
			// The explanation text is shown in parentheses under the item name.
			string grandExplain					= ZenbeZo.ZenbeZoManager.GetExplain( zenbeZo );
			ZenbeZo.stItemData itemData			= ZenbeZo.ZenbeZoManager.GetItemData( zenbeZo );
			
			string msg0							= grandName + "を　使用します\n";
			string msg1							= "(" + grandExplain + ")\n";
			string msg2							= string.Empty;
			// isTurnEnd chooses whether the note says the use consumes the turn.
			if( itemData.isTurnEnd )
			{
				msg2							= "※ターンを消費します\n";
			}
			else
			{
				msg2							= "※ターンを消費しません\n";
			}
			string msg							= msg0 + msg1 + msg2;
			// Passes true, as this message asks for confirmation before the item is used.
			m_TargetWindow.AddMsg( msg, true );
		}
		//---------------------------
		// アイテム使用メッセージを送る
		//---------------------------
		public void SendItemMsg( System.UInt16 zenbeZo )
		{
			if( m_TargetWindow == null ) return;
			
			// Same item-ID guard as SendItemPlaceMsg. This one reports the use after the fact.
			if( ( ZenbeZo.ZenbeZoManager.IsCorrectID( zenbeZo, ZenbeZo.eType.Item ) ) == false ) return;

			string grandName			= ZenbeZo.ZenbeZoManager.GetName( zenbeZo );
			string msg0					= grandName + "を使った！\n";
			string msg					= msg0;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// エナドリ使用メッセージを送る
		//---------------------------
		public void SendPotionMsg( Unit.HunterUnit target, Hunting.BattleCalc.stRecResult result )
		{
			if( m_TargetWindow == null ) return;

			string targetName			= ZenbeZo.ZenbeZoManager.GetName( target.zenbeZo );
			// The item name comes from the Potion entry, not from a passed ID. The text states a
			// full heal and a status cure whatever result holds.
			string itemName				= ZenbeZo.ZenbeZoManager.GetName( ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.Potion ) );
			string msg0					= itemName + "を使った！\n";
			string msg1					= targetName + "の体力が全快した！\n";
			string msg2					= targetName + "の状態異常が治療された！\n";
			string msg					= msg0 + msg1 + msg2;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// ドーピング使用メッセージを送る
		//---------------------------
		public void SendDopingMsg( Unit.HunterUnit target, int value )
		{
			if( m_TargetWindow == null ) return;

			string targetName			= ZenbeZo.ZenbeZoManager.GetName( target.zenbeZo );
			// The name comes from the Doping entry, and value is printed as the attack rise.
			string itemName				= ZenbeZo.ZenbeZoManager.GetName( ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.Doping ) );
			string msg0					= itemName + "を使った！\n";
			string msg1					= targetName + "は　興奮して\n";
			string msg2					= "攻撃が　" + value.ToString() + "上がった！\n";
			string msg					= msg0 + msg1 + msg2;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 投網使用メッセージを送る
		//---------------------------
		public void SendThrowNetMsg( Unit.EnemyUnit target, bool isSuccess )
		{
			if( m_TargetWindow == null ) return;

			string targetName			= ZenbeZo.ZenbeZoManager.GetName( target.zenbeZo );
			string itemName				= ZenbeZo.ZenbeZoManager.GetName( ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.ThrowNet ) );
			string msg0					= itemName + "を使った！\n";
			string msg1					= null;
			// isSuccess picks the capture-success line or the capture-failure line after the
			// shared net line.
			if( isSuccess )
			{
				msg1					= targetName + "の　捕獲に成功した！\n";
			}
			else
			{
				msg1					= targetName + "の　捕獲に失敗した…\n";
			}
			string msg					= msg0 + msg1;
			
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 化けの皮はがれメッセージを送る
		//---------------------------
		public void SendReleaseTransformMsg( Unit.EnemyUnit transformer = null )
		{
			if( m_TargetWindow == null ) return;
			
			// With a transformer the message names it. With the default null, a group reveal line
			// without a name is sent.
			if( transformer != null )
			{
				string	 name				= ZenbeZo.ZenbeZoManager.GetName( transformer.zenbeZo );
				string	 msg0				= name + "は　化けの皮がはがれた！\n";
				string	 msg				= msg0;
				m_TargetWindow.AddMsg( msg, false );
			}
			else
			{
				string	 msg0				= "擬態していた者達が正体を現した！\n";
				string	 msg				= msg0;
				m_TargetWindow.AddMsg( msg, false );
			}
		}
		//---------------------------
		// 防壁変化メッセージを送る
		//---------------------------
		public void SendBarrierChangeMsg( Unit.EnemyUnit changer )
		{
			if( m_TargetWindow == null ) return;
			
			// The enemy's name opens the message, followed by a fixed line about its barrier
			// changing.
			string	 name				= ZenbeZo.ZenbeZoManager.GetName( changer.zenbeZo );
			string	 msg0				= name + "の　周りに張られている\n";
			string	 msg1				= "不思議な防壁の様子が変化した！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 木々交換メッセージを送る
		//---------------------------
		public void SendReplaceTreeMsg( Unit.EnemyUnit singer )
		{
			if( m_TargetWindow == null ) return;
			
			// The name of the enemy that spoke to the trees opens the fixed text about the forest
			// changing.
			string	 name				= ZenbeZo.ZenbeZoManager.GetName( singer.zenbeZo );
			string	 msg0				= name + "が　木々に何かを語りかけると\n";
			string	 msg1				= "突然　樹海の様子が変化した！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 増援発生メッセージを送る
		//---------------------------
		public void SendJoinMsg()
		{
			if( m_TargetWindow == null ) return;
			
			// Fixed text with no unit name. The caller decides when reinforcements appear.
			string	 msg0				= "どこからともなく　増援が現れた！\n";
			string	 msg				= msg0;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 親愛なる者発生メッセージを送る
		//---------------------------
		public void SendJoinFriendMsg()
		{
			if( m_TargetWindow == null ) return;
			
			// Fixed text, separate from SendJoinMsg, for help arriving when an ally is in danger.
			string	 msg0				= "仲間の危機に　応援が駆けつけてきた\n";
			string	 msg				= msg0;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 生物混生メッセージを送る
		//---------------------------
		public void SendJoinBioMsg( Unit.EnemyUnit en )
		{
			if( m_TargetWindow == null ) return;
			
			// Names the enemy whose trunk gives birth to new life.
			string	 enName				= ZenbeZo.ZenbeZoManager.GetName( en.zenbeZo );
			string	 msg0				= enName + "が　突然光りだすと\n";
			string	 msg1				= "その幹から生命が生まれ落ちた…\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// ウサギパラダイスメッセージを送る
		//---------------------------
		public void SendJoinRabbitMsg( Unit.EnemyUnit en )
		{
			if( m_TargetWindow == null ) return;
			
			// Names the enemy that pulls something out of its hat.
			string	 enName				= ZenbeZo.ZenbeZoManager.GetName( en.zenbeZo );
			string	 msg0				= enName + "が　帽子を取り出すと\n";
			string	 msg1				= "そこから何かが飛び出してきた！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 落石メッセージを送る
		//---------------------------
		public void SendFallRockMsg( Unit.BattleUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			// Names the actor before the falling-rock line.
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			string	 msg0				= actorName + "が何かを呟くと\n";
			string	 msg1				= "突然　天から岩が降ってきた！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 巣発生メッセージを送る
		//---------------------------
		public void SendFallNestMsg( Unit.BattleUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			// Names the actor that spits thread.
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			string	 msg0				= actorName + "は\n";
			string	 msg1				= "口から糸を吐き出した！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 水たまり発生メッセージを送る
		//---------------------------
		public void SendFallPoolMsg( Unit.BattleUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			// This overload names the actor whose splashing made the pool. The overload without an
			// actor below credits rain instead.
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			string	 msg0				= actorName + "が　ピチピチ跳ねると\n";
			string	 msg1				= "大粒の水が飛び散った！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 水たまり発生メッセージを送る
		//---------------------------
		public void SendFallPoolMsg()
		{
			if( m_TargetWindow == null ) return;
			
			// Overload for a pool made by ongoing rain, with no unit name.
			string	 msg0				= "雨が降り続けて　水たまりができた！\n";
			string	 msg				= msg0;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 酸水たまり発生メッセージを送る
		//---------------------------
		public void SendFallAcidPoolMsg( Unit.BattleUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			// Names the actor that splashed the acid.
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			string	 msg0				= actorName + "が　体を震わせると\n";
			string	 msg1				= "おぞましい酸が飛び散った！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 酸水たまり発生メッセージを送る
		//---------------------------
		public void SendFallAcidPoolMsg()
		{
			if( m_TargetWindow == null ) return;
			
			// The acid-rain version of the unnamed pool message. The variable holds the whole
			// message text, not a name.
			string	 actorName0			= "酸の雨が降り続け\u3000水たまりができた！\n";
			string	 msg				= actorName0;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 爆発罠発生メッセージを送る
		//---------------------------
		public void SendFallExplosionMsg( Unit.BattleUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			// Names the actor that buries something.
			string	 msg0				= actorName + "は　地面を掘り起こすと\n";
			string	 msg1				= "何かを隠し始めた…？\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 桃色の風発生メッセージを送る
		//---------------------------
		public void SendFallPinkMsg( Unit.BattleUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			// Names the actor that scatters the paper slips.
			string	 msg0				= actorName + "は　アヤしい紙切れを\n";
			string	 msg1				= "突然　あたりにばら撒いた\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 吹雪罠ダメージを送る
		//---------------------------
		public void SendBrizzardDamageMsg( Unit.BattleUnit actor, Hunting.BattleCalc.stLastAtkResult result )
		{
			if( m_TargetWindow == null ) return;
			
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			string	 msg0				= actorName + "は　あまりの寒さに\n";
			// The damage comes from the stLastAtkResult passed in and is printed as given.
			string	 msg1				= "体が凍りつき　" + result.damage.ToString() + "ダメージ！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 硫黄土発生メッセージを送る
		//---------------------------
		public void SendFallSulfurEarthMsg( Unit.BattleUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			// Names the actor whose shaking spreads the smell.
			string	 actorName0			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			string	 msg0				= actorName0 + "が　体を震わせると\n";
			string	 msg1				= "あたりに強烈な臭いが充満した…\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 硫黄爆発ダメージメッセージを送る
		//---------------------------
		public void SendFallSulfurEarthDamageMsg( Unit.BattleUnit actor, Hunting.BattleCalc.stLastAtkResult result )
		{
			if( m_TargetWindow == null ) return;
			
			string	 msg0				= "足元の硫黄が急に爆発を起こし\n";
			// The actor appears only as the target in the second line. The first line is fixed.
			string	 msg1				= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo ) + "に　" + result.damage.ToString() + "ダメージ！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 硫黄土消滅メッセージを送る
		//---------------------------
		public void SendEraseSulfurEarthMsg()
		{
			if( m_TargetWindow == null ) return;
			
			// Fixed text when the smell clears.
			string	 msg0				= "あたりから　強烈な臭いが消え去った\n";
			string	 msg				= msg0;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 避雷針発生メッセージを送る
		//---------------------------
		public void SendFallThunderReceiverMsg( Unit.BattleUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			// Names the actor that calls down the iron rods.
			string	 msg0				= actorName + "が　天を仰ぐと\n";
			string	 msg1				= "空から不思議な鉄の塊が降ってきた！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 避雷針雷ダメージメッセージを送る
		//---------------------------
		public void SendFallThunderReceiverDamageMsg( Unit.BattleUnit actor, Hunting.BattleCalc.stLastAtkResult result )
		{
			if( m_TargetWindow == null ) return;
			
			string	 msg0				= "近くの鉄塔に雷が降り注ぎ\n";
			// Same layout as the sulfur damage message: a fixed cause line, then the actor and the
			// damage.
			string	 msg1				= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo ) + "に　" + result.damage.ToString() + "ダメージ！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 避雷針消滅メッセージを送る
		//---------------------------
		public void SendEraseThunderReceiverMsg()
		{
			if( m_TargetWindow == null ) return;

			// Fixed text when the rods are gone.
			string	 msg0				= "まわりの鉄塔が空へと吸い込まれた\n";
			string	 msg				= msg0;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 天気変動メッセージを送る
		//---------------------------
		public void SendWeatherMsg( Unit.BattleUnit actor, Hunting.eWeather weather )
		{
			if( m_TargetWindow == null ) return;

			// The name is looked up before the weather is checked, so actor must be non-null even
			// for Sunny, whose text does not use it. Weather values not listed send nothing.
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			
			if( weather == Hunting.eWeather.Sunny )
			{
				// The Sunny text is fixed. Every other listed weather opens with actorName.
				string	 msg0				= "雲の間から\n陽の光が差し込んできた！\n";
				string	 msg				= msg0;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( weather == Hunting.eWeather.Rain )
			{
				string	 msg0				= actorName + "が　体を震わせると\n";
				string	 msg1				= "突然　雨が降り出した！\n";
				string	 msg				= msg0 + msg1;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( weather == Hunting.eWeather.Mist )
			{
				string	 msg0				= actorName + "の口から\n";
				string	 msg1				= "大量の霧が噴き出した！\n";
				string	 msg				= msg0 + msg1;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( weather == Hunting.eWeather.AcidRain )
			{
				string	 msg0				= actorName + "が　悲鳴を上げると\n";
				string	 msg1				= "背筋が凍るような\n酸の雨が降り出した！！！\n";
				string	 msg				= msg0 + msg1;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( weather == Hunting.eWeather.Storm )
			{
				string	 msg0				= actorName + "が　翼を広げると\n";
				string	 msg1				= "突如　砂嵐が巻き起こった！\n";
				string	 msg				= msg0 + msg1;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( weather == Hunting.eWeather.Pink )
			{
				string	 msg0				= actorName + "が　軽く息を吹きかけると\n";
				string	 msg1				= "桃色の煙が　あたりに充満した！\n";
				string	 msg				= msg0 + msg1;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( weather == Hunting.eWeather.Brizzard )
			{
				// Brizzard and VenomMist each carry both lines in a single string.
				string	 msg0				= actorName + "が　天に叫ぶと\nあたり一面に吹雪が巻き起こった！\n";
				string	 msg				= msg0;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( weather == Hunting.eWeather.VenomMist )
			{
				string	 msg0				= actorName + "から　溢れる瘴気が\nあたり一面を包み込む…\n";
				string	 msg				= msg0;
				m_TargetWindow.AddMsg( msg, false );
			}
		}
		//---------------------------
		// 桜経過メッセージを送る
		//---------------------------
		public void SendCherryMsg( ZenbeZo.eTrap next )
		{
			if( m_TargetWindow == null ) return;
			
			// Each Cherry stage has a single message, and these strings have no trailing newline.
			// Any other eTrap value sends nothing.
			if( ZenbeZo.eTrap.Cherry0 == next )
			{
				string	 msg0				= "桜木は枯れ果てて\n花びらは全て舞い散った";
				string	 msg				= msg0;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( ZenbeZo.eTrap.Cherry1 == next )
			{
				string	 msg0				= "枯れ木に新たな命が宿り始めたようだ";
				string	 msg				= msg0;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( ZenbeZo.eTrap.Cherry2 == next )
			{
				string	 msg0				= "桜木の生命力が\n徐々に満ちて来ているようだ…";
				string	 msg				= msg0;
				m_TargetWindow.AddMsg( msg, false );
			}
			else if( ZenbeZo.eTrap.Cherry3 == next )
			{
				string	 msg0				= "周りの桜が咲き誇り\n激しい桜吹雪を巻き起こす…！";
				string	 msg				= msg0;
				m_TargetWindow.AddMsg( msg, false );
			}
		}
		//---------------------------
		// いやがらせ発動を送る
		//---------------------------
		public void SendMischieveMsg( Unit.EnemyUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			// Names the enemy that takes the key as it leaves.
			string	 actorName			= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo );
			string	 msg0				= actorName + "は　去り際に\n";
			string	 msg1				= "荷馬車の狩具入れの鍵を持ち去った！\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
		//---------------------------
		// 桃色の死因を送る
		//---------------------------
		public void SendPinkDeathMsg( Unit.BattleUnit actor )
		{
			if( m_TargetWindow == null ) return;
			
			// The actor's name opens the message, followed by a fixed second line.
			string	 msg0				= ZenbeZo.ZenbeZoManager.GetName( actor.zenbeZo ) + "は　桃色の風と\n";
			string	 msg1				= "興奮のあまり　息が出来なくなった…\n";
			string	 msg				= msg0 + msg1;
			m_TargetWindow.AddMsg( msg, false );
		}
	}	
}
