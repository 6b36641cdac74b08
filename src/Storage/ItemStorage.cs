/*
 * Holds the player's persistent inventory (cart, money, counters, stacked materials and items,
 * equipment, pets, recycle box and eggs) plus the short-lived lists filled during a sortie, all
 * behind one lazily created instance. During a run, prizes and treasures go into the temporary
 * lists through ToTmpStorage, and pocket items are drawn from stock by ToBattle. On return,
 * ToStorage and ToPetStorage move the temporary lists into the owned lists, or
 * EmptyTmpStorage_GameOver discards them; pocket items are handed back to stock in both cases.
 * Owned stacks, equipment and pets are re-sorted by ID on each permanent add. Save and Load write
 * and read the persistent state under an "ItemStorage" path, and Load resets every temporary list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Storage
{
    public class ItemStorage
    {
        /// <summary>
        /// Read by ToBattle, _AddUseItem and maxFood to look up cart data such as per-item pocket
        /// limits and food capacity; CartLvUp advances it one step, while the cart property sets it
        /// directly.
        /// </summary>
        private ushort m_CartID;                                        // カートのZenbeZo

		private int m_Money;                                            // お金

        private int m_AjinotomoNum;                                     // あじの友
        /// <summary>
        /// Only set, read and persisted here, as the literal strings "true" and "false"; nothing in
        /// this class changes behaviour based on it.
        /// </summary>
        private bool m_IsAjiBoost;

        private int m_MatTicketNum;                                     // 採集チケット

        /// <summary>
        /// SetMoney and EarnMoney clamp money into 0..MONEY_MAX after every change, so a negative
        /// add simply floors at zero.
        /// </summary>
        public const int MONEY_MAX = 9999999;
        public const int AJINOTOMO_MAX = 99;
        public const int MAT_TICKET_MAX = 99;

        /// <summary>
        /// Cap for one stack in the owned list, the temporary list and the egg list; a change that
        /// would pass it sets the stack to exactly this value and reports false.
        /// </summary>
        public const int ITEM_MAX = 999;                                // アイテム最大所持数
        /// <summary>
        /// ClearUseItem gives Rock and Pecker this pocket count, and both _AddUseItem and
        /// _AddStackItem return early for those two IDs, so the count never drops and is never
        /// returned to stock.
        /// </summary>
        public const int ITEM_INFINITY_NUM = 9999;						// 所持数：無限
        /// <summary>
        /// Permanent adds check only the owned equipment count against this cap, while temporary
        /// adds check owned plus temporary together; GetRestTotalEquipNum reports the space left
        /// against the combined count.
        /// </summary>
        public const int EQUIP_MAX = 96;                                // 装備最大所持数
        /// <summary>
        /// When full, _AddRecycleItem drops the entry at index 0 before appending, so the box keeps
        /// the eight most recent entries in insertion order.
        /// </summary>
        public const int RECYCLE_MAX = 8;                               // リサイクルボックス最大所持数
		public const int PRIZE_MAX = 4;                                 // 獲得中素材リストの上限
		public const int TREASURE_MAX = 1;                              // 獲得中装備リストの上限
        public const int INIT_PET_LIST_MAX = 16;                        // 初期ペットリスト最大数
		public const int PET_LIST_MAX = 80;								// ペットリスト最大数

        /// <summary>
        /// ExpandPetList adds this step to m_PetListMax while it is below PET_LIST_MAX: 16, 24, 32
        /// and so on, reaching 80 after eight expansions.
        /// </summary>
        public const int SPREAD_PET_UNIT_NUM = 8;

        /// <summary>
        /// Capacity for pets that counts equipped and stored pets together (GetPetNum); saved and
        /// loaded as is, with INIT_PET_LIST_MAX as the fallback.
        /// </summary>
        private int m_PetListMax;                                       // ペットリスト拡張分

        /// <summary>
        /// Accumulated by ChargeEggPower only while no eggs are held; it resets to zero once it
        /// reaches EGG_POWER_CHARGE_MAX.
        /// </summary>
        private int m_EggPower;                                         // たまごチャージ量

        private const int EGG_POWER_CHARGE_MAX = 8;                     // たまごチャージの上限
        /// <summary>
        /// Number of independent drop rolls made for each pet when the charge fills.
        /// </summary>
        private const int EGG_JUDGE_NUM = 2;                            // たまごの処理回数

        /// <summary>
        /// Only read by Load and written by Save in this class.
        /// </summary>
        private long m_EggTime;                                         // たまごの時間

        // 所持素材[ItemID][num]
        public struct stStack
        {
            public ushort id;
            public int num;
        }
        /// <summary>
        /// Each item ID appears at most once, because _AddStackItem merges into an existing entry;
        /// the list is re-sorted by ascending ID after each permanent add, so GetStackItem indices
        /// follow ID order.
        /// </summary>
        private List<stStack> m_ItemList = new List<stStack>();

        // 所持装備[ID]
        private List<ushort> m_EquipList = new List<ushort>();

        // 所持ペット[ID]
        private List<ushort> m_PetList = new List<ushort>();

        // 装備リサイクルボックス
        private List<ushort> m_RecycleList = new List<ushort>();
        
        // たまご
        private List<stStack> m_EggList = new List<stStack>();

        // 獲得中素材リスト
        private List<stStack> m_TmpItemList = new List<stStack>();

        // 獲得中装備リスト
        private List<ushort> m_TmpEquipList = new List<ushort>();

        // 獲得中ペットリスト
        private List<ushort> m_TmpPetList = new List<ushort>();

        // 獲得素材リスト(リザルト画面で入る素材)
        private List<ushort> m_PrizeList = new List<ushort>();

        // 秘宝リスト(装備)
        private List<ushort> m_TreasureList = new List<ushort>();

        // 消費アイテム(ポケットに入っているアイテム)
        private int[] m_UseItemNum = new int[(int)ZenbeZo.eItem.Num];

		// シングルトンにする
		private ItemStorage()
        {
            // Fresh state starts at the level-one cart and the initial pet capacity; ClearUseItem
            // also fills the pocket with the two fixed items.
            m_CartID = ZenbeZo.ZenbeZoManager.GetCartID(ZenbeZo.eCart.Lv1);
            m_Money = 0;
            m_AjinotomoNum = 0;
            m_IsAjiBoost = false;
            m_MatTicketNum = 0;
            m_PetListMax = INIT_PET_LIST_MAX;
            m_ItemList.Clear();
            m_EquipList.Clear();
            m_PetList.Clear();
            m_RecycleList.Clear();
            m_EggList.Clear();
            m_TmpItemList.Clear();
            m_TmpEquipList.Clear();
            m_TmpPetList.Clear();
            m_PrizeList.Clear();
            m_TreasureList.Clear();
            ClearUseItem();
        }
        public static ItemStorage m_Instance = null;
        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards; the
        /// constructor is private, so this is the only way other code gets storage.
        /// </summary>
        public static ItemStorage GetInstance()
        {
            if (m_Instance == null)
            {
                m_Instance = new ItemStorage();
            }
            return m_Instance;
        }

        // 素材売却得点
        public static int GetTradeInPrice(int buyPrice) { return ((buyPrice + 1) / 2); }                // 元価格の半額(埋め)

        // ZenbeZoからTexture名を取得
        public static string GetItemFileName(ushort prizeID)
        {
			// The same atlas path is returned for every ID; GetItemSpriteName picks the sprite
			// within it.
			return "Common/Textures/PrizeIconList";
		}
        /// <summary>
        /// Resolves an icon name by testing the ID's category in a fixed order: item, material,
        /// weapon, accessory, pet. Within materials, specific IDs and ID ranges are checked before
        /// the material-type fallback, so eggs and seasonings get their own icons even if their
        /// type is also covered below. It returns null when nothing matches.
        /// </summary>
        public static string GetItemSpriteName(ushort prizeID)
        {
            // アイテム
            if (ZenbeZo.ZenbeZoManager.IsCorrectID(prizeID, ZenbeZo.eType.Item))
            {
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Rock)) return "PrizeIconList_Rock";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Pecker)) return "PrizeIconList_Pecker";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Potion)) return "PrizeIconList_Potion";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Doping)) return "PrizeIconList_Doping";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Loupe)) return "PrizeIconList_Loupe";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.SmokeBall)) return "PrizeIconList_SmokeBall";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.BearTrap)) return "PrizeIconList_BearTrap";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.ThrowNet)) return "PrizeIconList_ThrowNet";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.TrumpetShell)) return "PrizeIconList_TrumpetShell";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.SulfurBall)) return "PrizeIconList_SulfurBall";
                return null;
            }
            // 素材
            else if (ZenbeZo.ZenbeZoManager.IsCorrectID(prizeID, ZenbeZo.eType.Material))
            {
                // Range checks depend on the material IDs from Gold200 to Gold4000 being
                // contiguous; any material whose ID falls between them gets the money icon.
                if (prizeID >= ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.Gold200) &&
                    prizeID <= ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.Gold4000)) return "PrizeIconList_Money";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.GoldIngot)) return "PrizeIconList_GoldIngot";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.PetFoodSource)) return "PrizeIconList_GeneralFood";
                if (prizeID == ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.ExPetFoodSource)) return "PrizeIconList_PrimeFood";
                if (prizeID >= ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.Sugar) &&
                    prizeID <= ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.Pepper)) return "PrizeIconList_Seasoning";
                if (prizeID >= ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.Egg) &&
                    prizeID <= ZenbeZo.ZenbeZoManager.GetMaterialID(ZenbeZo.eMaterial.LegendEgg)) return "PrizeIconList_Egg";
                // 種別で判定
                ZenbeZo.stMaterialData md = ZenbeZo.ZenbeZoManager.GetMaterialData(prizeID);
                // Reached only by materials that matched none of the specific IDs or ranges above;
                // their icon comes from the material type in their data record.
                if (md.type == ZenbeZo.eMaterialType.Meat) return "PrizeIconList_Meat";
                if (md.type == ZenbeZo.eMaterialType.Capture) return "PrizeIconList_Capture";
                if (md.type == ZenbeZo.eMaterialType.Liquid) return "PrizeIconList_NMat";
                if (md.type == ZenbeZo.eMaterialType.Source) return "PrizeIconList_RMat";
                return null;
            }
            // 武器
            else if (ZenbeZo.ZenbeZoManager.IsCorrectID(prizeID, ZenbeZo.eType.Weapon))
            {
                // Weapons are told apart by their weapon type, so every weapon of one kind shares
                // one icon.
                ZenbeZo.stWeaponData weaponData = ZenbeZo.ZenbeZoManager.GetWeaponData(prizeID);
                if (weaponData.type == ZenbeZo.eWeaponType.SlingShot) return "PrizeIconList_SlingShot";
                if (weaponData.type == ZenbeZo.eWeaponType.Bow) return "PrizeIconList_Bow";
                if (weaponData.type == ZenbeZo.eWeaponType.Gun) return "PrizeIconList_Gun";
                return null;
            }
            // アクセサリ
            else if (ZenbeZo.ZenbeZoManager.IsCorrectID(prizeID, ZenbeZo.eType.Accessory))
            {
                return "PrizeIconList_Accessory";
            }
            // ペット
            else if (ZenbeZo.ZenbeZoManager.IsCorrectID(prizeID, ZenbeZo.eType.Pet))
            {
                return "PrizeIconList_EquipPet";
			}
			// 取得なし
			{
				// Plain block after the if/else chain, reached only when the ID matched none of
				// the five categories.
				return null;
			}
        }

		// 改造
        public void CartLvUp()
        {
            // 次のカートのIDを取得
            ushort nextCartID = ZenbeZo.ZenbeZoManager.GetNextCartID(m_CartID);
            // A next-cart ID of zero means there is no further upgrade, and nothing is deducted.
            if (nextCartID == 0) return;

            // 次のカートの料金、素材をアイテム消費→お金消費
            ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData(nextCartID);
            // Goes through four material slots of the next cart's data; slots set to None are
            // skipped.
            for (int i = 0; i < 4; i++)
            {
                ZenbeZo.eMaterial mat = cartData.material[i];
                int num = cartData.matNum[i];
                if (mat == ZenbeZo.eMaterial.None) continue;
                ushort matID = ZenbeZo.ZenbeZoManager.GetMaterialID(mat);
                // Costs are taken by passing negative amounts; _AddStackItem floors a stack at
                // zero and removes it, and EarnMoney below floors money at zero, so neither call
                // checks in advance that enough is held.
                AddStackItem(matID, num * -1);
            }
            int price = cartData.price;
            EarnMoney(price * -1);
            // 更新して保存
            m_CartID = nextCartID;

			// 分析データ
			Analyze.PlayerAnalyze.GetClass().PostStart();
			// One RebuildCart event is posted, enclosed by the PostStart and PostEnd calls.
			Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.RebuildCart, 0, null);
			Analyze.PlayerAnalyze.GetClass().PostEnd();
		}
		
        // 攻撃前にカートの素材をポケットにいれる
        public void ToBattle()
        {
            // Walks every eItem value from Rock through SulfurBall, moving as much stock into the
            // pocket as the current cart allows for each.
            for (ZenbeZo.eItem item = ZenbeZo.eItem.Rock; item <= ZenbeZo.eItem.SulfurBall; item++)
            {
                // カートに乗っているアイテムの各最大数
                ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData(m_CartID);
                int itemMax = cartData.itemMax[(int)item];
                // 今ストックしているアイテムの数
                ushort itemID = ZenbeZo.ZenbeZoManager.GetItemID(item);
                int itemNum = GetStackItemNum(itemID);
                // Example: with 12 in stock and a cart maximum of 5, only 5 are offered to the
                // pocket, and the remaining 7 stay in stock.
                if (itemNum > itemMax)
                {
                    // 最大を上回っている時は、溢れさせる
                    itemNum = itemMax;
                }
                // カートに持ち込む、アイテム所有リストから減らす
                int addedItemNum = _AddUseItem(item, itemNum);
                // Stock is reduced by what _AddUseItem actually accepted, which can be less than
                // offered if the pocket already held some; for Rock and Pecker it returns 0, so
                // stock is untouched.
                AddStackItem(itemID, addedItemNum * -1);
            }
        }

        // 獲得中素材を空に
        public void ClearPrizeAndTreasureList()
        {
            // Discards the in-run prize and treasure lists without moving anything into storage.
            m_PrizeList.Clear();
            m_TreasureList.Clear();
        }
        // 獲得中素材をストレージに移動
        public bool ToTmpStorage()
        {
            // Result starts true and becomes false if any add is clamped or refused, but both
            // source lists are cleared regardless, so entries that failed to fit are dropped.
            bool ret = true;
            for (int i = 0; i < m_PrizeList.Count; i++)
            {
                ushort zenbeZo = m_PrizeList[i];
                if (ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Material))
                {
                    // Prize entries are moved only when they are materials; other IDs are cleared
                    // without being stored.
                    if (!_AddStackItem(zenbeZo, 1, true)) ret = false;
                }
            }
            m_PrizeList.Clear();
			for (int i = 0; i < m_TreasureList.Count; i++)
			{
				ushort zenbeZo = m_TreasureList[i];
                // Treasure items and materials go to the temporary stack list, weapons and
                // accessories to temporary equipment; temporary equipment is refused once owned
                // plus temporary reaches EQUIP_MAX.
                if (ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Material) ||
                    ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Item))
                {
                    if (!_AddStackItem(zenbeZo, 1, true)) ret = false;
                }
                else if (ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Weapon) ||
                    ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Accessory))
                {
                    if (!_AddEquipItem(zenbeZo, true)) ret = false;
                }
			}
			// The treasure list is cleared in the same way.
			m_TreasureList.Clear();
            // False signals at least one treasure or prize was capped or refused.
            return ret;
        }
        // 獲得中アイテムをストレージに移動
        public bool ToStorage()
        {
            // Settles a run into permanent storage: temporary stacks are stored or sold, temporary
            // equipment is added, and the pocket is returned to stock. Each source list is cleared
            // even where adds failed.
            bool ret = true;
            for (int i = 0; i < m_TmpItemList.Count; i++)
            {
                stStack item = m_TmpItemList[i];
                // An item from a treasure box is no material and has no material data.
                bool isMaterial = ZenbeZo.ZenbeZoManager.IsCorrectID(item.id, ZenbeZo.eType.Material);
                // The default record is used only when isMaterial is false, and in that case the
                // Liquid test below short-circuits before reading it.
                ZenbeZo.stMaterialData data = isMaterial ? ZenbeZo.ZenbeZoManager.GetMaterialData(item.id) : default(ZenbeZo.stMaterialData);
                // 液体なら売却
                if (isMaterial && data.type == ZenbeZo.eMaterialType.Liquid)
                {
                    // Liquids are sold at half price rounded up: a buy price of 7 gives (7+1)/2 =
                    // 4 each, so 3 units earn 12; money is capped by EarnMoney.
                    int price = GetTradeInPrice(data.price);
                    EarnMoney(price * item.num);
                }
                else
                {
                    // Other entries merge into the owned stacks; a stack that would pass ITEM_MAX
                    // is set to ITEM_MAX and the result becomes false.
                    if (!_AddStackItem(item.id, item.num, false)) ret = false;
                }
            }
            m_TmpItemList.Clear();
            for (int i = 0; i < m_TmpEquipList.Count; i++)
            {
                ushort zenbeZo = m_TmpEquipList[i];
                // A permanent add fails once the owned equipment count reaches EQUIP_MAX, and the
                // temporary list is cleared below anyway.
                if (!_AddEquipItem(zenbeZo, false)) ret = false;
            }
            m_TmpEquipList.Clear();
            // アイテムは返す
            for (int i = 0; i < (int)ZenbeZo.eItem.Num; i++)
            {
                // Pocket counts go back into stock by eItem index; Rock and Pecker are ignored by
                // _AddStackItem, and zero counts return early.
                if (!_AddStackItem(ZenbeZo.ZenbeZoManager.GetItemID((ZenbeZo.eItem)i), m_UseItemNum[i], false)) ret = false;
            }
            // Resets the pocket so the next run starts with only the two fixed items.
            ClearUseItem();
            return ret;
        }

        // リサイクルボックスを空にする
        public bool ToRecycle()
        {
            // Takes entries from the newest (last index) backwards and moves each into owned
            // equipment while GetRestTotalEquipNum, which also counts temporary equipment, shows
            // room.
            for (int i = GetRecycleNum() - 1; i >= 0; i--)
            {
                // Stops once the combined equipment count reaches EQUIP_MAX; whatever is left is
                // cleared below.
                if (GetRestTotalEquipNum() <= 0) break;
                ushort zenbeZo = m_RecycleList[i];
                AddEquipItem(zenbeZo);
                m_RecycleList.RemoveAt(i);
            }
            bool ret = true;
            // False means some recycled equipment did not fit and has been discarded by the Clear
            // that follows.
            if (m_RecycleList.Count > 0) ret = false;
            m_RecycleList.Clear();
            return ret;
        }

        // 戦闘から戻ってきた時、獲得品入れを空にする
        public bool EmptyTmpStorage_GameOver()
        {
            // On game over, all in-run acquisitions are discarded, but pocket items are still
            // returned to stock as in ToStorage.
            bool ret = true;
            m_PrizeList.Clear();
            m_TreasureList.Clear();
            m_TmpItemList.Clear();
            m_TmpEquipList.Clear();
            m_TmpPetList.Clear();
            for (int i = 0; i < (int)ZenbeZo.eItem.Num; i++)
            {
                if (!_AddStackItem(ZenbeZo.ZenbeZoManager.GetItemID((ZenbeZo.eItem)i), m_UseItemNum[i], false)) ret = false;
            }
            ClearUseItem();
            return ret;
        }
        
        // 獲得ペットを保存
        public bool ToPetStorage()
        {
            // Each temporary pet is added permanently while GetPetNum is below m_PetListMax; once
            // full, later pets fail and are lost when the list is cleared.
            bool ret = true;
            for (int i = 0; i < m_TmpPetList.Count; i++)
            {
                ushort zenbeZo = m_TmpPetList[i];
                if (!_AddPet(zenbeZo, false))
                {
                    ret = false;
                }
            }
            // お返し失敗したものは捨てる
            m_TmpPetList.Clear();

            return ret;
        }

        // 所持金
        public int GetMoney() { return m_Money; }
        public void SetMoney(int value)
        {
            // Clamps into 0..MONEY_MAX, so SetMoney(-5) stores 0 and SetMoney(20000000) stores
            // 9999999.
            m_Money = value;
            if (m_Money < 0) m_Money = 0;
            if (m_Money > MONEY_MAX) m_Money = MONEY_MAX;
        }
        public void EarnMoney(int add)
        {
            // Adds a signed delta and clamps the same way; spending is done with a negative value.
            m_Money += add;
            if (m_Money < 0) m_Money = 0;
            if (m_Money > MONEY_MAX) m_Money = MONEY_MAX;
        }

        // 所持あじの友
        public int GetAjinotomo() { return m_AjinotomoNum; }
        public void ClearAjinotomo() { m_AjinotomoNum = 0; }
        public void AddAjinotomo(int add)
        {
            // Result kept within 0..AJINOTOMO_MAX.
            m_AjinotomoNum += add;
            if (m_AjinotomoNum < 0) m_AjinotomoNum = 0;
            if (m_AjinotomoNum > AJINOTOMO_MAX) m_AjinotomoNum = AJINOTOMO_MAX;
        }
        // あじの響
        public bool IsAjiBoost() { return m_IsAjiBoost; }
        public void SetAjiBoost(bool tf)
        {
            m_IsAjiBoost = tf;
        }

        // 所持採集チケット
        public int GetMatTicket() { return m_MatTicketNum; }
        public void ClearMatTicket() { m_MatTicketNum = 0; }
        public void AddMatTicket(int add)
        {
            // Result kept within 0..MAT_TICKET_MAX.
            m_MatTicketNum += add;
            if (m_MatTicketNum < 0) m_MatTicketNum = 0;
            if (m_MatTicketNum > MAT_TICKET_MAX) m_MatTicketNum = MAT_TICKET_MAX;
        }
        
        // 獲得中素材リスト
        public ushort GetPrize(int idx)
        {
            // Returns 0 for an index outside the list.
            if (idx < 0 || idx >= m_PrizeList.Count) return 0;
            return m_PrizeList[idx];
        }
        public bool SetPrize(ushort zenbeZo)
        {
            // Only materials are accepted, and at most PRIZE_MAX of them; false on either
            // rejection.
            if (!ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Material)) return false;
            if (m_PrizeList.Count >= PRIZE_MAX) return false;
            m_PrizeList.Add(zenbeZo);
            return true;
        }
        public bool IsPrizeMax()
        {
            if (m_PrizeList.Count >= PRIZE_MAX) return true;
            return false;
        }

        // 秘宝リスト
        public ushort GetTreasure(int idx)
        {
            if (idx < 0 || idx >= m_TreasureList.Count) return 0;
            return m_TreasureList[idx];
        }
        public bool SetTreasure(ushort zenbeZo)
        {
            // Returns false only when the list is already full. Otherwise it returns true, and the
            // ID is appended only if it is an item, material, weapon or accessory.
            if (m_TreasureList.Count >= TREASURE_MAX) return false;
            if (ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Item) ||
                ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Material) ||
                ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Weapon) ||
                ZenbeZo.ZenbeZoManager.IsCorrectID(zenbeZo, ZenbeZo.eType.Accessory))
            {
                m_TreasureList.Add(zenbeZo);
            }
            return true;
        }
        public bool IsTreasureMax()
        {
            // True as soon as one treasure is held.
            if (m_TreasureList.Count >= 1) return true;
            return false;
        }

        // 消費アイテムリスト
        public void ClearUseItem()
        {
            // Zeros every pocket slot, then sets Rock and Pecker to ITEM_INFINITY_NUM.
            for (int i = 0; i < (int)ZenbeZo.eItem.Num; i++)
            {
                m_UseItemNum[i] = 0;
            }
            // 限定アイテム
            m_UseItemNum[(int)ZenbeZo.eItem.Rock] = ITEM_INFINITY_NUM;
            m_UseItemNum[(int)ZenbeZo.eItem.Pecker] = ITEM_INFINITY_NUM;
        }
        public int GetUseItemNum(ZenbeZo.eItem item) { return m_UseItemNum[(int)item]; }
        public void AddUseItem(ZenbeZo.eItem item, int add) { _AddUseItem(item, add); }

        // 所持アイテムリスト
        public int GetStackItemNum(ushort itemID)
        {
            // Linear search by ID; returns 0 when the item is not held.
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                stStack item = m_ItemList[i];
                if (itemID == item.id)
                {
                    return item.num;
                }
            }
            return 0;
        }
        public stStack GetStackItem(int listIdx)
        {
            // Returns a default stack (ID 0, count 0) for an index outside the list.
            if (listIdx < 0 || listIdx >= m_ItemList.Count) return (new stStack { });
            return m_ItemList[listIdx];
        }
        public int GetStackItemTypeNum() { return m_ItemList.Count; }
        public void ClearStackItem() { m_ItemList.Clear(); }
        /// <summary>
        /// Public entry for permanent stack changes; a negative num consumes items.
        /// </summary>
        public bool AddStackItem(ushort itemID, int num)
        {
            return _AddStackItem(itemID, num, false);
        }
        
        // 所持装備リスト
        public int GetEquipNum() { return m_EquipList.Count; }
        /// <summary>
        /// Counts owned plus in-run equipment.
        /// </summary>
        public int GetTotalEquipNum() { return m_TmpEquipList.Count + m_EquipList.Count; }
        /// <summary>
        /// Goes to zero or below once the combined equipment count reaches EQUIP_MAX.
        /// </summary>
        public int GetRestTotalEquipNum() { return (EQUIP_MAX - GetTotalEquipNum()); }
        public void ClearEquipItem() { m_EquipList.Clear(); }
        public ushort GetEquipItem(int listIdx)
        {
            if (listIdx < 0 || listIdx >= m_EquipList.Count) return 0;
			return m_EquipList[listIdx];
		}

		/// <summary>
		/// Accepts only weapons and accessories; capacity is checked against the owned count alone.
		/// </summary>
		public bool AddEquipItem(ushort equipID)
        {
            if (!ZenbeZo.ZenbeZoManager.IsCorrectID(equipID, ZenbeZo.eType.Weapon) &&
                !ZenbeZo.ZenbeZoManager.IsCorrectID(equipID, ZenbeZo.eType.Accessory)) return false;
            return _AddEquipItem(equipID, false);
        }
        public bool RemoveEquipItem(int listIdx)
        {
            // Index refers to the sorted owned list.
            if (listIdx < 0 || listIdx >= m_EquipList.Count) return false;
            m_EquipList.RemoveAt(listIdx);
            return true;
        }
        
        // 所持ペットリスト
        public int GetPetNum() { return (PartyStorage.GetInstance().GetEquippedPetNum() + m_PetList.Count); }
        /// <summary>
        /// Counts in-run, equipped and stored pets; GetRestPetNum subtracts this from m_PetListMax.
        /// </summary>
        public int GetTotalPetNum() { return (m_TmpPetList.Count + PartyStorage.GetInstance().GetEquippedPetNum() + m_PetList.Count); }
        public int GetRestPetNum() { return (m_PetListMax - GetTotalPetNum()); }
        public int GetPetListMax() { return m_PetListMax; }
        public bool IsExpandablePetList()
        {
            // Expansion stops at PET_LIST_MAX; ExpandPetList returns false from that point on.
            if (m_PetListMax >= PET_LIST_MAX) return false;
            return true;
        }
        public bool ExpandPetList()
        {
            if (!IsExpandablePetList()) return false;
			// Raises the capacity by one step.
			m_PetListMax += SPREAD_PET_UNIT_NUM;
			return true;
		}
		// ペットリストを空にする
		public void ClearPet() { m_PetList.Clear(); }
		/// <summary>
		/// Pet indices first cover equipped pets, in party member order, and then stored pets.
		/// Example: with 2 pets equipped, index 1 is the second party member that has a pet, and
		/// index 3 is m_PetList[1].
		/// </summary>
		public ushort GetPet(int listIdx)
        {
			if (listIdx < 0 || listIdx >= (GetPetNum())) return 0;

			int num = PartyStorage.GetInstance().GetEquippedPetNum();
            if (listIdx < num)
            {
				int petIdx = 0;
				// Counts only members whose petID is nonzero, so petIdx tracks the position among
				// equipped pets.
				for (int i = 0; i < PartyStorage.GetInstance().GetMemberNum(); i++)
                {
                    Unit.BattleParam.stAllParam data = PartyStorage.GetInstance().GetMemberFromIdx(i);
                    if (data.petID == 0) continue;	// 装備していない
					if (petIdx == listIdx) return data.petID;
					petIdx++;
				}
                return 0;
            }
            // Stored pets start after the equipped ones, so the equipped count is subtracted.
            return m_PetList[listIdx - num];
        }
        public bool AddPet(ushort petID)
        {
            if (!ZenbeZo.ZenbeZoManager.IsCorrectID(petID, ZenbeZo.eType.Pet)) return false;
            return _AddPet(petID, false);
        }
        public bool AddComeBackPet(ushort petID)
        {
            if (!ZenbeZo.ZenbeZoManager.IsCorrectID(petID, ZenbeZo.eType.Pet)) return false;
            // Uses the temporary list, which has no capacity check, so returning pets are accepted
            // even when storage is full.
            return _AddPet(petID, true);
        }
        public bool RemovePet(int listIdx)
        {
            if (listIdx < 0 || listIdx >= GetPetNum()) return false;
            // パーティ編成に登録しているペットは削除不可能
            if (IsEquippedPet(listIdx)) return false;
            // Same index mapping as GetPet; only stored pets reach this line.
            m_PetList.RemoveAt(listIdx - PartyStorage.GetInstance().GetEquippedPetNum());
            return true;
        }
        public bool IsEquippedPet(int listIdx)
        {
            // Equipped pets occupy the indices from 0 up to the equipped count minus one in the
            // combined index space.
            if (listIdx < 0) return false;
            int num = PartyStorage.GetInstance().GetEquippedPetNum();
            if (listIdx >= num) return false;
            return true;
        }

        // 装備リサイクルボックス
        public int GetRecycleNum() { return m_RecycleList.Count; }
        public void ClearRecycleItem() { m_RecycleList.Clear(); }
        public ushort GetRecycleItem(int listIdx)
        {
            if (listIdx < 0 || listIdx >= m_RecycleList.Count) return 0;
            return m_RecycleList[listIdx];
        }
        public bool AddRecycleItem(ushort equipID)
        {
            if (!ZenbeZo.ZenbeZoManager.IsCorrectID(equipID, ZenbeZo.eType.Weapon) &&
                !ZenbeZo.ZenbeZoManager.IsCorrectID(equipID, ZenbeZo.eType.Accessory)) return false;
            // Only weapons and accessories reach the box; when it is full the oldest entry is
            // dropped.
            return _AddRecycleItem(equipID);
        }
        public bool RemoveRecycleItem(int listIdx)
        {
            if (listIdx < 0 || listIdx >= m_RecycleList.Count) return false;
            m_RecycleList.RemoveAt(listIdx);
            return true;
        }

        // 所持たまごリスト
        public int GetEggDataNum() { return m_EggList.Count; }
        public stStack GetEgg(int listIdx)
        {
            // Returns a default stack for an index outside the list.
            if (listIdx < 0 || listIdx >= m_EggList.Count) return (new stStack { });
            return m_EggList[listIdx];
        }
        public void ClearEgg() { m_EggList.Clear(); }
        public bool AddEgg(ushort itemID, int num)
        {
            // Egg IDs must be material IDs.
            if (!ZenbeZo.ZenbeZoManager.IsCorrectID(itemID, ZenbeZo.eType.Material)) return false;
            return _AddEgg(itemID, num);
        }
        public bool DeleteEgg(int idx)
        {
            if (idx < 0 || idx >= m_EggList.Count) return false;
            m_EggList.RemoveAt(idx);
            return true;
        }

        // たまごチャージ
        public bool ChargeEggPower(int pow)
        {
            if (GetEggDataNum() > 0) return false;      // すでにたまごデータを持っていたら処理しない
            // Charge accumulates only while no eggs are held. When it reaches 8 it resets to 0,
            // and any excess is discarded: 7 plus 3 gives 0, not 2.
            m_EggPower += pow;
            if (m_EggPower >= EGG_POWER_CHARGE_MAX)     // 0にし、Rと多色系の抽選へ
            {
                m_EggPower = 0;
                bool isDrop = false;
                // Every pet counted by GetPetNum (equipped and stored) gets EGG_JUDGE_NUM rolls,
                // so one pet can drop eggs twice in the same charge.
                for (int n = 0; n < GetPetNum(); n++)
                {
                    ushort petID = GetPet(n);
                    ZenbeZo.stPetData data = ZenbeZo.ZenbeZoManager.GetPetData(petID);
                    for (int i = 0; i < EGG_JUDGE_NUM; i++)
                    {
                        int rand = Lib.Calc.GetRand1000();
                        // A roll below the pet's dropEggRate adds dropEggNum of that pet's egg
                        // material; several hits merge into one egg stack.
                        if (rand < data.dropEggRate)
                        {
                            AddEgg(ZenbeZo.ZenbeZoManager.GetMaterialID(data.egg), data.dropEggNum);
                            isDrop = true;
                        }
                    }
                }
                // True when at least one roll produced eggs.
                return isDrop;
            }
            return false;
        }




        // 消費アイテムリスト
        private int _AddUseItem(ZenbeZo.eItem item, int add)
        {
            // None and the two fixed items are never changed; 0 is returned so callers take
            // nothing from stock.
            if (item == ZenbeZo.eItem.None) return 0;
            if (item == ZenbeZo.eItem.Rock || item == ZenbeZo.eItem.Pecker) return 0;   // 基本は上げない
            // 所持数制限を越さないように
            ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData(m_CartID);
            int itemMax = cartData.itemMax[(int)item];
            int idx = (int)item;
            // Capped at the cart's limit for this item. Example: holding 3 with a limit of 5 and
            // adding 4, realAdd is 2, the slot becomes 5, and 2 is returned.
            if (m_UseItemNum[idx] + add > itemMax)
            {
                int realAdd = (itemMax - m_UseItemNum[idx]);
                m_UseItemNum[idx] += realAdd;
                return realAdd;
            }
            if (m_UseItemNum[idx] + add < 0)
            {
                int realAdd = m_UseItemNum[idx];
                return realAdd;
            }
            else
            {
                // Within range: the full amount is applied and returned.
                m_UseItemNum[idx] += add;
                return add;
            }
        }

        // 素材アイテムリストのZenbeZoソート用
        private void _SortStackItem(List<stStack> list)
        {
            // ID昇順にソート
            list.Sort(
                delegate (stStack a, stStack b)
                {
                    // The ushort IDs are promoted to int before subtracting, so the difference
                    // keeps the correct sign across the full 0..65535 range.
                    return a.id - b.id;
                });
        }
        // 素材アイテム追加
        private bool _AddStackItem(ushort itemID, int num, bool isTmp)
        {
            bool ret = true;
            // ロック、フラスコは無視
            if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Rock)) return ret;
            if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Pecker)) return ret;
            // 無駄な処理はしない
            if (num == 0) return ret;
            // isTmp selects between the in-run list and the owned list; both follow the same merge
            // and cap rules.
            List<stStack> targetList = null;
            // 獲得中アイテムなら
            if (isTmp)
            {
                targetList = m_TmpItemList;
            }
            else
            {
                targetList = m_ItemList;
            }
            // 所持アイテム数を超えないように
            bool isExist = false;
            // Merges into the existing entry for this ID if there is one.
            for (int i = 0; i < targetList.Count; i++)
            {
                stStack item = targetList[i];
                if (item.id == itemID)
                {
                    // 所持最大数を上回った処理
                    if (item.num + num > ITEM_MAX)
                    {
                        // Example: holding 995 and adding 10 gives 999 and false; holding 5 and
                        // adding -7 gives 0 and false, and the entry is removed below.
                        item.num = ITEM_MAX;
                        ret = false;
                    }
                    // 0未満の処理
                    else if (item.num + num < 0)
                    {
                        item.num = 0;
                        ret = false;
                    }
                    else
                    {
                        item.num += num;
                    }
                    // stStack is a struct, so the modified copy has to be written back at index i.
                    targetList[i] = item;
                    isExist = true;
                    // Remove matches by value, which finds the entry just written at index i
                    // because each ID occurs once.
                    if (item.num <= 0) targetList.Remove(item);      // 0以下でリストから外す
                    break;
                }
            }
            // A new ID is appended with num as given.
            if (!isExist)
            {
                // 所持してなかったら
                stStack addItem;
                addItem.id = itemID;
                addItem.num = num;
                targetList.Add(addItem);
            }
            // "獲得中素材" リストならソートはしない
            if (!isTmp) _SortStackItem(targetList);
            // False means the stack was clamped at 0 or ITEM_MAX.
            return ret;
        }

        // 所持装備リストのZenbeZoソート用
        private void _SortEquipItem(List<ushort> list)
        {
            // ID昇順にソート
            list.Sort(
                delegate (ushort a, ushort b)
                {
                    // As with stacks, ushort values are promoted to int, so the subtraction cannot
                    // wrap.
                    return a - b;
                });
        }
        // 所持装備リストの追加
        private bool _AddEquipItem(ushort equipID, bool isTmp)
        {
            // アイテム所持上限を越さないように
            if (isTmp)
            {
                // In-run equipment shares EQUIP_MAX with owned equipment.
                if (GetTotalEquipNum() >= EQUIP_MAX) return false;
            }
            else
            {
                // A permanent add checks only the owned count, so it can still succeed while
                // in-run equipment also exists.
                if (GetEquipNum() >= EQUIP_MAX) return false;
            }
            List<ushort> targetList = null;
            // 獲得中装備なら
            if (isTmp)
            {
                targetList = m_TmpEquipList;
            }
            else
            {
                targetList = m_EquipList;
            }
            // Duplicates are allowed; each entry is one piece of equipment.
            targetList.Add(equipID);
            // "獲得中装備" リストならソートはしない
            if (!isTmp) _SortEquipItem(targetList);
            return true;
        }

        /// <summary>
        /// Keeps stored pets in ascending ID order, like equipment.
        /// </summary>
        private void _SortPet(List<ushort> list)
        {
            // ID昇順にソート
            list.Sort(
                delegate (ushort a, ushort b)
                {
                    return a - b;
                });
        }
        // ペットリストの追加
        private bool _AddPet(ushort petID, bool isTmp)
        {
            // 絶対に戻すとき以外、上限は越さないように
            if (!isTmp && GetPetNum() >= m_PetListMax) return false;

            // Only permanent adds are capped, and GetPetNum counts equipped pets too; the in-run
            // list takes any number of pets.
            List<ushort> targetList = null;
            // 獲得中なら
            if (isTmp)
            {
                targetList = m_TmpPetList;
            }
            else
            {
                targetList = m_PetList;
            }
            // Duplicate pet IDs are allowed.
            targetList.Add(petID);
            // "獲得中" リストならソートはしない
            if (!isTmp) _SortPet(targetList);
            return true;
        }
        
        // 装備リサイクルボックスにアイテムを今回を含めて足す
        private bool _AddRecycleItem(ushort equipID)
        {
            // ID 0 is rejected.
            if (equipID == 0) return false;
            if (GetRecycleNum() >= RECYCLE_MAX)
            {
                // First-in, first-out: the oldest entry sits at index 0.
                m_RecycleList.RemoveAt(0);  // 古い奴から外す
            }
            m_RecycleList.Add(equipID);
            return true;
        }

        // たまごアイテムリストのZenbeZoソート用
        private void _SortEgg(List<stStack> list)
        {
            // ID昇順にソート
            list.Sort(
                delegate (stStack a, stStack b)
                {
                    return a.id - b.id;
                });
        }
        // 卵アイテム追加
        private bool _AddEgg(ushort itemID, int num)
        {
            // Same merge, clamp and remove rules as _AddStackItem, except that no IDs are skipped
            // and the list is always re-sorted.
            bool ret = true;

            if (num == 0) return ret;
            bool isExist = false;
            for (int i = 0; i < m_EggList.Count; i++)
            {
                stStack item = m_EggList[i];
                if (item.id == itemID)
                {
                    // 所持最大数を上回った処理
                    if (item.num + num > ITEM_MAX)
                    {
                        item.num = ITEM_MAX;
                        ret = false;
                    }
                    // 0未満の処理
                    else if (item.num + num < 0)
                    {
                        item.num = 0;
                        ret = false;
                    }
                    else
                    {
                        item.num += num;
                    }
                    m_EggList[i] = item;
                    isExist = true;
                    if (item.num <= 0) m_EggList.Remove(item);      // 0以下でリストから外す
                    break;
                }
            }
            if (!isExist)
            {
                // 所持してなかったら
                stStack addItem;
                addItem.id = itemID;
                addItem.num = num;
                m_EggList.Add(addItem);
            }
            // Sorted after every change so egg indices follow ascending ID.
            _SortEgg(m_EggList);
            return ret;
        }

        /////////////////////////////////////////////////////////////////////
        // 数値変更
        public ushort cart
        {
            set
            {
                // Sets the cart directly, with none of CartLvUp's cost deduction; Save persists
                // it.
                m_CartID = value;
            }
            get
            {
                return m_CartID;
            }
        }

        /////////////////////////////////////////////////////////////////////
        // 派生データ

        // 投擲物携行上限（カート容量Eｘ）
        public int maxFood
        {
            get
            {
                // Capacity is the cart's maxFood minus the cost of each pet equipped in the party,
                // floored at 1. Example: 10 with pets costing 4 and 7 gives -1, so 1 is returned.
                ZenbeZo.stCartData cartData = ZenbeZo.ZenbeZoManager.GetCartData(cart);
                int maxFood = cartData.maxFood;
                // ペットが乗っていたら、コスト分、減らして最小値1
                for (int i = 0; i < PartyStorage.GetInstance().GetMemberNum(); i++)
                {
                    Unit.BattleParam.stAllParam data = PartyStorage.GetInstance().GetMemberFromIdx(i);
                    if (data.petID == 0) continue;
                    ZenbeZo.stPetData petData = ZenbeZo.ZenbeZoManager.GetPetData(data.petID);
                    // Only party members with a nonzero petID reduce the capacity.
                    maxFood -= petData.cost;
                }
                if (maxFood <= 0) maxFood = 1;

                return maxFood;
			}
		}

        /////////////////////////////////////////////////////////////////////
        // 読み書き
        /////////////////////////////////////////////////////////////////////
        public void Load(Lib.XmlSaveLoad parser)
        {
            // アイテムストレージ
            List<string> path = new List<string>();
            // path is used as a stack of element names: a name is pushed before each LoadUnit and
            // removed afterwards. A null result means the element is absent, and a default is used
            // instead.
            path.Add("ItemStorage");
            path.Add("CartID");

            {
                string str = parser.LoadUnit(path.ToArray());
                if (str != null)
                {
                    // Parse throws if a stored value is not a valid number; only a missing element
                    // falls back to the default.
                    m_CartID = ushort.Parse(str);
                }
                else
                {
                    m_CartID = ZenbeZo.ZenbeZoManager.GetCartID(ZenbeZo.eCart.Lv1);
                }
            }
            path.Remove("CartID");
            path.Add("Money");
            {
                string str = parser.LoadUnit(path.ToArray());
                if (str != null)
                {
                    m_Money = int.Parse(str);
                }
                else
                {
                    m_Money = 0;
                }
            }
            path.Remove("Money");

            path.Add("Ajinotomo");
            {
                string str = parser.LoadUnit(path.ToArray());
                if (str != null)
                {
                    m_AjinotomoNum = int.Parse(str);
                }
                else
                {
                    m_AjinotomoNum = 0;
                }
            }
            path.Remove("Ajinotomo");
            path.Add("IsAjiBoost");
            {
                string str = parser.LoadUnit(path.ToArray());
                // Only the exact string "true" turns the flag on; anything else, including a
                // missing element, leaves it off.
                if (str == "true")
                {
                    m_IsAjiBoost = true;
                }
                else
                {
                    m_IsAjiBoost = false;
                }
            }
            path.Remove("IsAjiBoost");
            path.Add("MatTicket");
            {
                string str = parser.LoadUnit(path.ToArray());
                if (str != null)
                {
                    m_MatTicketNum = int.Parse(str);
                }
                else
                {
                    m_MatTicketNum = 0;
                }
            }
            path.Remove("MatTicket");
            path.Add("PetListMax");
            {
                string str = parser.LoadUnit(path.ToArray());
                if (str != null)
                {
                    // Loaded as stored, without clamping to PET_LIST_MAX.
                    m_PetListMax = int.Parse(str);
                }
                else
                {
                    m_PetListMax = INIT_PET_LIST_MAX;
                }
            }
            path.Remove("PetListMax");

            // 所持アイテムリスト
            m_ItemList.Clear();
            path.Add("ItemList");
            // Reads Item0, Item1 and so on until an ItemID is missing, so entries after the first
            // gap are never read; there is no upper bound.
            for (int i = 0; ; i++)
            {
                path.Add("Item" + i.ToString());
                stStack data;
                path.Add("ItemID");
                {
                    string str = parser.LoadUnit(path.ToArray());
                    if (str != null)
                    {
                        data.id = ushort.Parse(str);
                        path.Remove("ItemID");
                    }
                    else
                    {
                        path.Remove("ItemID");
                        path.Remove("Item" + i.ToString());
                        break;
                    }
                }
                path.Add("ItemNum");
                {
                    string str = parser.LoadUnit(path.ToArray());
                    if (str != null)
                    {
                        // A missing count gives 0 while the ID is still added.
                        data.num = int.Parse(str);
                    }
                    else
                    {
                        data.num = 0;
                    }
                }
                path.Remove("ItemNum");
                path.Remove("Item" + i.ToString());
                // Entries keep their saved order; Save writes the sorted in-memory order, so the
                // list stays sorted by ID.
                m_ItemList.Add(data);
            }
            path.Remove("ItemList");

            // 所持装備リスト
            m_EquipList.Clear();
            path.Add("EquipList");
            // At most EQUIP_MAX entries are read; reading stops at the first missing index.
            for (int i = 0; i < EQUIP_MAX; i++)
            {
                ushort zenbeZo = 0;
                path.Add("Equip" + i.ToString());
                {
                    string str = parser.LoadUnit(path.ToArray());
                    if (str != null)
                    {
                        zenbeZo = ushort.Parse(str);
                        path.Remove("Equip" + i.ToString());
                    }
                    else
                    {
                        path.Remove("Equip" + i.ToString());
                        break;
                    }
                }
                m_EquipList.Add(zenbeZo);
            }
            path.Remove("EquipList");

            // 所持ペットリスト
            m_PetList.Clear();
            path.Add("PetList");
            // At most PET_LIST_MAX stored pets are read.
            for (int i = 0; i < PET_LIST_MAX; i++)
            {
                ushort petID = 0;
                path.Add("Pet" + i.ToString());
                {
                    string str = parser.LoadUnit(path.ToArray());
                    if (str != null)
                    {
                        petID = ushort.Parse(str);
                        path.Remove("Pet" + i.ToString());
                    }
                    else
                    {
                        path.Remove("Pet" + i.ToString());
                        break;
                    }
                }
                m_PetList.Add(petID);
            }
            path.Remove("PetList");

            // リサイクルボックス
            m_RecycleList.Clear();
            path.Add("RecycleList");
            // At most RECYCLE_MAX entries are read, in saved order, so the oldest entry stays at
            // index 0.
            for (int i = 0; i < RECYCLE_MAX; i++)
            {
                ushort zenbeZo = 0;
                path.Add("Recycle" + i.ToString());
                {
                    string str = parser.LoadUnit(path.ToArray());
                    if (str != null)
                    {
                        zenbeZo = ushort.Parse(str);
                        path.Remove("Recycle" + i.ToString());
                    }
                    else
                    {
                        path.Remove("Recycle" + i.ToString());
                        break;
                    }
                }
                m_RecycleList.Add(zenbeZo);
            }
            path.Remove("RecycleList");

            // 所持たまごリスト
            m_EggList.Clear();
            path.Add("EggList");
            // Eggs are read like items, stopping at the first missing EggID.
            for (int i = 0; ; i++)
            {
                path.Add("Egg" + i.ToString());
                stStack data;
                path.Add("EggID");
                {
                    string str = parser.LoadUnit(path.ToArray());
                    if (str != null)
                    {
                        data.id = ushort.Parse(str);
                        path.Remove("EggID");
                    }
                    else
                    {
                        path.Remove("EggID");
                        path.Remove("Egg" + i.ToString());
                        break;
                    }
                }
                path.Add("EggNum");
                {
                    string str = parser.LoadUnit(path.ToArray());
                    if (str != null)
                    {
                        data.num = int.Parse(str);
                    }
                    else
                    {
                        data.num = 0;
                    }
                }
                path.Remove("EggNum");
                path.Remove("Egg" + i.ToString());
                m_EggList.Add(data);
            }
            path.Remove("EggList");

            path.Add("EggPower");
            {
                string str = parser.LoadUnit(path.ToArray());
                if (str != null)
                {
                    // Charge is restored as stored.
                    m_EggPower = int.Parse(str);
                }
                else
                {
                    m_EggPower = 0;
                }
            }
            path.Remove("EggPower");

            path.Add("EggTime");
            {
                string str = parser.LoadUnit(path.ToArray());
                if (str != null)
                {
                    // Parsed as long, matching the field type.
                    m_EggTime = long.Parse(str);
                }
                else
                {
                    m_EggTime = 0;
                }
            }
            path.Remove("EggPower");


            path.Remove("ItemStorage");

            // 読み込みを反映させた例外変数宣言
            m_TmpItemList.Clear();
            // Temporary run state is never saved, so loading always starts outside a run with an
            // empty pocket apart from the fixed items.
            m_TmpEquipList.Clear();
            m_TmpPetList.Clear();
            m_PrizeList.Clear();
            m_TreasureList.Clear();
            ClearUseItem();
        }

        public void Save(Lib.XmlSaveLoad parser)
        {
            // アイテムストレージ
            List<string> path = new List<string>();
            // Writes the same element names that Load reads. Lists are written with contiguous
            // indices from 0, so Load's stop-at-first-missing loops recover every entry.
            path.Add("ItemStorage");

            path.Add("CartID");
            parser.SaveUnit(path.ToArray(), m_CartID.ToString());
            path.Remove("CartID");
            path.Add("Money");
            parser.SaveUnit(path.ToArray(), m_Money.ToString());
            path.Remove("Money");

            path.Add("Ajinotomo");
            parser.SaveUnit(path.ToArray(), m_AjinotomoNum.ToString());
            path.Remove("Ajinotomo");
            path.Add("IsAjiBoost");
            if (m_IsAjiBoost)
            {
                parser.SaveUnit(path.ToArray(), "true");
            }
            else
            {
                parser.SaveUnit(path.ToArray(), "false");
            }
            path.Remove("IsAjiBoost");

            path.Add("MatTicket");
            parser.SaveUnit(path.ToArray(), m_MatTicketNum.ToString());
            path.Remove("MatTicket");

            path.Add("PetListMax");
            parser.SaveUnit(path.ToArray(), m_PetListMax.ToString());
            path.Remove("PetListMax");

            // 所持アイテムリスト
            path.Add("ItemList");
            // Each stack is written as an ItemID and ItemNum pair under ItemN.
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                stStack item = m_ItemList[i];
                path.Add("Item" + i.ToString());
                path.Add("ItemID");
                parser.SaveUnit(path.ToArray(), item.id.ToString());
                path.Remove("ItemID");
                path.Add("ItemNum");
                parser.SaveUnit(path.ToArray(), item.num.ToString());
                path.Remove("ItemNum");
                path.Remove("Item" + i.ToString());
            }
            path.Remove("ItemList");

            // 所持装備リスト
            path.Add("EquipList");
            for (int i = 0; i < m_EquipList.Count; i++)
            {
                ushort equip = m_EquipList[i];
                path.Add("Equip" + i.ToString());
                parser.SaveUnit(path.ToArray(), equip.ToString());
                path.Remove("Equip" + i.ToString());
            }
            path.Remove("EquipList");

            // 所持ペットリスト
            path.Add("PetList");
            for (int i = 0; i < m_PetList.Count; i++)
            {
                ushort petID = m_PetList[i];
                path.Add("Pet" + i.ToString());
                parser.SaveUnit(path.ToArray(), petID.ToString());
                path.Remove("Pet" + i.ToString());
            }
            path.Remove("PetList");

            // リサイクルボックス
            path.Add("RecycleList");
            for (int i = 0; i < m_RecycleList.Count; i++)
            {
                ushort equip = m_RecycleList[i];
                path.Add("Recycle" + i.ToString());
                parser.SaveUnit(path.ToArray(), equip.ToString());
                path.Remove("Recycle" + i.ToString());
            }
            path.Remove("RecycleList");

            // 所持たまご
            path.Add("EggList");
            for (int i = 0; i < m_EggList.Count; i++)
            {
                stStack item = m_EggList[i];
                path.Add("Egg" + i.ToString());
                path.Add("EggID");
                parser.SaveUnit(path.ToArray(), item.id.ToString());
                path.Remove("EggID");
                path.Add("EggNum");
                parser.SaveUnit(path.ToArray(), item.num.ToString());
                path.Remove("EggNum");
                path.Remove("Egg" + i.ToString());
            }
            path.Remove("EggList");

            path.Add("EggPower");
            parser.SaveUnit(path.ToArray(), m_EggPower.ToString());
            path.Remove("EggPower");

            path.Add("EggTime");
            parser.SaveUnit(path.ToArray(), m_EggTime.ToString());
            path.Remove("EggTime");

            // The temporary lists and pocket counts are not written.
            path.Remove("ItemStorage");
        }

        public void Repair()
        {
        }
    }
}
