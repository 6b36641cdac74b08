/*
 * Runs the pub screen, where the player can recruit a party member or pay to recover items held in
 * the recycle list. Start wires four buttons to _ButtonCallback, sets up the message window, and
 * draws the money and the party. Each choice opens an alert or the PickUpPopUp, and their
 * callbacks change storage and redraw the affected labels. After a Yes, the pick-up popup stays
 * open behind the result alert and is closed by _PickUpAlertCallback; a No closes it at once.
 */
using UnityEngine;
using Lib;
using ZenbeZo;
using Storage;
using Unit;

namespace Menu{
/// <summary>
/// 酒場シーン：クラス
/// </summary>
public class PubScene : Scene.SceneBase{

  //内部定数宣言
  //===================================================================
  //メッセージの表示速度
  const float MSG_SPEED = 0.5f;                   
  //メッセージの表示幅
  const int MSG_WIDTH = 440;                      
  //フォントサイズ
  const int FONT_SIZE = 28;

  //メッセージ達
  const string WELCOME_MSG = "おこしやす。\n"
                            +"ここでは、猟師団の増員や\n"
                            +"亡くなられた方のご遺体の回収を\n"
                            +"お侍様にお頼み出来るんどすえ。";
  const string GOODBYE_MSG = "いってらっしゃいまし。";
  const string SUPPORT_MSG = "お互い、上手い具合に\nやっていけるといいどすなぁ。";

  const string CHEER_UP_MSG = "お辛いでしょうが\n気を落とさないでおくんなまし。";

  //内部定数ここまで
  //===================================================================
  //内部列挙型宣言
  //===================================================================

  /// <summary>ボタンの種類リスト</summary>
  enum eButton{
    /// <summary>
    /// _ButtonCallback casts the button id straight to this enum, so the buttons must pass these
    /// values.
    /// </summary>
    Return = 0,   //行く
    Move,         //違うショップに
    Party,        //仲間募集
    Search,       //遺体回収
  };

  //内部列挙宣言ここまで
  //===================================================================
  //内部変数宣言
  //===================================================================

  Alert.AlertPopUp m_Alert;
  /// <summary>
  /// Its price, totalled when the popup is generated, is read back in _PickUpCallback.
  /// </summary>
  PickUpPopUp m_PickUp;
  WorldMap.ShopPopUp m_Shop;

  //内部変数ここまで
  //===================================================================

  /// <summary>
  /// 開始
  /// </summary>
  public override void Start(){

    //===================================================================
    //変数の受け取り
      
    //アラート
    m_Alert = GetComponent<Alert.AlertPopUp>();
    //追加排除
    m_PickUp = GetComponent<PickUpPopUp>();
    // Receives "Yes" or "No" from the popup's buttons.
    m_PickUp.callback = _PickUpCallback;
    //[ショップ]
    m_Shop = GetComponent<WorldMap.ShopPopUp>();
    // The shop popup returns a scene name, which is used as the next scene.
    m_Shop.callback = _ShopCallback;

    //ボタンの取得
    UI.Button btnReturn
        = gameObject.transform.FindChild("Return Button").GetComponent<UI.Button>();
    btnReturn.pushedCallback = _ButtonCallback;
    
    UI.Button btnMove
        = gameObject.transform.FindChild("Move Button").GetComponent<UI.Button>();
    btnMove.pushedCallback = _ButtonCallback;

    UI.Button btnPartyAdd
        = gameObject.transform.FindChild("Party").FindChild("Button").GetComponent<UI.Button>();
    btnPartyAdd.pushedCallback = _ButtonCallback;
    
    UI.Button btnSearch
        = gameObject.transform.FindChild("Search").FindChild("Button").GetComponent<UI.Button>();
    btnSearch.pushedCallback = _ButtonCallback;

    //めっせーじ
    Msg.MsgWindow msg = gameObject.transform.GetComponent<Msg.MsgWindow>();

    UI.Label ownerLabel0
      = gameObject.transform.FindChild("Owner Window").FindChild("Line0").GetComponent<UI.Label>();
    msg.AddDrawLabel( ownerLabel0 );
    UI.Label ownerLabel1
      = gameObject.transform.FindChild("Owner Window").FindChild("Line1").GetComponent<UI.Label>();
    msg.AddDrawLabel( ownerLabel1 );
    UI.Label ownerLabel2
      = gameObject.transform.FindChild("Owner Window").FindChild("Line2").GetComponent<UI.Label>();
    msg.AddDrawLabel( ownerLabel2 );
    UI.Label ownerLabel3
      = gameObject.transform.FindChild("Owner Window").FindChild("Line3").GetComponent<UI.Label>();
    msg.AddDrawLabel( ownerLabel3 );

    //[msgWindow]
    //メッセージ設定
    msg.msgSpeed = MSG_SPEED;                 //表示速度を設定
    msg.msgWidth = MSG_WIDTH;                 //メッセージの表示幅
    msg.fontSize = FONT_SIZE;                 //フォントサイズ
    msg.AddMsg(WELCOME_MSG);

    //現在の所持金
    _CheckMoneyDisplay();
    //現在のパーティメンバーの表示
    _CheckPartyDisplay();

    //継承元の開始処理
    base.Start();
  }      

  /// <summary>
  /// 更新
  /// </summary>
  public override void Update(){
       
    //継承元の更新
    base.Update();

    //遷移中なら、以下の処理を実行しない
    if(!IsMainMode()){ return; }               
  }      

  /// <summary>
  /// GUI
  /// </summary>
  public void OnGUI(){ }
    
  public override void OnDestroy(){

    //継承元の処理
    base.OnDestroy();
  }

  //非公開関数宣言
  //=========================================================

  /// <summary>
  /// 入力チェック
  /// </summary>
  protected override void _InputCheck(){

    //遷移中なら、以下の処理を実行しない
    if(!IsMainMode()){ return; }

    //継承元の処理
    base._InputCheck();
  }

  /// <summary>
  /// グラフィックをロードする
  /// </summary>
  protected override void _LoadGraphics(){
    TextureResource.LoadAtlas("Alert/Textures/AlertPopUpParts");
    TextureResource.LoadAtlas("Common/Textures/PrizeIconList");
    TextureResource.LoadAtlas("Common/Textures/TalkWindow");
    TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopBG");
    TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopParts");
    // Loads the textures used by the PickUpPopUp opened from this scene.
    TextureResource.LoadAtlas("Menu/Pub/Textures/PickUpPopUp");
    TextureResource.LoadAtlas("Menu/Pub/Textures/PubParts");
  }

  /// <summary>
  /// グラフィックをアンロードする
  /// </summary>
  protected override void _UnloadGraphics(){
    // One Clear call replaces unloading each atlas listed in _LoadGraphics.
    TextureResource.Clear();
  }

  /// <summary>
  /// サウンドをロードする
  /// </summary>
  protected override void _LoadSound(){
    // These keys must match the UnregistSE list and the names passed to PlaySE in this class.
    Audio.GetClass().RegistSE( -1, "DecideSE",        "Sound/SE/DecideSE");
    Audio.GetClass().RegistSE( -1, "CancelSE",        "Sound/SE/CancelSE");
    Audio.GetClass().RegistSE( -1, "OpenSE",          "Sound/SE/OpenSE");
    Audio.GetClass().RegistSE( -1, "CloseSE",         "Sound/SE/CloseSE");
    Audio.GetClass().RegistSE( -1, "TabSE",           "Sound/SE/TabSE");
    Audio.GetClass().RegistSE( -1, "JoinPartySE",     "Sound/SE/JoinPartySE");
    Audio.GetClass().RegistSE( -1, "PickUpSE",     "Sound/SE/PickUpSE");
  }

  /// <summary>
  /// サウンドをアンロードする
  /// </summary>
  protected override void _UnloadSound(){
    // Removes all seven keys registered in _LoadSound.
    Audio.GetClass().UnregistSE( "DecideSE");
    Audio.GetClass().UnregistSE( "CancelSE");
    Audio.GetClass().UnregistSE( "OpenSE");
    Audio.GetClass().UnregistSE( "CloseSE");
    Audio.GetClass().UnregistSE( "TabSE");
    Audio.GetClass().UnregistSE( "JoinPartySE");
    Audio.GetClass().UnregistSE( "PickUpSE");
  }


  /// <summary>
  /// 次のシーンに遷移を開始
  /// </summary>
  protected override void _GoNextScene(string nextSceneName){
      
    //継承元の処理
    base._GoNextScene(nextSceneName);

    return;
  }

  /// <summary>
  /// 所持金表示
  /// </summary>
  protected void _CheckMoneyDisplay(){
    UI.Label lbl =  gameObject.transform.FindChild("Money").FindChild("Value").GetComponent<UI.Label>();
    // Rerun after a paid pick-up so the label matches the reduced money.
    lbl.text = ( ItemStorage.GetInstance().GetMoney() ).ToString();
  }

  /// <summary>
  /// パーティメンバー表示
  /// </summary>
  protected void _CheckPartyDisplay(){
    // Draws four fixed slots. Filled slots are made visible explicitly because a slot hidden on an
    // earlier redraw would otherwise stay hidden after a member joins.
    for(int i = 0; i < 4; ++ i){
      string str = "Member" + i.ToString();
      if(i < PartyStorage.GetInstance().GetMemberNum()){
        BattleParam.stAllParam param = PartyStorage.GetInstance().GetMemberFromIdx(i);
        //顔アイコン
        SpriteRend sprFace
          = gameObject.transform.FindChild("PartyList").FindChild(str).FindChild("Face").GetComponent<SpriteRend>();
        sprFace.visible = true;
        // The face sprite depends on both the member's weapon ID and face index.
        sprFace.LoadMultiple(HunterUnit.GetHunterFileName(),HunterUnit.GetHunterSpriteName(param.weaponID, param.faceIdx));
        //メンバー名
        UI.Label lblName
          = gameObject.transform.FindChild("PartyList").FindChild(str).FindChild("Name").GetComponent<UI.Label>();
        lblName.visible = true;
        lblName.text = ZenbeZoManager.GetName(param.unitID);

      }else{
        //顔アイコン
        SpriteRend sprFace
          = gameObject.transform.FindChild("PartyList").FindChild(str).FindChild("Face").GetComponent<SpriteRend>();
        sprFace.visible = false;
        //メンバー名
        UI.Label lblName
          = gameObject.transform.FindChild("PartyList").FindChild(str).FindChild("Name").GetComponent<UI.Label>();
        lblName.visible = false;
      }
    }
  }

  /// <summary>
  /// ボタン押下時コールバック登録
  /// </summary>
  private void _ButtonCallback(int id){

    //遷移中なら、以下の処理を実行しない
    if(!IsMainMode()){ return; }

    // Ids outside the eButton values fall through to default and do nothing.
    eButton bt = (eButton)id;

    //メッセージ
    Msg.MsgWindow msg = gameObject.transform.GetComponent<Msg.MsgWindow>();

    switch(bt){
      case eButton.Return: //行く
        msg.AddMsg(GOODBYE_MSG);
        Audio.GetClass().PlaySE( "CancelSE",        Audio.eSEChannel.All, Audio.stOption.SEDefault(false) );
        _GoNextScene("WorldMap");
        break;

      case eButton.Move:   //ショップに行く
        m_Shop.Generate(false);
        break;

      case eButton.Party:  //パーティ募集
        // Recruiting is offered only below four members; the Yes or No answer goes to
        // _PartyCallback.
        if(PartyStorage.GetInstance().GetMemberNum() < 4){
          m_Alert.Generate(Alert.AlertPopUp.eType.YesNo, "\n\n仲間を一人募集しますか？", _PartyCallback);
        }else{
          m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\n猟師団は4人までで\n構成する必要があるようだ");
        }
        break;
      
      case eButton.Search: //遺体回収
        // The popup opens only when the recycle list has entries, so from here it never builds an
        // empty list.
        if(ItemStorage.GetInstance().GetRecycleNum() > 0){
          m_PickUp.Generate();
        }else{
          m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\nお侍様に相談してみたが\n回収できる遺体はなさそうだ");
        }
        break;

      default:
        break;
    }
  }

  /// <summary>
  /// パーティ募集
  /// </summary>
  private void _PartyCallback(bool isYesNo, int value){
    // Only a Yes answer adds a member. The ID returned by Add supplies the name shown in the
    // alert.
    if(isYesNo){
      ushort unitID = PartyStorage.GetInstance().Add( eHunter.None );
      string addMsg = "\n" + ZenbeZoManager.GetName(unitID) + "　が\n新たに仲間に加わった！";
      m_Alert.Generate(Alert.AlertPopUp.eType.OK, addMsg);
      // Redraws the slots so the new member appears at once.
      _CheckPartyDisplay();
      //メッセージ
      Msg.MsgWindow msg = gameObject.transform.GetComponent<Msg.MsgWindow>();
      msg.AddMsg(SUPPORT_MSG);

      Audio.GetClass().PlaySE( "JoinPartySE",        Audio.eSEChannel.All, Audio.stOption.SEDefault(false) );

    }
  }

  /// <summary>
  /// 遺体回収
  /// </summary>
  private void _PickUpCallback(string yesNoStr){

    // Any answer other than "Yes" goes to the else branch and closes the popup.
    if(yesNoStr == "Yes"){
      //お金が足りない場合
      if(ItemStorage.GetInstance().GetMoney() < m_PickUp.price){
        // Money is compared with the price totalled by the popup; with 100 money and a price of
        // 120, this alert is shown and storage is left unchanged.
        m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\n依頼するには\nお金が足りないようだ", _PickUpAlertCallback);
      }
      //スペースが足りない場合
      else if(ItemStorage.GetInstance().GetRecycleNum() > ItemStorage.GetInstance().GetRestTotalEquipNum() ){
        // The second check compares the number of recovered items with the free equipment slots,
        // so 3 items against 2 free slots is refused.
        m_Alert.Generate(Alert.AlertPopUp.eType.OK, "\n装備袋がいっぱいで\n遺品を受け取れそうにない。"
          + "\n装備袋を整理した方がよいだろう。", _PickUpAlertCallback);

      }else{
        // The price is taken by passing its negation to EarnMoney, then ToRecycle moves the items.
        // Each of the three alerts closes the popup through _PickUpAlertCallback when dismissed.
        m_Alert.Generate(Alert.AlertPopUp.eType.OK, "遺体を回収してもらった。\nお侍様に礼を言って\n遺品を受け取り\n亡骸は丁重に葬った…", _PickUpAlertCallback);

        //お金を減らす
        ItemStorage.GetInstance().EarnMoney( m_PickUp.price * -1 );
        //リサイクルに入っているアイテムを装備袋に入れる
        ItemStorage.GetInstance().ToRecycle();
        //メッセージ
        Msg.MsgWindow msg = gameObject.transform.GetComponent<Msg.MsgWindow>();
        msg.AddMsg(CHEER_UP_MSG);

        // Only the money label needs redrawing; the party display is unaffected by a pick-up.
        _CheckMoneyDisplay();

        Audio.GetClass().PlaySE( "PickUpSE",        Audio.eSEChannel.All, Audio.stOption.SEDefault(false) );
      }
    }else{
      m_PickUp.Close();
    }
  }

  /// <summary>
  /// 遺体回収結果アラートコールバック
  /// </summary>
  private void _PickUpAlertCallback(bool isYesNo, int value){
    // Closes the pick-up popup whatever the alert returns, so every outcome after a Yes ends with
    // it closed.
    m_PickUp.Close();
  }

  /// <summary>
  /// ショップからのコールバック
  /// </summary>
  private void _ShopCallback(string inStr){
    //メッセージ
    Msg.MsgWindow msg = gameObject.transform.GetComponent<Msg.MsgWindow>();
    msg.AddMsg(GOODBYE_MSG);
    // The shop popup's string is used directly as the next scene name.
    _GoNextScene(inStr);
  }
}

}// Menu{
