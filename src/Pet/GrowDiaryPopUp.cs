/*
 * Builds a growth report popup covering four party cage slots, then waits for OK. For each
 * occupied slot it shows the pet's face, name, loyalty goal, loyalty before and after, and food
 * remaining before and after. The before values come from the caller's arrays; the after values
 * are read now from the party storage. Empty slots are cleared entirely. A message line then
 * reports egg status, chosen by isBorn and by how many eggs the item storage still holds. OK
 * notifies the owner and marks the popup ready to close.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pet
{
	//--------------------------------------------------------
	// 成長日記ポップアップクラス.
	//--------------------------------------------------------
	public class GrowDiaryPopUp : Scene.PopUpBase
	{
		//----------------------------------------------------+
		// Enums											   |
		//----------------------------------------------------+
		// ボタン種別.
		private enum eButton
		{
			/// <summary>
			/// OK (0) is the only button id handled; any other id is ignored.
			/// </summary>
			None = -1,
			OK,
		}

	
		//----------------------------------------------------+
		// Functions									       |
		//----------------------------------------------------+
		//--------------------------------------------------------
		// 生成処理を行います.
		//--------------------------------------------------------
		public void Generate( int pastTime ,int[] loyaltyBF,int[] foodRestBF,bool isBorn)
		{
			// プレハブを読み込み.
			m_PopUp = GameObject.Instantiate(UnityEngine.Resources.Load("Pet/Prefabs/GrowDiary")) as GameObject;
			m_PopUp.transform.localPosition = Vector3.zero;
			
			// 初期化が完了しています.
			SetFlag( FLAG_GENERATE );
			
			// ボタンのイベントを登録.
			UI.Button btn = m_PopUp.transform.Find("PopUp").Find("OK Button").GetComponent<UI.Button>();
			btn.pushedCallback = _ButtonCallback;

			// ペットリストを表示.
			for(int i = 0;i < 4;i++)
			{
				string keyWord = "List" + i.ToString();
				// Slot i's before values are read from loyaltyBF[i] and foodRestBF[i], so both
				// arrays must follow the same slot order and have an entry for every occupied slot
				// among the four.
				Storage.PartyStorage.stCage cage = Storage.PartyStorage.GetInstance().GetStudentFromIdx(i);
				int currentLoyalty = cage.loyalty;
				// A petID of 0 marks an empty slot; only occupied slots read the before arrays.
				int currentfoodRest = cage.foodRest;

				// ペットがいる場合.
				if(cage.petID != 0)
				{
					// ペットの名前.
					ZenbeZo.ePet pet = (ZenbeZo.ePet)ZenbeZo.ZenbeZoManager.GetPetIdx(cage.petID);
					ZenbeZo.stPetData petData = ZenbeZo.ZenbeZoManager.GetPetData(cage.petID);

					// 画像
					Lib.SpriteRend rendFace = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Face").GetComponent<Lib.SpriteRend>();
					rendFace.visible = true;
					rendFace.LoadMultiple(Unit.EnemyUnit.GetPetFileName(pet),Unit.EnemyUnit.GetPetSpriteName(pet));
					// Once current loyalty reaches the pet's required loyalty, the window uses the
					// Window2 layout and the goal label below is left empty.
					Lib.SpriteRend rendWindow = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Window").GetComponent<Lib.SpriteRend>();
					// 忠誠値に達していればレイアウト調整.
					if(currentLoyalty >= petData.loyalty)
						rendWindow.LoadMultiple("Pet/Textures/GrowDiaryPopUpParts","GrowDiaryPopUpParts_Window2");
					else
						rendWindow.LoadMultiple("Pet/Textures/GrowDiaryPopUpParts","GrowDiaryPopUpParts_Window");

					// 名前
					UI.Label labelName = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Name").GetComponent<UI.Label>();
					// The name is prefixed with the slot number counted from 1, so slot 0 reads
					// "1." followed by the name.
					labelName.text = (i+1).ToString() + "." + ZenbeZo.ZenbeZoManager.GetName(cage.petID);
					
					// 目標.
					UI.Label labelGoal = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Goal").GetComponent<UI.Label>();
					// 忠誠値に達していればラベル表示OFF.
					if(currentLoyalty >= petData.loyalty)
						labelGoal.text = string.Empty;
					else
						labelGoal.text = "必要忠誠心:" + petData.loyalty;
					
					// 忠誠度
					UI.Label labelLoyaltyBF = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Loyalty").Find("Before").GetComponent<UI.Label>();
					labelLoyaltyBF.text = loyaltyBF[i].ToString();
					UI.Label labelLoyaltyAf = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Loyalty").Find("After").GetComponent<UI.Label>();
					labelLoyaltyAf.text = currentLoyalty.ToString();
					// A loyalty increase turns the after value green and shows the change marker;
					// an equal or lower value stays white with no marker.
					if(currentLoyalty > loyaltyBF[i])
						labelLoyaltyAf.color = Color.green;
					else
						labelLoyaltyAf.color = Color.white;
					Lib.SpriteRend rendLoyaltyChange = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Loyalty").Find("Change").GetComponent<Lib.SpriteRend>();
					if(currentLoyalty > loyaltyBF[i])
						rendLoyaltyChange.visible = true;
					else
						rendLoyaltyChange.visible = false;
					
					// 満腹度
					UI.Label labelFoodRestBF = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("FoodRest").Find("Before").GetComponent<UI.Label>();
					labelFoodRestBF.text = foodRestBF[i].ToString() + "%";
					UI.Label labelFoodRestAf = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("FoodRest").Find("After").GetComponent<UI.Label>();
					labelFoodRestAf.text = currentfoodRest.ToString() + "%";
					// Food remaining is highlighted when it dropped, the reverse of loyalty: 80%
					// before and 60% after shows green with the marker.
					if(foodRestBF[i] > currentfoodRest)
						labelFoodRestAf.color = Color.green;
					else
						labelFoodRestAf.color = Color.white;
					Lib.SpriteRend rendFoodRestChange = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("FoodRest").Find("Change").GetComponent<Lib.SpriteRend>();
					if(foodRestBF[i] > currentfoodRest)
						rendFoodRestChange.visible = true;
					else
						rendFoodRestChange.visible = false;
				}
				else
				{
					// 画像
					Lib.SpriteRend rendFace = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Face").GetComponent<Lib.SpriteRend>();
					// An empty slot hides every image, resets the plain window and blanks every
					// label, so prefab defaults and other slots' values don't show.
					rendFace.visible = false;
					Lib.SpriteRend rendWindow = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Window").GetComponent<Lib.SpriteRend>();
					rendWindow.LoadMultiple("Pet/Textures/GrowDiaryPopUpParts","GrowDiaryPopUpParts_Window");

					// 名前
					UI.Label labelName = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Name").GetComponent<UI.Label>();
					labelName.text = string.Empty;

					// 目標.
					UI.Label labelGoal = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Goal").GetComponent<UI.Label>();
					labelGoal.text = string.Empty;
					
					// 忠誠度
					UI.Label labelLoyaltyBF = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Loyalty").Find("Before").GetComponent<UI.Label>();
					labelLoyaltyBF.text = string.Empty;
					UI.Label labelLoyaltyAf = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Loyalty").Find("After").GetComponent<UI.Label>();
					labelLoyaltyAf.text = string.Empty;
					Lib.SpriteRend rendLoyaltyChange = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("Loyalty").Find("Change").GetComponent<Lib.SpriteRend>();
					rendLoyaltyChange.visible = false;
					
					// 満腹度
					UI.Label labelFoodRestBF = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("FoodRest").Find("Before").GetComponent<UI.Label>();
					labelFoodRestBF.text = string.Empty;
					UI.Label labelFoodRestAf = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("FoodRest").Find("After").GetComponent<UI.Label>();
					labelFoodRestAf.text = string.Empty;
					Lib.SpriteRend rendFoodRestChange = m_PopUp.transform.Find("PopUp").Find(keyWord).Find("FoodRest").Find("Change").GetComponent<Lib.SpriteRend>();
					rendFoodRestChange.visible = false;
				}
			}

			// 卵獲得
			UI.Label msg = m_PopUp.transform.Find("PopUp").Find("Message").GetComponent<UI.Label>();
			// A new egg takes precedence; otherwise the message depends only on whether any eggs
			// are still held in storage.
			if(isBorn == true)
			{
				// 卵獲得
				msg.text = "猟犬の寝床に卵を見つけました！";
			}
			else
			{
				if(Storage.ItemStorage.GetInstance().GetEggDataNum() > 0)
				{
					// 卵残留
					msg.text = "猟犬の寝床に卵が残っています";
				}
				else
				{
					// なし.
					msg.text = "猟犬の寝床には何もありません";
				}
			}

			// アニメーション初期化.
			_InitAnim();
		}
		
		//--------------------------------------------------------
		// ボタンからのコールバック
		//--------------------------------------------------------
		private void _ButtonCallback(int id)
		{
			// アニメーション中は抜ける.
			if(IsAnimated() == true)
				return;

			switch((eButton)id)
			{
			case eButton.OK:
				Lib.Audio.GetClass().PlaySE("DecideSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault(false));
				// The owner is notified before the popup is marked ready to close.
				m_SelectedCallback(null);
				m_Step = eStep.CloseReady; // クローズの準備完了で、外部からの削除待ち.
				break;
			}
		}
	}
} // namespace Pet
