/*
 * Runs the parts-shop screen, where one stored material and a fee of 5 are checked before three of
 * a chosen item can be made. Start wires every button to _ButtonCallback, registers the owner
 * lines with the message window, and draws the money and the first page. A list button opens the
 * create popup only when _GetCreatableCheck returns OK, and that popup's callback redraws the
 * money and the current page. m_Page is the shared state: _CheckItemDisplay stores it before
 * drawing, and _GetItemEnum reads it to map each of the four rows to an item. Back and Next just
 * redraw with a wrapped page number.
 */
using UnityEngine;
using System.Collections.Generic;
using Lib;

namespace Menu{
/// <summary>
/// パーツ屋シーン：クラス
/// </summary>
public class PartsShopScene : Scene.SceneBase{

  //内部定数宣言
  //===================================================================
  //1ページに表示するリストの表示数
  const int LIST_NUM_IN_PAGE = 4;
  //メッセージの表示速度
  const float MSG_SPEED = 0.5f;                   
  //メッセージの表示幅
  const int MSG_WIDTH = 440;                      
  //フォントサイズ
  const int FONT_SIZE = 28;

  //メッセージ達
  const string WELCOME_MSG = "ここは狩具屋でございます。\n"
                            +"指定の素材1つと5貫の手数料を\n"
                            +"ご持参いただければ\n"
                            +"お品を3つ作成させて戴きます。";
  const string GOODBYE_MSG = "またのご来店\nお待ちしております。";
  const string THANKS_MSG = "毎度ありがとうございます。";

  //内部定数ここまで
  //===================================================================
  //内部列挙型宣言
  //===================================================================

  /// <summary>ボタンの種類リスト</summary>
  enum eButton{
    /// <summary>
    /// The int id a button passes to _ButtonCallback is cast straight to this enum, so the order
    /// matters. List0 to List3 must stay consecutive because the row index is found by subtracting
    /// List0.
    /// </summary>
    Return = 0,   //行く
    Move,         //買う
    List0,        //アイテムリスト0
    List1,        //アイテムリスト1
    List2,        //アイテムリスト2
    List3,        //アイテムリスト3
    Back,         //リストを一個戻す
    Next,         //リストを一個進める
  };

  /// <summary>チェック結果</summary>
  enum eCheckResult{
    /// <summary>
    /// _GetCreatableCheck tests these in the order MatOut, MoneyOut, BagOut, so only the first
    /// failing condition is ever reported.
    /// </summary>
    OK = 0, //問題なし
    MatOut, //素材不足
    MoneyOut, //お金不足
    BagOut, //道具袋の空きなし
  };

  //内部列挙宣言ここまで
  //===================================================================
  //内部変数宣言
  //===================================================================
  Alert.AlertPopUp m_Alert;
  /// <summary>
  /// Both popups are components on this same object and report back through the callbacks assigned
  /// in Start.
  /// </summary>
  CreateItemPopUp m_CreateItem;
  WorldMap.ShopPopUp m_Shop;

  //現在のページ
  int m_Page;

  //内部変数ここまで
  //===================================================================

  /// <summary>
  /// 開始
  /// </summary>
  public override void Start(){

    //===================================================================
    //初期化

    //現在のページ
    m_Page = 0;

    //===================================================================
    //変数の受け取り
      
    //アラート
    m_Alert = GetComponent<Alert.AlertPopUp>();
    //アイテム作成
    m_CreateItem = GetComponent<CreateItemPopUp>();
    // _CreateItemCallback acts only on a non-null string; a null string leaves the screen
    // unchanged.
    m_CreateItem.callback = _CreateItemCallback;
    //[ショップ]
    m_Shop = GetComponent<WorldMap.ShopPopUp>();
    // The shop popup hands back a scene name, which _ShopCallback passes on as the transition
    // target.
    m_Shop.callback = _ShopCallback;

    //ボタンの取得
    UI.Button btnReturn
        = gameObject.transform.FindChild("Return Button").GetComponent<UI.Button>();
    btnReturn.pushedCallback = _ButtonCallback;
    UI.Button btnMove
        = gameObject.transform.FindChild("Move Button").GetComponent<UI.Button>();
    btnMove.pushedCallback = _ButtonCallback;

    // Rows are found by the child names List0 to List3, so the hierarchy must contain one such
    // child for every index below LIST_NUM_IN_PAGE, or FindChild fails here.
    for( int i = 0; i < LIST_NUM_IN_PAGE; ++ i ){
      string str = "List" + i.ToString();
      UI.Button btn 
        = gameObject.transform.FindChild(str).FindChild("Button").GetComponent<UI.Button>();
      btn.pushedCallback = _ButtonCallback;
    }

    UI.Button btnBack
        = gameObject.transform.FindChild("Page").FindChild("Back").GetComponent<UI.Button>();
    btnBack.pushedCallback = _ButtonCallback;
    
    UI.Button btnNext
        = gameObject.transform.FindChild("Page").FindChild("Next").GetComponent<UI.Button>();
    btnNext.pushedCallback = _ButtonCallback;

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
    // The width, speed and font size above are assigned before the first message is queued.
    msg.AddMsg(WELCOME_MSG);

    //所持金
    _CheckMoneyDisplay();
    //アイテム
    _CheckItemDisplay(m_Page);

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
    // The PartsShopParts atlas loaded here is read again by name in _CheckItemDisplay for the
    // Unable and Pushed button sprites.
    TextureResource.LoadAtlas("Alert/Textures/AlertPopUpParts");
    TextureResource.LoadAtlas("Common/Textures/PrizeIconList");
    TextureResource.LoadAtlas("Common/Textures/TalkWindow");
    TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopBG");
    TextureResource.LoadAtlas("Menu/ShopCommon/Textures/ShopParts");
    TextureResource.LoadAtlas("Menu/PartsShop/Textures/CreateItemPopUp");
    TextureResource.LoadAtlas("Menu/PartsShop/Textures/PartsShopParts");
  }

  /// <summary>
  /// グラフィックをアンロードする
  /// </summary>
  protected override void _UnloadGraphics(){
    // One Clear call replaces unloading each atlas listed in _LoadGraphics one by one.
    TextureResource.Clear();
  }

  /// <summary>
  /// サウンドをロードする
  /// </summary>
  protected override void _LoadSound(){
    // These keys are the names PlaySE uses in _ButtonCallback, and each must also be removed in
    // _UnloadSound.
    Audio.GetClass().RegistSE( -1, "DecideSE",        "Sound/SE/DecideSE");
    Audio.GetClass().RegistSE( -1, "CancelSE",        "Sound/SE/CancelSE");
    Audio.GetClass().RegistSE( -1, "OpenSE",          "Sound/SE/OpenSE");
    Audio.GetClass().RegistSE( -1, "CloseSE",         "Sound/SE/CloseSE");
    Audio.GetClass().RegistSE( -1, "TabSE",           "Sound/SE/TabSE");
    Audio.GetClass().RegistSE( -1, "BuySE",           "Sound/SE/BuySE");
  }

  /// <summary>
  /// サウンドをアンロードする
  /// </summary>
  protected override void _UnloadSound(){
    // Removes the same six keys registered in _LoadSound; a sound added there needs a matching
    // line here.
    Audio.GetClass().UnregistSE( "DecideSE");
    Audio.GetClass().UnregistSE( "CancelSE");
    Audio.GetClass().UnregistSE( "OpenSE");
    Audio.GetClass().UnregistSE( "CloseSE");
    Audio.GetClass().UnregistSE( "TabSE");
    Audio.GetClass().UnregistSE( "BuySE");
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
    // Money is read from the item storage singleton on each call, so this is rerun whenever a
    // purchase may have changed it.
    UI.Label lbl =  gameObject.transform.FindChild("Money").FindChild("Value").GetComponent<UI.Label>();
    lbl.text = ( Storage.ItemStorage.GetInstance().GetMoney() ).ToString();
  }

  /// <summary>
  /// アイテム状態表示
  /// </summary>
  /// <param name="page"> 表示開始ページの指定</param>
  protected void _CheckItemDisplay(int page){

    // This must be stored before the loop because _GetItemEnum reads m_Page instead of taking the
    // page as a parameter.
    m_Page = page; //ページの保存

    //メニュー表示部
    for(int i = 0; i < LIST_NUM_IN_PAGE; ++ i){
      string str = "List" + i.ToString();
      // The row maps to an item through m_Page; on page 1, row 2 gives the value of that page's
      // first entry plus 2.
      ZenbeZo.eItem item = _GetItemEnum( i );
      ZenbeZo.stItemData data = ZenbeZo.ZenbeZoManager.GetItemData( ZenbeZo.ZenbeZoManager.GetItemID( item ) );

      //アイコン
      SpriteRend sprIcon
        = gameObject.transform.FindChild(str).FindChild("Item").FindChild("Icon").GetComponent<SpriteRend>();
      string   fileName = Storage.ItemStorage.GetItemFileName(data.zenbeZo);
      string spriteName = Storage.ItemStorage.GetItemSpriteName(data.zenbeZo);
      sprIcon.LoadMultiple(fileName,spriteName);
      //所持数
      int stackNum = Storage.ItemStorage.GetInstance().GetStackItemNum(data.zenbeZo);
      UI.Label lblStackNum
        = gameObject.transform.FindChild(str).FindChild("Item").FindChild("Num").GetComponent<UI.Label>();
      lblStackNum.text = "所持数 " + stackNum.ToString();
      //武器名
      UI.Label lblName
        = gameObject.transform.FindChild(str).FindChild("Item").FindChild("Name").GetComponent<UI.Label>();
      lblName.text = data.name;
      //説明
      UI.Label lblExplain
        = gameObject.transform.FindChild(str).FindChild("Item").FindChild("Explain").GetComponent<UI.Label>();
      lblExplain.text = data.explain;


      //素材数：素材の確保
      ushort matItemID = ZenbeZo.ZenbeZoManager.GetMaterialID(data.createMat);
      int matStackNum = Storage.ItemStorage.GetInstance().GetStackItemNum(matItemID);
      //表示
      UI.Label lblMatStackNum
        = gameObject.transform.FindChild(str).FindChild("Mat").FindChild("Num").GetComponent<UI.Label>();
      lblMatStackNum.text = "素材保管数 " + matStackNum.ToString();

      //素材名
      string matName = ZenbeZo.ZenbeZoManager.GetName( matItemID );
      UI.Label lblMatName
        = gameObject.transform.FindChild(str).FindChild("Mat").FindChild("Name").GetComponent<UI.Label>();
      lblMatName.text = matName.ToString();

      //作成可能チェック
      eCheckResult checkResult = _GetCreatableCheck( data.zenbeZo );
      UI.Label lblCheck
        = gameObject.transform.FindChild(str).FindChild("Mat").FindChild("Check").GetComponent<UI.Label>();

      // Only OK is coloured green; each failure reason gets its own text in white.
      if(checkResult == eCheckResult.OK){
        lblCheck.text = "作成可能です";
        lblCheck.color = Color.green;
      }else if(checkResult == eCheckResult.MatOut){
        lblCheck.text = "素材が足りません";
        lblCheck.color = Color.white;
      }else if(checkResult == eCheckResult.MoneyOut){
        lblCheck.text = "お金が足りません";
        lblCheck.color = Color.white;
      }else if(checkResult == eCheckResult.BagOut){
        lblCheck.text = "道具袋がいっぱいです";
        lblCheck.color = Color.white;
      }

      //ボタンスプライト
      if(checkResult != eCheckResult.OK){
        UI.Button btn = gameObject.transform.FindChild(str).FindChild("Button").GetComponent<UI.Button>();
        Sprite spr = TextureResource.LoadAtlas("Menu/PartsShop/Textures/PartsShopParts", "PartsShopParts_Unable");
        btn.defaultSprite = spr;
        btn.pushedSprite = spr;
      }else{
        UI.Button btn = gameObject.transform.FindChild(str).FindChild("Button").GetComponent<UI.Button>();
        Sprite spr = TextureResource.LoadAtlas("Menu/PartsShop/Textures/PartsShopParts", "PartsShopParts_Pushed");
        btn.defaultSprite = null;
        btn.pushedSprite = spr;
      }
    }

    //ページ数表示
    UI.Label lblPageNum
      = gameObject.transform.FindChild("Page").FindChild("Text").GetComponent<UI.Label>();
    // With 8 items and four per page, _GetMaxPage gives 2, so the first page reads 1/2. The 0/0
    // text appears only if the page count is zero.
    if(_GetMaxPage() > 0){
      lblPageNum.text = (m_Page + 1).ToString()  + "/" + _GetMaxPage().ToString();
    }else{
      lblPageNum.text = "0/0";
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
      // Queues the goodbye line and starts the move to the world map. The IsMainMode check at the
      // top then ignores later presses.
      case eButton.Return: //行く
        msg.AddMsg(GOODBYE_MSG);
        Audio.GetClass().PlaySE( "CancelSE",        Audio.eSEChannel.All, Audio.stOption.SEDefault(false) );
        _GoNextScene("WorldMap");
        break;
      case eButton.Move:   //買う
        // Opens the shop popup; leaving through it goes via _ShopCallback.
        m_Shop.Generate(false);
        break;

      case eButton.List0:  //アイテムリスト0
      case eButton.List1:  //アイテムリスト1
      case eButton.List2:  //アイテムリスト2
      case eButton.List3:  //アイテムリスト3
        // Turns the pressed row into 0 to 3; for example, List2 minus List0 gives 2.
        int idx = (int)bt - (int)eButton.List0;
        ushort itemID = ZenbeZo.ZenbeZoManager.GetItemID( _GetItemEnum( idx ) );

        // A row that fails the check does nothing when pressed: no sound, no message, no popup.
        if(_GetCreatableCheck( itemID ) == eCheckResult.OK){
          m_CreateItem.Generate(ZenbeZo.ZenbeZoManager.GetItemID( _GetItemEnum( idx ) ));
        }
        break;

      case eButton.Back:   //戻る
        Audio.GetClass().PlaySE( "DecideSE",        Audio.eSEChannel.All, Audio.stOption.SEDefault(false) );
        // Wraps backwards: on page 0 this gives -1, which becomes _GetMaxPage() - 1, so page index
        // 1 of 2.
        int back = m_Page - 1;
        if(back < 0){ back = _GetMaxPage() - 1; }
        _CheckItemDisplay(back);
        break;

      case eButton.Next:   //進む
        Audio.GetClass().PlaySE( "DecideSE",        Audio.eSEChannel.All, Audio.stOption.SEDefault(false) );
        // Wraps forwards: from page index 1, next is 2, which is not below the page count of 2, so
        // it returns to page 0.
        int next = m_Page + 1;
        if(next >= _GetMaxPage() ){ next = 0; }
        _CheckItemDisplay(next);
        break;

      default:
        break;
    }
  }

  /// <summary>
  /// 指定のアイテムが作成可能かチェック
  /// </summary>
  private eCheckResult _GetCreatableCheck( ushort itemID ){
    ZenbeZo.stItemData data = ZenbeZo.ZenbeZoManager.GetItemData(itemID);
    ushort matItemID = ZenbeZo.ZenbeZoManager.GetMaterialID(data.createMat);
    int num = Storage.ItemStorage.GetInstance().GetStackItemNum(matItemID);
    // The material is tested first, so a player short of both material and money sees only the
    // material message.
    if(num <= 0){ return eCheckResult.MatOut; }

    int money = Storage.ItemStorage.GetInstance().GetMoney();

    // The fee of 5 is fixed here and matches the amount named in the welcome message.
    if(money < 5){ return eCheckResult.MoneyOut; }

    // Room is measured against a stack of 999 for the item being made, and three must fit. Holding
    // 996 leaves 3 and passes; holding 997 leaves 2 and gives BagOut.
    int spaceNum = 999 - Storage.ItemStorage.GetInstance().GetStackItemNum( itemID );
    if(spaceNum < 3){ return eCheckResult.BagOut; }

    return eCheckResult.OK;
  }

  /// <summary>
  /// 作成ウォンドウからのコールバック
  /// </summary>
  private void _CreateItemCallback(string msg){
    // A null string skips everything. Any other string is shown in an OK alert, and the money and
    // current page are redrawn so the counts and check labels match storage again.
    if(msg != null){
      m_Alert.Generate(Alert.AlertPopUp.eType.OK, msg);
      _CheckMoneyDisplay();
      _CheckItemDisplay(m_Page);
      //メッセージ
      Msg.MsgWindow cMsg = gameObject.transform.GetComponent<Msg.MsgWindow>();
      cMsg.AddMsg(THANKS_MSG);
    }
  }

  /// <summary>
  /// ショップからのコールバック
  /// </summary>
  private void _ShopCallback(string inStr){
    //メッセージ
    Msg.MsgWindow msg = gameObject.transform.GetComponent<Msg.MsgWindow>();
    msg.AddMsg(GOODBYE_MSG);
    // The string from the shop popup is used unchanged as the next scene name.
    _GoNextScene(inStr);
  }

  /// <summary>
  /// 指定のインデックスの作成アイテムのZenbeZoを返す
  /// </summary>
  /// <param name="listIdx">表示リストの位置さ(0~)</param>
  /// <returns>作成対象のアイテムのZenbeZo</returns>
  private ZenbeZo.eItem _GetItemEnum(int listIdx){
    // Rows outside 0 to 3 return None before the array is touched.
    if(listIdx < 0 || listIdx >= LIST_NUM_IN_PAGE){ return ZenbeZo.eItem.None; }
    //何番目のページか計算
    ZenbeZo.eItem[] firstList = new ZenbeZo.eItem[] {
       ZenbeZo.eItem.Potion //回復薬
      ,ZenbeZo.eItem.Doping //強走薬
      ,ZenbeZo.eItem.Loupe //ルーぺ
      ,ZenbeZo.eItem.SmokeBall //煙玉
      ,ZenbeZo.eItem.BearTrap //トラバサミ
      ,ZenbeZo.eItem.ThrowNet //投網
      ,ZenbeZo.eItem.TrumpetShell //法螺貝
      ,ZenbeZo.eItem.SulfurBall //硫黄玉
    };

    // Takes the entry at the start of the current page and adds listIdx to its enum value. Page 0
    // starts at Potion and page 1 at BearTrap, with each row counting up from there.
    return firstList[m_Page * LIST_NUM_IN_PAGE] + listIdx;
  }

  /// <summary>
  /// リスト表示のマックスページ数を返す
  /// </summary>
  private int _GetMaxPage(){
    // Fixed at 8, the length of the list in _GetItemEnum. The expression rounds up, so (8 + 3) / 4
    // gives 2 pages.
    int max = 8;
    //ページ数の計算
    return (max + LIST_NUM_IN_PAGE - 1) / LIST_NUM_IN_PAGE;
  }
}

}// Menu{
