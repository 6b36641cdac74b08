using Unit;
using ZenbeZo;

namespace Hunting
{
	/// <summary>
	/// 戦闘計算.
	/// Every roll of a battle: attack results and damage, recovery and excitement, special
	/// attacks, traps and nets, prizes and treasure boxes, the lunch and the round state. Rates
	/// are percent unless they come from the data tables, which use ZenbeZoManager.RATE_MAX.
	/// </summary>
	public static class BattleCalc
	{
		private const int ATTACK_NUM_MAX = 3;			// 最大攻撃回数 (DamageTEffect)
		private const int HIT_RATE_BASE = 70;			// 命中＝回避のときの命中率
		private const int HIT_RATE_STEP = 3;			// 命中と回避の差1あたりの命中率
		private const int HIT_RATE_MIN = 5;
		private const int HIT_RATE_MAX = 95;
		private const int AUTO_AIM_RATE = 80;			// 自動照準の命中率
		private const int CRITICAL_RATE = 5;			// 会心率
		private const int CRITICAL_POWER = 2;			// 会心倍率
		private const int HEAVY_CRITICAL_POWER = 3;		// 一発勝負の会心倍率
		private const int BARRIER_DEF = 999;			// 攻撃無効の防御値
		private const int ENCHANT_RATE = 30;			// 付加スキルの発動率
		private const int NET_RATE_BASE = 30;			// 無傷の獲物への投網成功率
		private const int BOX_UP_RATE = 20;				// 宝箱の色が一段上がる率
		private const int ROB_MONEY_RATE = 10;			// 奪われる（もらえる）所持金の割合 (%)
		private const int TREASURE_CHANCE_RATE = 100;	// たからチャンスの率 (RATE_MAX中)

		// 付加スキルと特殊攻撃の対応
		private static readonly eSkill[] ENCHANT_SKILL = { eSkill.EnchantVenom, eSkill.EnchantNet, eSkill.EnchantBlind, eSkill.EnchantSeal, eSkill.EnchantMoonLight };
		private static readonly eExAttack[] ENCHANT_ATTACK = { eExAttack.Venom, eExAttack.SpiderNet, eExAttack.OrangeBlind, eExAttack.Seal, eExAttack.MoonLightAttack };
		// 特攻スキルと獲物の特性の対応
		private static readonly eSkill[] VS_SKILL = { eSkill.VSLady, eSkill.VSDevil, eSkill.VSDragon, eSkill.VSAngel };
		private static readonly ulong[] VS_STYLE = { STYLE.LADY, STYLE.DEVIL, STYLE.DRAGON, STYLE.ANGEL };

		/// <summary>
		/// 攻撃結果. Normal is the single-blow name of Hit.
		/// </summary>
		public enum eAtkResult : int
		{
			None = 0,
			Hit,
			Miss,
			Critical,
			Normal = Hit,
		}

		/// <summary>
		/// 回復の出どころ.
		/// </summary>
		public enum eSource : int
		{
			Else,
			Meat,
			Medicine,
		}

		/// <summary>
		/// 攻撃結果. result and damage hold ATTACK_NUM_MAX slots, of which attackNum are used.
		/// </summary>
		public struct stAtkResult
		{
			public BattleUnit	attacker;
			public BattleUnit	defender;
			public int			attackNum;
			public int[]		damage;
			public eAtkResult[]	result;
			public eExAttack	exAtk;
			public bool			isAwaken;

			/// <summary>
			/// 当たった回数 (会心を含む).
			/// </summary>
			public int GetHitNum()
			{
				int num = 0;
				for(int i = 0;i < attackNum;i++)
				{
					if(result[i] == eAtkResult.Hit || result[i] == eAtkResult.Critical)
						num++;
				}
				return num;
			}
			public int GetCriticalNum()
			{
				int num = 0;
				for(int i = 0;i < attackNum;i++)
				{
					if(result[i] == eAtkResult.Critical)
						num++;
				}
				return num;
			}
			public int GetTotalDamage()
			{
				int total = 0;
				for(int i = 0;i < attackNum;i++)
				{
					total += damage[i];
				}
				return total;
			}
		}

		public struct stExAtkResultAll
		{
			public eExAttack	exAtk;
			public int			exValue;
		}

		public struct stLastAtkResult
		{
			public int			damage;
		}

		public struct stRecResult
		{
			public int			recovery;		// 実際に増えたHP (減ったなら負)
		}

		public struct stTrappedResult
		{
			public ushort		trapID;
			public bool			isSuccess;
		}

		//===========================
		// 攻撃
		//===========================
		/// <summary>
		/// Rolls every blow of one attack. Nothing is changed until ExeAttack. In the tutorial a
		/// hunter's shot is not rolled: it kills a caught prey and misses one that is free.
		/// </summary>
		public static stAtkResult CalcAttack(FieldManager fieldMngr, BattleUnit attacker, BattleUnit defender, eExAttack exAtk)
		{
			stAtkResult ret;
			ret.attacker = attacker;
			ret.defender = defender;
			ret.exAtk = exAtk;
			ret.isAwaken = false;
			ret.damage = new int[ATTACK_NUM_MAX];
			ret.result = new eAtkResult[ATTACK_NUM_MAX];

			// 攻撃回数
			ret.attackNum = 1;
			if(exAtk == eExAttack.TAttack || _IsSkill(attacker, eSkill.TAttack))
				ret.attackNum = 3;
			else if(exAtk == eExAttack.WAttack || _IsSkill(attacker, eSkill.WAttack))
				ret.attackNum = 2;

			// チュートリアルは会話の通り: 捕縛した獲物には当たって仕留め, 捕縛していない獲物には当たらない(怯えて逃げる)
			if(attacker.unitType == eUnitType.Hunter && Tutorial.TutorialManager.GetClass().IsTutorial())
			{
				bool isCatched = defender.IsCatched(Common.Define.eDir.None);
				ret.attackNum = 1;
				ret.result[0] = isCatched ? eAtkResult.Hit : eAtkResult.Miss;
				ret.damage[0] = isCatched ? defender.param.hp : 0;
				return ret;
			}

			// 狩人の追加効果
			if(attacker.unitType == eUnitType.Hunter)
			{
				if(_IsSkill(attacker, eSkill.MoonAttack) && defender.IsAbnormal(eAbnormal.MoonLight))
					ret.exAtk = eExAttack.MoonShadowAttack;		// 月光殺
				for(int i = 0;i < ENCHANT_SKILL.Length && ret.exAtk == eExAttack.None;i++)
				{
					if(_IsSkill(attacker, ENCHANT_SKILL[i]) && Lib.Calc.IsRandSucceed(ENCHANT_RATE, 100))
						ret.exAtk = ENCHANT_ATTACK[i];
				}
				// 毒の回った獲物に毒を重ねると毒死
				if(ret.exAtk == eExAttack.Venom && defender.IsAbnormal(eAbnormal.Venom))
					ret.exAtk = eExAttack.VenomDeath;
				if(ret.exAtk == eExAttack.None && _IsSkill(attacker, eSkill.Fire))
					ret.exAtk = eExAttack.Fire;		// 発火
			}

			eCook cook = DataCenter.GetInstance().cookPower;
			bool isHunterAtk = (attacker.unitType == eUnitType.Hunter);
			bool isHunterDef = (defender.unitType == eUnitType.Hunter);
			int cookRate = ((int)cook % 2 == 1 && cook < eCook.Cheese) ? ZenbeZoManager.SP_COOK_RATE : 1;	// スペシャルは倍

			//----
			// 命中率
			//----
			int hit = attacker.param.hit;
			int eva = defender.param.eva;
			if(isHunterAtk && (cook == eCook.DuckPot || cook == eCook.DuckPotSP))
				hit += ZenbeZoManager.COOK_HIT_BONUS * cookRate;
			if(isHunterDef && (cook == eCook.Mizutaki || cook == eCook.MizutakiSP))
				eva += ZenbeZoManager.COOK_EVA_BONUS * cookRate;
			int hitRate = HIT_RATE_BASE + (hit - eva) * HIT_RATE_STEP;
			if(attacker.IsAbnormal(eAbnormal.Blind))
				hitRate /= 2;
			hitRate = System.Math.Max(HIT_RATE_MIN, System.Math.Min(HIT_RATE_MAX, hitRate));
			if(_IsSkill(attacker, eSkill.AutoAim))
				hitRate = AUTO_AIM_RATE;
			// 眠っている・絡まっている相手は避けられない
			if(defender.IsAbnormal(eAbnormal.Sleep) || defender.IsAbnormal(eAbnormal.SpiderNet))
				hitRate = 100;

			//----
			// 会心
			//----
			int criticalRate = CRITICAL_RATE;
			if(_IsSkill(attacker, eSkill.MoreCritical) || (isHunterAtk && cook == eCook.Chaos_CriticalStrike))
				criticalRate += ZenbeZoManager.CRITICAL_PLUS_BONUS;
			int criticalPower = CRITICAL_POWER;
			if(_IsSkill(attacker, eSkill.HeavyCritical) || (isHunterAtk && cook == eCook.Chaos_HeavyCritical))
				criticalPower = HEAVY_CRITICAL_POWER;

			//----
			// 攻撃力・防御力
			//----
			int atk = attacker.param.atk;
			if(isHunterAtk && (cook == eCook.Chige || cook == eCook.ChigeSP))
				atk += ZenbeZoManager.COOK_DMG_BONUS * cookRate;
			for(int i = 0;i < VS_SKILL.Length;i++)
			{
				if(_IsSkill(attacker, VS_SKILL[i]) && ZenbeZoManager.IsHavingStyle(defender.zenbeZo, VS_STYLE[i]))
					atk *= 2;		// 特攻
			}
			if(_IsSkill(attacker, eSkill.Rape) && defender.IsBadAbnormal())
				atk *= 2;			// 弱肉強食
			// 火炎 (狩人の発火は火に弱い獲物にだけ効く)
			if(ret.exAtk == eExAttack.Fire || ret.exAtk == eExAttack.BlueFire)
			{
				if(!isHunterAtk || ZenbeZoManager.IsHavingStyle(defender.zenbeZo, STYLE.WEAK_FIRE))
					atk *= 2;
				if(_IsSkill(defender, eSkill.AntiFire) || ZenbeZoManager.IsHavingStyle(defender.zenbeZo, STYLE.RESIST_FIRE))
					atk /= 2;		// 耐熱
			}
			if(attacker.IsAbnormal(eAbnormal.Charge))
				atk *= 2;			// 溜め
			if(attacker.unitType == eUnitType.Enemy && ((EnemyUnit)attacker).IsGetMoonPower())
				atk *= 2;			// 月の力
			if(exAtk == eExAttack.FakeAttack)
				atk /= 2;			// はりぼて
			eWeather weather = DataCenter.GetInstance().GetWeather();
			if(isHunterAtk && (weather == eWeather.Rain || weather == eWeather.AcidRain) && !_IsSkill(attacker, eSkill.AntiRain))
				atk /= 2;			// 雨で弱まる
			if(isHunterDef && cook == eCook.Chaos_Pain)
				atk += ZenbeZoManager.COOK_DMG_BONUS;
			int def = defender.GetDefencePoint(fieldMngr, attacker.weaponType);
			int curse = _IsSkill(attacker, eSkill.Curse3) ? 3 : (_IsSkill(attacker, eSkill.Curse2) ? 2 : 0);	// 呪い: 一撃が必ずこのダメージ

			//----
			// 各攻撃
			//----
			for(int i = 0;i < ATTACK_NUM_MAX;i++)
			{
				ret.result[i] = eAtkResult.None;
				ret.damage[i] = 0;
				if(i >= ret.attackNum)
					continue;

				if(!Lib.Calc.IsRandSucceed(hitRate, 100))
				{
					ret.result[i] = eAtkResult.Miss;
					continue;
				}
				// 攻撃無効
				if(def >= BARRIER_DEF)
				{
					ret.result[i] = eAtkResult.Hit;
					continue;
				}
				// 会心は防御を無視する
				if(Lib.Calc.IsRandSucceed(criticalRate, 100))
				{
					ret.result[i] = eAtkResult.Critical;
					ret.damage[i] = atk * criticalPower;
				}
				else
				{
					ret.result[i] = eAtkResult.Hit;
					ret.damage[i] = System.Math.Max(0, atk - def);
				}
				if(curse > 0)
					ret.damage[i] = curse;
			}
			return ret;
		}

		/// <summary>
		/// Applies an attack: HP, waking up and the special attack's effect. An effect that did not
		/// land (no hit, or resisted) is taken out of result.exAtk.
		/// </summary>
		public static void ExeAttack(FieldManager fieldMngr, ref stAtkResult result)
		{
			BattleUnit defender = result.defender;
			int hp = defender.param.hp;
			int total = result.GetTotalDamage();

			// 幸運 (体力が半分あれば耐える) / 悪運 (元気な獲物を倒しきれない)
			bool isEndure = (_IsSkill(defender, eSkill.Lucky) && hp * 2 >= defender.param.maxHP)
							|| (_IsSkill(result.attacker, eSkill.Unlucky) && defender.param.IsHPMax());
			if(isEndure && total >= hp)
			{
				// 体力1を残すよう後ろの攻撃から削る
				int over = total - (hp - 1);
				for(int i = result.attackNum - 1;i >= 0 && over > 0;i--)
				{
					int cut = System.Math.Min(over, result.damage[i]);
					result.damage[i] -= cut;
					over -= cut;
				}
				total = hp - 1;
			}
			defender.SetHP(hp - total);

			bool isHit = (result.GetHitNum() >= 1);
			// 目覚め
			if(isHit && defender.isAlive && defender.IsAbnormal(eAbnormal.Sleep))
			{
				defender.ResAbnormal(eAbnormal.Sleep);
				result.isAwaken = true;
			}

			// 状態異常・即死
			bool isDeath;
			eSkill anti;
			eAbnormal ab = _GetExAbnormal(result.exAtk, defender, out isDeath, out anti);
			if(ab == eAbnormal.None && !isDeath)
				return;

			bool isResist = defender.unitType == eUnitType.Hunter
							&& (_IsSkill(defender, anti) || DataCenter.GetInstance().cookPower == eCook.Cheese);
			if(!isHit || isResist)
				result.exAtk = eExAttack.None;
			else if(isDeath)
				defender.SetHP(0);
			else if(defender.isAlive)
				defender.SetAbnormal(ab);
		}

		/// <summary>
		/// Decides the enemy's special attack for this action and keeps it as actExAttack. A sealed
		/// enemy has none; each slot fires by its rate when the data allows it in the current act.
		/// </summary>
		public static eExAttack IsActExAttack(EnemyUnit enemy)
		{
			eExAttack ret = eExAttack.None;
			if(!enemy.IsAbnormal(eAbnormal.Seal))
			{
				stEnemyData data = ZenbeZoManager.GetEnemyData(enemy.zenbeZo);
				for(int i = 0;i < ZenbeZoManager.EX_ATTACK_MAX;i++)
				{
					if(data.exAtk[i] == eExAttack.None)
						continue;

					stExAttackData exData = ZenbeZoManager.GetExAttackDataFromIdx((int)data.exAtk[i]);
					bool isAct = (enemy.act == EnemyUnit.eAct.Prey) ? exData.isPrey : exData.isResist;
					if(isAct && Lib.Calc.IsRandSucceed(data.exAtkRate[i], ZenbeZoManager.RATE_MAX))
					{
						ret = data.exAtk[i];
						break;
					}
				}
			}
			enemy.actExAttack = ret;
			return ret;
		}

		/// <summary>
		/// Effects of the special attack on the whole party, after every hunter's result. exValue is
		/// what was gained or taken; 0 means it came to nothing.
		/// </summary>
		public static stExAtkResultAll CalcAllExAttack(HuntingScene scene, EnemyUnit enemy, stAtkResult[] results)
		{
			stExAtkResultAll ret;
			ret.exAtk = enemy.actExAttack;
			ret.exValue = 0;

			int hitNum = 0;
			bool isGuard = false;		// 防犯
			for(int i = 0;i < results.Length;i++)
			{
				hitNum += results[i].GetHitNum();
				if(_IsSkill(results[i].defender, eSkill.AntiCrime))
					isGuard = true;
			}

			DataCenter dc = DataCenter.GetInstance();
			Storage.ItemStorage itemStrg = Storage.ItemStorage.GetInstance();
			int foodPt = ZenbeZoManager.GetEnemyData(enemy.zenbeZo).foodPt;
			int restFood = dc.restFood;
			int money = itemStrg.GetMoney();
			switch(ret.exAtk)
			{
			case eExAttack.RoarAttack:
				if(hitNum >= 1)
					ret.exValue = CalcExtacy(enemy, 1, eSource.Else);		// 張り切る
				break;
			case eExAttack.RobFood:
				if(hitNum >= 1 && !isGuard)
				{
					scene.statusWindow.ChangeRestFood(-foodPt);
					ret.exValue = restFood - dc.restFood;
				}
				break;
			case eExAttack.RobbedFood:
				scene.statusWindow.ChangeRestFood(foodPt);
				ret.exValue = dc.restFood - restFood;
				break;
			case eExAttack.RobMoney:
				if(hitNum >= 1 && !isGuard)
				{
					scene.statusWindow.ChangeMoney(-ROB_MONEY_RATE);
					ret.exValue = money - itemStrg.GetMoney();
				}
				break;
			case eExAttack.RobbedMoney:
				scene.statusWindow.ChangeMoney(ROB_MONEY_RATE);
				ret.exValue = itemStrg.GetMoney() - money;
				break;
			}
			return ret;
		}

		/// <summary>
		/// Damage at the end of a step (weather, sulfur, thunder): rate percent of the maximum HP,
		/// at least 1, with no defence.
		/// </summary>
		public static stLastAtkResult CalcLastDamage(HunterUnit hunter, int rate)
		{
			stLastAtkResult ret;
			ret.damage = System.Math.Max(1, hunter.param.maxHP * rate / 100);
			hunter.SetHP(hunter.param.hp - ret.damage);
			return ret;
		}

		//===========================
		// 回復
		//===========================
		/// <summary>
		/// Changes HP by value (negative is damage) and, with isCureAbnormal, cures every status.
		/// Hunters with AntiMedicine get nothing from medicine, with AntiFood nothing from meat, and
		/// FoodChain doubles meat's recovery.
		/// </summary>
		public static stRecResult CalcRecovery(BattleUnit unit, int value, eSource source, bool isCureAbnormal = true)
		{
			stRecResult ret;
			ret.recovery = 0;
			if((source == eSource.Medicine && _IsSkill(unit, eSkill.AntiMedicine))
				|| (source == eSource.Meat && _IsSkill(unit, eSkill.AntiFood)))
			{
				return ret;
			}
			if(source == eSource.Meat && value > 0 && _IsSkill(unit, eSkill.FoodChain))
				value *= 2;

			int hp = unit.param.hp;
			unit.SetHP(hp + value);
			ret.recovery = unit.param.hp - hp;

			if(isCureAbnormal)
				unit.ClearAbnormal();
			return ret;
		}

		/// <summary>
		/// Changes the excitement by num and returns the change that took place (0 at the limit).
		/// Medicine does not work on AntiMedicine hunters.
		/// </summary>
		public static int CalcExtacy(BattleUnit unit, int num, eSource source)
		{
			if(source == eSource.Medicine && _IsSkill(unit, eSkill.AntiMedicine))
				return 0;

			int extacy = unit.param.extacy;
			unit.param.extacy = extacy + num;
			return unit.param.extacy - extacy;
		}

		//===========================
		// 罠・投網
		//===========================
		/// <summary>
		/// A unit on a trap is caught unless it dodges (evasion percent). Sleepers never dodge;
		/// moonlight only holds moon-style enemies, and divers always go into the water pool.
		/// </summary>
		public static stTrappedResult CalcTrapped(BattleUnit btUnit, ushort trapID)
		{
			stTrappedResult ret;
			ret.trapID = trapID;
			if(trapID == ZenbeZoManager.GetTrapID(eTrap.MoonLight))
				ret.isSuccess = ZenbeZoManager.IsHavingStyle(btUnit.zenbeZo, STYLE.MOON_POWER | STYLE.MOON_CURSE);
			else if(trapID == ZenbeZoManager.GetTrapID(eTrap.WaterPool) && ZenbeZoManager.IsHavingStyle(btUnit.zenbeZo, STYLE.DIVER | STYLE.ABSORB))
				ret.isSuccess = true;
			else
				ret.isSuccess = btUnit.IsAbnormal(eAbnormal.Sleep) || !Lib.Calc.IsRandSucceed(btUnit.param.eva, 100);
			return ret;
		}

		/// <summary>
		/// The net takes a wounded enemy more easily: NET_RATE_BASE percent unhurt, up to 100 near
		/// death. Bosses are never taken.
		/// </summary>
		public static bool CalcNetted(EnemyUnit enemy)
		{
			if(ZenbeZoManager.GetEnemyData(enemy.zenbeZo).rarity == eRarity.Boss)
				return false;

			int maxHP = System.Math.Max(1, enemy.param.maxHP);
			int rate = NET_RATE_BASE + (maxHP - enemy.param.hp) * (100 - NET_RATE_BASE) / maxHP;
			return Lib.Calc.IsRandSucceed(rate, 100);
		}

		//===========================
		// 戦利品・宝箱
		//===========================
		/// <summary>
		/// A captured enemy gives its capture material; otherwise the normal or rare material by
		/// their rates, and meat for the rest (always meat in the tutorial, as its talk tells).
		/// Greed keeps only the normal (cash) material.
		/// </summary>
		public static ushort CalcGetPrize(HunterUnit attacker, ushort zenbeZo, bool isCaptured)
		{
			stEnemyData data = ZenbeZoManager.GetEnemyData(zenbeZo);
			if(isCaptured && data.capture != eMaterial.None)
				return ZenbeZoManager.GetMaterialID(data.capture);
			if(Tutorial.TutorialManager.GetClass().IsTutorial())
				return ZenbeZoManager.GetMaterialID(eMaterial.Meat);

			eMaterial mat = eMaterial.Meat;
			int rand = Lib.Calc.GetRand(ZenbeZoManager.RATE_MAX);
			if(rand < data.normalRate)
				mat = data.normal;
			else if(rand < data.normalRate + data.rareRate)
				mat = data.rare;
			if(attacker != null && attacker.IsHavingSkill(eSkill.Greed))
				mat = data.normal;		// 守銭奴
			if(mat == eMaterial.None)
				mat = eMaterial.Meat;
			return ZenbeZoManager.GetMaterialID(mat);
		}

		/// <summary>
		/// The box colour follows the enemy's rarity (Active as silver, Boss as gold) and rises one
		/// grade at BOX_UP_RATE percent, doubled by GodFesta. The silver and gold box dishes set a
		/// floor.
		/// </summary>
		public static eRarity CalcTreasureBoxColor(HunterUnit attacker, ushort zenbeZo)
		{
			eRarity rarity = ZenbeZoManager.GetEnemyData(zenbeZo).rarity;
			if(rarity == eRarity.Boss)
				rarity = eRarity.Gold;
			else if(rarity >= eRarity.Num)
				rarity = eRarity.Silver;
			else if(rarity < eRarity.Copper)
				rarity = eRarity.Copper;

			int upRate = BOX_UP_RATE;
			if(attacker != null && attacker.IsHavingSkill(eSkill.GodFesta))
				upRate *= 2;
			if(rarity < eRarity.Gold && Lib.Calc.IsRandSucceed(upRate, 100))
				rarity++;

			eCook cook = DataCenter.GetInstance().cookPower;
			if(cook == eCook.Chaos_GoldBox)
				rarity = eRarity.Gold;
			else if(cook == eCook.Chaos_SilverBox && rarity < eRarity.Silver)
				rarity = eRarity.Silver;
			return rarity;
		}

		/// <summary>
		/// Draws one item from the stage's box of that colour by the box's rates. 0 if none.
		/// </summary>
		public static ushort CalcTreasureBoxContent(ushort stageID, eRarity rarity)
		{
			if(rarity < eRarity.Copper || rarity >= eRarity.Num)
				return 0;

			eBox box = ZenbeZoManager.GetStageData(stageID).boxType[(int)rarity];
			if(box == eBox.None)
				return 0;

			stBoxData data = ZenbeZoManager.GetBoxDataFromIdx((int)box);
			int sum = 0;
			for(int i = 0;i < data.rate.Length;i++)
			{
				sum += data.rate[i];
			}
			int rand = Lib.Calc.GetRand(sum);
			for(int i = 0;i < data.rate.Length;i++)
			{
				if(rand < data.rate[i])
					return data.itemID[i];
				rand -= data.rate[i];
			}
			return 0;
		}

		//===========================
		// 食事・ラウンド
		//===========================
		/// <summary>
		/// The lunch: a chaos pot at the percent of enemies left alive (always when none was
		/// killed), otherwise one of the dishes, the special version when every enemy was killed.
		/// </summary>
		public static eCook CalcLunchTime(int initEnemyNum, int killEnemyNum)
		{
			int killRate = (initEnemyNum > 0) ? killEnemyNum * 100 / initEnemyNum : 0;
			if(!Lib.Calc.IsRandSucceed(killRate, 100))
				return (eCook)Lib.Calc.GetRandInc((int)eCook.Chaos_None, (int)eCook.End);		// 闇鍋

			int pairNum = (int)eCook.Cheese / 2;		// ちげ～すき焼き (スペシャル付き)
			int idx = Lib.Calc.GetRand(pairNum + (eCook.Chaos_None - eCook.Cheese));
			if(idx >= pairNum)
				return eCook.Cheese + (idx - pairNum);
			eCook cook = (eCook)(idx * 2);
			if(killEnemyNum >= initEnemyNum)
				cook++;		// スペシャル
			return cook;
		}

		/// <summary>
		/// Sets DataCenter.roundState for a normal area outside the tutorial: a surprise attack when
		/// the stage's intruder (boss slot) comes by its rate, else a treasure chance; the dishes of
		/// the same name force them. Zones and the tutorial are Normal.
		/// </summary>
		public static void CalcRoundState(ushort stageID)
		{
			DataCenter dc = DataCenter.GetInstance();
			stStageData data = ZenbeZoManager.GetStageData(stageID);
			DataCenter.eRoundState state = DataCenter.eRoundState.Normal;
			if(data.areaType == eAreaType.Normal && !Tutorial.TutorialManager.GetClass().IsTutorial())
			{
				if(dc.cookPower == eCook.Chaos_SurpriseAttack
					|| (data.boss != eEnemy.None && Lib.Calc.IsRandSucceed(data.bossRate, ZenbeZoManager.RATE_MAX)))
				{
					state = DataCenter.eRoundState.SurpriseAttack;
				}
				else if(dc.cookPower == eCook.Chaos_BoxFever || Lib.Calc.IsRandSucceed(TREASURE_CHANCE_RATE, ZenbeZoManager.RATE_MAX))
					state = DataCenter.eRoundState.TreasureChance;
			}
			dc.roundState = state;
		}

		//===========================
		// 内部
		//===========================
		private static bool _IsSkill(BattleUnit unit, eSkill skill)
		{
			if(unit == null || skill == eSkill.None)
				return false;
			return BattleParam.stAllParam.IsHavingSkill(unit.param.weaponID, unit.param.accessoryID, unit.param.petID, skill);
		}

		/// <summary>
		/// The status a special attack gives (None if none), whether it kills outright, and the skill
		/// that resists it.
		/// </summary>
		private static eAbnormal _GetExAbnormal(eExAttack exAtk, BattleUnit defender, out bool isDeath, out eSkill anti)
		{
			isDeath = false;
			anti = eSkill.None;
			switch(exAtk)
			{
			case eExAttack.Thunder:
			case eExAttack.Hide:
			case eExAttack.DontMove:		anti = eSkill.AntiDontMove;	return eAbnormal.DontMove;
			case eExAttack.Panic:			anti = eSkill.AntiPanic;	return eAbnormal.Panic;
			case eExAttack.Sleep:			anti = eSkill.AntiSleep;	return eAbnormal.Sleep;
			case eExAttack.Venom:			anti = eSkill.AntiVenom;	return eAbnormal.Venom;
			case eExAttack.Smell:			anti = eSkill.AntiSmell;	return eAbnormal.Smell;
			case eExAttack.OrangeBlind:		anti = eSkill.AntiBlind;	return eAbnormal.Blind;
			case eExAttack.Spirit:
			case eExAttack.Ill:				anti = eSkill.AntiIll;		return eAbnormal.Ill;
			case eExAttack.SpiderNet:		return eAbnormal.SpiderNet;
			case eExAttack.Seal:			return eAbnormal.Seal;
			case eExAttack.MoonLightAttack:	return eAbnormal.MoonLight;
			case eExAttack.NeckHunt:
			case eExAttack.VenomDeath:
			case eExAttack.CarrotDeath:		isDeath = true;	anti = eSkill.AntiDeath;	break;
			case eExAttack.MoonShadowAttack:	isDeath = defender.IsAbnormal(eAbnormal.MoonLight);	anti = eSkill.AntiDeath;	break;
			}
			return eAbnormal.None;
		}
	}
}
