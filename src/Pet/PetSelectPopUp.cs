/*
 * Builds a popup that lets the player choose one capture-type material from item storage. After
 * confirmation, one unit of that material is spent to register the matching pet at a given party
 * slot. Generate filters item storage into m_CaptureList, points every button at _ButtonCallback,
 * shows the first page and starts the base class open animation. Entries are shown six per page,
 * and m_Page together with m_SelectedBtn turns a pressed row into an index into m_CaptureList; any
 * page change clears the selection. Pressing Set, or pressing a selected row again, sends a
 * confirmation text or "Unabled" through the base callback, and AlertDecide later reuses the same
 * page and selection to spend the item and add the pet.
 */
using UnityEngine;
using System.Collections;           // IEnumerator
using System.Collections.Generic;   // List
using System.Xml;                   // XmlTextReader

namespace Pet
{
    /*
     * petSelectPopUp.cs
     * ペットの育成対象選択ポップアップ
     */
    public class PetSelectPopUp : Scene.PopUpBase
    {
        /// <summary>
        /// _ButtonCallback casts the incoming int straight to this enum, so each member's value is
        /// the id it reacts to. List0 to List5 are consecutive (2 to 7), so subtracting List0 gives
        /// the on-screen row 0 to 5. None (-1) means no row is selected.
        /// </summary>
        private enum eButton
        {
            None = -1,
            Return,
            Set,
            List0,
            List1,
            List2,
            List3,
            List4,
            List5,
            Back,
            Next,
        }

        /// <summary>
        /// Rows per page. This must match the List0 to List5 enum members and the "List"+i children
        /// that every loop below looks up by name.
        /// </summary>
        private const int CAPTURE_LIST_NUM_IN_PAGE = 6;

        // 表示ページ（複数に分ける）
        private int m_Page = 0;

        // 捕獲リスト
        private List<Storage.ItemStorage.stStack> m_CaptureList = new List<Storage.ItemStorage.stStack>();

        // 登録先
        private int m_PlaceIdx = -1;

        // 選択状態
        private eButton m_SelectedBtn = eButton.None;

        /*
         * Public メンバ関数
         */

        // 毎フレームコール
        public void OnGUI()
        {
        }

        // ポップアップを生成
        public void Generate(int placeIdx)
        {
            // 各値の初期化
            m_PlaceIdx = placeIdx;

            // ポップアップを生成
            m_PopUp = GameObject.Instantiate(Resources.Load("Pet/Prefabs/PetSelect")) as GameObject;
            m_PopUp.transform.localPosition = Vector3.zero;

            // 初期化
            m_Page = 0;
            // Cleared here as well, but _CheckCaptureListDisplay resets the selection again when
            // the first page is drawn.
            m_SelectedBtn = eButton.None;

            // フラグ
            SetFlag(FLAG_GENERATE);

            // 捕獲リストを構築
            m_CaptureList.Clear();
            // Walks every stack type in storage and keeps only items whose id is a valid Material
            // id and whose material type is Capture. Storage order becomes list order, and so
            // decides which page and row each item lands on.
            for (int i = 0; i < Storage.ItemStorage.GetInstance().GetStackItemTypeNum(); i++)
            {
                Storage.ItemStorage.stStack item = Storage.ItemStorage.GetInstance().GetStackItem(i);
                if (ZenbeZo.ZenbeZoManager.IsCorrectID(item.id, ZenbeZo.eType.Material))
                {
                    ZenbeZo.stMaterialData materialData = ZenbeZo.ZenbeZoManager.GetMaterialData(item.id);
                    if (materialData.type == ZenbeZo.eMaterialType.Capture)
                    {
                        m_CaptureList.Add(item);
                    }
                }
            }

            // ボタン
            UI.Button cancelButton = this.m_PopUp.transform.FindChild("PopUp").FindChild("Cancel Button").GetComponent<UI.Button>();
            // Every button in the popup shares one handler and is told apart only by the id it
            // passes.
            cancelButton.pushedCallback = this._ButtonCallback;
            UI.Button setButton = this.m_PopUp.transform.FindChild("PopUp").FindChild("Status").FindChild("Set").GetComponent<UI.Button>();
            setButton.pushedCallback = this._ButtonCallback;
            // Wires the six row buttons, List0/Button to List5/Button, whether or not the current
            // page fills them; empty rows are made untouchable later instead.
            for (int i = 0; i < CAPTURE_LIST_NUM_IN_PAGE; i++)
            {
                string listName = "List" + i;
                UI.Button listButton = this.m_PopUp.transform.FindChild("PopUp").FindChild("SetList").FindChild(listName).FindChild("Button").GetComponent<UI.Button>();
                listButton.pushedCallback = this._ButtonCallback;
            }
            UI.Button backButton = this.m_PopUp.transform.FindChild("PopUp").FindChild("Page").FindChild("Back").GetComponent<UI.Button>();
            backButton.pushedCallback = this._ButtonCallback;
            UI.Button nextButton = this.m_PopUp.transform.FindChild("PopUp").FindChild("Page").FindChild("Next").GetComponent<UI.Button>();
            nextButton.pushedCallback = this._ButtonCallback;

            // 捕獲リストの表示
            this._CheckCaptureListDisplay(m_Page);

            // アニメーション開始
            this._InitAnim();
        }


        // 確認のコールバック
        public void AlertDecide()
        {
            // Converts the selected row to a list index. For example, page 1 with List2 selected
            // gives selectedNo 4-2=2 and idx 1*6+2=8. This is only meaningful while a list row is
            // selected and the page has not changed since the confirmation was raised.
            int selectedNo = (int)m_SelectedBtn - (int)eButton.List0;
            int idx = m_Page * CAPTURE_LIST_NUM_IN_PAGE + selectedNo;
            Storage.ItemStorage.stStack stack = m_CaptureList[idx];
            ZenbeZo.stMaterialData materialData = ZenbeZo.ZenbeZoManager.GetMaterialData(stack.id);
            ZenbeZo.ePet pet = materialData.pet;
            // The pet id comes from the material's pet enum. One unit of the stack is then
            // removed, the pet is added at m_PlaceIdx, and the close animation starts.
            ushort petID = ZenbeZo.ZenbeZoManager.GetPetID(pet);

            // アイテム消費
            Storage.ItemStorage.GetInstance().AddStackItem(stack.id, -1);

            // ペットを登録
            Storage.PartyStorage.GetInstance().AddStudent(petID, m_PlaceIdx);
        
            // Close
            m_Step = Scene.PopUpBase.eStep.CloseReady;
        }


        // 確認でキャンセル時のコールバック
        public void AlertCancel()
        {

        }

        /*
         * Private メンバ関数
         */

        // ボタンのコールバック
        private void _ButtonCallback(int id)
        {
            // Input is ignored while the base class is opening or closing, that is, whenever
            // m_Step is not None.
            if (this.IsAnimated() != false)
            {
                return;
            }

            eButton buttonID = (eButton)id;

            switch (buttonID)
            {
                // 戻る
                case eButton.Return:
                    // Returning reports null through the callback, which sets it apart from the
                    // confirmation text and "Unabled" sent by _PopConfirmWindow.
                    m_SelectedCallback(null);
                    Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                    m_Step = Scene.PopUpBase.eStep.CloseReady;
                    break;

                // 確定
                case eButton.Set:
                    // The Set button is made touchable by _DispStatus only while a row is
                    // selected, so this path normally has a valid selection.
                    _PopConfirmWindow();
                    break;

                // 捕獲リスト
                case eButton.List0:
                case eButton.List1:
                case eButton.List2:
                case eButton.List3:
                case eButton.List4:
                case eButton.List5:
                    // 既に選択されていれば確認に進む
                    if (m_SelectedBtn == buttonID)
                    {
                        // A second press on the row that is already selected goes straight to
                        // confirmation. A press on a different row only selects it, plays a sound
                        // and shows its status.
                        _PopConfirmWindow();
                    }
                    else
                    {
                        Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                        _DispSelectedBtn(buttonID);
                    }                    
                    break;

                //　戻るページ
                case eButton.Back:
                    {
                        Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                        // Paging back wraps from the first page to the last. With 14 entries there
                        // are 3 pages, so Back on page 0 goes to page 2. Mathf.Max keeps the page
                        // at 0 when the list is empty and _GetMaxPage is 0.
                        int page = m_Page - 1;
                        if (page < 0)
                        {
                            page = Mathf.Max(_GetMaxPage() - 1, 0);
                        }
                        _CheckCaptureListDisplay(page); 
                        break;
                    }

                // 次のページ
                case eButton.Next:
                    {
                        Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                        int page = m_Page + 1;
                        // Paging forward wraps past the last page to page 0. With an empty list
                        // _GetMaxPage is 0, so the page stays 0.
                        if (page >= _GetMaxPage())
                        {
                            page = 0;
                        }
                        _CheckCaptureListDisplay(page);
                        break;
                    }
            }
        }


        // 確認画面へ飛ぶ
        private void _PopConfirmWindow()
        {
            // Same row-to-index mapping as AlertDecide: page*6 plus the selected row.
            int selectedNo = (int)m_SelectedBtn - (int)eButton.List0;
            int idx = m_Page * CAPTURE_LIST_NUM_IN_PAGE + selectedNo;
            Storage.ItemStorage.stStack stack = m_CaptureList[idx];
            ZenbeZo.stMaterialData materialData = ZenbeZo.ZenbeZoManager.GetMaterialData(stack.id);
            ZenbeZo.ePet pet = materialData.pet;
            // Pet data is fetched by the pet enum's index, and its zenbeZo field is the id handed
            // to _IsPetEnable.
            ZenbeZo.stPetData stPetData = ZenbeZo.ZenbeZoManager.GetPetDataFromIdx((int)pet);

            // ペットのレベルが厩舎Lvと一致しているかどうか
            if (_IsPetEnable(stPetData.zenbeZo) != false)
            {
                // 確認画面へ飛ぶ
                string message = "\n" + ZenbeZo.ZenbeZoManager.GetName(stack.id) + "を\n育てますか？";
                // The confirmation text embeds the item's name. When _IsPetEnable fails, the fixed
                // string "Unabled" is sent instead.
                m_SelectedCallback(message);
            }
            else
            {
                // ダメー
                m_SelectedCallback("Unabled");
            }
        }


        // 捕獲リストの表示
        private void _CheckCaptureListDisplay(int page)
        {
            // 選択ボタンをリセット
            m_SelectedBtn = eButton.None;
            // Any page change drops the selection. Passing None to _DispSelectedBtn hides every
            // highlight and blanks the status panel.
            m_Page = page;
            this._DispSelectedBtn(m_SelectedBtn);

            // ページの表示
            UI.Label pageText = this.m_PopUp.transform.FindChild("PopUp").FindChild("Page").FindChild("Text").GetComponent<UI.Label>();
            // Shows the page as "current/total", with current counted from 1, or "0/0" when no
            // capture items exist.
            if (_GetMaxPage() > 0)
            {
                pageText.text = (m_Page + 1).ToString() + "/" + _GetMaxPage().ToString();
            }
            else
            {
                pageText.text = "0/0";
            }

            // 捕獲リストの表示
            for (int i = 0; i < CAPTURE_LIST_NUM_IN_PAGE; i++)
            {
                string listName = "List" + i;
                Transform list = this.m_PopUp.transform.FindChild("PopUp").FindChild("SetList").FindChild(listName);
                // Rows past the end of m_CaptureList are hidden and made untouchable. For example,
                // with 8 entries page 1 fills rows 0 and 1 (entries 6 and 7) and hides rows 2 to
                // 5.
                int stackNo = m_Page * CAPTURE_LIST_NUM_IN_PAGE + i;
                if (stackNo < m_CaptureList.Count)
                {
                    Storage.ItemStorage.stStack stack = m_CaptureList[stackNo];
                    ZenbeZo.stMaterialData materialData = ZenbeZo.ZenbeZoManager.GetMaterialData(stack.id);

                    Lib.SpriteRend bg = list.FindChild("BG").GetComponent<Lib.SpriteRend>();
                    bg.visible = true;

                    UI.Button button = list.FindChild("Button").GetComponent<UI.Button>();
                    button.touchable = true;

                    UI.Label nameLabel = list.FindChild("Name").GetComponent<UI.Label>();
                    nameLabel.text = materialData.name;

                    UI.Label numLabel = list.FindChild("Num").GetComponent<UI.Label>();
                    // The stack count is shown with an "x" prefix.
                    numLabel.text = "x" + stack.num;
                }
                else
                {
                    Lib.SpriteRend bg = list.FindChild("BG").GetComponent<Lib.SpriteRend>();
                    bg.visible = false;

                    UI.Button button = list.FindChild("Button").GetComponent<UI.Button>();
                    button.touchable = false;

                    UI.Label nameLabel = list.FindChild("Name").GetComponent<UI.Label>();
                    nameLabel.text = string.Empty;

                    UI.Label numLabel = list.FindChild("Num").GetComponent<UI.Label>();
                    numLabel.text = string.Empty;
                }
            }
        }

        // 選択ボタンの表示
        private void _DispSelectedBtn(eButton btn)
        {
            // Records the selection first, hides all six SelectedBG sprites, then shows only the
            // chosen row's highlight and status.
            m_SelectedBtn = btn;

            Lib.SpriteRend[] selectedBGList = new Lib.SpriteRend[CAPTURE_LIST_NUM_IN_PAGE];

            // 背景を表示
            for (int i = 0; i < CAPTURE_LIST_NUM_IN_PAGE; i++)
            {
                string listName = "List" + i;
                selectedBGList[i] = this.m_PopUp.transform.FindChild("PopUp").FindChild("SetList").FindChild(listName).FindChild("SelectedBG").GetComponent<Lib.SpriteRend>();
                selectedBGList[i].visible = false;
            }

            switch (m_SelectedBtn)
            {
                // なし
                case eButton.None:
                    _DispStatus(ZenbeZo.ePet.None);
                    break;

                // 捕獲リスト
                case eButton.List0:
                case eButton.List1:
                case eButton.List2:
                case eButton.List3:
                case eButton.List4:
                case eButton.List5:
                    // ペットの特性を表示
                    {
                        // The row number indexes both m_CaptureList (offset by the page) and the
                        // highlight array.
                        int selectedNo = (int)m_SelectedBtn - (int)eButton.List0;
                        int idx = m_Page * CAPTURE_LIST_NUM_IN_PAGE + selectedNo;
                        Storage.ItemStorage.stStack stack = m_CaptureList[idx];
                        ZenbeZo.stMaterialData materialData = ZenbeZo.ZenbeZoManager.GetMaterialData(stack.id);
                        ZenbeZo.ePet pet = materialData.pet;
                        _DispStatus(pet);
                        selectedBGList[selectedNo].visible = true;
                    }
                    break;
            }
        }

        // ステータスの表示
        private void _DispStatus(ZenbeZo.ePet pet)
        {
            Transform status = m_PopUp.transform.FindChild("PopUp").FindChild("Status");
            // A real pet fills every field and enables Set. None blanks the fields, keeps the
            // fixed prefixes, and disables Set.
            if (pet != ZenbeZo.ePet.None)
            {
                // データベースのデータを取得
                ZenbeZo.stPetData stPetData = ZenbeZo.ZenbeZoManager.GetPetDataFromIdx((int)pet);

                Lib.SpriteRend face = status.FindChild("Face").GetComponent<Lib.SpriteRend>();
                face.visible = true;
                // The face sprite uses the same file and sprite names that Unit.EnemyUnit provides
                // for that pet.
                face.LoadMultiple(Unit.EnemyUnit.GetPetFileName(pet), Unit.EnemyUnit.GetPetSpriteName(pet), -1);

                UI.Button setButton = status.FindChild("Set").GetComponent<UI.Button>();
                setButton.touchable = true;

                UI.Label name = status.FindChild("Name").GetComponent<UI.Label>();
                name.text = stPetData.name;

                UI.Label trainingLv = status.FindChild("Param").FindChild("Lv Value").GetComponent<UI.Label>();
                trainingLv.text = stPetData.trainingLv.ToString();
                // 厩舎Lvが規定値以下だと赤くする
                if (_IsPetEnable(stPetData.zenbeZo) != false)
                {
                    trainingLv.color = Color.white;
                }
                else
                {
                    trainingLv.color = Color.red;
                }

                UI.Label loyalty = status.FindChild("Param").FindChild("Loyalty Value").GetComponent<UI.Label>();
                loyalty.text = stPetData.loyalty.ToString();

                UI.Label cost = status.FindChild("Param").FindChild("Cost Value").GetComponent<UI.Label>();
                cost.text = stPetData.cost.ToString();

                UI.Label hp = status.FindChild("Param").FindChild("HP Value").GetComponent<UI.Label>();
                hp.text = stPetData.hp.ToString();

                UI.Label atk = status.FindChild("Param").FindChild("Atk Value").GetComponent<UI.Label>();
                atk.text = stPetData.atk.ToString();

                UI.Label hit = status.FindChild("Param").FindChild("Hit Value").GetComponent<UI.Label>();
                hit.text = stPetData.hit.ToString();

                UI.Label eva = status.FindChild("Param").FindChild("Eva Value").GetComponent<UI.Label>();
                eva.text = stPetData.eva.ToString();

                // Two skill slots, indices 0 and 1. eSkill.None shows the "なし" label and an empty
                // explanation instead of looking up skill data.
                ZenbeZo.eSkill skill0 = stPetData.skill[0];
                UI.Label skillName0 = status.FindChild("Skill0").FindChild("Name").GetComponent<UI.Label>();
                UI.Label skillExplain0 = status.FindChild("Skill0").FindChild("Explain").GetComponent<UI.Label>();
                if (skill0 != ZenbeZo.eSkill.None)
                {
                    ZenbeZo.stSkillData stSkillData0 = ZenbeZo.ZenbeZoManager.GetSkillDataFromIdx((int)skill0);
                    skillName0.text = "スキル1：" + stSkillData0.name;
                    skillExplain0.text = stSkillData0.explain;
                }
                else
                {
                    skillName0.text = "スキル1：なし";
                    skillExplain0.text = string.Empty;
                }

                ZenbeZo.eSkill skill1 = stPetData.skill[1];
                UI.Label skillName1 = status.FindChild("Skill1").FindChild("Name").GetComponent<UI.Label>();
                UI.Label skillExplain1 = status.FindChild("Skill1").FindChild("Explain").GetComponent<UI.Label>();
                if (skill1 != ZenbeZo.eSkill.None)
                {
                    ZenbeZo.stSkillData stSkillData1 = ZenbeZo.ZenbeZoManager.GetSkillDataFromIdx((int)skill1);
                    skillName1.text = "スキル2：" + stSkillData1.name;
                    skillExplain1.text = stSkillData1.explain;
                }
                else
                {
                    skillName1.text = "スキル2：なし";
                    skillExplain1.text = string.Empty;
                }

                // The egg line names the obtainable egg material, or shows "なし" when the pet's egg
                // is eMaterial.None.
                ZenbeZo.eMaterial egg = stPetData.egg;
                UI.Label eggExplain = status.FindChild("Egg").FindChild("Explain").GetComponent<UI.Label>();
                if (egg != ZenbeZo.eMaterial.None)
                {
                    ZenbeZo.stMaterialData stMaterialData = ZenbeZo.ZenbeZoManager.GetMaterialDataFromIdx((int)egg);
                    eggExplain.text = "入手できる卵：" + stMaterialData.name;
                }
                else
                {
                    eggExplain.text = "入手できる卵：なし";
                }
            }
            else
            {
                Lib.SpriteRend face = status.FindChild("Face").GetComponent<Lib.SpriteRend>();
                face.visible = false;

                UI.Button setButton = status.FindChild("Set").GetComponent<UI.Button>();
                setButton.touchable = false;

                UI.Label name = status.FindChild("Name").GetComponent<UI.Label>();
                name.text = "なし";

                UI.Label trainingLv = status.FindChild("Param").FindChild("Lv Value").GetComponent<UI.Label>();
                trainingLv.text = string.Empty;

                UI.Label loyalty = status.FindChild("Param").FindChild("Loyalty Value").GetComponent<UI.Label>();
                loyalty.text = string.Empty;

                UI.Label cost = status.FindChild("Param").FindChild("Cost Value").GetComponent<UI.Label>();
                cost.text = string.Empty;

                UI.Label hp = status.FindChild("Param").FindChild("HP Value").GetComponent<UI.Label>();
                hp.text = string.Empty;

                UI.Label atk = status.FindChild("Param").FindChild("Atk Value").GetComponent<UI.Label>();
                atk.text = string.Empty;

                UI.Label hit = status.FindChild("Param").FindChild("Hit Value").GetComponent<UI.Label>();
                hit.text = string.Empty;

                UI.Label eva = status.FindChild("Param").FindChild("Eva Value").GetComponent<UI.Label>();
                eva.text = string.Empty;

                UI.Label skillName0 = status.FindChild("Skill0").FindChild("Name").GetComponent<UI.Label>();
                UI.Label skillExplain0 = status.FindChild("Skill0").FindChild("Explain").GetComponent<UI.Label>();
                skillName0.text = "スキル1：";
                skillExplain0.text = string.Empty;

                UI.Label skillName1 = status.FindChild("Skill1").FindChild("Name").GetComponent<UI.Label>();
                UI.Label skillExplain1 = status.FindChild("Skill1").FindChild("Explain").GetComponent<UI.Label>();
                skillName1.text = "スキル2：";
                skillExplain1.text = string.Empty;

                UI.Label eggExplain = status.FindChild("Egg").FindChild("Explain").GetComponent<UI.Label>();
                eggExplain.text = "入手できる卵：";
            }
        }

        // ページ数の取得
        private int _GetMaxPage()
        {
            // Ceiling division of the list size by six: 0 entries give 0 pages, 6 give 1, and 7
            // give 2.
            return (m_CaptureList.Count + CAPTURE_LIST_NUM_IN_PAGE - 1) / CAPTURE_LIST_NUM_IN_PAGE;
        }


        // ペットの状態を厩舎Lvと比較しチェック
        private bool _IsPetEnable(ushort petID)
        {
            // Fails for an id that is not a valid pet id, for a trainingLv of 0 or less, or when
            // the tamer level is below trainingLv. A tamer at level 5 passes a pet of trainingLv 5
            // but not one of trainingLv 6.
            if (ZenbeZo.ZenbeZoManager.IsCorrectID(petID, ZenbeZo.eType.Pet) == false)
            {
                return false;
            }

            ZenbeZo.stPetData stPetData = ZenbeZo.ZenbeZoManager.GetPetData(petID);
            if (stPetData.trainingLv <= 0)
            {
                // 遺伝子が無い
                return false;
            }

            if(Storage.PartyStorage.GetInstance().GetTamerLv() >= stPetData.trainingLv)
            {
                return true;
            }

            return false;
        }
    }
}
