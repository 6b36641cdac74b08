/*
 * Runs the equipment screen for up to four party members, each shown on a panel named Member0 to
 * Member3. Awake attaches the exchange and hunter-inspect popups found on the same GameObject;
 * Start routes every button to one callback, fills each panel with _SetHunterParam and shows the
 * food count. The callback turns a button id into a member index by subtracting its group's first
 * enum value and opens the matching popup. When the exchange popup reports back, all panels and
 * the food count are redrawn. Textures and sound effects are loaded and released through the
 * base-class hooks.
 */
using UnityEngine;
using ZenbeZo;
using Lib;
using Menu;
using Storage;
using UI;


namespace Menu
{
	public class EquipScene : Scene.SceneBase
	{
		// ----------------------------------
		// enum
		// ----------------------------------
		private enum eButton{
			/// <summary>
			/// _ButtonCallback casts ids straight to this enum, and the member index comes from
			/// fixed offsets: Return is 0, Param 1–4, Weapon 5–8, Accessory 9–12, EquipPet 13–16.
			/// Inserting or reordering members breaks those offsets.
			/// </summary>
			Return,
			
			Param1st,
			Param2nd,
			Param3rd,
			Param4th,
			
			Weapon1st,
			Weapon2nd,
			Weapon3rd,
			Weapon4th,
			
			Accessory1st,
			Accessory2nd,
			Accessory3rd,
			Accessory4th,
			
			EquipPet1st,
			EquipPet2nd,
			EquipPet3rd,
			EquipPet4th,
		};
		
		// ----------------------------------
		// variable
		// ----------------------------------
		private ExchangePopUp m_Exchange;
		private Hunting.InspectHTPopUp m_InspectHT;

		// ----------------------------------
		// function
		// ----------------------------------
		public override void Awake ()
		{
			// Both popups must be components on this same GameObject; their callbacks are set
			// before base.Awake runs.
			m_Exchange = this.GetComponent<ExchangePopUp>();
			m_Exchange.callback = this._ExchangeCallback;
		
			m_InspectHT = this.GetComponent<Hunting.InspectHTPopUp>();
			m_InspectHT.callback = this._InspectHTCallback;
			
			base.Awake ();
		}

		public override void Start ()
		{
			// Every button shares _ButtonCallback and is told apart only by the id it reports.
			UI.Button returnButton = this.gameObject.transform.FindChild("Return").GetComponent<UI.Button>();
			returnButton.pushedCallback = this._ButtonCallback;
			
			for(int i=0; i<4; i++){
				string targetName = "Member" + i.ToString();
				UI.Button faceButton = this.gameObject.transform.FindChild(targetName).FindChild("Face Button").GetComponent<UI.Button>();
				faceButton.pushedCallback = this._ButtonCallback;
				
				UI.Button weaponButton = this.gameObject.transform.FindChild(targetName).FindChild("Weapon Button").GetComponent<UI.Button>();
				weaponButton.pushedCallback = this._ButtonCallback;
				
				UI.Button accessoryButton = this.gameObject.transform.FindChild(targetName).FindChild("Accessory Button").GetComponent<UI.Button>();
				accessoryButton.pushedCallback = this._ButtonCallback;
				
				UI.Button equipPetButton = this.gameObject.transform.FindChild(targetName).FindChild("EquipPet Button").GetComponent<UI.Button>();
				equipPetButton.pushedCallback = this._ButtonCallback;
			}
			
			// ハンターの登録
			for(int i=0; i<4; i++){
				// Called for all four slots, including those beyond the party size, so unused
				// panels are hidden.
				this._SetHunterParam(i);
			}
			
			// 食事
			this._CheckFoodDisplay();
			
			base.Start ();
		}

		public override void Update ()
		{
			base.Update ();
			
			if(this.IsMainMode() == false){
				return;
			}
		}

		public void OnGUI()
		{

		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
		}

		protected override void _InputCheck ()
		{
			if(this.IsMainMode() == false){
				return;
			}
			
			base._InputCheck ();
			
		}

		protected override void _LoadGraphics ()
		{
			// BGとパーツ	
			TextureResource.LoadAtlas ("Alert/Textures/AlertPopUpParts");
			
			TextureResource.LoadAtlas ("Common/Textures/PrizeIconList");
			
			TextureResource.LoadAtlas("Menu/Equip/Textures/AccesoryPopUp");
			TextureResource.LoadAtlas("Menu/Equip/Textures/BowPopUp");
			
			TextureResource.LoadAtlas("Menu/Equip/Textures/EquipBG");
			TextureResource.LoadAtlas("Menu/Equip/Textures/EquipBGParts");
			TextureResource.LoadAtlas("Menu/Equip/Textures/EquipPopUpParts");
			TextureResource.LoadAtlas("Menu/Equip/Textures/GunPopUp");
			TextureResource.LoadAtlas("Menu/Equip/Textures/SlingShotPopUp");
			TextureResource.LoadAtlas("Menu/Equip/Textures/EquipPetPopUp");
			
			TextureResource.LoadAtlas("Hunting/Stage/Textures/InspectENPopUp");
			TextureResource.LoadAtlas("Hunting/Stage/Textures/InspectENPopUpParts");
			TextureResource.LoadAtlas("Hunting/Stage/Textures/InspectHTPopUp");
		}
		/// <summary>
		/// Clears every loaded atlas at once rather than only the ones _LoadGraphics loaded.
		/// </summary>
		protected override void _UnloadGraphics ()
		{
			// テクスチャ
			TextureResource.Clear();
		}
		protected override void _LoadSound ()
		{
			Audio.GetClass().RegistSE(-1, "DecideSE", "Sound/SE/DecideSE");
			Audio.GetClass().RegistSE(-1, "CancelSE", "Sound/SE/CancelSE");
			
			Audio.GetClass().RegistSE(-1, "OpenSE", "Sound/SE/OpenSE");
			Audio.GetClass().RegistSE(-1, "CloseSE", "Sound/SE/CloseSE");
			
			Audio.GetClass().RegistSE(-1, "TabSE", "Sound/SE/TabSE");
			
			Audio.GetClass().RegistSE(-1, "EquipOnSE", "Sound/SE/EquipOnSE");
			Audio.GetClass().RegistSE(-1, "EquipOffSE", "Sound/SE/EquipOffSE");
		}
		/// <summary>
		/// Unregisters the same seven names _LoadSound registers; the two lists have to be kept
		/// matched.
		/// </summary>
		protected override void _UnloadSound ()
		{
			Audio.GetClass().UnregistSE("DecideSE");
			Audio.GetClass().UnregistSE("CancelSE");
			
			Audio.GetClass().UnregistSE("OpenSE");
			Audio.GetClass().UnregistSE("CloseSE");
			
			Audio.GetClass().UnregistSE("TabSE");
			
			Audio.GetClass().UnregistSE("EquipOnSE");
			Audio.GetClass().UnregistSE("EquipOffSE");
		}

		protected override void _GoNextScene (string nextSceneName)
		{
			
			base._GoNextScene (nextSceneName);
		}
		
		
		private void _ButtonCallback(int id)
		{
			if(this.IsMainMode() == false){
				return;
			}
			
			eButton button = (eButton)id;
			switch(button){
			// Plays the cancel sound and leaves for the WorldMap scene.
			case eButton.Return:
				Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
				this._GoNextScene("WorldMap");
				break;
				
			case eButton.Param1st:
			case eButton.Param2nd:
			case eButton.Param3rd:
			case eButton.Param4th:
				// Param ids 1–4 minus 1 give member indices 0–3.
				int memberIdx1 = (int)button-1;
				Unit.BattleParam.stAllParam memberParam1 = PartyStorage.GetInstance().GetMemberFromIdx(memberIdx1);
				
				m_InspectHT.Generate(memberParam1, ItemStorage.GetInstance().cart);
				break;

			case eButton.Weapon1st:
			case eButton.Weapon2nd:
			case eButton.Weapon3rd:
			case eButton.Weapon4th:
				// Weapon ids 5–8 minus 5 give indices 0–3, so Weapon3rd (7) is member 2. The popup
				// opens on the category of the current weapon; with no weapon (ID 0) it opens on
				// SlingShot, and a weapon type not listed leaves the category at None.
				int memberIdx = (int)button-5;
				Unit.BattleParam.stAllParam memberParam = PartyStorage.GetInstance().GetMemberFromIdx(memberIdx);
				if(memberParam.weaponID != 0){
					stWeaponData weaponData = ZenbeZoManager.GetWeaponData(memberParam.weaponID);
					ExchangePopUp.eCategory category = ExchangePopUp.eCategory.None;
					if(weaponData.type == eWeaponType.SlingShot){
						category = ExchangePopUp.eCategory.SlingShot;
					}else if(weaponData.type == eWeaponType.Bow){
						category = ExchangePopUp.eCategory.Bow;
					}else if(weaponData.type == eWeaponType.Gun){
						category = ExchangePopUp.eCategory.Gun;
					}
					m_Exchange.Generate(category, memberIdx);
				}else{
					m_Exchange.Generate(ExchangePopUp.eCategory.SlingShot, memberIdx);
				}
				break;
				
			case eButton.Accessory1st:
			case eButton.Accessory2nd:
			case eButton.Accessory3rd:
			case eButton.Accessory4th:
				// Accessory ids 9–12 minus 9 give indices 0–3.
				int memberIdx2 = (int)button-9;
				m_Exchange.Generate(ExchangePopUp.eCategory.Accessory, memberIdx2);
				break;

			case eButton.EquipPet1st:
			case eButton.EquipPet2nd:
			case eButton.EquipPet3rd:
			case eButton.EquipPet4th:
				// EquipPet ids 13–16 minus 13 give indices 0–3.
				int memberIdx3 = (int)button-13;
				m_Exchange.Generate(ExchangePopUp.eCategory.EquipPet, memberIdx3);
				break;
			}
		}
		
		/// <summary>
		/// Shows member idx when the party has that many members and hides the panel by scaling it
		/// to 0 otherwise. An idx outside 0–3 returns without touching anything.
		/// </summary>
		private void _SetHunterParam(int idx)
		{
			if(idx < 0 || idx >= 4){
				return;
			}
			
			string targetName = "Member" + idx.ToString();
			Transform targetObject = this.gameObject.transform.FindChild(targetName);
			if(idx < PartyStorage.GetInstance().GetMemberNum()){

				Lib.Trans localTrans = targetObject.GetComponent<Lib.Trans>();
				localTrans.scaleF = 1.0f;
				
				Unit.BattleParam.stAllParam memberParam = PartyStorage.GetInstance().GetMemberFromIdx(idx);
				
				Lib.SpriteRend faceSR = targetObject.FindChild("Face").GetComponent<Lib.SpriteRend>();
				string fileName0 = Unit.HunterUnit.GetHunterFileName();
				// The face sprite is chosen from both weaponID and faceIdx, so changing the weapon
				// also changes the portrait.
				string spriteName0 = Unit.HunterUnit.GetHunterSpriteName(memberParam.weaponID, memberParam.faceIdx);
				faceSR.LoadMultiple(fileName0, spriteName0, -1);

				UI.Label nameLabel = targetObject.FindChild("Name").GetComponent<UI.Label>();
				string name = ZenbeZoManager.GetName(memberParam.unitID);
				nameLabel.text = name;
				
				UI.Label hpLabel = targetObject.FindChild("Param").FindChild("HP Value").GetComponent<UI.Label>();
				int hpValue = memberParam.GetTotalHP();
				hpLabel.text = hpValue.ToString();
				
				UI.Label atkLabel = targetObject.FindChild("Param").FindChild("Atk Value").GetComponent<UI.Label>();
				int atkValue = memberParam.GetTotalAtk();
				atkLabel.text = atkValue.ToString();

				Lib.SpriteRend weaponSR = targetObject.FindChild("Weapon Icon").GetComponent<Lib.SpriteRend>();
				UI.Label weaponLabel = targetObject.FindChild("Weapon Name").GetComponent<UI.Label>();
				// Each slot treats ID 0 as empty, hiding its icon and showing the fixed empty-slot
				// text instead of a name.
				if(memberParam.weaponID != 0){
					weaponSR.visible = true;
					string fileName1 = ItemStorage.GetItemFileName(memberParam.weaponID);
					string spriteName1 = ItemStorage.GetItemSpriteName(memberParam.weaponID);
					weaponSR.LoadMultiple(fileName1, spriteName1, -1);
					
					weaponLabel.text = ZenbeZoManager.GetName(memberParam.weaponID);
				}else{
					weaponSR.visible = false;
					weaponLabel.text = "装備なし";
				}
				
				Lib.SpriteRend accessorySR = targetObject.FindChild("Accessory Icon").GetComponent<Lib.SpriteRend>();
				UI.Label accessoryLabel = targetObject.FindChild("Accessory Name").GetComponent<UI.Label>();
				if(memberParam.accessoryID != 0){
					accessorySR.visible = true;
					string fileName2 = ItemStorage.GetItemFileName(memberParam.accessoryID);
					string spriteName2 = ItemStorage.GetItemSpriteName(memberParam.accessoryID);
					accessorySR.LoadMultiple(fileName2, spriteName2, -1);
					
					accessoryLabel.text = ZenbeZoManager.GetName(memberParam.accessoryID);
				}else{
					accessorySR.visible = false;
					accessoryLabel.text = "装備なし";
				}

				Lib.SpriteRend equipPetSR = targetObject.FindChild("EquipPet Icon").GetComponent<Lib.SpriteRend>();
				UI.Label equipPetLabel = targetObject.FindChild("EquipPet Name").GetComponent<UI.Label>();
				if(memberParam.petID != 0){
					equipPetSR.visible = true;
					string fileName3 = ItemStorage.GetItemFileName(memberParam.petID);
					string spriteName3 = ItemStorage.GetItemSpriteName(memberParam.petID);
					equipPetSR.LoadMultiple(fileName3, spriteName3, -1);
					
					equipPetLabel.text = ZenbeZoManager.GetName(memberParam.petID);
				}else{
					equipPetSR.visible = false;
					equipPetLabel.text = "お供なし";
				}
			}else{
				Lib.Trans localTrans = targetObject.GetComponent<Lib.Trans>();
				localTrans.scaleF = 0.0f;
			}
		}
		
		private void _CheckFoodDisplay()
		{
			UI.Label numLabel = this.gameObject.transform.FindChild("Num").GetComponent<UI.Label>();
			// Shows maxFood from item storage.
			numLabel.text = ItemStorage.GetInstance().maxFood.ToString();
		}
		
		/// <summary>
		/// Redraws all four panels and the food count after the exchange popup reports back; the
		/// string is not used.
		/// </summary>
		private void _ExchangeCallback(string str)
		{
			// ハンターの再登録
			for(int i=0; i<4; i++){
				this._SetHunterParam(i);
			}
			
			// 食事
			this._CheckFoodDisplay();
		}
		
		private void _InspectHTCallback(string str)
		{
			
		}
	}
}
