/*
 * Shows a popup listing the items waiting in the item storage's recycle list, together with their
 * total trade-in price, and reports the player's answer as a string. Generate builds the prefab,
 * wires both buttons, fills up to eight rows and stores the total in m_Price. The caller reads
 * that total through price after Generate. The button handler forwards "Yes" or "No" through
 * m_SelectedCallback and leaves closing to the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using Lib;
using Storage;

namespace Menu{
/// <summary>
/// レクリエーションポップアップウィンドウ
/// </summary>
public class PickUpPopUp : Scene.PopUpBase{

  enum eButton{
    /// <summary>
    /// Yes and No follow None, so the buttons must pass 0 and 1.
    /// </summary>
    None = -1 //押下なし
    ,Yes      //はい
    ,No       //いいえ
  };

  //料金
  private int m_Price;
  /// <summary>
  /// 料金を獲得する
  /// </summary>
  public int price{ get{ return m_Price; } }

  /// <summary>
  /// リサイクルのアイテム数を返す
  /// </summary>
  public int recycleNum{ get{ return ItemStorage.GetInstance().GetRecycleNum(); } }

  public void Generate(){
    //プレハブ化したポップアップの追加
    m_PopUp
      = GameObject.Instantiate( Resources.Load("Menu/Pub/Prefabs/PickUp") ) as GameObject;
    m_PopUp.transform.localPosition = Vector3.zero;
    
    SetFlag(FLAG_GENERATE);

    //はい
    UI.Button yesBtn
      = m_PopUp.transform.FindChild("PopUp").FindChild("Yes Button").GetComponent<UI.Button>();
    yesBtn.pushedCallback = _ButtonCallback;
    
    //いいえ
    UI.Button noBtn
      = m_PopUp.transform.FindChild("PopUp").FindChild("No Button").GetComponent<UI.Button>();
    noBtn.pushedCallback = _ButtonCallback;

    // The total is rebuilt on every Generate, so price matches the list as it stood when the popup
    // opened.
    m_Price = 0;
    // Only eight rows exist; recycle entries past the eighth are neither shown nor added to the
    // price.
    for(int i = 0; i < 8; ++ i){
      string str = "List" + i.ToString();
      if(i < ItemStorage.GetInstance().GetRecycleNum()){
        ushort itemID = ItemStorage.GetInstance().GetRecycleItem( i );

        //アイコン
        SpriteRend sprite = m_PopUp.transform.FindChild("PopUp").FindChild(str).FindChild("Icon").GetComponent<SpriteRend>();
        sprite.LoadMultiple( ItemStorage.GetItemFileName(itemID), ItemStorage.GetItemSpriteName(itemID) ); 
        //名称
        UI.Label name = m_PopUp.transform.FindChild("PopUp").FindChild(str).FindChild("Name").GetComponent<UI.Label>();
        name.text = ZenbeZo.ZenbeZoManager.GetName(itemID);

        // Each item adds the trade-in value derived from its price. For example, two items
        // converting to 40 and 60 make the label read 100.
        m_Price += ItemStorage.GetTradeInPrice( ZenbeZo.ZenbeZoManager.GetPrice(itemID) );
      }else{
        //アイコン
        SpriteRend sprite = m_PopUp.transform.FindChild("PopUp").FindChild(str).FindChild("Icon").GetComponent<SpriteRend>();
        // Rows past the recycle count have their icon and name hidden.
        sprite.visible = false;
        //名称
        UI.Label name = m_PopUp.transform.FindChild("PopUp").FindChild(str).FindChild("Name").GetComponent<UI.Label>();
        name.visible = false;
      }
    }

    //価格
    UI.Label lblPrice = m_PopUp.transform.FindChild("PopUp").FindChild("Price").FindChild("Value").GetComponent<UI.Label>();
    lblPrice.text = m_Price.ToString();

    //アニメを初期化
    _InitAnim();

  }

  private void _ButtonCallback(int id){

    //アニメ中は入力を受付けない
    if(IsAnimated()){ return; }

    // Presses during an animation were dropped by the check above; the caller compares the
    // forwarded string with "Yes".
    eButton bt = (eButton)id;

    switch(bt){
      case eButton.Yes:
        Audio.GetClass().PlaySE( "DecideSE",   Audio.eSEChannel.All, Audio.stOption.SEDefault(false) );
        // The popup is not closed here; PubScene closes it after its result alert.
        m_SelectedCallback("Yes");
        break;
      case eButton.No:
        //閉じる
        Audio.GetClass().PlaySE( "CancelSE",   Audio.eSEChannel.All, Audio.stOption.SEDefault(false) );
        m_SelectedCallback("No");
        break;
    }
  }
  
}

}
