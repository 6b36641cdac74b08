/*
 * Holds the party's saved state in one shared instance that is created on first use: hunter
 * parameter records, four pet cages, a tamer level, eight cooking skill levels, sixty
 * recipe-learned flags, a battle time counter and a single cooking experience pool. Hunters join
 * through Add, which draws an unused face and name when no hunter is named. RefreshPartyState
 * rebuilds the hunter list from live battle units, so their current stats replace the stored ones.
 * The cage methods feed a pet and digest its food, either over elapsed time in CheckHungry or at
 * once in MakeHungry, and each meal raises loyalty up to the pet's own cap. Tamer levels, cooking
 * skill levels and recipes are all paid for from the same m_FoodExp pool, and Load and Save walk
 * the same tag paths under PartyStorage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Storage
{
	//*********************************************************************
	//* パーティ情報管理クラス
	//*********************************************************************
	public class PartyStorage
	{
		//-----------------------------------------------------------------
		//* 仲間の最大数
		public const int MEMBER_MAX = 4;
		//-----------------------------------------------------------------
		//* 仲間の顔タイプ数（現行処理で乱数を取っているので変更してはいけない）
		public const int FACE_TYPE_NUM = 20;
		//-----------------------------------------------------------------
		//* テイマーレベル
		public const int TAMER_SKILL_MAX = 10;
		//-----------------------------------------------------------------
		//* 料理スキルレベル
		public const int FOOD_SKILL_MAX = 10;
		//-----------------------------------------------------------------
		//* 料理経験値の最大値
		public const int FOOD_EXP_MAX = 9999999;
		//-----------------------------------------------------------------
		//* ペットケージの初期解放数
		public const int INIT_PET_PLACE_MAX = 2;
		//-----------------------------------------------------------------
		//* ペットケージ最大数
		public const int PET_PLACE_MAX = 4;
		//-----------------------------------------------------------------
		//* 1エサの満腹度
		public const int DEFAULT_EAT_REST = 100;
		//-----------------------------------------------------------------
		//* 1回のバトルで消化するエサの速度
		public const int EAT_FOOD_SPEED = 10;
		//*****************************************************************
		//* テイマーレベル(1～10)
		int[] TAMER_SKILL_EXP = new int[]
		{
			0,		// なし
			0,		// Lv1
			20,		// Lv2
			40,		// Lv3
			70,		// Lv4
			120,	// Lv5
			200,	// Lv6
			400,	// Lv7
			700,	// Lv8
			1200,	// Lv9
			2000	// Lv10
		};
		//*****************************************************************
		//* 料理スキルレベル(1～10)
		int[] FOOD_SKILL_EXP = new int[]
		{
			0,		// なし
			0,		// Lv1
			10,		// Lv2
			25,		// Lv3
			50,		// Lv4
			80,		// Lv5
			120,	// Lv6
			180,	// Lv7
			250,	// Lv8
			350,	// Lv9
			500		// Lv10
		};
		//*****************************************************************
		//* 仲間情報
		private List<Unit.BattleParam.stAllParam> m_HunterList = new List<Unit.BattleParam.stAllParam>();
		//-----------------------------------------------------------------
		//* ペットケージ情報
		private stCage[] m_CageList = new stCage[MEMBER_MAX];

		//*****************************************************************
		//* テイマーレベル
		private int m_TamerLv = 1;
		//*****************************************************************
		//* 料理スキルレベル
		private int[] m_FoodSkillLv = new int[8];
		//*****************************************************************
		//* 料理レシピ学習情報
		private bool[] m_Recipe = new bool[60];
		//*****************************************************************
		//* バトル経過時間
		private int m_BattlePastTime;
		//*****************************************************************
		//* 料理経験値
		private int m_FoodExp;
		//-----------------------------------------------------------------
		//* コンストラクタ
		private PartyStorage()
		{
			// The constructor is private, so GetInstance is the only way to get an object. It sets
			// the starting state: an empty party, cages 0 and 1 unlocked and cages 2 and 3 locked
			// (INIT_PET_PLACE_MAX is 2), battle time and food experience at 0, tamer level 1, each
			// of the eight cooking skills at level 1, and a recipe learned exactly when its food
			// data needs no experience.
			this.m_HunterList.Clear();

			for(int ii=0; ii<MEMBER_MAX; ii++)
			{
				// Default gives a fully cleared cage, so only the unlock flag below depends on the
				// cage's position.
				this.m_CageList[ii] = stCage.Default();
				//-------------------------------------------------------------
				//* 初期解放数までは解放済み
				if(ii < INIT_PET_PLACE_MAX)
				{
					this.m_CageList[ii].isUnlocked = true;
				}
				else
				{
					this.m_CageList[ii].isUnlocked = false;
				}
			}

			//-------------------------------------------------------------
			//* バトル経過時間
			this.m_BattlePastTime = 0;
			//*****************************************************************
			//* 料理経験値
			this.m_FoodExp = 0;
			//*****************************************************************
			//* テイマーレベル
			this.m_TamerLv = 1;
			//*****************************************************************
			//* 料理スキルレベル
			for(int ii=0; ii<8; ii++)
			{
				this.m_FoodSkillLv[ii]    = 1;
			}
			//*****************************************************************
			//* 料理レシピ学習情報
			for(int ii=0; ii<60; ii++)
			{
				ZenbeZo.stFoodData FoodData;
				// The recipe index ii is also the food data index. LearnRecipe and InitUnlockState
				// use the same mapping, so a recipe flag and its food data always refer to the
				// same food.
				FoodData = ZenbeZo.ZenbeZoManager.GetFoodDataFromIdx(ii);
				//-------------------------------------------------------------
				//* 必要経験値0のレシピは最初から知っている
				if(FoodData.exp == 0)
				{
					this.m_Recipe[ii] = true;
				}
				else
				{
					this.m_Recipe[ii] = false;
				}
			}
		}
		//-----------------------------------------------------------------
		//* インスタンス
		public static PartyStorage m_Instance=null;
		//-----------------------------------------------------------------
		//* インスタンス取得
		public static PartyStorage GetInstance()
		{
			//スタティックインスタンスの作成
			if(m_Instance == null)
			{
				// The instance is built on the first request and then returned by every later
				// call. The public static field can also be read or replaced directly.
				m_Instance = new PartyStorage();
			}
			return m_Instance;
		}
		//-----------------------------------------------------------------
		//* クリア
		public void Clear()
		{
			// Only the hunter list is emptied. Cages, levels, recipes, battle time and food
			// experience keep their values.
			this.m_HunterList.Clear();
		}
		//-----------------------------------------------------------------
		//* 仲間追加
		public ushort Add(ushort hunterID)
		{
			// An ID that ZenbeZoManager does not accept as a hunter is rejected, and the method
			// returns 0 with nothing added.
			if(ZenbeZo.ZenbeZoManager.IsCorrectID(hunterID, ZenbeZo.eType.Hunter)==false) return 0;

			// A valid ID is turned into its eHunter index and passed to the enum overload, so both
			// entry points share the same face and name logic.
			return this.Add((ZenbeZo.eHunter)ZenbeZo.ZenbeZoManager.GetHunterIdx(hunterID));
		}
		//-----------------------------------------------------------------
		//* 仲間追加
		public ushort Add(ZenbeZo.eHunter hunter)
		{
			// Both locals are assigned by one of the branches below before they are used. The -1
			// is only the value they hold until then.
			ushort hunterID=0;
			int faceIdx=-1;

			//-------------------------------------------------------------
			//* "None"名前指定の場合、抽選で顔を選ぶ
			if(hunter==ZenbeZo.eHunter.None)
			{
				//* 乱数を取る際には、ロック数（重複禁止で使用する数）に注意
				Lib.Calc calc = Lib.Calc.GetInstance();
				// The face is drawn from the 20 face types. Before the draw, each face index held
				// by a current member is removed from the pool, so no two members share a face.
				// The face lottery is closed with EndLottery before the name lottery starts its
				// own.
				calc.StartLottery(FACE_TYPE_NUM);
				//-------------------------------------------------------------
				//* 既に使用中の顔があれば重複が無いよう排除する
				for(var ii=0;ii<this.m_HunterList.Count;ii++)
				{
					Unit.BattleParam.stAllParam hunterParam = this.m_HunterList[ii];
					int hunterIdx = hunterParam.faceIdx;
					calc.RemoveLottery( hunterIdx );
				}
				//-------------------------------------------------------------
				faceIdx = calc.GetLottery();
				calc.EndLottery();
			}
			else
			{
				// A named hunter uses its enum value as its face index, so the face is fixed per
				// hunter. For example, an enum value of 3 gives face 3.
				faceIdx = (int)hunter;
			}

			//-------------------------------------------------------------
			//* 名前の指定
			if(hunter==ZenbeZo.eHunter.None)
			{
				//* ハンター名の数
				Lib.Calc.GetInstance().StartLottery(128);
				//* 使用中の名前を排除
				for(var ii=0;ii<this.m_HunterList.Count;ii++)
				{
					Unit.BattleParam.stAllParam hunterParam = this.m_HunterList[ii];
					// Names already in use are excluded by converting each member's unit ID back
					// to its hunter index. This is the same index space that the drawn number is
					// cast from as an eHunter below.
					int nameIdx = ZenbeZo.ZenbeZoManager.GetHunterIdx(hunterParam.unitID);
					Lib.Calc.GetInstance().RemoveLottery( nameIdx );
				}

				//-------------------------------------------------------------
				//* 名前の抽選
				int nameBalance = Lib.Calc.GetInstance().GetLottery();
				Lib.Calc.GetInstance().EndLottery();

				// The drawn index is read as an eHunter and converted to a hunter ID, so a
				// randomly drawn member still stores a real hunter ID.
				hunterID = ZenbeZo.ZenbeZoManager.GetHunterID((ZenbeZo.eHunter)nameBalance);
			}
			else
			{
				hunterID = ZenbeZo.ZenbeZoManager.GetHunterID(hunter);
			}
			
			//-------------------------------------------------------------
			//* 初期ステータス情報を追加
			Unit.BattleParam.stAllParam allParam = Unit.BattleParam.stAllParam.CreateBeginner(hunterID, ItemStorage.GetInstance().cart, this.m_HunterList.Count, faceIdx);
			this.m_HunterList.Add( allParam );

			// The ID that was actually stored is returned. For a random draw, this return value is
			// the only way the caller learns which hunter joined.
			return hunterID;
		}
		//-----------------------------------------------------------------
		//* 能力状態を更新
		public void RefreshPartyState(List<Unit.UnitBase> setList)
		{
			// The current records are copied first, because the list is cleared below and the copy
			// is still needed to tell which units are party members.
			List<Unit.BattleParam.stAllParam> tmpList=new List<Unit.BattleParam.stAllParam>();
			for(int ii=0; ii<m_HunterList.Count; ii++)
			{
				tmpList.Add(m_HunterList[ii]);
			}
			//-------------------------------------------------------------
			//* 編成が変わる可能性があるのでクリア
			m_HunterList.Clear();
			//-------------------------------------------------------------
			//* UnitIDでパーティリストから能力パラメータを抽出
			for(int ii=0; ii<setList.Count; ii++)
			{
				// The rebuilt list follows setList's order, and units that are not hunters are
				// skipped.
				Unit.UnitBase unit = setList[ii];
				//-------------------------------------------------------------
				//* ハンター以外は対象外
				if(unit.unitType != Unit.eUnitType.Hunter) continue;

				// This cast is reached only for units whose type is Hunter.
				Unit.HunterUnit hunterUnit = (Unit.HunterUnit)unit;
				for(int jj=0; jj<tmpList.Count; jj++)
				{
					Unit.BattleParam.stAllParam allParam = tmpList[jj];
					// A unit is kept only when its zenbeZo matches a stored unitID. A hunter unit
					// without a stored record is not added, and a stored record whose unit is
					// missing from setList is dropped from the party.
					if(unit.zenbeZo == tmpList[jj].unitID)
					{
						//* ユニットの能力パラメータをコピーして格納
						hunterUnit.param.CopyTo(out allParam);
						m_HunterList.Add(allParam);
						break;
					}
				}
			}
		}
		//-------------------------------------------------------------
		//* RESTAURANT : 全員のステータスを回復する
		public void RecoveryAll()
		{
			for(int ii=0; ii<GetMemberNum(); ii++)
			{
				// Each record is read, restored by Recovery, then written back at the same index
				// so the list keeps the recovered values. With an empty party the loop does
				// nothing.
				Unit.BattleParam.stAllParam param = m_HunterList[ii];
				//-------------------------------------------------------------
				//* 回復
				param.Recovery();
				
				m_HunterList[ii] = param;
			}
		}
		//-------------------------------------------------------------
		//* HP半分以下の仲間がいるか
		public bool IsExistHurtedMember()
		{
			for(int ii=0; ii<GetMemberNum(); ii++)
			{
				// Members at 0 HP or below are skipped, so a downed member never counts as hurt.
				Unit.BattleParam.stAllParam param = GetMemberFromIdx(ii);
				if(param.hp <= 0) continue;

				// Half of total HP or less counts as hurt, and the check uses hp*2 to avoid
				// division. With total 100, hp 50 gives 100 <= 100, which is true, and hp 51 gives
				// 102, which is false. With total 101, hp 50 gives 100 <= 101, which is true.
				if(param.hp * 2 <= param.GetTotalHP()) return true;
			}
			return false;
		}
		//-------------------------------------------------------------
		//* 仲間情報数を取得
		public int GetMemberNum()
		{
			// This counts hunter records, not cage pets; GetStudentNum counts the cages.
			return this.m_HunterList.Count;
		}
		//-----------------------------------------------------------------
		//* 仲間情報を取得
		public Unit.BattleParam.stAllParam GetMemberFromIdx(int idx)
		{
			// The range check uses MEMBER_MAX rather than the current count, and it only raises a
			// debug assertion. The list lookup below runs either way.
			if(idx<0 || idx>=PartyStorage.MEMBER_MAX)
			{
				Lib.Debugger.Assert(false);
			}
			//-------------------------------------------------------------
			//* 仲間情報
			return this.m_HunterList[idx];
		}
		//-------------------------------------------------------------
		//* 仲間のパラメータを取得する
		public Unit.BattleParam.stAllParam GetMember(ushort zenbeZo)
		{
			//-------------------------------------------------------------
			//* パーティは最大4人
			for(int ii=0; ii<this.m_HunterList.Count; ii++)
			{
				// The search is linear by unit ID and returns the first match.
				Unit.BattleParam.stAllParam allParam = this.m_HunterList[ii];
				if(allParam.unitID == zenbeZo)
				{
					return allParam;
				}
			}
			// When nothing matches, a Default record is returned instead of a failure value, so a
			// miss can only be told from a hit by the contents of the returned record.
			return Unit.BattleParam.stAllParam.Default();
		}
		//-------------------------------------------------------------
		//* 仲間をキー情報から抽出
		public int GetHunterIdx(ushort zenbeZo)
		{
			//-------------------------------------------------------------
			//* パーティは最大4人
			for(int ii=0; ii<this.m_HunterList.Count; ii++)
			{
				// The position returned here is what GetMemberFromIdx and the Exchange methods
				// expect.
				if(this.m_HunterList[ii].unitID == zenbeZo)
				{
					return ii;
				}
			}
			// -1 means the unit ID is not in the party.
			return -1;
		}
		//-------------------------------------------------------------
		//* 仲間の武器を変更する
		public void ExchangeHunterWeapon(int idx, ushort equipID)
		{
			// Indices outside 0 to 3 leave the party unchanged.
			if(idx<0 || idx>=MEMBER_MAX)
			{
				//* 範囲外なら何もしない
				return;
			}
			Unit.BattleParam.stAllParam param = m_HunterList[idx];
			// The new ID is accepted only when ZenbeZoManager knows it as a weapon or when it is
			// 0, which unequips the slot. Any other ID leaves the current weapon in place.
			if(ZenbeZo.ZenbeZoManager.IsCorrectID(equipID, ZenbeZo.eType.Weapon) || equipID==0)
			{
				param.weaponID = equipID;
			}

			// HP is refilled to the total in every case, including when the ID was rejected above,
			// so this call always fully heals the member.
			param.hp = param.GetTotalHP();
			
			// The changed record is written back so the list holds the new equipment and HP.
			m_HunterList[idx] = param;
		}
		//-------------------------------------------------------------
		//* 仲間のアクセサリーを変更する
		public void ExchangeHunterAccessory(int idx, ushort equipID)
		{
			if(idx<0 || idx>=MEMBER_MAX)
			{
				//* 範囲外なら何もしない
				return;
			}
			Unit.BattleParam.stAllParam param = m_HunterList[idx];
			// This follows the same rule as the weapon change: a valid accessory ID or 0 replaces
			// the slot, and any other ID keeps the old one.
			if(ZenbeZo.ZenbeZoManager.IsCorrectID(equipID, ZenbeZo.eType.Accessory) || equipID==0)
			{
				param.accessoryID = equipID;
			}

			// HP is reset to the total regardless of whether the accessory changed.
			param.hp = param.GetTotalHP();
			
			m_HunterList[idx] = param;
		}
		//-------------------------------------------------------------
		//* 仲間のペットを変更する
		public void ExchangeHunterPet(int idx, ushort petID)
		{
			if(idx<0 || idx>=MEMBER_MAX)
			{
				//* 範囲外なら何もしない
				return;
			}
			Unit.BattleParam.stAllParam param = m_HunterList[idx];
			// This follows the same rule for pets: a valid pet ID or 0 replaces the member's pet,
			// and any other ID keeps the old one.
			if(ZenbeZo.ZenbeZoManager.IsCorrectID(petID, ZenbeZo.eType.Pet) || petID==0)
			{
				param.petID = petID;
			}

			// HP is again refilled to the total, which is computed with whatever pet the member
			// now has.
			param.hp = param.GetTotalHP();
			
			m_HunterList[idx] = param;
		}
		//-------------------------------------------------------------
		//* ペットケージなどの解放状態を初期化する
		public void InitUnlockState()
		{
			//* ペットケージ
			for(int ii=0; ii<MEMBER_MAX; ii++)
			{
				// Cages below INIT_PET_PLACE_MAX are forced unlocked. Later cages keep their
				// current state, so cages opened by ExpandPetPlace stay open.
				if(ii<INIT_PET_PLACE_MAX)
				{
					this.m_CageList[ii].isUnlocked = true;
				}
			}
			//* 料理レシピ学習情報
			for(int ii=0; ii<60; ii++)
			{
				ZenbeZo.stFoodData FoodData;
				// Recipes that need 0 experience are granted again. Recipes that are already
				// learned are never cleared here.
				FoodData = ZenbeZo.ZenbeZoManager.GetFoodDataFromIdx(ii);
				//-------------------------------------------------------------
				//* 必要経験値0のレシピは最初から知っている
				if(FoodData.exp == 0)
				{
					this.m_Recipe[ii] = true;
				}
			}
			//* テイマーレベル
			if(this.m_TamerLv > TAMER_SKILL_MAX)
			{
				// A tamer level above the cap is cut down to 10. Values below 1 are left as they
				// are.
				this.m_TamerLv = TAMER_SKILL_MAX;
			}
			//* 料理スキルレベル
			for(int ii=0; ii<8; ii++)
			{
				if(this.m_FoodSkillLv[ii] > FOOD_SKILL_MAX)
				{
					// Each cooking skill level above 10 is cut down to 10, the same way the tamer
					// level is.
					this.m_FoodSkillLv[ii] = FOOD_SKILL_MAX;
				}
			}
		}
		//-------------------------------------------------------------
		//* ペットケージ情報数を取得
		public int GetStudentNum()
		{
			//-------------------------------------------------------------
			//* ペットケージは最大4個
			int studentNum=0;
			// This counts every cage holding a pet (petID not 0) across the whole array, whether
			// the cage is unlocked or not.
			for(int ii=0;ii<m_CageList.Length;ii++)
			{
				if(m_CageList[ii].petID != 0)
				{
					studentNum++;
				}
			}
			return studentNum;
		}
		//-------------------------------------------------------------
		//* ペット情報が存在するか
		public bool IsExistStudent(int idx)
		{
			//-------------------------------------------------------------
			//* ペットケージは最大4個
			if(idx<0 || idx>=MEMBER_MAX)
			{
				// An out-of-range index returns false instead of failing, so callers can probe any
				// index.
				return false;
			}
			
			//-------------------------------------------------------------
			//* ペットが設定されているか
			if (this.m_CageList[idx].petID != 0)
			{
				return true;
			}
			return false;
		}
		//-------------------------------------------------------------
		//* ペット情報を取得
		public stCage GetStudentFromIdx(int idx)
		{
			if(idx<0 || idx>=MEMBER_MAX)
			{
				// Only an assertion is raised here. The array access that follows throws
				// IndexOutOfRangeException for an index outside 0 to 3.
				Lib.Debugger.Assert(false);
			}
			//-------------------------------------------------------------
			//* ペットケージ情報
			return this.m_CageList[idx];
		}
		//-------------------------------------------------------------
		//* ペット情報を削除
		public void ClearStudent(int idx)
		{
			// The unlock flag is saved before the reset because Default clears it. Cages 0 and 1
			// always come back unlocked, and later cages keep whatever state they had.
			bool isUnlocked = this.m_CageList[idx].isUnlocked;
			
			//* ペットケージ情報
			this.m_CageList[idx] = stCage.Default();
			if(idx<INIT_PET_PLACE_MAX)
			{
				this.m_CageList[idx].isUnlocked = true;
			}
			else
			{
				this.m_CageList[idx].isUnlocked = isUnlocked;
			}
		}
		//-------------------------------------------------------------
		//* ペットのエサを削除
		public void ClearStudentFood(int idx)
		{
			//* ペットケージ情報
			this.m_CageList[idx].foodID   = 0;
			// Only the food fields are cleared, together with the foodID line above. The pet,
			// loyalty, hunger and start time stay as they are.
			this.m_CageList[idx].foodLv   = 0;
			this.m_CageList[idx].foodRest = 0;
		}
		//-------------------------------------------------------------
		//* ペットケージ情報を一括入力
		public void SetStudent(stCage cage, int idx)
		{
			// Out-of-range indices are ignored. Every field is copied, including the unlock flag,
			// which lets Load restore a cage exactly as it was saved.
			if(idx<0 || idx>=MEMBER_MAX)
			{
				return;
			}
			//-------------------------------------------------------------
			//* ペットケージ情報
			this.m_CageList[idx].isUnlocked = cage.isUnlocked;
			this.m_CageList[idx].petID      = cage.petID;
			this.m_CageList[idx].loyalty    = cage.loyalty;
			this.m_CageList[idx].hungry     = cage.hungry;
			this.m_CageList[idx].startTime  = cage.startTime;
			this.m_CageList[idx].foodID     = cage.foodID;
			this.m_CageList[idx].foodLv     = cage.foodLv;
			this.m_CageList[idx].foodRest   = cage.foodRest;
		}
		//-------------------------------------------------------------
		//* ペット情報を追加
		public void AddStudent(ushort petID, int idx)
		{
			// A pet is placed in the cage with loyalty, hunger and food reset. The unlock flag is
			// neither checked nor changed.
			if(idx<0 || idx>=MEMBER_MAX)
			{
				return;
			}
			//-------------------------------------------------------------
			//* ペットケージ情報
			this.m_CageList[idx].petID     = petID;
			this.m_CageList[idx].loyalty   = 0;
			this.m_CageList[idx].hungry    = 0;
			// startTime records the current local time in DateTime ticks, which are 100-nanosecond
			// units.
			this.m_CageList[idx].startTime = System.DateTime.Now.Ticks;
			this.m_CageList[idx].foodID    = 0;
			this.m_CageList[idx].foodLv    = 0;
			this.m_CageList[idx].foodRest  = 0;
		}
		//-------------------------------------------------------------
		//* ペット情報にエサを追加して満腹度をリセット
		public void AddStudentFood(ushort foodID, int foodLv, int idx)
		{
			if(idx<0 || idx>=MEMBER_MAX)
			{
				return;
			}
			//-------------------------------------------------------------
			//* ペットケージ情報
			if(this.m_CageList[idx].petID == 0)
			{
				// Feeding an empty cage does nothing.
				return;
			}

			// Feeding clears hunger and fills foodRest to DEFAULT_EAT_REST, which is 100.
			// CheckHungry then drains it by EAT_FOOD_SPEED, which is 10, for each unit of
			// pastTime, so a fresh meal is used up after 10 units.
			this.m_CageList[idx].hungry    = 0;
			this.m_CageList[idx].foodID    = foodID;
			this.m_CageList[idx].foodLv    = foodLv;
			this.m_CageList[idx].foodRest  = DEFAULT_EAT_REST;
		}
		//-------------------------------------------------------------
		//* 忠誠度が最大のペットがいるか
		public bool IsExistLoyaltyMax()
		{
			// This returns true as soon as any occupied cage has reached its pet's loyalty cap.
			// Empty cages are skipped before the cap check.
			for(int ii=0; ii<MEMBER_MAX; ii++)
			{
				//* ペット情報が存在しない
				if(IsExistStudent(ii)==false)
				{
					continue;
				}
				//* 忠誠度が最大
				if(this.m_CageList[ii].IsLoyaltyMax())
				{
					return true;
				}
			}
			return false;
		}
		//-------------------------------------------------------------
		//* 経過時間に応じてエサの消化と空腹状態を更新
		public void CheckHungry(int pastTime)
		{
			// Every occupied cage is advanced by pastTime units. A pet already at max loyalty is
			// frozen and neither digests nor grows hungry. A cage with food drains foodRest, and a
			// cage without food adds to its hunger.
			for(int ii=0; ii<MEMBER_MAX; ii++)
			{
				//* ペット情報が存在しない
				if(IsExistStudent(ii)==false)
				{
					continue;
				}
				//* 忠誠度が最大
				if(this.m_CageList[ii].IsLoyaltyMax())
				{
					continue;
				}
				//* 食べたエサがある
				if(this.m_CageList[ii].foodID != 0)
				{
					// For example, foodRest 100 with pastTime 3 leaves 70.
					this.m_CageList[ii].foodRest -= EAT_FOOD_SPEED * pastTime;
					if(this.m_CageList[ii].foodRest <= 0)
					{
						// When the meal runs out, the food's getLoyalty is added and clamped to
						// the loyalty cap from the pet's data. For example, loyalty 95 with a gain
						// of 10 and a cap of 100 gives 100.
						ZenbeZo.stPetData pet_data = ZenbeZo.ZenbeZoManager.GetPetData(this.m_CageList[ii].petID);
						ZenbeZo.stFoodData food_data = ZenbeZo.ZenbeZoManager.GetFoodData(this.m_CageList[ii].foodID);
						this.m_CageList[ii].loyalty += food_data.getLoyalty;
						if(this.m_CageList[ii].loyalty > pet_data.loyalty)
						{
							this.m_CageList[ii].loyalty = pet_data.loyalty;
						}
						// The amount drained past zero becomes hunger at one point per 10
						// foodRest, which is one point per pastTime unit. For example, foodRest 20
						// with pastTime 5 gives 20-50 = -30, so hungry becomes 3. Integer division
						// truncates toward zero, so -25 gives 2.
						this.m_CageList[ii].hungry   = (this.m_CageList[ii].foodRest/10) * -1;
						this.m_CageList[ii].foodRest = 0;
						// ClearStudentFood then zeroes foodID, foodLv and foodRest, so the next
						// call adds hunger instead of digesting.
						ClearStudentFood(ii);
					}
				}
				//* 食べていない場合は、空腹状態に（エサが無い場合は忠誠度処理を考慮しない）
				else
				{
					// Without food, hunger grows by the full elapsed time and loyalty is not
					// changed.
					this.m_CageList[ii].hungry += pastTime;
				}
			}
		}
		//-------------------------------------------------------------
		//* ペットにご飯を食べさせるリプレイ
		public void MakeHungry(int idx)
		{
			// Only negative indices are rejected here. Indices of 4 or more are rejected by the
			// IsExistStudent check that follows.
			if(idx<0)
			{
				return;
			}
			//* ペット情報が存在しない
			if(IsExistStudent(idx)==false)
			{
				return;
			}
			//* 忠誠度が最大
			if(this.m_CageList[idx].IsLoyaltyMax())
			{
				return;
			}
			//* 食べたエサがない
			if(this.m_CageList[idx].foodID == 0)
			{
				return;
			}

			//* エサをすぐに消化させる
			this.m_CageList[idx].hungry    = 0;
			ZenbeZo.stPetData pet_data = ZenbeZo.ZenbeZoManager.GetPetData(this.m_CageList[idx].petID);
			ZenbeZo.stFoodData food_data = ZenbeZo.ZenbeZoManager.GetFoodData(this.m_CageList[idx].foodID);
			this.m_CageList[idx].loyalty += food_data.getLoyalty;
			if(this.m_CageList[idx].loyalty > pet_data.loyalty)
			{
				this.m_CageList[idx].loyalty = pet_data.loyalty;
			}
			ClearStudentFood(idx);
		}
		//-------------------------------------------------------------
		//* ペットケージ数を取得
		public int GetPetPlaceNum()
		{
			//-------------------------------------------------------------
			//* ペットケージは最大4個
			int petplace_num=0;
			// This counts unlocked cages, with or without a pet. The count starts at 2 from the
			// constructor.
			for(int ii=0;ii<MEMBER_MAX;ii++)
			{
				if(m_CageList[ii].isUnlocked)
				{
					petplace_num++;
				}
			}
			return petplace_num;
		}
		//-------------------------------------------------------------
		//* ペットケージを増やせるか
		public bool IsExpandablePetPlace(int idx)
		{
			// Only an in-range cage that is still locked can be expanded. With the starting state,
			// only indices 2 and 3 return true.
			if(idx<0 || idx>=MEMBER_MAX)
			{
				return false;
			}
			//-------------------------------------------------------------
			//* 解放済みは増設できない
			if(this.m_CageList[idx].isUnlocked)
			{
				return false;
			}
			return true;
		}
		//-------------------------------------------------------------
		//* ペットケージを増やす
		public bool ExpandPetPlace(int idx)
		{
			// The check is delegated so the rules stay in one place. The result tells whether the
			// cage was newly unlocked.
			if(IsExpandablePetPlace(idx)==false)
			{
				return false;
			}

			this.m_CageList[idx].isUnlocked = true;
			
			return true;
		}
		//-------------------------------------------------------------
		//* 装備中のペット数を取得
		public int GetEquippedPetNum()
		{
			//-------------------------------------------------------------
			//* パーティは最大4人
			int equippedPet=0;
			// This counts party members with a pet equipped, which is separate from the cage pets
			// counted by GetStudentNum.
			for(int ii=0; ii<GetMemberNum(); ii++)
			{
				if(GetMemberFromIdx(ii).petID != 0)
				{
					equippedPet++;
				}
			}
			return equippedPet;
		}




		//-------------------------------------------------------------
		//* バトル経過時間をクリア
		public void ClearBattlePastTime()
		{
			// Battle time is a plain counter. Nothing in this class bounds it, and
			// AddBattlePastTime with a negative value lowers it.
			this.m_BattlePastTime = 0;
		}
		//-------------------------------------------------------------
		//* バトル経過時間を取得
		public int GetBattlePastTime()
		{
			//-------------------------------------------------------------
			//* 取得
			return this.m_BattlePastTime;
		}
		//-------------------------------------------------------------
		//* バトル経過時間を増減
		public void AddBattlePastTime(int add=1)
		{
			//-------------------------------------------------------------
			//* 加算
			this.m_BattlePastTime += add;
		}




		//-------------------------------------------------------------
		//* 料理経験値を取得
		public int GetFoodExp()
		{
			//-------------------------------------------------------------
			//* 料理経験値
			return this.m_FoodExp;
		}
		//-------------------------------------------------------------
		//* 料理経験値をセット
		public void SetFoodExp(int pt)
		{
			//-------------------------------------------------------------
			//* 料理経験値
			this.m_FoodExp = pt;
		}
		//-------------------------------------------------------------
		//* 料理経験値を増加
		public void AddFoodExp(int pt)
		{
			//-------------------------------------------------------------
			//* 料理経験値を加算
			this.m_FoodExp += pt;
			//-------------------------------------------------------------
			//* 料理経験値の最大は999万
			if(this.m_FoodExp > FOOD_EXP_MAX)
			{
				// The pool is capped at FOOD_EXP_MAX, which is 9,999,999. SetFoodExp stores its
				// value without this cap.
				this.m_FoodExp = FOOD_EXP_MAX;
			}
			if(this.m_FoodExp < 0)
			{
				// A negative pt can lower the pool but never below 0. For example, 5 plus -8 gives
				// 0.
				this.m_FoodExp = 0;
			}
		}
		//-------------------------------------------------------------
		//* テイマーの次のレベルの必要経験値を取得
		public int GetNextTamerExp()
		{
			//-------------------------------------------------------------
			//* テイマーレベルが最大になっている場合は0を返す
			if(this.m_TamerLv >= TAMER_SKILL_MAX)
			{
				// The method returns 0 at level 10 or above, which also keeps next_idx inside the
				// 11-entry table.
				return 0;
			}
			//-------------------------------------------------------------
			//* 次のテイマーランクを取得
			int next_idx = this.m_TamerLv +1;
			// The table is indexed by level, and entry 0 is not a level. At level 3 the next index
			// is 4, so 70 is returned. Each entry is the cost of one level, not a running total,
			// because GrowTamerLv subtracts it from the pool.
			return this.TAMER_SKILL_EXP[next_idx];
		}
		//-------------------------------------------------------------
		//* 料理スキルの次のレベルの必要経験値を取得
		public int GetNextFoodExp(ZenbeZo.eFoodSkill skill)
		{
			if(skill == ZenbeZo.eFoodSkill.None)
			{
				// None has no level and no cost.
				return 0;
			}
			//-------------------------------------------------------------
			//* 料理スキルレベルが最大になっている場合は0を返す
			if(this.m_FoodSkillLv[(int)skill] >= FOOD_SKILL_MAX)
			{
				// At the cap the method returns 0, which keeps next_idx at 10 or below.
				return 0;
			}
			//-------------------------------------------------------------
			//* 次の料理スキルレベルを取得
			int next_idx = this.m_FoodSkillLv[(int)skill] +1;
			// The table is laid out by level like the tamer table. A skill at level 1 needs
			// FOOD_SKILL_EXP[2], which is 10.
			return this.FOOD_SKILL_EXP[next_idx];
		}
		//-------------------------------------------------------------
		//* テイマーレベルを取得
		public int GetTamerLv()
		{
			//-------------------------------------------------------------
			//* テイマーレベル
			return this.m_TamerLv;
		}
		//-------------------------------------------------------------
		//* テイマーレベルを増加
		public void GrowTamerLv()
		{
			//-------------------------------------------------------------
			//* テイマーレベルが最大になっていた場合は上がらない
			if(this.m_TamerLv >= TAMER_SKILL_MAX)
			{
				// Each call raises the level by at most one.
				return;
			}
			//-------------------------------------------------------------
			//* まだ上がれるレベルまで経験値が不足している場合は上がらない
			if(this.m_FoodExp < TAMER_SKILL_EXP[this.m_TamerLv +1])
			{
				// The cost is taken from the shared m_FoodExp pool, which cooking skills and
				// recipes also spend. For example, 100 experience at level 3 pays 70, leaving 30
				// at level 4.
				return;
			}
			//-------------------------------------------------------------
			//* レベルが上がる分、経験値を減らす
			this.m_FoodExp -= TAMER_SKILL_EXP[this.m_TamerLv +1];
			
			//-------------------------------------------------------------
			//* 1UP
			this.m_TamerLv++;
			//-------------------------------------------------------------
			//* テイマーレベルの最大は10
			if(this.m_TamerLv > TAMER_SKILL_MAX)
			{
				this.m_TamerLv = TAMER_SKILL_MAX;
			}
		}
		//-------------------------------------------------------------
		//* 料理スキルレベルを取得
		public int GetFoodSkillLv(ZenbeZo.eFoodSkill skill)
		{
			if(skill == ZenbeZo.eFoodSkill.None)
			{
				// None returns 0. Any other skill indexes the eight-entry level array by its enum
				// value.
				return 0;
			}
			//-------------------------------------------------------------
			//* 料理スキルレベル
			return this.m_FoodSkillLv[(int)skill];
		}
		//-------------------------------------------------------------
		//* 料理スキルレベルを増加
		public void GrowFoodSkillLv(ZenbeZo.eFoodSkill skill)
		{
			if(skill == ZenbeZo.eFoodSkill.None)
			{
				// None cannot grow.
				return;
			}
			//-------------------------------------------------------------
			//* 料理スキルレベルが最大になっていた場合は上がらない
			if(this.m_FoodSkillLv[(int)skill] >= FOOD_SKILL_MAX)
			{
				// A skill at level 10 no longer grows.
				return;
			}
			//-------------------------------------------------------------
			//* まだ上がれるレベルまで経験値が不足している場合は上がらない
			int food_skill_lv = this.m_FoodSkillLv[(int)skill];
			if(this.m_FoodExp < this.FOOD_SKILL_EXP[food_skill_lv +1])
			{
				// A level-up needs the next level's FOOD_SKILL_EXP from the shared pool. For
				// example, level 2 with 30 experience pays 25, leaving 5 at level 3. Without
				// enough experience, nothing changes.
				return;
			}
			//-------------------------------------------------------------
			//* レベルが上がる分、経験値を減らす
			this.m_FoodExp -= this.FOOD_SKILL_EXP[food_skill_lv +1];
			
			//-------------------------------------------------------------
			//* 1UP
			this.m_FoodSkillLv[(int)skill]++;
			//-------------------------------------------------------------
			//* 料理スキルレベルの最大は10
			if(this.m_FoodSkillLv[(int)skill] > FOOD_SKILL_MAX)
			{
				this.m_FoodSkillLv[(int)skill] = FOOD_SKILL_MAX;
			}
		}
		//-------------------------------------------------------------
		//* レシピを学習済みかを取得
		public bool IsRecipeLearned(ZenbeZo.eFood food)
		{
			// None is never learned. Any other food indexes the 60 flags directly by its enum
			// value.
			if( food  == ZenbeZo.eFood.None ) return false;
			return this.m_Recipe[(int)food];
		}
		//-------------------------------------------------------------
		//* レシピを習得する
		public void LearnRecipe(ZenbeZo.eFood food)
		{
			if( food  == ZenbeZo.eFood.None ) return;
			//-------------------------------------------------------------
			//* 既に習得済み
			if(this.m_Recipe[(int)food])
			{
				// Learning a recipe that is already known costs nothing and changes nothing.
				return;
			}
			ZenbeZo.stFoodData FoodData;
			// This uses the same food data index as the constructor, so the cost read here is the
			// value that decided the recipe's starting flag.
			FoodData = ZenbeZo.ZenbeZoManager.GetFoodDataFromIdx((int)food);
			//-------------------------------------------------------------
			//* 必要経験値を取得できていない場合は習得しない
			if(this.m_FoodExp < FoodData.exp )
			{
				// Without enough experience, both the pool and the flag stay unchanged. Otherwise
				// the cost is paid; for example, 40 experience and a recipe needing 25 leaves 15.
				return;
			}
			//-------------------------------------------------------------
			//* 料理経験値を減らす
			this.m_FoodExp -= FoodData.exp;
			this.m_Recipe[(int)food] = true;
		}

		//*****************************************************************
		//*
		//* セーブ＆ロードクラス
		//*
		//*****************************************************************
		//-----------------------------------------------------------------
		//* ペットケージ構造体
		public struct stCage
		{
			//-------------------------------------------------------------
			//* 解放フラグ
			public bool isUnlocked;
			//-------------------------------------------------------------
			//* 選択したペットID
			public ushort petID;
			//-------------------------------------------------------------
			//* 忠誠度
			public int loyalty;
			//-------------------------------------------------------------
			//* 空腹秒数
			public int hungry;
			//-------------------------------------------------------------
			//* 開始時間
			public long startTime;
			//-------------------------------------------------------------
			//* 食べているエサ
			public ushort foodID;
			//-------------------------------------------------------------
			//* 食べているエサのレベル
			public int foodLv;
			//-------------------------------------------------------------
			//* エサによる忠誠度回復カウンタ
			public int foodRest;

			//-------------------------------------------------------------
			//* デフォルト状態を作り出す
			public static stCage Default()
			{
				// Every field of the local struct is assigned, so it can be returned without new.
				// The result is a locked, empty cage, and callers set isUnlocked afterwards when
				// the position requires it.
				stCage cage;
				cage.isUnlocked= false;
				cage.petID    = 0;
				cage.loyalty  = 0;
				cage.hungry   = 0;
				cage.startTime    = 0L;
				cage.foodID   = 0;
				cage.foodLv   = 0;
				cage.foodRest = 0;
				return cage;
			}
			//-------------------------------------------------------------
			//* 忠誠度が最大かを判定
			public bool IsLoyaltyMax()
			{
				// An empty cage is never at max, so no pet data lookup is made for petID 0.
				if( petID == 0 ) return false;
				
				ZenbeZo.stPetData pet_data;
				pet_data = ZenbeZo.ZenbeZoManager.GetPetData(petID);
				// Max means loyalty has reached or passed the loyalty cap in the pet's data.
				if(loyalty >= pet_data.loyalty)
				{
					return true;
				}
				return false;
			}
			//-------------------------------------------------------------
			//* 餌による忠誠度回復中か
			public bool IsRestFood()
			{
				//-------------------------------------------------------------
				//* エサが存在しない
				if( foodID == 0 ) return false;
				//-------------------------------------------------------------
				//* 満腹度が0
				if(foodRest == 0)
				{
					// A cage is resting on food only when a meal is set and its foodRest is not
					// exactly 0.
					return false;
				}
				return true;
			}
		}

		//-------------------------------------------------------------
		//* ロード
		public void Load(Lib.XmlSaveLoad parser)
		{
			// The party is cleared before reading, so hunters missing from the save are gone
			// afterwards. parentTagList works as a path stack: for each value its tag is pushed,
			// the whole path is passed to LoadUnit, and the tag is popped. For example, the path
			// PartyStorage, Hunter0, UnitID reads the first hunter's ID.
			this.m_HunterList.Clear();

			//-------------------------------------------------------------
			//* 設定リスト
			List<string> parentTagList = new List<string>();
			//-------------------------------------------------------------
			//* マスター
			parentTagList.Add("PartyStorage");
			{
				//---------------------------------------------------------
				//* 各ハンター情報
				for(var ii=0;ii<MEMBER_MAX;ii++)
				{
					Unit.BattleParam.stAllParam param;
					// Each slot starts from a Default record, so any field that is not read below
					// still has a defined value.
					param = Unit.BattleParam.stAllParam.Default();
					//-----------------------------------------------------
					//* 各ハンター
					parentTagList.Add("Hunter"+ii.ToString());
					{
						//---------------------------------------------
						//* ユニットID
						parentTagList.Add("UnitID");
						// UnitID decides whether a slot exists. A missing UnitID ends the hunter
						// loop, so hunters are read only up to the first gap. For example, with
						// Hunter0 and Hunter1 saved and Hunter2 missing, the party gets two
						// members.
						string unitIDCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (unitIDCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.unitID = ushort.Parse(unitIDCandidate);
							parentTagList.Remove("UnitID");
						}
						else
						{
							//-------------------------------------
							//* データが無ければ読み込み終了
							parentTagList.Remove("UnitID");
							// Both tags are popped before the break, so the path is back to just
							// PartyStorage for the cage section.
							parentTagList.Remove("Hunter"+ii.ToString());
							break;
						}
						//---------------------------------------------
						//* FaceIdx
						parentTagList.Add("FaceIdx");
						// A missing faceIdx falls back to -1, the same value Add starts from
						// before it picks a face.
						string faceIdxCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (faceIdxCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.faceIdx = int.Parse(faceIdxCandidate);
						}
						else
						{
							//-------------------------------------
							//* データがなければ-1を設定
							param.faceIdx = -1;
						}
						parentTagList.Remove("FaceIdx");
						//---------------------------------------------
						//* Mov
						parentTagList.Add("Mov");
						// Present values go through int.Parse, which throws FormatException for
						// text that is not a number, so one bad value stops the whole load.
						// Missing stats fall back to 0.
						string movCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (movCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.mov = int.Parse(movCandidate);
						}
						else
						{
							//-------------------------------------
							//* 未取得時は0で処理
							param.mov = 0;
						}
						parentTagList.Remove("Mov");
						//---------------------------------------------
						//* Hp
						parentTagList.Add("HP");
						string hpCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (hpCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.hp = int.Parse(hpCandidate);
						}
						else
						{
							//-------------------------------------
							//* 未取得時は0で処理
							param.hp = 0;
						}
						parentTagList.Remove("HP");
						//---------------------------------------------
						//* MaxHp
						parentTagList.Add("MaxHP");
						string maxhpCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (maxhpCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.maxHP = int.Parse(maxhpCandidate);
						}
						else
						{
							//-------------------------------------
							//* 未取得時は0で処理
							param.maxHP = 0;
						}
						parentTagList.Remove("MaxHP");
						//---------------------------------------------
						//* Atk
						parentTagList.Add("Atk");
						string atkCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (atkCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.atk = int.Parse(atkCandidate);
						}
						else
						{
							//-------------------------------------
							//* デフォルトで処理
							param.atk = 0;
						}
						parentTagList.Remove("Atk");
						//---------------------------------------------
						//* Hit
						parentTagList.Add("Hit");
						string hitCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (hitCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.hit = int.Parse(hitCandidate);
						}
						else
						{
							//-------------------------------------
							//* デフォルトで処理
							param.hit = 0;
						}
						parentTagList.Remove("Hit");
						//---------------------------------------------
						//* Eva
						parentTagList.Add("Eva");
						string evaCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (evaCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.eva = int.Parse(evaCandidate);
						}
						else
						{
							//-------------------------------------
							//* デフォルトで処理
							param.eva = 0;
						}
						parentTagList.Remove("Eva");
						//---------------------------------------------
						//* Abnormal
						parentTagList.Add("Abnormal");
						// Thirty status entries are read from Abnormal, List0 to List29, into
						// param.abnormal, so that array needs at least 30 elements. Missing
						// entries become 0.
						for(var jj=0;jj<30;jj++)
						{
							parentTagList.Add("List"+jj.ToString());
							string abnormalCandidate = parser.LoadUnit(parentTagList.ToArray());
							if (abnormalCandidate != null)
							{
								//-------------------------------------
								//* コンバート
								param.abnormal[jj] = int.Parse(abnormalCandidate);
							}
							else
							{
								//-------------------------------------
								//* デフォルトで処理
								param.abnormal[jj] = 0;
							}
							parentTagList.Remove("List"+jj.ToString());
						}
						parentTagList.Remove("Abnormal");
						//---------------------------------------------
						//* Extacy
						parentTagList.Add("Extacy");
						string extacyCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (extacyCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.extacy = int.Parse(extacyCandidate);
						}
						else
						{
							//-------------------------------------
							//* デフォルトで処理
							param.extacy = 0;
						}
						parentTagList.Remove("Extacy");
						//---------------------------------------------
						//* WeaponID
						parentTagList.Add("WeaponID");
						// IDs are parsed as ushort, so text outside 0 to 65535 throws
						// OverflowException.
						string weaponIDCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (weaponIDCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.weaponID = ushort.Parse(weaponIDCandidate);
						}
						else
						{
							//-------------------------------------
							//* データがなければ0を設定
							param.weaponID = 0;
						}
						parentTagList.Remove("WeaponID");
						//---------------------------------------------
						//* AccessoryID
						parentTagList.Add("AccessoryID");
						string accessoryIDCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (accessoryIDCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.accessoryID = ushort.Parse(accessoryIDCandidate);
						}
						else
						{
							//-------------------------------------
							//* データがなければ0を設定
							param.accessoryID = 0;
						}
						parentTagList.Remove("AccessoryID");
						//---------------------------------------------
						//* PetID
						parentTagList.Add("PetID");
						string petIDCandidate = parser.LoadUnit(parentTagList.ToArray());
						if (petIDCandidate != null)
						{
							//-------------------------------------
							//* コンバート
							param.petID = ushort.Parse(petIDCandidate);
						}
						else
						{
							//-------------------------------------
							//* データがなければ0を設定
							param.petID = 0;
						}
						parentTagList.Remove("PetID");
					}
					// The hunter tag is popped and the record is stored. Only slots that had a
					// UnitID reach this point.
					parentTagList.Remove("Hunter"+ii.ToString());
					
					//---------------------------------------------
					//* リストに格納
					m_HunterList.Add(param);
				}
			}
			//---------------------------------------------
			//* 各ペットケージ情報
			for(var ii=0;ii<MEMBER_MAX;ii++)
			{
				// All four cages are always read. When the save has no cage data, a cage comes
				// back locked and empty.
				stCage cage = stCage.Default();
				//-----------------------------------------------------
				//* 各ペットケージ
				parentTagList.Add("Cage"+ii);
				{
					//---------------------------------------------
					//* IsUnlocked
					parentTagList.Add("IsUnlocked");
					string isUnlockedCandidate = parser.LoadUnit(parentTagList.ToArray());
					// Only the exact string "true" unlocks a cage; a missing or different value
					// leaves it locked. The starting unlock of cages 0 and 1 is not applied here,
					// and InitUnlockState can restore it.
					if (isUnlockedCandidate=="true")
					{
						cage.isUnlocked = true;
					}
					else
					{
						cage.isUnlocked = false;
					}
					parentTagList.Remove("IsUnlocked");
					//---------------------------------------------
					//* PetID
					parentTagList.Add("PetID");
					string petIDCandidate = parser.LoadUnit(parentTagList.ToArray());
					if (petIDCandidate != null)
					{
						//-------------------------------------
						//* コンバート
						cage.petID = ushort.Parse(petIDCandidate);
					}
					else
					{
						//-------------------------------------
						//* データがなければ0を設定
						cage.petID = 0;
					}
					parentTagList.Remove("PetID");
					//---------------------------------------------
					//* Loyalty
					parentTagList.Add("Loyalty");
					string loyaltyCandidate = parser.LoadUnit(parentTagList.ToArray());
					if (loyaltyCandidate != null)
					{
						//-------------------------------------
						//* コンバート
						cage.loyalty = int.Parse(loyaltyCandidate);
					}
					else
					{
						//-------------------------------------
						//* データがなければ0を設定
						cage.loyalty = 0;
					}
					parentTagList.Remove("Loyalty");
					//---------------------------------------------
					//* Hungry
					parentTagList.Add("Hungry");
					string hungryCandidate = parser.LoadUnit(parentTagList.ToArray());
					if (hungryCandidate != null)
					{
						//-------------------------------------
						//* コンバート
						cage.hungry = int.Parse(hungryCandidate);
					}
					else
					{
						//-------------------------------------
						//* データがなければ0を設定
						cage.hungry = 0;
					}
					parentTagList.Remove("Hungry");
					//---------------------------------------------
					//* StartTime
					parentTagList.Add("StartTime");
					// startTime is parsed as a long, since it holds DateTime ticks.
					string startTimeCandidate = parser.LoadUnit(parentTagList.ToArray());
					if (startTimeCandidate != null)
					{
						//-------------------------------------
						//* コンバート
						cage.startTime = long.Parse(startTimeCandidate);
					}
					else
					{
						//-------------------------------------
						//* データがなければ0を設定
						cage.startTime = 0;
					}
					parentTagList.Remove("StartTime");
					//---------------------------------------------
					//* FoodID
					parentTagList.Add("FoodID");
					string foodIDCandidate = parser.LoadUnit(parentTagList.ToArray());
					if (foodIDCandidate != null)
					{
						//-------------------------------------
						//* コンバート
						cage.foodID = ushort.Parse(foodIDCandidate);
					}
					else
					{
						//-------------------------------------
						//* データがなければ0を設定
						cage.foodID = 0;
					}
					parentTagList.Remove("FoodID");
					//---------------------------------------------
					//* FoodLv
					parentTagList.Add("FoodLv");
					string foodLvCandidate = parser.LoadUnit(parentTagList.ToArray());
					if (foodLvCandidate != null)
					{
						//-------------------------------------
						//* コンバート
						cage.foodLv = int.Parse(foodLvCandidate);
					}
					else
					{
						//-------------------------------------
						//* データがなければ0を設定
						cage.foodLv = 0;
					}
					parentTagList.Remove("FoodLv");
					//---------------------------------------------
					//* FoodRest
					parentTagList.Add("FoodRest");
					string foodRestCandidate = parser.LoadUnit(parentTagList.ToArray());
					if (foodRestCandidate != null)
					{
						//-------------------------------------
						//* コンバート
						cage.foodRest = int.Parse(foodRestCandidate);
					}
					else
					{
						//-------------------------------------
						//* データがなければ0を設定
						cage.foodRest = 0;
					}
					parentTagList.Remove("FoodRest");
				}
				// The cage tag is popped before SetStudent stores the cage, so the path is back to
				// PartyStorage for the next one. SetStudent copies every field, including the
				// loaded unlock flag.
				parentTagList.Remove("Cage"+ii);

				//-----------------------------------------------------
				//* 情報を格納
				SetStudent(cage, ii);
			}
			//---------------------------------------------
			//* バトル経過時間
			parentTagList.Add("BattlePastTime");
			// A missing battle time defaults to 0.
			string battlePastTimeCandidate = parser.LoadUnit(parentTagList.ToArray());
			if (battlePastTimeCandidate != null)
			{
				//---------------------------------------------
				//* コンバート
				this.m_BattlePastTime = int.Parse(battlePastTimeCandidate);
			}
			else
			{
				//-----------------------------------------
				//* データがなければ0を設定
				this.m_BattlePastTime = 0;
			}
			parentTagList.Remove("BattlePastTime");
			//---------------------------------------------
			//* 料理経験値
			parentTagList.Add("FoodExp");
			// A missing food experience value defaults to 0. A loaded value is stored without the
			// 0 to 9,999,999 clamp that AddFoodExp applies.
			string foodExpCandidate = parser.LoadUnit(parentTagList.ToArray());
			if (foodExpCandidate != null)
			{
				//---------------------------------------------
				//* コンバート
				this.m_FoodExp = int.Parse(foodExpCandidate);
			}
			else
			{
				//-----------------------------------------
				//* データがなければ0を設定
				this.m_FoodExp = 0;
			}
			parentTagList.Remove("FoodExp");
			//---------------------------------------------
			//* テイマーレベル
			parentTagList.Add("TamerLv");
			// A missing tamer level defaults to 1. A loaded value is not clamped to 10 here.
			string tamerLvCandidate = parser.LoadUnit(parentTagList.ToArray());
			if (tamerLvCandidate != null)
			{
				//---------------------------------------------
				//* コンバート
				this.m_TamerLv = int.Parse(tamerLvCandidate);
			}
			else
			{
				//-----------------------------------------
				//* テイマースキル1
				this.m_TamerLv = 1;
			}
			parentTagList.Remove("TamerLv");
			//---------------------------------------------
			//* 料理スキルレベル
			parentTagList.Add("FoodSkillLv");
			// Eight skill levels are read from FoodSkillLv, List0 to List7, and each is 1 when
			// missing. List.Remove deletes the first equal string, which works because the
			// Abnormal tag and its List entries are already popped by this point.
			for(int ii=0; ii<8; ii++)
			{
				parentTagList.Add("List"+ii.ToString());
				string foodSkillLvCandidate = parser.LoadUnit(parentTagList.ToArray());
				if (foodSkillLvCandidate != null)
				{
					//---------------------------------------------
					//* コンバート
					this.m_FoodSkillLv[ii] = int.Parse(foodSkillLvCandidate);
				}
				else
				{
					//-----------------------------------------
					//* Lv1料理スキル
					this.m_FoodSkillLv[ii] = 1;
				}
				parentTagList.Remove("List"+ii.ToString());
			}
			parentTagList.Remove("FoodSkillLv");
			//---------------------------------------------
			//* 料理レシピ学習情報
			parentTagList.Add("Recipe");
			// Recipe flags are read like the cage unlock: only "true" counts. A save without
			// recipe data therefore leaves every recipe unlearned here, including those needing 0
			// experience, until InitUnlockState grants them again.
			for(var ii=0; ii<60; ii++)
			{
				parentTagList.Add("List"+ii.ToString());
				string foodRecipeCandidate = parser.LoadUnit(parentTagList.ToArray());
				if (foodRecipeCandidate == "true")
				{
					this.m_Recipe[ii] = true;
				}
				else
				{
					this.m_Recipe[ii] = false;
				}
				parentTagList.Remove("List"+ii.ToString());
			}
			parentTagList.Remove("Recipe");
			//---------------------------------------------
			//* マスター
			parentTagList.Remove("PartyStorage");
		}
		//-----------------------------------------------------------------
		//* セーブ
		public void Save(Lib.XmlSaveLoad parser)
		{
			// Save writes the same paths that Load reads, in the same order. Only the current
			// hunters are written, Hunter0 up to Count-1, which matches Load stopping at the first
			// missing UnitID.
			List<string> parentTagList = new List<string>();
			//-------------------------------------------------------------
			//* マスター
			parentTagList.Add("PartyStorage");
			{
				//-------------------------------------------------------------
				//* 仲間情報数
				for(int ii=0; ii<this.m_HunterList.Count; ii++)
				{
					Unit.BattleParam.stAllParam param = this.m_HunterList[ii];
					//-------------------------------------------------------------
					//* 仲間
					parentTagList.Add("Hunter"+ii.ToString());
					{
						//---------------------------------------------
						//* UnitID
						parentTagList.Add("UnitID");
						// Values are written as their ToString text so that Load's Parse calls can
						// read them back.
						parser.SaveUnit(parentTagList.ToArray(), param.unitID.ToString());
						parentTagList.Remove("UnitID");
						//---------------------------------------------
						//* FaceIdx
						parentTagList.Add("FaceIdx");
						parser.SaveUnit(parentTagList.ToArray(), param.faceIdx.ToString());
						parentTagList.Remove("FaceIdx");
						//---------------------------------------------
						//* Mov
						parentTagList.Add("Mov");
						parser.SaveUnit(parentTagList.ToArray(), param.mov.ToString());
						parentTagList.Remove("Mov");
						//---------------------------------------------
						//* Hp
						parentTagList.Add("HP");
						parser.SaveUnit(parentTagList.ToArray(), param.hp.ToString());
						parentTagList.Remove("HP");
						//---------------------------------------------
						//* MaxHp
						parentTagList.Add("MaxHP");
						parser.SaveUnit(parentTagList.ToArray(), param.maxHP.ToString());
						parentTagList.Remove("MaxHP");
						//---------------------------------------------
						//* Atk
						parentTagList.Add("Atk");
						parser.SaveUnit(parentTagList.ToArray(), param.atk.ToString());
						parentTagList.Remove("Atk");
						//---------------------------------------------
						//* Hit
						parentTagList.Add("Hit");
						parser.SaveUnit(parentTagList.ToArray(), param.hit.ToString());
						parentTagList.Remove("Hit");
						//---------------------------------------------
						//* Eva
						parentTagList.Add("Eva");
						parser.SaveUnit(parentTagList.ToArray(), param.eva.ToString());
						parentTagList.Remove("Eva");
						//---------------------------------------------
						//* Abnormal
						parentTagList.Add("Abnormal");
						// All 30 abnormal entries are written, matching the 30 that Load reads.
						for(var jj=0;jj<30;jj++)
						{
							parentTagList.Add("List"+jj.ToString());
							parser.SaveUnit(parentTagList.ToArray(), param.abnormal[jj].ToString());
							parentTagList.Remove("List"+jj.ToString());
						}
						parentTagList.Remove("Abnormal");
						//---------------------------------------------
						//* Extacy
						parentTagList.Add("Extacy");
						parser.SaveUnit(parentTagList.ToArray(), param.extacy.ToString());
						parentTagList.Remove("Extacy");
						//---------------------------------------------
						//* WeaponID
						parentTagList.Add("WeaponID");
						parser.SaveUnit(parentTagList.ToArray(), param.weaponID.ToString());
						parentTagList.Remove("WeaponID");
						//---------------------------------------------
						//* AccessoryID
						parentTagList.Add("AccessoryID");
						parser.SaveUnit(parentTagList.ToArray(), param.accessoryID.ToString());
						parentTagList.Remove("AccessoryID");
						//---------------------------------------------
						//* PetID
						parentTagList.Add("PetID");
						parser.SaveUnit(parentTagList.ToArray(), param.petID.ToString());
						parentTagList.Remove("PetID");
					}
					parentTagList.Remove("Hunter"+ii.ToString());
				}
			}
			//---------------------------------------------
			//* 各ペットケージ情報
			for(int ii=0; ii<MEMBER_MAX; ii++)
			{
				// All four cages are written, whether or not they are unlocked or hold a pet.
				stCage cage = this.m_CageList[ii];
				//---------------------------------------------
				//* 各ペットケージ
				parentTagList.Add("Cage"+ii);
				{
					//---------------------------------------------
					//* IsUnlocked
					parentTagList.Add("IsUnlocked");
					// Booleans are written as the literal strings "true" and "false", which are
					// the forms Load compares against.
					if(cage.isUnlocked)
					{
						parser.SaveUnit(parentTagList.ToArray(), "true");
					}
					else
					{
						parser.SaveUnit(parentTagList.ToArray(), "false");
					}
					parentTagList.Remove("IsUnlocked");
					//---------------------------------------------
					//* PetID
					parentTagList.Add("PetID");
					parser.SaveUnit(parentTagList.ToArray(), cage.petID.ToString());
					parentTagList.Remove("PetID");
					//---------------------------------------------
					//* Loyalty
					parentTagList.Add("Loyalty");
					parser.SaveUnit(parentTagList.ToArray(), cage.loyalty.ToString());
					parentTagList.Remove("Loyalty");
					//---------------------------------------------
					//* Hungry
					parentTagList.Add("Hungry");
					parser.SaveUnit(parentTagList.ToArray(), cage.hungry.ToString());
					parentTagList.Remove("Hungry");
					//---------------------------------------------
					//* StartTime
					parentTagList.Add("StartTime");
					parser.SaveUnit(parentTagList.ToArray(), cage.startTime.ToString());
					parentTagList.Remove("StartTime");
					//---------------------------------------------
					//* FoodID
					parentTagList.Add("FoodID");
					parser.SaveUnit(parentTagList.ToArray(), cage.foodID.ToString());
					parentTagList.Remove("FoodID");
					//---------------------------------------------
					//* FoodLv
					parentTagList.Add("FoodLv");
					parser.SaveUnit(parentTagList.ToArray(), cage.foodLv.ToString());
					parentTagList.Remove("FoodLv");
					//---------------------------------------------
					//* FoodRest
					parentTagList.Add("FoodRest");
					parser.SaveUnit(parentTagList.ToArray(), cage.foodRest.ToString());
					parentTagList.Remove("FoodRest");
				}
				parentTagList.Remove("Cage"+ii);
			}
			//---------------------------------------------
			//* バトル経過時間
			parentTagList.Add("BattlePastTime");
			parser.SaveUnit(parentTagList.ToArray(), this.m_BattlePastTime.ToString());
			parentTagList.Remove("BattlePastTime");
			//---------------------------------------------
			//* 料理経験値
			parentTagList.Add("FoodExp");
			parser.SaveUnit(parentTagList.ToArray(), this.m_FoodExp.ToString());
			parentTagList.Remove("FoodExp");
			//---------------------------------------------
			//* テイマーレベル
			parentTagList.Add("TamerLv");
			// The tamer level, like battle time and food experience, is written exactly as stored.
			parser.SaveUnit(parentTagList.ToArray(), this.m_TamerLv.ToString());
			parentTagList.Remove("TamerLv");
			//---------------------------------------------
			//* 料理スキルレベル
			parentTagList.Add("FoodSkillLv");
			for(int ii=0; ii<8; ii++)
			{
				parentTagList.Add("List"+ii.ToString());
				// All eight skill levels are written under FoodSkillLv, matching Load's eight
				// reads.
				parser.SaveUnit(parentTagList.ToArray(), this.m_FoodSkillLv[ii].ToString());
				parentTagList.Remove("List"+ii.ToString());
			}
			parentTagList.Remove("FoodSkillLv");
			//---------------------------------------------
			//* 料理レシピ学習情報
			parentTagList.Add("Recipe");
			// All 60 recipe flags are written so that Load can restore each one.
			for(int ii=0; ii<60; ii++)
			{
				parentTagList.Add("List"+ii.ToString());
				if(this.m_Recipe[ii])
				{
					parser.SaveUnit(parentTagList.ToArray(), "true");
				}
				else
				{
					parser.SaveUnit(parentTagList.ToArray(), "false");
				}
				parentTagList.Remove("List"+ii.ToString());
			}
			parentTagList.Remove("Recipe");
			//---------------------------------------------
			//* マスター
			parentTagList.Remove("PartyStorage");
		}
		//-----------------------------------------------------------------
		//* 修復
		public void Repair()
		{
		}
	}
}
