/*
 * Shows a yes/no popup for one food item, filling in its name and the loyalty it raises. The
 * answer is reported through the base callback as "Yes" or "No", and the popup then closes. An id
 * of 0 makes Generate return at once, so nothing is instantiated and isOpen stays false.
 */
using UnityEngine;
using System.Collections;           // IEnumerator
using System.Collections.Generic;   // List
using System.Xml;                   // XmlTextReader

/*
 * ReleaseFoodPopUp.cs
 * 餌解除ポップアップ
 */
namespace Pet
{
    public class ReleaseFoodPopUp : Scene.PopUpBase
    {
        /// <summary>
        /// Values 0 and 1 are the ids _ButtonCallback receives from the two buttons.
        /// </summary>
        private enum eButton
        {
            Yes,
            No,
        }

        public ReleaseFoodPopUp()
        {
        }


        // ポップアップを生成
        public void Generate(ushort foodID)
        {
            // For id 0, no prefab, flag or animation is set up, so Update stays idle.
            if (foodID == 0)
            {
                return;
            }

            // ポップアップを生成
            m_PopUp = GameObject.Instantiate(Resources.Load("Pet/Prefabs/ReleaseFood")) as GameObject;
            m_PopUp.transform.localPosition = Vector3.zero;

            // フラグ
            SetFlag(FLAG_GENERATE);

            // ボタンの設定
            UI.Button yesButton = m_PopUp.transform.FindChild("PopUp").FindChild("Yes Button").GetComponent<UI.Button>();
            // The null checks leave a button without a handler instead of assigning through a
            // missing component.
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
            UI.Label nameLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Name").GetComponent<UI.Label>();
            UI.Label explainLabel = m_PopUp.transform.FindChild("PopUp").FindChild("Target").FindChild("Explain").GetComponent<UI.Label>();
            nameLabel.text = ZenbeZo.ZenbeZoManager.GetName(foodID);
            ZenbeZo.stFoodData stFoodData = ZenbeZo.ZenbeZoManager.GetFoodData(foodID);
            // The explanation shows only the food's getLoyalty value after a fixed prefix.
            explainLabel.text = "上昇忠誠心： " + stFoodData.getLoyalty;

            // アニメーション開始
            this._InitAnim();
        }

        /*
         * Private メンバ関数
         */

        // ボタンのコールバック
        private void _ButtonCallback(int id)
        {
            // Presses during the open or close animation are dropped.
            if (this.IsAnimated() != false)
            {
                return;
            }

            eButton buttonID = (eButton)id;

            switch (buttonID)
            {
                // はい
                case eButton.Yes:
                    Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                    m_SelectedCallback("Yes");
                    break;

                // いいえ
                case eButton.No:
                    Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                    m_SelectedCallback("No");
                    break;
            }
            // Every press that passes the animation check starts closing, including an id that
            // matches neither case.
            m_Step = Scene.PopUpBase.eStep.CloseReady;
        }
    }
}
