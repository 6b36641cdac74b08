/*
 * Shows money, carried food and each pocket item's count in named children of the hunting scene's
 * object, and decides whether an item has anything to be used on. Init must come first, since
 * every lookup goes through m_Scene. ChangeMoney and ChangeRestFood write to storage, show the
 * change as a floating effect and refresh the labels. Update destroys those effects once they
 * finish. IsAvailableMovItem walks the field's unit map one square at a time and asks the item's
 * predicate about each unit.
 */
using UnityEngine;

namespace Hunting
{
  /// <summary>
  /// 狩場の状態表示（所持金・携帯食料・ポケットのアイテム数）と、アイテムの使用可否の判定
  /// </summary>
  public class StatusWindow : MonoBehaviour
  {
    /// <summary>
    /// Shown instead of a number when the count is at or above ItemStorage.ITEM_INFINITY_NUM.
    /// </summary>
    private const string INFINITY_TEXT = "∞";   // 石・ピッケルの所持数表示

    private HuntingScene m_Scene;
    /// <summary>
    /// Holds only effects whose Ready returned true. This window owns them and destroys them in
    /// Update.
    /// </summary>
    private System.Collections.Generic.List<GameObject> m_AddEffects = new System.Collections.Generic.List<GameObject>(); // 食料・お金の加算表示

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(HuntingScene scene)
    {
      m_Scene = scene;
    }

    /// <summary>
    /// 更新：表示し終えた加算表示を消す
    /// </summary>
    public void Update()
    {
      // The predicate destroys finished effects while RemoveAll drops them, so the list never
      // keeps a destroyed object.
      m_AddEffects.RemoveAll(obj => {
        if( obj.GetComponent<Effect.AddWindowEffect>().IsAnimating() ){ return false; }
        Destroy(obj);
        return true;
      });
    }

    /// <summary>
    /// 表示の更新
    /// </summary>
    public void Refresh()
    {
      Storage.ItemStorage itemStrg = Storage.ItemStorage.GetInstance();

      // 所持金
      UI.Label money = m_Scene.gameObject.transform.FindChild("Money").FindChild("Value").GetComponent<UI.Label>();
      money.text = itemStrg.GetMoney().ToString();

      // 携帯食料（残り/最大）
      UI.Label food = m_Scene.gameObject.transform.FindChild("Food").FindChild("Value").GetComponent<UI.Label>();
      // Shown as remaining/maximum, for example 12/20.
      food.text = DataCenter.GetInstance().restFood.ToString() + "/" + DataCenter.GetInstance().maxFood.ToString();

      // アイテムボタンの所持数 ("Item00"～ はアイテムの並び順)
      for( ZenbeZo.eItem item = ZenbeZo.eItem.ItemStart; item <= ZenbeZo.eItem.ItemEnd; item++ ){
        // The item's enum value padded to two digits picks the button, so value 3 reads "Item03".
        // Button names must follow the item order.
        string buttonName = "Item" + ((int)item).ToString("00");
        UI.Label num = m_Scene.gameObject.transform.FindChild(buttonName).FindChild("Num").GetComponent<UI.Label>();
        int itemNum = itemStrg.GetUseItemNum(item);
        // Any count at or above the infinity threshold shows the symbol rather than the number.
        if( itemNum >= Storage.ItemStorage.ITEM_INFINITY_NUM ){
          num.text = INFINITY_TEXT;
        }
        else{
          num.text = itemNum.ToString();
        }
      }
    }

    /// <summary>
    /// メッセージウィンドウの更新：食料の残りに応じて枠の色を変える
    /// </summary>
    public void RefreshMsgWindow()
    {
      Lib.SpriteRend frame = m_Scene.gameObject.transform.FindChild("MsgWindow").GetComponent<Lib.SpriteRend>();
      DataCenter.eRestState state = DataCenter.GetInstance().foodState;
      if( state == DataCenter.eRestState.Enough ){
        frame.color = Color.white;
      }
      else if( state == DataCenter.eRestState.Warning ){
        // The warning state tints the frame yellow, and every state other than Enough and Warning
        // tints it red.
        frame.color = new Color(1.0f, 1.0f, 0.5f);
      }
      else{
        frame.color = new Color(1.0f, 0.5f, 0.5f);
      }
    }

    /// <summary>
    /// 所持金の増減（rate は所持金に対する百分率。-10 で１割減る）
    /// </summary>
    public void ChangeMoney(int rate)
    {
      Storage.ItemStorage itemStrg = Storage.ItemStorage.GetInstance();
      int money = itemStrg.GetMoney();
      // Integer arithmetic truncates toward zero. With 1234 money and rate -10, the change is
      // -12340/100 = -123.
      int add = money * rate / 100;
      itemStrg.EarnMoney(add);
      // The shown amount is the balance read back from storage minus the old one, not add itself.
      _AddWindowEffect(Effect.AddWindowEffect.eDispType.Money, "Money", itemStrg.GetMoney() - money);
      Refresh();
    }

    /// <summary>
    /// 携帯食料の増減
    /// </summary>
    public void ChangeRestFood(int num)
    {
      int food = DataCenter.GetInstance().restFood;
      DataCenter.GetInstance().AddFood(num);
      // As with money, the shown amount is what the food count actually moved by.
      _AddWindowEffect(Effect.AddWindowEffect.eDispType.Food, "Food", DataCenter.GetInstance().restFood - food);
      Refresh();
      // The message window is refreshed too, since the food state that colours its frame may have
      // changed.
      RefreshMsgWindow();
    }

    /// <summary>
    /// 食料・お金の欄に増減を表示する（増減が無ければ出さない）
    /// </summary>
    private void _AddWindowEffect(Effect.AddWindowEffect.eDispType type, string field, int value)
    {
      GameObject obj = new GameObject("AR AddWindow");
      Vector3 pos = m_Scene.gameObject.transform.FindChild(field).position;
      // An effect that reports it will not show, as for a change of zero, is destroyed at once
      // instead of being kept.
      if( obj.AddComponent<Effect.AddWindowEffect>().Ready(type, new Vector2(pos.x, pos.y), value) ){
        m_AddEffects.Add(obj);
      }
      else{
        Destroy(obj);
      }
    }

    /// <summary>
    /// ポケットのアイテム数の増減
    /// </summary>
    public void ChangeRestMovItem(ushort itemID, int num)
    {
      // IDs that are not items are ignored, and storage and labels stay unchanged.
      if( !ZenbeZo.ZenbeZoManager.IsCorrectID(itemID, ZenbeZo.eType.Item) ){
        return;
      }
      ZenbeZo.eItem item = (ZenbeZo.eItem)ZenbeZo.ZenbeZoManager.GetItemIdx(itemID);
      Storage.ItemStorage.GetInstance().AddUseItem(item, num);
      Refresh();
    }

    /// <summary>
    /// アイテムが使えるか：ポケットに残っていて、フィールドに使える場所がある
    /// </summary>
    public bool IsAvailableMovItem(FieldManager mngr, ushort itemID)
    {
      if( !ZenbeZo.ZenbeZoManager.IsCorrectID(itemID, ZenbeZo.eType.Item) ){
        return false;
      }
      ZenbeZo.eItem item = (ZenbeZo.eItem)ZenbeZo.ZenbeZoManager.GetItemIdx(itemID);
      // An item with no count left is unusable, whatever is on the field.
      if( Storage.ItemStorage.GetInstance().GetUseItemNum(item) <= 0 ){
        return false;
      }

      // 煙玉・法螺貝は場所を選ばない
      if( item == ZenbeZo.eItem.SmokeBall || item == ZenbeZo.eItem.TrumpetShell ){
        // Needs no target, so the field scan is skipped.
        return true;
      }

      // One entry per square, where null means nothing stands there.
      Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(mngr);  // ユニット配置状況
      // Returns on the first square that suits the item, so the scan only runs to the end when
      // nothing fits.
      for( int i = 0; i < unitMap.Length; ++i ){
        Unit.UnitBase unit = unitMap[i];
        bool isAvailable = false;
        switch( item ){
          // Items not listed here leave isAvailable false on every square, so they can only be
          // used if handled above.
          case ZenbeZo.eItem.Rock:       isAvailable = IsAvailableRock(unit);       break;
          case ZenbeZo.eItem.Pecker:     isAvailable = IsAvailablePecker(unit);     break;
          case ZenbeZo.eItem.Potion:     isAvailable = IsAvailablePotion(unit);     break;
          case ZenbeZo.eItem.Doping:     isAvailable = IsAvailableDoping(unit);     break;
          case ZenbeZo.eItem.Loupe:      isAvailable = IsAvailableLoupe(unit);      break;
          case ZenbeZo.eItem.BearTrap:   isAvailable = IsAvailableBearTrap(unit);   break;
          case ZenbeZo.eItem.ThrowNet:   isAvailable = IsAvailableThrowNet(unit);   break;
          case ZenbeZo.eItem.SulfurBall: isAvailable = IsAvailableSulfurBall(unit); break;
        }
        if( isAvailable ){
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// 石：何もいない空きマス
    /// </summary>
    public bool IsAvailableRock(Unit.UnitBase unit)
    {
      // A null unit is an empty square.
      return ( unit == null );
    }

    /// <summary>
    /// ピッケル：壊せる罠（岩・硫黄土・爆発物）のマス
    /// </summary>
    public bool IsAvailablePecker(Unit.UnitBase unit)
    {
      if( unit == null || unit.unitType != Unit.eUnitType.Trap ){
        return false;
      }
      // Only rock, sulfur earth and explosion traps count. Other traps are rejected.
      return ( unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.Rock)
            || unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SulfurEarth)
            || unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.Explosion) );
    }

    /// <summary>
    /// 薬草：HPが減った猟師
    /// </summary>
    public bool IsAvailablePotion(Unit.UnitBase unit)
    {
      if( unit == null || unit.unitType != Unit.eUnitType.Hunter ){
        return false;
      }
      Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
      // A hunter at full HP does not count.
      return ( hunter.param.hp < hunter.param.maxHP );
    }

    /// <summary>
    /// 精力剤：興奮度が上限でない猟師
    /// </summary>
    public bool IsAvailableDoping(Unit.UnitBase unit)
    {
      if( unit == null || unit.unitType != Unit.eUnitType.Hunter ){
        return false;
      }
      Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
      // Usable unless the hunter's excitement is already at its maximum.
      return !hunter.isExtacyMax;
    }

    /// <summary>
    /// 虫眼鏡：まだ調べていない獲物
    /// </summary>
    public bool IsAvailableLoupe(Unit.UnitBase unit)
    {
      if( unit == null || unit.unitType != Unit.eUnitType.Enemy ){
        return false;
      }
      Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
      // Prey already examined do not count.
      return !enemy.IsInspected();
    }

    /// <summary>
    /// 熊罠：何もいない空きマス
    /// </summary>
    public bool IsAvailableBearTrap(Unit.UnitBase unit)
    {
      // Same rule as the rock: only an empty square.
      return ( unit == null );
    }

    /// <summary>
    /// 投網：獲物のいるマス
    /// </summary>
    public bool IsAvailableThrowNet(Unit.UnitBase unit)
    {
      // Any prey counts, examined or not.
      return ( unit != null && unit.unitType == Unit.eUnitType.Enemy );
    }

    /// <summary>
    /// 硫黄玉：罠の無いマス（空きマスか獲物のいるマス）
    /// </summary>
    public bool IsAvailableSulfurBall(Unit.UnitBase unit)
    {
      // Any trap or hunter on the square rules it out.
      return ( unit == null || unit.unitType == Unit.eUnitType.Enemy );
    }
  }
}
