/*
 * Turns game events into tracking events, each sent through m_Analyzer as three fixed strings: a
 * group, a subgroup and a label. The methods fall into three groups (progress, gameplay data and
 * system actions), and each one picks its label through an if/else chain. A method reads either
 * its argument or current game state from ProcessManager, ItemStorage, PartyStorage or
 * ZenbeZoManager. Input that matches no branch sends nothing, and no method reports an error.
 * Every method uses the m_Analyzer created in Awake, so it must run on the component returned by
 * GetClass, not on a bare instance.
 */
using UnityEngine;
using Common;


namespace Analyze { 
	public partial class PlayerAnalyze : MonoBehaviour {

		//--------------------------------------------------
		//												プロセス
		//--------------------------------------------------
		public void _CheckGameEnd1st()
		{
			// Checks the same flag value that the end of this method sets, so the event goes out
			// at most once while ProcessManager keeps that flag set.
			if( Storage.ProcessManager.GetInstance().ChkEventFlag( 4ul ) ) {
				return;
			}

			// The count decides the bucket. For example, 0 or 1 bosses give label "a", 3 gives
			// "b", and 4 or more give "f". Every branch sends something, so reaching the flag set
			// below always follows exactly one send.
			int nBossNum = Storage.ProcessManager.GetInstance().GetClearedBossNum();
			if( nBossNum <= 1 ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-A.初回中断タイミング", "1-A-a.ボス撃破数1以下" );
			} else if( nBossNum <= 3 ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-A.初回中断タイミング", "1-A-b.ボス撃破数2～3" );
			} else {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-A.初回中断タイミング", "1-A-f.ボス撃破数4以上" );
			}
			// The flag is set only after sending. If the send throws, the flag stays clear and the
			// next call tries again.
			Storage.ProcessManager.GetInstance().SetEventFlag( 4ul );
		}

		/// <summary>
		/// Maps the stage type and sub stage index to one label. Tutorial reports the same label for
		/// any index. Other types report only the listed indices, so an index above 3, or above 2
		/// for Forest and YokaiTemple, sends nothing.
		/// </summary>
		public void _CheckKOBoss( ushort stageID )
		{
			// ZenbeZoManager splits stageID into a stage type and a sub-stage index; this method
			// does no decoding of its own.
			ZenbeZo.eStageType stageType = ZenbeZo.ZenbeZoManager.GetStageType( stageID );
			int nSubIdx = ZenbeZo.ZenbeZoManager.GetSubStageIdx( stageID );
			// Tutorial ignores nSubIdx, so any Tutorial stage ID gives the same label.
			if( stageType == ZenbeZo.eStageType.Tutorial ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-a.洞窟・壱" );
			} else if( stageType == ZenbeZo.eStageType.Prairie ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-b.大平原・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-g.大平原・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-m.大平原・参" );
				} else if( nSubIdx == 3 ) {
					// Label suffix letters do not follow index or type order; here index 3 uses
					// "z2". Changing a label string files later events under a new name, separate
					// from the counts already sent.
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z2.大平原・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.Forest ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-c.樹海・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-h.樹海・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-l.樹海・参" );
				}
			} else if( stageType == ZenbeZo.eStageType.Desert ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-e.熱砂・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-j.熱砂・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-n.熱砂・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z8.熱砂・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.Beach ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-d.浜辺・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-i.浜辺・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-o.浜辺・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-x.浜辺・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.SnowMountain ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-f.雪山・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-k.雪山・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-p.雪山・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-q.雪山・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.YokaiTemple ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-r.妖怪寺・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-u.妖怪寺・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z0.妖怪寺・参" );
				}
			} else if( stageType == ZenbeZo.eStageType.MysteriousValley ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-s.仙境・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-v.仙境・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-y.仙境・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z9.仙境・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.SilkRoad ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-t.絹の道・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-w.絹の道・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z1.絹の道・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z7.絹の道・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.MoonCity ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z3.月の都・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z4.月の都・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z5.月の都・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-B.ボス撃破", "1-B-z6.月の都・四" );
				}
			}
		}

		public void _CheckRebuildCart()
		{
			// Reads the cart stored now, not an argument, so it must run after the rebuilt cart
			// has been saved; an earlier call reports the previous cart.
			ushort cartID = Storage.ItemStorage.GetInstance().cart;
			// Only the listed milestone levels send an event. A cart at a level between them, such
			// as Lv5, matches no branch and sends nothing.
			if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv4 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-a.Lv4到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv7 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-b.Lv7到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv11 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-c.Lv11到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv16 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-d.Lv16到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv21 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-e.Lv21到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv26 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-f.Lv26到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv30 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-g.Lv30到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv35 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-h.Lv35到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv40 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-i.Lv40到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv45 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-j.Lv45到達" );
			} else if( cartID == ZenbeZo.ZenbeZoManager.GetCartID( ZenbeZo.eCart.Lv50 ) ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-C.荷馬車改造", "1-C-k.Lv50到達" );
			}
		}

		/// <summary>
		/// Uses the same stage decoding and suffix letters as _CheckKOBoss, with the subgroup "1-D"
		/// in place of "1-B". The limits match too: Tutorial takes any index, Forest and
		/// YokaiTemple stop at index 2, and the other listed types stop at 3. A stage added to one
		/// of these methods needs the same branch in the other to keep the two reports aligned.
		/// </summary>
		public void _CheckDieUnit( ushort stageID )
		{
			ZenbeZo.eStageType stageType = ZenbeZo.ZenbeZoManager.GetStageType( stageID );
			int nSubIdx = ZenbeZo.ZenbeZoManager.GetSubStageIdx( stageID );
			// Tutorial deaths all share one label, whatever the sub-stage index.
			if( stageType == ZenbeZo.eStageType.Tutorial ) {
				m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-a.洞窟・壱" );
			} else if( stageType == ZenbeZo.eStageType.Prairie ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-b.大平原・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-g.大平原・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-m.大平原・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z2.大平原・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.Forest ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-c.樹海・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-h.樹海・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-l.樹海・参" );
				}
			} else if( stageType == ZenbeZo.eStageType.Desert ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-e.熱砂・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-j.熱砂・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-n.熱砂・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z8.熱砂・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.Beach ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-d.浜辺・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-i.浜辺・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-o.浜辺・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-x.浜辺・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.SnowMountain ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-f.雪山・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-k.雪山・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-p.雪山・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-q.雪山・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.YokaiTemple ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-r.妖怪寺・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-u.妖怪寺・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z0.妖怪寺・参" );
				}
			} else if( stageType == ZenbeZo.eStageType.MysteriousValley ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-s.仙境・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-v.仙境・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-y.仙境・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z9.仙境・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.SilkRoad ) {
				// As in the boss chain, the suffixes here ("t", "w", "z1", "z7") are not in
				// sequence, so keep them as they are.
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-t.絹の道・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-w.絹の道・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z1.絹の道・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z7.絹の道・四" );
				}
			} else if( stageType == ZenbeZo.eStageType.MoonCity ) {
				if( nSubIdx == 0 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z3.月の都・壱" );
				} else if( nSubIdx == 1 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z4.月の都・弐" );
				} else if( nSubIdx == 2 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z5.月の都・参" );
				} else if( nSubIdx == 3 ) {
					m_Analyzer.TrackingEvent( "1.プロセス", "1-D.ユニット死亡", "1-D-z6.月の都・四" );
				}
			}
		}

		//--------------------------------------------------
		//												データ
		//--------------------------------------------------
		public void _CheckWeaponType()
		{
			// GetMemberNum is evaluated again on each pass. The loop therefore follows the party
			// size at the time of the call and sends nothing for an empty party.
			for( int i = 0; i < Storage.PartyStorage.GetInstance().GetMemberNum(); i++ )
			{
				// Each member is handled on its own, so the event counts weapons, not clears. For
				// example, a party of three members holding bows sends three bow events from one
				// call.
				Unit.BattleParam.stAllParam member = Storage.PartyStorage.GetInstance().GetMemberFromIdx( i );
				ushort weaponID = member.weaponID;
				// Weapon ID 0 is skipped before GetWeaponData, so members with that ID never reach
				// the type lookup.
				if( weaponID != 0 ) {
					ZenbeZo.stWeaponData weapon = ZenbeZo.ZenbeZoManager.GetWeaponData( weaponID );
					// Weapon types other than SlingShot, Bow and Gun send nothing.
					if( weapon.type == ZenbeZo.eWeaponType.SlingShot ) {
						m_Analyzer.TrackingEvent( "2.データ", "2-A.クリア時武器", "2-A-a.石" );
					} else if( weapon.type == ZenbeZo.eWeaponType.Bow ) {
						m_Analyzer.TrackingEvent( "2.データ", "2-A.クリア時武器", "2-A-b.弓" );
					} else if( weapon.type == ZenbeZo.eWeaponType.Gun ) {
						m_Analyzer.TrackingEvent( "2.データ", "2-A.クリア時武器", "2-A-c.銃" );
					}
				}
			}
		}

		public void _CheckUseItem( ushort itemID )
		{
			// One event is sent per call, so repeated use of the same item builds the usage count
			// on the tracking side. The itemID is compared with IDs looked up through
			// ZenbeZoManager, not with literal numbers, so the mapping follows whatever that
			// manager returns. An item not listed sends nothing.
			if( itemID == ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.Potion ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-B.アイテム使用回数", "2-B-a.回復薬" );
			} else if( itemID == ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.Doping ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-B.アイテム使用回数", "2-B-b.興奮剤" );
			} else if( itemID == ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.Loupe ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-B.アイテム使用回数", "2-B-c.遠眼鏡" );
			} else if( itemID == ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.SmokeBall ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-B.アイテム使用回数", "2-B-d.煙玉" );
			} else if( itemID == ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.BearTrap ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-B.アイテム使用回数", "2-B-e.とらばさみ" );
			} else if( itemID == ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.ThrowNet ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-B.アイテム使用回数", "2-B-f.投網" );
			} else if( itemID == ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.TrumpetShell ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-B.アイテム使用回数", "2-B-g.法螺貝" );
			} else if( itemID == ZenbeZo.ZenbeZoManager.GetItemID( ZenbeZo.eItem.SulfurBall ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-B.アイテム使用回数", "2-B-h.硫黄玉" );
			}
		}

		public void _CheckKORareMonster( ushort enemyID )
		{
			// The first match wins, and an enemy ID that matches none of the listed rare monsters
			// sends nothing. Each GetEnemyID call runs in turn until a match is found, so an ID
			// late in the chain makes many lookups.
			if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.RainbowBird ) ) {
				// Labels are split into a "GD-" series and an "SL-" series, each with its own
				// two-letter sequence. A new rare monster needs its own branch and an unused label
				// in the right series.
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-aa.極楽鳥" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.LuckyCat ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ab.ふくまねき" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.GoldenBug ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ac.黄金蟲" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.GodDragon ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ad.神龍" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.GiantDevil ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ae.巨人鬼" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.NineTails ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-af.九尾" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.WorldTree ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ag.世界樹" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Suzaku ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ah.朱雀" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Mjolnir ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ai.ミョルニル" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.GaeBolg ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-aj.ゲイボルグ" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Suzuki ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ak.鈴木" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Itou ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-al.伊藤" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Harem ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-am.大奥" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Homunculus ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-an.ホムンクルス" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Chamaeleo ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ao.変幻カメレオン" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Seiryu ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ap.青龍" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.WindEdge ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-aq.鎌鼬" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Goku ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ar.孫悟空" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Byakko ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-as.白虎" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Excalibur ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-at.エクスカリバー" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Tsuchinoko ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-au.ツチノコ" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Genbu ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-av.玄武" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.GoldenBat ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-aw.純金バット" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.October ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ax.神無月" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Murasame ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-ay.ムラサメ" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Muramasa ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-GD-az.ムラマサ" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.CherryRabbit ) ) {
				// The "SL-" sequence starts again at "aa" here, separate from the "GD-" labels
				// above.
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-aa.さくらもちうさぎ" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.GoldenEagle ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ab.黄金の鷲" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Wisdom ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ac.仙人フクロウ" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Ganeza ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ad.歓喜天" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.HoneyBear ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ae.はちみつくまさん" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.BlackCat ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-af.冥府の案内人" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.CandyBug ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ag.森の補給隊" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.SnowMaiden ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ah.雪女" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Goddess ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ai.天女" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.PrettyFairy ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-aj.キャワワ妖精" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.CrimsonPeacock ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ak.紅孔雀" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.ManpukuCat ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-al.まんぷくさん" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.BigBlackBass ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-am.大物ブラックバス" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Andromeda ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-an.アンドロメダ" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Chimaira ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ao.キマイラ" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Davidianus ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ap.四不像" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.Minotauros ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-aq.ミノタウロス" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.WhiteSnake ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-ar.白蛇" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.MadSprite ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-as.泥田坊" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.PondSkater ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-at.るてるてアメンボ" );
			} else if( enemyID == ZenbeZo.ZenbeZoManager.GetEnemyID( ZenbeZo.eEnemy.ThunderRat ) ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-C.レア獲物撃破", "2-C-SL-au.でんきねずみ" );
			}
		}

		/// <summary>
		/// Uses the C# string ==, which is ordinal and case-sensitive and returns false for null. A
		/// null or any other value sends nothing, and no exception is raised.
		/// </summary>
		public void _CheckAjinotomo( string aimStr )
		{
			if( aimStr == "Door" ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-D.味の友使用", "2-D-a.やみ鍋パワーアップ" );
			} else if( aimStr == "Pet" ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-D.味の友使用", "2-D-b.猟犬食欲増進" );
			}
		}

		public void _CheckPet( string petNameStr )
		{
			// Sends on every call with no filtering. Whatever string the caller passes becomes the
			// end of the label. A null petNameStr joins as empty, giving just "2-E.".
			string strLabel = "2-E." + petNameStr;
			m_Analyzer.TrackingEvent( "2.データ", "2-E.調教完了", strLabel );
		}

		/// <summary>
		/// Only these three exact values send an event; anything else, null included, sends
		/// nothing.
		/// </summary>
		public void _CheckMatTicket( string aimStr )
		{
			if( aimStr == "Place" ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-F.素材交換券使用", "2-F-a.飼育場所拡張" );
			} else if( aimStr == "Storage" ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-F.素材交換券使用", "2-F-b.猟犬倉庫拡張" );
			} else if( aimStr == "Cart" ) {
				m_Analyzer.TrackingEvent( "2.データ", "2-F.素材交換券使用", "2-F-c.荷馬車改造素材交換" );
			}
		}

		//--------------------------------------------------
		//												システム
		//--------------------------------------------------
		public void _CheckItemCode( string codeStr )
		{
			// An exact, case-sensitive match is needed. Several different codes share the labels
			// "3-A-g" and "3-A-h", so those labels count all of their codes together and cannot
			// tell which code was entered. An unknown code sends nothing, so reports show only
			// codes listed here.
			if( codeStr == "OnabeDaisuki" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-a.情報強者の証" );
			} else if( codeStr == "OnabeBanzai" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-b.真打の証" );
			} else if( codeStr == "Zuttomo" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-c.無駄知識の書" );
			} else if( codeStr == "Nekonabe" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-d.ねこのてぶくろ" );
			} else if( codeStr == "LorbevanNo1" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-e.Androidリリース記念" );
			} else if( codeStr == "SekaitekiBigWave" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-f.iOSリリース記念" );
			} else if( codeStr == "IkuzeMillion" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-g.フリーコード" );
			} else if( codeStr == "JitchannoNanikakete" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-g.フリーコード" );
			} else if( codeStr == "Thanks100000" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-g.フリーコード" );
			} else if( codeStr == "HontoGomennasai" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-h.お詫びコード" );
			} else if( codeStr == "HanseiSitemasu" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-h.お詫びコード" );
			} else if( codeStr == "Soshinadesu" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-h.お詫びコード" );
			} else if( codeStr == "TsukiYoriDango" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-i.血塗られた熊" );
			} else if( codeStr == "NanoBeatBegin" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-j.NanoBeatリリース記念" );
			} else if( codeStr == "コノホシハマモナクカミノコウズイニスベテナガサレル" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-A.特典コード", "3-A-k.完全攻略の証" );
			}
		}

		/// <summary>
		/// Sends the same fixed label on every call, with no platform check and no guard against
		/// repeats.
		/// </summary>
		public void _CheckReview()
		{
			m_Analyzer.TrackingEvent( "3.システム", "3-B.レビュー", "3-B-a.Android" );
		}

		/// <summary>
		/// Sends one fixed event per call; callers decide how often that happens.
		/// </summary>
		public void _CheckLink()
		{
			m_Analyzer.TrackingEvent( "3.システム", "3-C.自社アプリリンク", "3-C-a.もっとみる" );
		}

		public void _CheckOfficialSite( string linkStr )
		{
			// Only "OfficialSite" and "Help" send events, each with its own label; other link
			// strings are dropped silently.
			if( linkStr == "OfficialSite" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-D.公式サイトリンク", "3-D-a.公式サイト" );
			} else if( linkStr == "Help" ) {
				m_Analyzer.TrackingEvent( "3.システム", "3-D.公式サイトリンク", "3-D-b.ヘルプ" );
			}
		}

	}
}
