/*
 * Shows a yes/no popup before releasing a pet, filling in a caption, icon, name, explanation and
 * two skill lines from the pet's data. The answer is reported through the base callback as "Yes"
 * or "No", and the popup then closes. An id of 0 makes Generate return before anything is
 * instantiated. Skill lines are packed from the top: a lone skill always appears in the first
 * label. Demerit skills are drawn red, normal ones white, and empty slots gray with a "スキルなし"
 * text.
 */
using UnityEngine;
using System.Collections;           // IEnumerator
using System.Collections.Generic;   // List
using System.Xml;                   // XmlTextReader

/*
 * ReleasePetPopUp.cs
 * ペット解除ポップアップ
 */
namespace Pet
{
    public class ReleasePetPopUp : Scene.PopUpBase
    {
        private enum eButton
        {
            Yes,
            No,
        }

        public ReleasePetPopUp()
        {
        }


        // ポップアップを生成
        public void Generate(ushort petID)
        {
            // An id of 0 leaves the popup ungenerated and the base step machine idle.
            if (petID == 0)
            {
                return;
            }

            // ポップアップを生成
            m_PopUp = GameObject.Instantiate(Resources.Load("Pet/Prefabs/ReleasePet")) as GameObject;
            m_PopUp.transform.localPosition = Vector3.zero;

            // フラグ
            SetFlag(FLAG_GENERATE);

            // ボタンの設定
            UI.Button yesButton = m_PopUp.transform.FindChild("PopUp").FindChild("Yes Button").GetComponent<UI.Button>();
            if( yesButton != null )
            {
                yesButton.pushedCallback = _ButtonCallback;
            }
            UI.Button noButton = m_PopUp.transform.FindChild("PopUp").FindChild("No Button").GetComponent<UI.Button>();
            if(noButton != null)
            {
                noButton.pushedCallback = _ButtonCallback;
            }

            // ターゲット
            UI.Label caption0Label = m_PopUp.transform.FindChild("PopUp").FindChild("Caption0").GetComponent<UI.Label>();
            caption0Label.text = ZenbeZo.ZenbeZoManager.GetName(petID) + " を";
            Lib.SpriteRend icon = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Icon").GetComponent<Lib.SpriteRend>();
            UI.Label nameLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Name").GetComponent<UI.Label>();
            UI.Label explainLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Explain").GetComponent<UI.Label>();
            UI.Label skill0Label = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Skill0").GetComponent<UI.Label>();
            UI.Label skill1Label = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Skill1").GetComponent<UI.Label>();

            // The pet enum is rebuilt from the id's index and used only to get the icon's file and
            // sprite names.
            ZenbeZo.ePet pet = (ZenbeZo.ePet)ZenbeZo.ZenbeZoManager.GetPetIdx(petID);
            icon.visible = true;
            icon.LoadMultiple(Unit.EnemyUnit.GetPetFileName(pet), Unit.EnemyUnit.GetPetSpriteName(pet), -1);
            nameLabel.text = ZenbeZo.ZenbeZoManager.GetName(petID);
            explainLabel.text = ZenbeZo.ZenbeZoManager.GetExplain(petID);
            ZenbeZo.stPetData stPetData = ZenbeZo.ZenbeZoManager.GetPetData(petID);
            // A skill id of 0 is treated as an empty slot by the branches below.
            ushort skillID0 = ZenbeZo.ZenbeZoManager.GetSkillID( stPetData.skill[0] );
            ushort skillID1 = ZenbeZo.ZenbeZoManager.GetSkillID(stPetData.skill[1]);
            // Both slots are filled: each label shows its own skill's explanation, colored by
            // isDemerit.
            if (skillID0 != 0 && skillID1 != 0)
            {
                ZenbeZo.stSkillData stSkillData0 = ZenbeZo.ZenbeZoManager.GetSkillData(skillID0);
                ZenbeZo.stSkillData stSkillData1 = ZenbeZo.ZenbeZoManager.GetSkillData(skillID1);
                skill0Label.text = ZenbeZo.ZenbeZoManager.GetExplain(skillID0);
                if (stSkillData0.isDemerit)
                {
                    skill0Label.color = Color.red;
                }
                else
                {
                    skill0Label.color = Color.white;
                }
                skill1Label.text = ZenbeZo.ZenbeZoManager.GetExplain(skillID1);
                if (stSkillData1.isDemerit)
                {
                    skill1Label.color = Color.red;
                }
                else
                {
                    skill1Label.color = Color.white;
                }
            }
            else if (skillID0 != 0)
            {
                // Only the first slot is filled: it is shown normally and the second label shows
                // the empty text in gray.
                ZenbeZo.stSkillData stSkillData0 = ZenbeZo.ZenbeZoManager.GetSkillData(skillID0);
                skill0Label.text = ZenbeZo.ZenbeZoManager.GetExplain(skillID0);
                if (stSkillData0.isDemerit)
                {
                    skill0Label.color = Color.red;
                }
                else
                {
                    skill0Label.color = Color.white;
                }
                skill1Label.text = "スキルなし";
                skill1Label.color = Color.gray;
            }
            else if (skillID1 != 0)
            {
                // Only the second slot is filled: its skill moves up into the first label so the
                // empty line sits at the bottom.
                ZenbeZo.stSkillData stSkillData1 = ZenbeZo.ZenbeZoManager.GetSkillData(skillID1);
                skill0Label.text = ZenbeZo.ZenbeZoManager.GetExplain(skillID1);
                if (stSkillData1.isDemerit)
                {
                    skill0Label.color = Color.red;
                }
                else
                {
                    skill0Label.color = Color.white;
                }
                skill1Label.text = "スキルなし";
                skill1Label.color = Color.gray;
            }
            else
            {
                // Neither slot has a skill, so both lines show the empty text in gray.
                skill0Label.text = "スキルなし";
                skill0Label.color = Color.gray;
                skill1Label.text = "スキルなし";
                skill1Label.color = Color.gray;
            }

            // アニメーション開始
            this._InitAnim();
        }

        /*
         * Private メンバ関数
         */

        // ボタンのコールバック
        private void _ButtonCallback(int id)
        {
            // Presses are ignored until the open animation has finished.
            if (this.IsAnimated() != false)
            {
                return;
            }

            eButton buttonID = (eButton)id;

            switch( buttonID )
            {
                // はい
                case eButton.Yes:
                    Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                    m_SelectedCallback( "Yes" );
                    break;

                // いいえ
                case eButton.No:
                    Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                    m_SelectedCallback( "No" );
                    break;
            }
            // Any press that gets past the animation check starts the close, whatever the answer.
            m_Step = Scene.PopUpBase.eStep.CloseReady;
        }
    }
}
