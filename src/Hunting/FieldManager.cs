/*
 * Runs the 6x6 hunting field. It converts between square IDs, grid coordinates and pixel
 * positions, turns taps and swipes into an stInputInfo result, and drives stage, area and turn
 * setup on the unit list held by DataCenter. Init must run first, because it binds the scene and
 * creates one item-place object per square, indexed by square ID. Each frame the scene calls one
 * of the InputCheck variants. A released swipe's direction is kept in m_InputDir so SetActorList
 * can later sort hunters into the attack and move queues. Enemy reactions to nearby moves, attacks
 * and traps are rolled by scanning a square window around each enemy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Hunting {
  /// <summary>
  /// フィールドのシステムを扱うクラス
  /// </summary>
  public class FieldManager {
    public const int UNIT_MAX = 4; // ユニット最大数
    public const int HUNTER_MAX = 4; // 猟師の最大数
    public const int ENEMY_MAX = 4; // 獲物の最大数
    public const int TRAP_MAX = 8; // 罠の最大数
    public const int DEFAULT_SUM = 20; // 札の親の点数（これ以上21以下で結界を破る）

    /// <summary>
    /// Selected arrows grow from SWIPE_DEFAULT_SCALE toward SWIPE_MAGNIFY_SCALE at
    /// SWIPE_SCALE_SPEED. Plain and hidden arrows are snapped back to the default scale, so every
    /// new highlight grows again from 0.1.
    /// </summary>
    private const float SWIPE_DEFAULT_SCALE  = 0.1f;  // スワイプ方向矢印の初期スケール
    private const float SWIPE_MAGNIFY_SCALE  = 0.15f; // スワイプ方向矢印の拡大スケール
    private const float SWIPE_SCALE_SPEED    = 0.005f; // スワイプ方向矢印のスケール変更時のスピード

    /// <summary>
    /// Bits of m_Flag. FLAG_DISP_SWIPE keeps the arrows visible for the rest of a touch once they
    /// have appeared. FLAG_BUTTON_PUSHED marks an item press that the next InputCheck or
    /// InputCheck_ItemPlace reports once and then clears.
    /// </summary>
    private const uint FLAG_DISP_SWIPE   = 1 << 0; // スワイプ方向アイコンの表示中
    private const uint FLAG_BUTTON_PUSHED = 1 << 1; // アイテムボタンが押下された

    /// <summary>
    /// 入力情報構造体
    /// </summary>
    public struct stInputInfo {
      public bool isTutorialTap; // チュートリアル画面のタップ情報

      public Common.Define.eDir dir; // スワイプ方向
      public ushort itemID; // アイテムボタンのID
      public int squareID; // アイテム設置箇所のSquareID

      /// <summary>
      /// Neutral result: no tutorial tap, no direction, itemID 0 and squareID -1, which is also the
      /// value the square helpers give for off-board positions. Every InputCheck variant starts
      /// from this and fills in at most one field.
      /// </summary>
      public static stInputInfo Default() {
        stInputInfo info = new stInputInfo();
        info.isTutorialTap = false;

        info.dir      = Common.Define.eDir.None;
        info.itemID   = 0;
        info.squareID = -1;

        return info;
      }
    }

    /// <summary>
    /// 座標構造体
    /// </summary>
    public struct stSquarePos {
      /// <summary>
      /// Grid coordinates. x counts columns and y counts rows, and a larger y is lower on screen
      /// (see GetSquarePixelY). Values may lie off the board; GetSquareID maps those to -1.
      /// </summary>
      public int x;
      public int y;
    }

    private HuntingScene m_Scene = null;
    /// <summary>
    /// One item-place object per square, created in Init. The list index equals the square ID, and
    /// both InputCheck_ItemPlace and DisplayFieldSquare rely on that.
    /// </summary>
    List<GameObject> m_PlaceList = new List<GameObject>();
    /// <summary>
    /// Alpha given to each place overlay that DisplayFieldSquare makes visible.
    /// </summary>
    private float ITEM_PLACE_ALPHA = 0.7f;
    /// <summary>
    /// Both thresholds are compared against the squared drag length, so 10 acts as 100 in
    /// InputCheck and 2 acts as 4 in _RefreshSwipeMark.
    /// </summary>
    private float SWIPE_MIN_LENGTH = 10; // スワイプ判定を行う最小距離
    private float DISP_MIN_LENGTH = 2; // 判定文字を表示する最小距離

    /// <summary>
    /// SetActorList fills the hunter queues in swipe-priority order and SetEnemyList fills the
    /// enemy queue. Within this class they are emptied only in _ClearSetting, and callers read them
    /// through the matching properties.
    /// </summary>
    List<Unit.UnitBase> m_Attack1stList = new List<Unit.UnitBase>(); // 攻撃優先キュー
    List<Unit.UnitBase> m_MoveList = new List<Unit.UnitBase>(); // 移動キュー
    List<Unit.UnitBase> m_TrapList = new List<Unit.UnitBase>(); // 罠キュー
    List<Unit.UnitBase> m_EnemyList = new List<Unit.UnitBase>(); // 敵キュー

    /// <summary>
    /// Set only when a swipe past the minimum length is released. StartTurn resets it to None, and
    /// SetActorList does nothing while it is None.
    /// </summary>
    Common.Define.eDir m_InputDir = Common.Define.eDir.None; // ユーザーが決定したスワイプ方向
    /// <summary>
    /// Index of the highlighted item button, or -1 when none is highlighted. ButtonInputCheck
    /// toggles it and ResetPushedButton clears it.
    /// </summary>
    int m_PushedItemIdx = -1; // 選択中のアイテムIdx
    ushort m_SelectedItemID = 0; // 選択中のアイテムID
    /// <summary>
    /// Written by InputCheck_ItemPlace when a place is tapped; StartTurn resets it to -1.
    /// </summary>
    int m_SelectedSquareID = -1; // 選択中のマス目

    private uint m_Flag = 0;

    /// <summary>
    /// XYからスクウェアIDを取得
    /// </summary>
    public static int GetSquareID(int squareX, int squareY) {
      // Any coordinate off the 6x6 board gives -1. Otherwise the ID is row-major: (3, 2) gives 2 *
      // 6 + 3 = 15.
      if (squareX < 0 || squareX >= GetSquareNumX()) {
        return -1;
      }
      if (squareY < 0 || squareY >= GetSquareNumY()) {
        return -1;
      }
      return squareY * GetSquareNumX() + squareX;
    }

    /// <summary>
    /// スクウェアIDを取得
    /// </summary>
    public static int GetSquareID(stSquarePos pos) {
      return GetSquareID(pos.x, pos.y);
    }

    /// <summary>
    /// スクウェア数を取得
    /// </summary>
    public static int GetSquareNum() {
      // 6 * 6 = 36 squares, with IDs 0 to 35.
      return GetSquareNumX() * GetSquareNumY();
    }

    /// <summary>
    /// スクウェア数Xを取得
    /// </summary>
    public static int GetSquareNumX() {
      // Board width and height are fixed at 6. Every ID, bounds and pixel calculation in this
      // class goes through these two methods.
      return 6;
    }

    /// <summary>
    /// スクウェア数Yを取得
    /// </summary>
    public static int GetSquareNumY() {
      return 6;
    }

    /// <summary>
    /// X座標取得
    /// </summary>
    public static int GetSquareX(int id) {
      // Inverse of GetSquareID: ID 15 gives 15 % 6 = 3. Any ID outside 0..35 gives -1.
      if (id < 0 || id >= GetSquareNum()) {
        return -1;
      }
      return id % GetSquareNumX();
    }

    /// <summary>
    /// Y座標取得
    /// </summary>
    public static int GetSquareY(int id) {
      // ID 15 gives 15 / 6 = 2; out-of-range IDs give -1.
      if (id < 0 || id >= GetSquareNum()) {
        return -1;
      }
      return id / GetSquareNumX();
    }

    /// <summary>
    /// マス目のピクセルX座標取得
    /// </summary>
    public static float GetSquarePixelX(int id) {
      // Each square is 10 pixels wide after a 2-pixel margin, and +5 centres the point in the
      // square. ID 0 gives 7 and any column-5 square gives 57. An invalid ID makes GetSquareX
      // return -1, which gives -3.
      return 2 + GetSquareX(id) * 10 + 5f;
    }

    /// <summary>
    /// マス目のピクセルY座標取得
    /// </summary>
    public static float GetSquarePixelY(int id) {
      // Rows run downward from 79: row 0 is centred at 74 and row 5 at 24, so a smaller y is
      // higher on screen. An invalid ID gives 79 + 10 - 5 = 84.
      return 79 - GetSquareY(id) * 10 - 5f;
    }

    /// <summary>
    /// 対象の次（方角指定）マス座標取得
    /// </summary>
    public static stSquarePos GetNextSquare(stSquarePos pos, Common.Define.eDir dir) {
      // Returns the neighbour even when it is off the board. Any direction other than the four,
      // such as None, returns pos unchanged.
      if (dir == Common.Define.eDir.Up) {
        return GetUpSquare(pos); // 上
      } else if (dir == Common.Define.eDir.Down) {
        return GetDownSquare(pos); // 下
      } else if (dir == Common.Define.eDir.Left) {
        return GetLeftSquare(pos); // 左
      } else if (dir == Common.Define.eDir.Right) {
        return GetRightSquare(pos); // 右
      }
      return pos;
    }

    /// <summary>
    /// 対象の次（方角指定）マス番号取得
    /// </summary>
    public static int GetNextSquareID(int squareID, Common.Define.eDir dir) {
      // Unlike GetNextSquare, the ID form returns -1 when the neighbour leaves the board. None
      // returns the same ID.
      if (dir == Common.Define.eDir.Up) {
        return GetUpSquareID(squareID); // 上
      } else if (dir == Common.Define.eDir.Down) {
        return GetDownSquareID(squareID); // 下
      } else if (dir == Common.Define.eDir.Left) {
        return GetLeftSquareID(squareID); // 左
      } else if (dir == Common.Define.eDir.Right) {
        return GetRightSquareID(squareID); // 右
      }
      return squareID;
    }

    /// <summary>
    /// 上マス取得
    /// </summary>
    public static stSquarePos GetUpSquare(stSquarePos pos) {
      // Up decreases y, which is the row above on screen. No bounds check is made here.
      stSquarePos nextpos;
      nextpos.x = pos.x;
      nextpos.y = pos.y - 1;
      return nextpos;
    }

    /// <summary>
    /// 上マス番号取得
    /// </summary>
    public static int GetUpSquareID(int squareID) {
      // An invalid input ID gives -1 coordinates and returns -1 at once. A square on row 0 gives y
      // = -1, which GetSquareID also turns into -1. Example: 15 → (3, 2) → (3, 1) → 9.
      stSquarePos pos;
      pos.x = GetSquareX(squareID);
      pos.y = GetSquareY(squareID);
      if (pos.x < 0 || pos.y < 0) {
        return -1;
      }

      stSquarePos nextpos = GetUpSquare(pos);
      return GetSquareID(nextpos);
    }

    /// <summary>
    /// 下マス取得
    /// </summary>
    public static stSquarePos GetDownSquare(stSquarePos pos) {
      stSquarePos nextpos;
      nextpos.x = pos.x;
      nextpos.y = pos.y + 1;
      return nextpos;
    }

    /// <summary>
    /// 下マス番号取得
    /// </summary>
    public static int GetDownSquareID(int squareID) {
      // Same pattern as GetUpSquareID: 15 → (3, 3) → 21, and any square on row 5 yields -1.
      stSquarePos pos;
      pos.x = GetSquareX(squareID);
      pos.y = GetSquareY(squareID);
      if (pos.x < 0 || pos.y < 0) {
        return -1;
      }

      stSquarePos nextpos = GetDownSquare(pos);
      return GetSquareID(nextpos);
    }

    /// <summary>
    /// 左マス取得
    /// </summary>
    public static stSquarePos GetLeftSquare(stSquarePos pos) {
      stSquarePos nextpos;
      nextpos.x = pos.x - 1;
      nextpos.y = pos.y;
      return nextpos;
    }

    /// <summary>
    /// 左マス番号取得
    /// </summary>
    public static int GetLeftSquareID(int squareID) {
      // 15 → (2, 2) → 14. Column 0 yields -1 rather than wrapping to the end of the previous row,
      // which plain ID - 1 arithmetic would do.
      stSquarePos pos;
      pos.x = GetSquareX(squareID);
      pos.y = GetSquareY(squareID);
      if (pos.x < 0 || pos.y < 0) {
        return -1;
      }

      stSquarePos nextpos = GetLeftSquare(pos);
      return GetSquareID(nextpos);
    }

    /// <summary>
    /// 右マス取得
    /// </summary>
    public static stSquarePos GetRightSquare(stSquarePos pos) {
      stSquarePos nextpos;
      nextpos.x = pos.x + 1;
      nextpos.y = pos.y;
      return nextpos;
    }

    /// <summary>
    /// 右マス番号取得
    /// </summary>
    public static int GetRightSquareID(int squareID) {
      // 15 → (4, 2) → 16. Column 5 yields -1 instead of wrapping to the start of the next row.
      stSquarePos pos;
      pos.x = GetSquareX(squareID);
      pos.y = GetSquareY(squareID);
      if (pos.x < 0 || pos.y < 0) {
        return -1;
      }

      stSquarePos nextpos = GetRightSquare(pos);
      return GetSquareID(nextpos);
    }

    /// <summary>
    /// 対象が脱出口マスにいるか
    /// </summary>
    /// <param name="pos">マス座標</param>
    /// <returns>脱出口マスか</returns>
    public static bool IsEscapeSquare(stSquarePos pos) {
      // Any square on the outer ring counts. On a 6x6 board that is 20 of the 36 squares, leaving
      // the 4x4 interior. Coordinates are not range-checked, so (0, 7) also returns true.
      if (pos.x == 0 || pos.x == GetSquareNumX() - 1) {
        return true;
      }
      if (pos.y == 0 || pos.y == GetSquareNumY() - 1) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// アイテムボタンX座標取得
    /// </summary>
    public static float GetItemButtonX(ushort itemID) {
      // Buttons sit in one row 8 units apart, the first centred at 4: index 2 gives 2 * 8 + 4 =
      // 20. An item with no index gives 0.
      int itemIdx = ZenbeZo.ZenbeZoManager.GetItemIdx(itemID);
      if (itemIdx < 0) {
        return 0;
      }
      return itemIdx * 8f + 4f;
    }

    /// <summary>
    /// All buttons share Y = 4. 0 is returned for an item with no index, matching GetItemButtonX.
    /// </summary>
    public static float GetItemButtonY(ushort itemID) {
      int itemIdx = ZenbeZo.ZenbeZoManager.GetItemIdx(itemID);
      if (itemIdx < 0) {
        return 0;
      }
      return 4f;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(HuntingScene scene) {
      // The swipe icons, item buttons and status window are all looked up through this scene, so
      // Init must run before any of them.
      m_Scene = scene;

      // アイテム設置箇所作成
      for (int i = 0; i < GetSquareNum(); ++i) {
        GameObject hitObj = GameObject.Instantiate(Resources.Load("Hunting/Stage/Prefabs/ItemPlace")) as GameObject;
        hitObj.name = "ItemPlace";
        Lib.Trans hitTrans = hitObj.transform.GetComponent<Lib.Trans>();
        hitTrans.posX = GetSquarePixelX(i);
        hitTrans.posY = GetSquarePixelY(i);
        m_PlaceList.Add(hitObj);
      }

      // Places start hidden with their colliders off, so none can be tapped until
      // DisplayFieldSquare enables some.
      ClearFieldSquare();

      // With touch state None this hides all four arrows and clears FLAG_DISP_SWIPE.
      _RefreshSwipeMark(Lib.eTouchState.None, Common.Define.eDir.None, 0);
    }

    /// <summary>
    /// 対象場所にあるユニットを取得します
    /// </summary>
    /// <param name="squareID">マス目番号</param>
    /// <returns>ユニット</returns>
    public Unit.UnitBase GetUnitFromSquareID(int squareID) {
      // Out-of-range IDs return null. When several units share a square, the first one found is
      // kept, unless it is a trap and a non-trap unit is also there. So a unit standing on a trap
      // is returned instead of the trap.
      if (squareID < 0 || squareID >= GetSquareNum()) {
        return null;
      }

      Unit.UnitBase unit = null;
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase compUnit = unitSetList[i];
        if (squareID == compUnit.squareID) {
          if (unit == null) {
            unit = compUnit;
          } else if (unit.unitType == Unit.eUnitType.Trap
             && compUnit.unitType != Unit.eUnitType.Trap) {
            unit = compUnit;
          }
        }
      }
      return unit;
    }

    /// <summary>
    /// 対象場所にある罠を取得します
    /// </summary>
    /// <param name="squareID">マス目番号</param>
    /// <returns>罠ユニット</returns>
    public Unit.TrapUnit GetTrapFromSquareID(int squareID) {
      // Returns the first trap on the square in unitSetList order. It returns null for an
      // out-of-range ID or a square with no trap.
      if (squareID < 0 || squareID >= GetSquareNum()) {
        return null;
      }

      Unit.TrapUnit trap = null;
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (squareID == unit.squareID && unit.unitType == Unit.eUnitType.Trap) {
          trap = (Unit.TrapUnit)unit;
          break;
        }
      }
      return trap;
    }

    /// <summary>
    /// 入力チェック
    /// </summary>
    /// <returns>入力情報</returns>
    public stInputInfo InputCheck() {
      // Checks run in priority order, and each one returns early: tutorial talk, a pending item
      // press, a released swipe, then unit taps. Only the first that applies fills info.
      stInputInfo info = stInputInfo.Default();
      var input = Lib.InputCheck.GetInstance().transform.GetComponent<Lib.InputCheck>();

      // While tutorial dialogue is shown, all other input is ignored and a tap only sets
      // isTutorialTap.
      if (Tutorial.TutorialManager.GetClass().IsTalk()) {
        Lib.eTap type = input.GetTap();
        if (type == Lib.eTap.Yes) {
          info.isTutorialTap = true;

        }
        return info;
      }

      // アイテムボタン
      if (ChkFlag(FLAG_BUTTON_PUSHED)) {
        info.itemID = m_SelectedItemID;
        ResFlag(FLAG_BUTTON_PUSHED);
        return info;
      }

      // スワイプ方向アイコン
      if (_IsPermittedAdvance()) {
        Lib.stSwipe swipeType = input.GetSwipe();
        Common.Define.eDir swipeDir = Common.Define.eDir.None;
        // The drag length is compared squared against 10 * 10. Example: dx = 8 and dy = -7 give 64
        // + 49 = 113 ≥ 100. Since 64 ≥ 49 the swipe is horizontal, and dx ≥ 0 makes it Right.
        // Equal magnitudes go horizontal.
        float dx = swipeType.touchEnd.x - swipeType.touchBegin.x;
        float dy = swipeType.touchEnd.y - swipeType.touchBegin.y;
        if (dx * dx + dy * dy >= SWIPE_MIN_LENGTH * SWIPE_MIN_LENGTH) {
          if (dx * dx >= dy * dy) {
            // 横移動
            swipeDir = (dx >= 0) ? Common.Define.eDir.Right : Common.Define.eDir.Left;
          } else {
            // 縦移動
            swipeDir = (dy >= 0) ? Common.Define.eDir.Up : Common.Define.eDir.Down;
          }
        }
        // The arrows update on every frame of the touch, even before a direction is decided.
        _RefreshSwipeMark(swipeType.touchState, swipeDir, dx * dx + dy * dy);
        // A direction is committed only on release. A short drag that is released gives None and
        // falls through to the unit tap checks below.
        if (swipeType.touchState == Lib.eTouchState.Up && swipeDir != Common.Define.eDir.None) {
          info.dir = swipeDir;
          m_InputDir = info.dir;
          return info;
        }
      }

      // ユニットタップで交戦情報を表示
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        BoxCollider2D collider = unit.GetCollider();
        if (collider == null) {
          continue;
        }
        // GetTap is called a second time when the first result is not Yes. This relies on
        // GetTap giving the same answer twice within one frame.
        if (input.GetTap(collider) == Lib.eTap.Yes) {
          if (unit.unitType == Unit.eUnitType.Hunter) {
            Unit.HunterUnit huntUnit = (Unit.HunterUnit)unit;
            huntUnit.ChangeAct(this);
            Lib.Audio.GetClass().PlaySE("ActChangeSE", Lib.Audio.eSEChannel.All);
          }
        } else if (input.GetTap(collider) == Lib.eTap.Long) {
          if (unit.unitType == Unit.eUnitType.Hunter) {
            Unit.HunterUnit huntUnit = (Unit.HunterUnit)unit;
            m_Scene.DisplayInspectorHT(huntUnit);
          } else if (unit.unitType == Unit.eUnitType.Enemy) {
            Unit.EnemyUnit enemyUnit = (Unit.EnemyUnit)unit;
            m_Scene.DisplayInspectorEN(enemyUnit);
          }
        }
      }

      return info;
    }

    /// <summary>
    /// ItemPlaceタップ時入力チェック
    /// </summary>
    /// <returns>入力情報</returns>
    public stInputInfo InputCheck_ItemPlace() {

      // Used while an item target is being chosen. A new button press still takes priority;
      // otherwise the first tapped place returns its list index as the square ID.
      stInputInfo info = stInputInfo.Default();
      var input = Lib.InputCheck.GetInstance().transform.GetComponent<Lib.InputCheck>();

      // アイテムボタン
      if (ChkFlag(FLAG_BUTTON_PUSHED)) {
        info.itemID = m_SelectedItemID;
        ResFlag(FLAG_BUTTON_PUSHED);
        return info;
      }

      // アイテム設置箇所
      for (int i = 0; i < m_PlaceList.Count; ++i) {
        GameObject obj = m_PlaceList[i];
        BoxCollider2D collider = obj.GetComponent<BoxCollider2D>();
        if (collider == null) {
          continue;
        }
        if (input.GetTap(collider) == Lib.eTap.Yes) {
          info.squareID = i;
          m_SelectedSquareID = info.squareID;  // 保存
          Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All);
          return info;
        }
      }
      return info;
    }

    /// <summary>
    /// StepEnd待ち受け時入力チェック
    /// </summary>
    /// <returns>入力情報</returns>
    public stInputInfo InputCheck_StepEnd() {
      
      // Only the tutorial tap is reported here. Outside tutorial dialogue the default info is
      // returned every time.
      stInputInfo info = stInputInfo.Default();
      var input = Lib.InputCheck.GetInstance().transform.GetComponent<Lib.InputCheck>();

      if (Tutorial.TutorialManager.GetClass().IsTalk()) {
        Lib.eTap type = input.GetTap();
        if (type == Lib.eTap.Yes) {
          info.isTutorialTap = true;
        }
      }
      return info;
    }

    /// <summary>
    /// End待ち受け時入力チェック
    /// </summary>
    /// <returns>入力情報</returns>
    public stInputInfo InputCheck_End() {
      // Shares the StepEnd behaviour exactly.
      return InputCheck_StepEnd();
    }

    /// <summary>
    /// GameOver待ち受け時入力チェック
    /// </summary>
    /// <returns>ゲームオーバー状態か</returns>
    public bool InputCheck_GameOver() {
      // Any plain tap returns true. A long press or no touch returns false.
      bool isGameOver = false;
      var input = Lib.InputCheck.GetInstance().transform.GetComponent<Lib.InputCheck>();

      Lib.eTap type = input.GetTap();
      if (type == Lib.eTap.Yes) {
        isGameOver = true;
      }
      return isGameOver;
    }

    /// <summary>
    /// Telop待ち受け時入力チェック
    /// </summary>
    /// <returns>テロップ状態か</returns>
    public bool InputCheck_Telop() {
      // Telop waits accept the same single tap as the game-over screen.
      return InputCheck_GameOver();
    }

    /// <summary>
    /// アイテムボタン押下チェック
    /// </summary>
    /// <param name="buttonID">ボタンid</param>
    public void ButtonInputCheck(int buttonID) {

      // The button index is turned into an item ID first. If the status window rejects the item,
      // the selection, highlight and flag are all left untouched.
      ushort itemID = ZenbeZo.ZenbeZoManager.GetItemDataFromIdx(buttonID).zenbeZo;
      if (!m_Scene.statusWindow.IsAvailableMovItem(this, itemID)) {
        return;
      }

      // The ID is stored even when the press below turns out to be a cancel. The flag is set on
      // every path past the availability check, so the next InputCheck reports this ID either way.
      m_SelectedItemID = itemID;

      // 既に押下されている画像に対して、反応する処理が行われた場合の考慮、処理です
      if (m_PushedItemIdx >= 0) {
        if (buttonID == m_PushedItemIdx) {
          _ButtonChange(-1, m_PushedItemIdx);
          m_PushedItemIdx = -1; // キャンセル
          Lib.Audio.GetClass().PlaySE("CancelSE", Lib.Audio.eSEChannel.All);
        } else {
          _ButtonChange(buttonID, m_PushedItemIdx);
          m_PushedItemIdx = ZenbeZo.ZenbeZoManager.GetItemIdx(m_SelectedItemID); // 選択状態にする
          Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All);
        }
      } else {
        _ButtonChange(buttonID, -1);
        m_PushedItemIdx = ZenbeZo.ZenbeZoManager.GetItemIdx(m_SelectedItemID); // 選択状態にする
        Lib.Audio.GetClass().PlaySE("DecideSE", Lib.Audio.eSEChannel.All);
      }

      SetFlag(FLAG_BUTTON_PUSHED);
    }

    /// <summary>
    /// ボタンの選択状態を解除（強制）
    /// </summary>
    public void ResetPushedButton() {
      // With nothing highlighted, m_PushedItemIdx is -1 and _ButtonChange does nothing. The flag
      // is also cleared, so a press not yet consumed is dropped.
      _ButtonChange(-1, m_PushedItemIdx);
      m_PushedItemIdx = -1;
      ResFlag(FLAG_BUTTON_PUSHED);
    }

    /// <summary>
    /// 木の置き換え
    /// </summary>
    public void ReplaceTree() {
      StageGenerator.ReplaceTree();
    }

    /// <summary>
    /// さくらんぼの生長
    /// </summary>
    public ZenbeZo.eTrap GrowCherry() {
      ZenbeZo.eTrap type = StageGenerator.GrowCherry(m_Scene);
      return type;
    }

    /// <summary>
    /// チュートリアルユニットの置換え
    /// </summary>
    public void ReplaceTutorialUnit() {
      // The act of each tutorial hunter is saved before the field is rebuilt and reapplied
      // afterwards, so the player's choice survives the regeneration. If a tutorial hunter was
      // absent beforehand, Wait is applied to it afterwards.
      Unit.HunterUnit.eAct unitA_act = Unit.HunterUnit.eAct.Wait;
      Unit.HunterUnit.eAct unitB_act = Unit.HunterUnit.eAct.Wait;
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID(ZenbeZo.eHunter.TutorialA)) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          unitA_act = hunter.act;
        }
        if (unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID(ZenbeZo.eHunter.TutorialB)) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          unitB_act = hunter.act;
        }
      }

      // Units are destroyed without recovery and without storing party state. Then the stage is
      // regenerated and each new enemy runs CheckCatching.
      _ClearSetting(false, false);
      StageGenerator.Create();
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        enemy.CheckCatching();
      }

      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID(ZenbeZo.eHunter.TutorialA)) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          hunter.ChangeAct(this, unitA_act);
        }
        if (unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetHunterID(ZenbeZo.eHunter.TutorialB)) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          hunter.ChangeAct(this, unitB_act);
        }
      }
    }

    /// <summary>
    /// ステージ開始
    /// </summary>
    public void StartStage() {
      // A start stage that is not a valid stage ID is replaced by the first tutorial stage. That
      // ID is written back, so later reads of the start stage agree.
      ushort stageID = HuntingScene.GetStartStage();
      if (ZenbeZo.ZenbeZoManager.IsCorrectID(stageID, ZenbeZo.eType.Stage)) {
        DataCenter.GetInstance().InitStage(stageID);

      } else {
        stageID = ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_1);
        HuntingScene.SetStartStage(stageID);
        DataCenter.GetInstance().InitStage(stageID);
      }

      // Hunters are cleared while still in unitSetList. Then _ClearSetting(false, false) destroys
      // every unit without recovery and without storing party state, and messages, arrows and the
      // status window are reset.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType == Unit.eUnitType.Hunter) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          hunter.ClearAbnormal();
          hunter.ClearExtacy();
        }
      }
      _ClearSetting(false, false);
      Msg.MsgSender.GetInstance().ClearMsg();
      _RefreshSwipeMark(Lib.eTouchState.None, Common.Define.eDir.None, 0);
      _RefreshStatusWindow();
    }

    /// <summary>
    /// ステージ準備
    /// </summary>
    public void ReadyStage() {
      // Hunters currently in unitSetList reset their acts, then the stage is generated.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType == Unit.eUnitType.Hunter) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          hunter.ResetAct(this);
        }
      }

      // _CheckAfterCreate reads the units that Create adds, so these two calls must stay in this
      // order.
      StageGenerator.Create();
      _CheckAfterCreate();
    }

    /// <summary>
    /// ステージ終了
    /// </summary>
    public void EndStage() {
      // Unlike the clear in StartStage, this one fully recovers every hunter and stores party
      // state before the units are destroyed.
      _ClearSetting(true, true);
    }

    /// <summary>
    /// エリア開始
    /// </summary>
    public void StartArea() {
      // The next area is derived from the current stageID in DataCenter, so this needs a stage
      // that is already initialised.
      ushort areaID = ZenbeZo.ZenbeZoManager.GetNextAreaID(DataCenter.GetInstance().stageID);
      DataCenter.GetInstance().InitArea(areaID);

      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType == Unit.eUnitType.Hunter) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          hunter.ClearAbnormal();
          hunter.ClearExtacy();
          // With the Chaos_Recovery cook power, each hunter also gets RecoveryHP on top of
          // clearing its states.
          if (DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Chaos_Recovery) {
            hunter.RecoveryHP();
          }
        }
      }
      // Party state is always stored here. Full recovery is skipped when the process manager
      // reports isGrownUp.
      _ClearSetting(true, !Storage.ProcessManager.GetInstance().isGrownUp);
      Msg.MsgSender.GetInstance().ClearMsg();
      _RefreshSwipeMark(Lib.eTouchState.None, Common.Define.eDir.None, 0);
      _RefreshStatusWindow();
    }

    /// <summary>
    /// エリア準備
    /// </summary>
    public void ReadyArea() {
      // Same sequence as ReadyStage: reset hunter acts, generate, then run the after-create
      // checks.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType == Unit.eUnitType.Hunter) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          hunter.ResetAct(this);
        }
      }

      StageGenerator.Create();
      _CheckAfterCreate();
    }

    /// <summary>
    /// ターン開始
    /// </summary>
    public void StartTurn() {
      // Selections from the previous turn are dropped, so SetActorList and item handling cannot
      // reuse them.
      m_InputDir = Common.Define.eDir.None;
      m_SelectedItemID = 0;
      m_SelectedSquareID = -1;

      DataCenter.GetInstance().CheckStartStep();
      DisplayActIcon(true);
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType == Unit.eUnitType.Hunter) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          hunter.ResetActTurn(this);
        }
      }
      // IsTransformPerfectAll is also true when no enemy is on the field. In that case
      // ReleaseTransformAll has nothing to release, but the message is still sent.
      if (IsTransformPerfectAll()) { //  変形解除状態なら即時
        ReleaseTransformAll();
        Msg.MsgSender.GetInstance().SendReleaseTransformMsg();
      }
      Msg.MsgSender.GetInstance().SendTurnStartMsg(this);
    }

    /// <summary>
    /// ターン終了
    /// </summary>
    /// <param name="isUseItem">アイテムを使用したか</param>
    public void EndTurn(bool isUseItem) {
      // The act icons are always hidden. The turn-end message is sent only when no item was used.
      DisplayActIcon(false);
      if (!isUseItem) {
        Msg.MsgSender.GetInstance().SendTurnEndMsg();
      }
    }

    /// <summary>
    /// 最終防衛ラインでの攻撃
    /// </summary>
    public void EndStep() {
      // Runs DataCenter's end-of-step check, then refreshes the status window and its message
      // window.
      DataCenter.GetInstance().CheckEndStep();
      _RefreshStatusWindow();
    }

    /// <summary>
    /// 移動キュー登録
    /// </summary>
    public void SetActorList() {
      // 優先順位↑の座標から順に登録
      if (m_InputDir == Common.Define.eDir.None) {
        return;
      }

      // A hunter with act Attack goes into m_Attack1stList and one with act Move into m_MoveList;
      // other acts are not queued. The insert keeps each list ordered so that units furthest along
      // the swipe direction come first, with ties broken on the other axis. The lists are appended
      // to, not cleared, here.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Hunter) {
          continue;
        }
        Unit.HunterUnit target = (Unit.HunterUnit)unit;

        List<Unit.UnitBase> list = null;
        if (target.act == Unit.HunterUnit.eAct.Attack) {
          list = m_Attack1stList;
        } else if (target.act == Unit.HunterUnit.eAct.Move) {
          list = m_MoveList;
        }

        if (list != null) {
          switch (m_InputDir) {
            case Common.Define.eDir.Up: {
                // ↑に動いた時は、上マス座標→X座標小さい順
                bool insert = false;
                // Each hunter is inserted before the first entry that should come after it, so
                // equal positions keep earlier entries first. Example swiping Up with hunters at
                // (2,3), (1,3), (4,1) in list order gives (4,1), (1,3), (2,3).
                for (int j = 0; j < list.Count; ++j) {
                  Unit.HunterUnit listUnit = (Unit.HunterUnit)list[j];
                  if (target.squareY < listUnit.squareY || (target.squareY == listUnit.squareY && target.squareX < listUnit.squareX)) {
                    list.Insert(j, target);
                    insert = true;
                    break;
                  }
                }
                if (insert == false) {
                  list.Add(target);
                }
              }
              break;
            case Common.Define.eDir.Down: {
                // ↓に動いた時は、下マス座標→X座標小さい順
                bool insert = false;
                // Down puts the largest y first, and ties still go to the smaller x. Example:
                // (1,2), (3,4), (0,4) ends as (0,4), (3,4), (1,2).
                for (int j = 0; j < list.Count; ++j) {
                  Unit.HunterUnit listUnit = (Unit.HunterUnit)list[j];
                  if (target.squareY > listUnit.squareY || (target.squareY == listUnit.squareY && target.squareX < listUnit.squareX)) {
                    list.Insert(j, target);
                    insert = true;
                    break;
                  }
                }
                if (insert == false) {
                  list.Add(target);
                }
              }
              break;
            case Common.Define.eDir.Left: {
                // ←に動いた時は、左マス座標→Y座標小さい順
                bool insert = false;
                // Left puts the smallest x first and breaks ties by the smaller y.
                for (int j = 0; j < list.Count; ++j) {
                  Unit.HunterUnit listUnit = (Unit.HunterUnit)list[j];
                  if (target.squareX < listUnit.squareX || (target.squareX == listUnit.squareX && target.squareY < listUnit.squareY)) {
                    list.Insert(j, target);
                    insert = true;
                    break;
                  }
                }
                if (insert == false) {
                  list.Add(target);
                }
              }
              break;
            case Common.Define.eDir.Right: {
                // →に動いた時は、右マス座標→Y座標小さい順
                bool insert = false;
                // Right puts the largest x first and breaks ties by the smaller y.
                for (int j = 0; j < list.Count; ++j) {
                  Unit.HunterUnit listUnit = (Unit.HunterUnit)list[j];
                  if (target.squareX > listUnit.squareX || (target.squareX == listUnit.squareX && target.squareY < listUnit.squareY)) {
                    list.Insert(j, target);
                    insert = true;
                    break;
                  }
                }
                if (insert == false) {
                  list.Add(target);
                }
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// 敵キュー登録
    /// </summary>
    public void SetEnemyList() {
      // Every enemy is appended in unitSetList order. Calling this again without a clear adds them
      // a second time.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        m_EnemyList.Add(enemy);
      }
    }

    /// <summary>
    /// 猟師ユニットを使って、イリュージョン罠を移動で認知させます
    /// </summary>
    /// <param name="moved">移動したユニット</param>
    public void CheckIllusion(Unit.HunterUnit moved) {
      if (moved == null) {
        return;
      }
      // actMap is indexed by square ID. A non-null entry marks a square inside the moved hunter's
      // range.
      Unit.UnitBase[] actMap = RouteSearcher.GetActMap(this, moved);  // 行動範囲

      // Illusion traps inside that range get their effect switched on. Other traps and empty
      // squares are skipped, and only the first trap on each square is examined, through
      // GetTrapFromSquareID.
      for (int squareID = 0; squareID < actMap.Length; ++squareID) {
        if (actMap[squareID] == null) {  // 行動範囲外は除外
          continue;
        }
        Unit.TrapUnit trap = GetTrapFromSquareID(squareID);
        if (trap == null) {
          continue;
        }
        if (trap.zenbeZo != ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.Illusion)) {
          continue;
        }

        trap.SetIllusionEffect(true);
      }
    }

    /// <summary>
    /// 猟師ユニットを使って、近くのSeachにいる敵ユニットを再稼動させます
    /// </summary>
    /// <param name="moved">移動したユニット</param>
    public void CheckNearMove(Unit.HunterUnit moved) {
      if (moved == null) {
        return;
      }

      // actMap holds, for each square ID, the unit standing in range of the moved hunter, or null
      // outside that range.
      Unit.UnitBase[] actMap = RouteSearcher.GetActMap(this, moved);  // 行動範囲
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        ZenbeZo.stEnemyData data = ZenbeZo.ZenbeZoManager.GetEnemyData(enemy.zenbeZo);
        int reactRange = data.movReact;

        bool isReaction = false;
        // 簡易サーチ
        for (int searchY = enemy.squareY - reactRange; searchY <= enemy.squareY + reactRange; ++searchY) {
          for (int searchX = enemy.squareX - reactRange; searchX <= enemy.squareX + reactRange; ++searchX) {
            if (searchX < 0 || searchX >= GetSquareNumX()) {
              continue;
            } else if (searchY < 0 || searchY >= GetSquareNumY()) {
              continue;
            }

            int squareID = GetSquareID(searchX, searchY);
            // The first hunter found ends the scan for this enemy whether or not its reactRate
            // roll succeeds. So each enemy rolls at most once per call, and the hunter nearest the
            // window's top-left is the one it notices.
            if (actMap[squareID] != null && actMap[squareID].unitType == Unit.eUnitType.Hunter) {
              // ここから先はレーダー範囲内の猟師にだけ処理する

              // 敵が反応するか抽選
              int rate = data.reactRate;
              bool hasReaction = Lib.Calc.IsRandSucceed(rate, 1000);
              if (hasReaction) {
                // 再稼動する
                Unit.HunterUnit target = (Unit.HunterUnit)actMap[squareID];
                enemy.NoticeNearMove(target);
              }
              isReaction = true;
            }
            if (isReaction) {
              break;
            }
          }
          if (isReaction) {
            break;
          }
        }
      }
    }


    /// <summary>
    /// 猟師ユニットを使って、近くのSeachにいる敵ユニットを再稼動させます
    /// </summary>
    /// <param name="attacked">攻撃したユニット</param>
    public void CheckNearAttack(Unit.HunterUnit attacked) {
      if (attacked == null) {
        return;
      }

      // Works like CheckNearMove, but it uses atkReact. If the attacking hunter's range covers the
      // enemy's own square, NoticeNearAttack is called with both flags true and no roll.
      Unit.UnitBase[] actMap = RouteSearcher.GetActMap(this, attacked);  // 行動範囲
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        ZenbeZo.stEnemyData data = ZenbeZo.ZenbeZoManager.GetEnemyData(enemy.zenbeZo);
        int reactRange = data.atkReact;

        bool isReaction = false;
        // 敵自身のマスが行動範囲内なら抽選なしで反応する
        int enemySquareID = GetSquareID(enemy.squareX, enemy.squareY);
        // enemySquareID is -1 when the enemy's coordinates are off the board. That skips the
        // direct check rather than indexing actMap with -1.
        if (enemySquareID >= 0 && actMap[enemySquareID] != null) {
          Unit.HunterUnit target = (Unit.HunterUnit)actMap[enemySquareID];
          enemy.NoticeNearAttack(target, true, true);
          isReaction = true;
        }

        if (!isReaction) {
          // 簡易サーチ
          for (int searchY = enemy.squareY - reactRange; searchY <= enemy.squareY + reactRange; ++searchY) {
            for (int searchX = enemy.squareX - reactRange; searchX <= enemy.squareX + reactRange; ++searchX) {
              if (searchX < 0 || searchX >= GetSquareNumX()) {
                continue;
              } else if (searchY < 0 || searchY >= GetSquareNumY()) {
                continue;
              }
              if (searchX == enemy.squareX && searchY == enemy.squareY) {
                continue;
              }

              int squareID = GetSquareID(searchX, searchY);
              if (actMap[squareID] != null) {
                // 敵が反応するか抽選
                int rate = data.reactRate;
                bool hasReaction = Lib.Calc.IsRandSucceed(rate, 1000);
                if (hasReaction) {
                  // 再稼動か全力攻撃をする
                  Unit.HunterUnit target = (Unit.HunterUnit)actMap[squareID];
                  enemy.NoticeNearAttack(target, false, false);
                }
                isReaction = true;
              }
              if (isReaction) {
                break;
              }
            }
            if (isReaction) {
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// 罠を使って、近くのSeachにいる敵ユニットを再稼動させます
    /// </summary>
    /// <param name="trap">対象の罠</param>
    public void CheckNearTrap(Unit.TrapUnit trap) {
      if (trap == null) {
        return;
      }

      // Every enemy whose trapReact window contains the trap's square rolls once, and an enemy
      // whose window misses it is untouched. Example: an enemy at (2, 2) with trapReact 1 covers x
      // and y from 1 to 3, so a trap at ID 15 = (3, 2) is found.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        ZenbeZo.stEnemyData data = ZenbeZo.ZenbeZoManager.GetEnemyData(enemy.zenbeZo);
        int reactRange = data.trapReact;

        bool isReaction = false;
        // 簡易サーチ
        for (int searchY = enemy.squareY - reactRange; searchY <= enemy.squareY + reactRange; ++searchY) {
          for (int searchX = enemy.squareX - reactRange; searchX <= enemy.squareX + reactRange; ++searchX) {
            if (searchX < 0 || searchX >= GetSquareNumX()) {
              continue;
            } else if (searchY < 0 || searchY >= GetSquareNumY()) {
              continue;
            }

            int squareID = GetSquareID(searchX, searchY);
            if (squareID == trap.squareID) {
              // ここから先はレーダー範囲内の罠にだけ処理する

              // 敵が反応するか抽選
              int rate = data.reactRate;
              bool hasReaction = Lib.Calc.IsRandSucceed(rate, 1000);
              if (hasReaction) {
                // 再稼動する
                enemy.NoticeNearTrap(trap);
              }
              isReaction = true;
            }
            if (isReaction) {
              break;
            }
          }
          if (isReaction) {
            break;
          }
        }
      }
    }

    /// <summary>
    /// アイテム設置表示クリア
    /// </summary>
    public void ClearFieldSquare() {
      // Hides all four overlay sprites and disables the collider on every place, so no square can
      // be tapped until DisplayFieldSquare turns some back on. Each place prefab must have the
      // child objects Set, Break, Give and Scope.
      for (int i = 0; i < m_PlaceList.Count; ++i) {
        GameObject obj = m_PlaceList[i];
        Lib.SpriteRend setRend = obj.transform.FindChild("Set").GetComponent<Lib.SpriteRend>();
        Lib.SpriteRend breakRend = obj.transform.FindChild("Break").GetComponent<Lib.SpriteRend>();
        Lib.SpriteRend giveRend = obj.transform.FindChild("Give").GetComponent<Lib.SpriteRend>();
        Lib.SpriteRend scopeRend = obj.transform.FindChild("Scope").GetComponent<Lib.SpriteRend>();
        setRend.visible = false;
        breakRend.visible = false;
        giveRend.visible = false;
        scopeRend.visible = false;
        BoxCollider2D collider = obj.transform.GetComponent<BoxCollider2D>();
        collider.enabled = false;
      }
    }

    /// <summary>
    /// アイテム設置表示
    /// </summary>
    public void DisplayFieldSquare(ushort itemID) {
      // Starts from a cleared board, then shows one overlay on each square the status window
      // accepts for this item and enables its collider. Rock, BearTrap and SulfurBall use Set;
      // Pecker uses Break; Potion and Doping use Give; Loupe and ThrowNet use Scope. Any other ID
      // leaves every square hidden.
      ClearFieldSquare();

      if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Rock)) {
        // 岩 アイテム設置場所に罠が設置されていない、かつ敵がいない  設置場所を緑枠で表示
        Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(this);  // ユニット配置状況
        for (int i = 0; i < m_PlaceList.Count; ++i) {
          if (m_Scene.statusWindow.IsAvailableRock(unitMap[i])) {
            GameObject obj = m_PlaceList[i];
            Lib.SpriteRend setRend = obj.transform.FindChild("Set").GetComponent<Lib.SpriteRend>();
            BoxCollider2D collider = obj.transform.GetComponent<BoxCollider2D>();
            setRend.visible = true;
            setRend.alpha = ITEM_PLACE_ALPHA;
            collider.enabled = true;
          }
        }

      } else if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Pecker)) {
        // キツツキ 設置マスに敵がいて、かつ体力が減っている(扇形に)～　設置場所を赤枠で表示
        Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(this);  // ユニット配置状況
        for (int i = 0; i < m_PlaceList.Count; ++i) {
          if (m_Scene.statusWindow.IsAvailablePecker(unitMap[i])) {
            GameObject obj = m_PlaceList[i];
            Lib.SpriteRend breakRend = obj.transform.FindChild("Break").GetComponent<Lib.SpriteRend>();
            BoxCollider2D collider = obj.transform.GetComponent<BoxCollider2D>();
            breakRend.visible = true;
            breakRend.alpha = ITEM_PLACE_ALPHA;
            collider.enabled = true;
          }
        }

      } else if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Potion)) {
        // 薬草 仲間かつHPが減った猟師ユニットの場所、ライフ値加算　設置場所を黄枠で表示
        Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(this);  // ユニット配置状況
        for (int i = 0; i < m_PlaceList.Count; ++i) {
          if (m_Scene.statusWindow.IsAvailablePotion(unitMap[i])) {
            GameObject obj = m_PlaceList[i];
            Lib.SpriteRend giveRend = obj.transform.FindChild("Give").GetComponent<Lib.SpriteRend>();
            BoxCollider2D collider = obj.transform.GetComponent<BoxCollider2D>();
            giveRend.visible = true;
            giveRend.alpha = ITEM_PLACE_ALPHA;
            collider.enabled = true;
          }
        }

      } else if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Doping)) {
        // 精力剤 体力を獲得(上限あり)　設置場所を黄枠で表示
        Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(this);  // ユニット配置状況
        for (int i = 0; i < m_PlaceList.Count; ++i) {
          if (m_Scene.statusWindow.IsAvailableDoping(unitMap[i])) {
            GameObject obj = m_PlaceList[i];
            Lib.SpriteRend giveRend = obj.transform.FindChild("Give").GetComponent<Lib.SpriteRend>();
            BoxCollider2D collider = obj.transform.GetComponent<BoxCollider2D>();
            giveRend.visible = true;
            giveRend.alpha = ITEM_PLACE_ALPHA;
            collider.enabled = true;
          }
        }
      
      } else if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.Loupe)) {
        // 虫眼鏡 罠ユニット情報を確認する　罠マークを白枠で表示
        Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(this);  // ユニット配置状況
        for (int i = 0; i < m_PlaceList.Count; ++i) {
          if (m_Scene.statusWindow.IsAvailableLoupe(unitMap[i])) {
            GameObject obj = m_PlaceList[i];
            Lib.SpriteRend scopeRend = obj.transform.FindChild("Scope").GetComponent<Lib.SpriteRend>();
            BoxCollider2D collider = obj.transform.GetComponent<BoxCollider2D>();
            scopeRend.visible = true;
            scopeRend.alpha = ITEM_PLACE_ALPHA;
            collider.enabled = true;
          }
        }
      
      } else if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.BearTrap)) {
        // 熊罠設置  設置場所に罠が設置されていない、かつ敵がいない  設置場所を緑枠で表示
        Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(this);  // ユニット配置状況
        for (int i = 0; i < m_PlaceList.Count; ++i) {
          if (m_Scene.statusWindow.IsAvailableBearTrap(unitMap[i])) {
            GameObject obj = m_PlaceList[i];
            Lib.SpriteRend setRend = obj.transform.FindChild("Set").GetComponent<Lib.SpriteRend>();
            BoxCollider2D collider = obj.transform.GetComponent<BoxCollider2D>();
            setRend.visible = true;
            setRend.alpha = ITEM_PLACE_ALPHA;
            collider.enabled = true;
          }
        }

      } else if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.ThrowNet)) {
        // 投網 設置場所に敵がいて、敵付近(扇+1ライン?)に他の猟師がいる　設置場所を白枠で表示
        Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(this);  // ユニット配置状況
        for (int i = 0; i < m_PlaceList.Count; ++i) {
          if (m_Scene.statusWindow.IsAvailableThrowNet(unitMap[i])) {
            GameObject obj = m_PlaceList[i];
            Lib.SpriteRend scopeRend = obj.transform.FindChild("Scope").GetComponent<Lib.SpriteRend>();
            BoxCollider2D collider = obj.transform.GetComponent<BoxCollider2D>();
            scopeRend.visible = true;
            scopeRend.alpha = ITEM_PLACE_ALPHA;
            collider.enabled = true;
          }
        }

      } else if (itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.SulfurBall)) {
        // 硫黄球  設置場所に罠が設置されていない　設置場所を緑枠で表示
        Unit.UnitBase[] unitMap = RouteSearcher.GetUnitMap(this);  // ユニット配置状況
        for (int i = 0; i < m_PlaceList.Count; ++i) {
          if (m_Scene.statusWindow.IsAvailableSulfurBall(unitMap[i])) {
            GameObject obj = m_PlaceList[i];
            Lib.SpriteRend setRend = obj.transform.FindChild("Set").GetComponent<Lib.SpriteRend>();
            BoxCollider2D collider = obj.transform.GetComponent<BoxCollider2D>();
            setRend.visible = true;
            setRend.alpha = ITEM_PLACE_ALPHA;
            collider.enabled = true;
          }
        }

      }
    }

    /// <summary>
    /// スワイプ方向マークを表示
    /// </summary>
    public void DisplaySwipeMark(Common.Define.eDir dir) {

      // Hides all arrows first. None then lights all four, while a direction lights its own arrow
      // and shows the other three plain.
      UndisplaySwipeMark();

      switch (dir) {
        case Common.Define.eDir.None:
          _DisplaySwipeLightIcon(Common.Define.eDir.Up);
          _DisplaySwipeLightIcon(Common.Define.eDir.Down);
          _DisplaySwipeLightIcon(Common.Define.eDir.Left);
          _DisplaySwipeLightIcon(Common.Define.eDir.Right);
          break;
        case Common.Define.eDir.Up:
          _DisplaySwipeLightIcon(Common.Define.eDir.Up);
          _DisplaySwipeIcon(Common.Define.eDir.Down);
          _DisplaySwipeIcon(Common.Define.eDir.Left);
          _DisplaySwipeIcon(Common.Define.eDir.Right);
          break;
        case Common.Define.eDir.Down:
          _DisplaySwipeIcon(Common.Define.eDir.Up);
          _DisplaySwipeLightIcon(Common.Define.eDir.Down);
          _DisplaySwipeIcon(Common.Define.eDir.Left);
          _DisplaySwipeIcon(Common.Define.eDir.Right);
          break;
        case Common.Define.eDir.Left:
          _DisplaySwipeIcon(Common.Define.eDir.Up);
          _DisplaySwipeIcon(Common.Define.eDir.Down);
          _DisplaySwipeLightIcon(Common.Define.eDir.Left);
          _DisplaySwipeIcon(Common.Define.eDir.Right);
          break;
        case Common.Define.eDir.Right:
          _DisplaySwipeIcon(Common.Define.eDir.Up);
          _DisplaySwipeIcon(Common.Define.eDir.Down);
          _DisplaySwipeIcon(Common.Define.eDir.Left);
          _DisplaySwipeLightIcon(Common.Define.eDir.Right);
          break;
      }
    }

    /// <summary>
    /// スワイプ方向マークを表示解除
    /// </summary>
    public void UndisplaySwipeMark() {
      // Hiding also stops any grow animation and snaps each selected sprite back to the default
      // scale.
      _UndisplaySwipeIcon(Common.Define.eDir.Up);
      _UndisplaySwipeIcon(Common.Define.eDir.Down);
      _UndisplaySwipeIcon(Common.Define.eDir.Left);
      _UndisplaySwipeIcon(Common.Define.eDir.Right);
    }

    /// <summary>
    /// ActIconを表示する
    /// </summary>
    public void DisplayActIcon(bool isDisplay) {
      // Only hunters and enemies have option icons; traps are passed over.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType == Unit.eUnitType.Hunter) {
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          if (isDisplay) {
            hunter.DisplayOption();
          } else {
            hunter.UndisplayOption();
          }
        } else if (unit.unitType == Unit.eUnitType.Enemy) {
          Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
          if (isDisplay) {
            enemy.DisplayOption();
          } else {
            enemy.UndisplayOption();
          }
        }
      }
    }

    /// <summary>
    /// ボス登場演出
    /// </summary>
    public void AppearEffect_Boss() {
      // Reads each enemy's rarity from its data entry. Only Boss rarity gets the appear effect
      // here.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        ZenbeZo.stEnemyData data = ZenbeZo.ZenbeZoManager.GetEnemyData(unit.zenbeZo);
        if (data.rarity == ZenbeZo.eRarity.Boss) {
          Unit.EnemyUnit boss = (Unit.EnemyUnit)unit;
          boss.SetAppearEffect(Effect.AppearEffect.eAppearType.Boss);
        }
      }
    }

    /// <summary>
    /// 珍しい敵登場演出
    /// </summary>
    public void AppearEffect_Active() {
      // Enemies of Active rarity get the appear effect, using the Boss appear type.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        ZenbeZo.stEnemyData data = ZenbeZo.ZenbeZoManager.GetEnemyData(unit.zenbeZo);
        if (data.rarity == ZenbeZo.eRarity.Active) {
          Unit.EnemyUnit active = (Unit.EnemyUnit)unit;
          active.SetAppearEffect(Effect.AppearEffect.eAppearType.Boss);
        }
      }
    }

    /// <summary>
    /// 登場演出再生中か
    /// </summary>
    public bool IsPlayAppearEffect() {
      // Returns true as soon as any enemy is still animating. With no enemies on the field it
      // returns false.
      bool isPlaying = false;

      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        if (enemy.IsAnimatingAppearEffect()) {
          isPlaying = true;
          break;
        }
      }
      return isPlaying;
    }

    /// <summary>
    /// 変形解除状態を確認する
    /// </summary>
    public bool IsTransformPerfectAll() {

      // Starts true and stops at the first enemy that is not transform-perfect. The result is true
      // only if every enemy is, and also when there are no enemies.
      bool isReleased = true;
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        isReleased = enemy.IsTransformPerfect();
        if (!isReleased) {
          break;
        }
      }

      return isReleased;
    }

    /// <summary>
    /// 変形を解除することを状態を通知
    /// </summary>
    public void ReleaseTransformAll() {
      // Each transform-perfect enemy is released on its own, whatever state the other enemies are
      // in.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        if (enemy.IsTransformPerfect()) {// 変形解除状態なら即時
          enemy.ReleaseTransform();
        }
      }
    }

    /// <summary>
    /// 対象の合計点数を取得
    /// </summary>
    /// <returns>取得</returns>
    public int GetCardSum() {
      // Each enemy adds the value of its first matching card state: J, Q and K are worth 10 and A
      // is worth 1. Enemies without a card add nothing. If any ace was seen, 10 is added once when
      // that keeps the sum at most 21. Example: A and K give 11, raised to 21. A, 9 and 5 give 15,
      // and 25 would exceed 21, so it stays 15. Two aces give 2, raised to 12.
      int sum = 0;
      bool isAce = false;
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        if (enemy.IsAbnormal(Unit.eAbnormal.CardA)) {
          sum += 1;
          isAce = true;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.Card2)) {
          sum += 2;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.Card3)) {
          sum += 3;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.Card4)) {
          sum += 4;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.Card5)) {
          sum += 5;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.Card6)) {
          sum += 6;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.Card7)) {
          sum += 7;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.Card8)) {
          sum += 8;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.Card9)) {
          sum += 9;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.Card10)) {
          sum += 10;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.CardJ)) {
          sum += 10;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.CardQ)) {
          sum += 10;
        } else if (enemy.IsAbnormal(Unit.eAbnormal.CardK)) {
          sum += 10;
        }
      }
      if (isAce && sum + 10 <= 21) {
        sum += 10;
      }
      return sum;
    }

    /// <summary>
    /// 対象の敵が存在するか
    /// </summary>
    /// <param name="enemy">対象の敵</param>
    /// <returns>存在するか</returns>
    public bool IsExistEnemy(ZenbeZo.eEnemy enemy) {
      // Returns true at the first enemy whose ID matches. Traps and hunters are not counted even
      // if their ID matches.
      bool isExist = false;
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType == Unit.eUnitType.Enemy && unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetEnemyID(enemy)) {
          isExist = true;
          break;
        }
      }
      return isExist;
    }
    
    /// <summary>
    /// 対象の罠の個数
    /// </summary>
    /// <param name="trap">対象の罠</param>
    /// <returns>個数</returns>
    public int GetTrapNum(ZenbeZo.eTrap trap) {
      // Counts every trap unit whose ID matches, giving 0 when none is placed.
      int num = 0;
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType == Unit.eUnitType.Trap && unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(trap)) {
          ++num;
        }
      }
      return num;
    }

    /// <summary>
    /// スワイプ方向マーク表示更新
    /// </summary>
    private void _RefreshSwipeMark(Lib.eTouchState type, Common.Define.eDir dir, float sqLength) {
      // Release or no touch hides all arrows and clears FLAG_DISP_SWIPE. While the touch is held,
      // the arrows appear once the squared drag reaches 4. Because the flag is then set, they stay
      // up even if the finger returns near the start. Example: a 3-pixel drag gives 9 ≥ 4, so the
      // arrows show, but 9 < 100 leaves the direction None and all four stay plain.
      switch (type) {
        case Lib.eTouchState.None:
        case Lib.eTouchState.Up:
          _UndisplaySwipeIcon(Common.Define.eDir.Up);
          _UndisplaySwipeIcon(Common.Define.eDir.Down);
          _UndisplaySwipeIcon(Common.Define.eDir.Left);
          _UndisplaySwipeIcon(Common.Define.eDir.Right);
          ResFlag(FLAG_DISP_SWIPE);
          break;
        case Lib.eTouchState.Down:
        case Lib.eTouchState.Keep:
          // Touch states other than the four handled here leave the arrows as they are.
          if (sqLength >= DISP_MIN_LENGTH * DISP_MIN_LENGTH || ChkFlag(FLAG_DISP_SWIPE)) {
            if (dir == Common.Define.eDir.Up) {
              _DisplaySwipeLightIcon(Common.Define.eDir.Up);
              _DisplaySwipeIcon(Common.Define.eDir.Down);
              _DisplaySwipeIcon(Common.Define.eDir.Left);
              _DisplaySwipeIcon(Common.Define.eDir.Right);
            } else if (dir == Common.Define.eDir.Down) {
              _DisplaySwipeIcon(Common.Define.eDir.Up);
              _DisplaySwipeLightIcon(Common.Define.eDir.Down);
              _DisplaySwipeIcon(Common.Define.eDir.Left);
              _DisplaySwipeIcon(Common.Define.eDir.Right);
            } else if (dir == Common.Define.eDir.Left) {
              _DisplaySwipeIcon(Common.Define.eDir.Up);
              _DisplaySwipeIcon(Common.Define.eDir.Down);
              _DisplaySwipeLightIcon(Common.Define.eDir.Left);
              _DisplaySwipeIcon(Common.Define.eDir.Right);
            } else if (dir == Common.Define.eDir.Right) {
              _DisplaySwipeIcon(Common.Define.eDir.Up);
              _DisplaySwipeIcon(Common.Define.eDir.Down);
              _DisplaySwipeIcon(Common.Define.eDir.Left);
              _DisplaySwipeLightIcon(Common.Define.eDir.Right);
            } else {
              _DisplaySwipeIcon(Common.Define.eDir.Up);
              _DisplaySwipeIcon(Common.Define.eDir.Down);
              _DisplaySwipeIcon(Common.Define.eDir.Left);
              _DisplaySwipeIcon(Common.Define.eDir.Right);
            }
            SetFlag(FLAG_DISP_SWIPE);
          } else {
            _UndisplaySwipeIcon(Common.Define.eDir.Up);
            _UndisplaySwipeIcon(Common.Define.eDir.Down);
            _UndisplaySwipeIcon(Common.Define.eDir.Left);
            _UndisplaySwipeIcon(Common.Define.eDir.Right);
          }
          break;
      }
    }

    /// <summary>
    /// スワイプ方向マーク追加(光ることにより選択状態表現)
    /// </summary>
    private void _DisplaySwipeLightIcon(Common.Define.eDir dir) {
      // The name array is indexed by (int)dir, so it must follow eDir's numeric order for Up,
      // Down, Left and Right. None returns before any lookup.
      if (dir == Common.Define.eDir.None) {
        return;
      }

      string[] name = {
        "Swipe Up",
        "Swipe Down",
        "Swipe Left",
        "Swipe Right",
      };
      
      Lib.SpriteRend sel = m_Scene.gameObject.transform.FindChild(name[(int)dir]).FindChild("Selected").GetComponent<Lib.SpriteRend>();
      Lib.SpriteRend non = m_Scene.gameObject.transform.FindChild(name[(int)dir]).FindChild("NonSelected").GetComponent<Lib.SpriteRend>();
      Lib.Trans sel_trans = m_Scene.gameObject.transform.FindChild(name[(int)dir]).FindChild("Selected").GetComponent<Lib.Trans>();

      // The grow animation starts only when none is running and the sprite is still below the
      // magnified scale. So calling this every frame of a held swipe does not restart it.
      sel.visible = true;
      non.visible = false;
      if (!sel_trans.isAnimated && sel_trans.scaleX < SWIPE_MAGNIFY_SCALE) {
        sel_trans.dstScaleF = SWIPE_MAGNIFY_SCALE;
        sel_trans.speedScaleF = SWIPE_SCALE_SPEED;
      }
    }

    /// <summary>
    /// スワイプ方向マーク追加
    /// </summary>
    private void _DisplaySwipeIcon(Common.Define.eDir dir) {
      if (dir == Common.Define.eDir.None) {
        return;
      }

      string[] name = {
        "Swipe Up",
        "Swipe Down",
        "Swipe Left",
        "Swipe Right",
      };

      Lib.SpriteRend sel = m_Scene.gameObject.transform.FindChild(name[(int)dir]).FindChild("Selected").GetComponent<Lib.SpriteRend>();
      Lib.SpriteRend non = m_Scene.gameObject.transform.FindChild(name[(int)dir]).FindChild("NonSelected").GetComponent<Lib.SpriteRend>();
      Lib.Trans sel_trans = m_Scene.gameObject.transform.FindChild(name[(int)dir]).FindChild("Selected").GetComponent<Lib.Trans>();
      
      // Shows the plain arrow and stops any grow animation. The selected sprite snaps back to
      // SWIPE_DEFAULT_SCALE, so it grows again the next time it is lit.
      sel.visible = false;
      non.visible = true;

      sel_trans.ForceQuit();
      sel_trans.scaleF = SWIPE_DEFAULT_SCALE;
    }

    /// <summary>
    /// スワイプ方向マーク表示解除
    /// </summary>
    private void _UndisplaySwipeIcon(Common.Define.eDir dir) {
      if (dir == Common.Define.eDir.None) {
        return;
      }

      string[] name = {
        "Swipe Up",
        "Swipe Down",
        "Swipe Left",
        "Swipe Right",
      };

      Lib.SpriteRend sel = m_Scene.gameObject.transform.FindChild(name[(int)dir]).FindChild("Selected").GetComponent<Lib.SpriteRend>();
      Lib.SpriteRend non = m_Scene.gameObject.transform.FindChild(name[(int)dir]).FindChild("NonSelected").GetComponent<Lib.SpriteRend>();
      Lib.Trans sel_trans = m_Scene.gameObject.transform.FindChild(name[(int)dir]).FindChild("Selected").GetComponent<Lib.Trans>();

      // Hides both sprites and applies the same scale reset as _DisplaySwipeIcon.
      sel.visible = false;
      non.visible = false;
      sel_trans.ForceQuit();
      sel_trans.scaleF = SWIPE_DEFAULT_SCALE;
    }

    /// <summary>
    /// ステータスウィンドウ更新
    /// </summary>
    private void _RefreshStatusWindow() {
      // Refreshes the status display, then its message window.
      m_Scene.statusWindow.Refresh();
      m_Scene.statusWindow.RefreshMsgWindow();
    }

    /// <summary>
    /// ボタン押下状態表示を切り替える
    /// </summary>
    private void _ButtonChange(int nowID, int oldID) {

      // 現在の状態を反映
      if (nowID >= 0) {
        // nowID gets the highlighted Sel sprites and oldID the plain ones; -1 skips that side.
        // Names use two digits: index 3 uses object Item03 and sprites ItemList_DefSel03 and
        // ItemList_PushedSel03.
        string itemNameNow = "Item" + String.Format("{0:00}", nowID);
        UI.Button buttonNow = m_Scene.gameObject.transform.FindChild(itemNameNow).GetComponent<UI.Button>();

        string path = "Hunting/Stage/Textures/ItemList";
        string sprNameDef = "ItemList_DefSel" + String.Format("{0:00}", nowID);
        string sprNamePsh = "ItemList_PushedSel" + String.Format("{0:00}", nowID);
        Sprite sprDef = Lib.TextureResource.LoadAtlas(path, sprNameDef);
        Sprite sprPsh = Lib.TextureResource.LoadAtlas(path, sprNamePsh);

        buttonNow.defaultSprite = sprDef;
        buttonNow.pushedSprite = sprPsh;
      }

      // 以前の情報は初期化
      if (oldID >= 0) {
        // The previous button gets its plain default and pushed sprites back from the same atlas.
        string itemNameOld = "Item" + String.Format("{0:00}", oldID);
        UI.Button buttonOld = m_Scene.gameObject.transform.FindChild(itemNameOld).GetComponent<UI.Button>();

        string path = "Hunting/Stage/Textures/ItemList";
        string sprNameDef = "ItemList_Def" + String.Format("{0:00}", oldID);
        string sprNamePsh = "ItemList_Pushed" + String.Format("{0:00}", oldID);
        Sprite sprDef = Lib.TextureResource.LoadAtlas(path, sprNameDef);
        Sprite sprPsh = Lib.TextureResource.LoadAtlas(path, sprNamePsh);

        buttonOld.defaultSprite = sprDef;
        buttonOld.pushedSprite = sprPsh;
      }
    }

    /// <summary>
    /// ステージ終了に関する処理
    /// </summary>
    private void _ClearSetting(bool isRefresh, bool isRecovery) {
      // Recovery runs before the party refresh, so the stored state includes the full recovery.
      if (isRecovery) {
        for (int i = 0; i < unitSetList.Count; ++i) {
          Unit.UnitBase unit = unitSetList[i];
          if (unit.unitType != Unit.eUnitType.Hunter) {
            continue;
          }
          Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
          hunter.param.RecoveryFull(true);
        }
      }

      if (isRefresh) {
        Storage.PartyStorage.GetInstance().RefreshPartyState(unitSetList);
      }

      // The queues are emptied because their entries are about to be destroyed.
      m_Attack1stList.Clear();
      m_MoveList.Clear();
      m_TrapList.Clear();
      m_EnemyList.Clear();

      // Destroyして
      for (int i = unitSetList.Count - 1; i >= 0; --i) {
        Unit.UnitBase unit = unitSetList[i];
        unitSetList.Remove(unit);
        GameObject.Destroy(unit.gameObject);
      }
    }

    /// <summary>
    /// スワイプ移動が許可されているか
    /// </summary>
    private bool _IsPermittedAdvance() {
      // 猟師ステータス画面が表示中の場合、スワイプ移動は不許可
      if (m_Scene && m_Scene.IsInspectorOpen()) {
        return false;
      }

      // A scene that is null fails the truth test above and skips only the inspector check. Any
      // hunter whose act is not Wait permits swiping; with no hunters, or all of them waiting, the
      // result is false.
      bool isPermitted = false;

      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Hunter) {
          continue;
        }
        Unit.HunterUnit huntUnit = (Unit.HunterUnit)unit;
        if (huntUnit.act != Unit.HunterUnit.eAct.Wait) {
          isPermitted = true;
        }
      }

      return isPermitted;
    }

    /// <summary>
    /// 生成作業後の確認と処理
    /// </summary>
    private void _CheckAfterCreate() {
      // Hunters check catching before any enemy state is set. For each enemy, BARRIER_CHANGE is
      // applied on its own. The fear and anger rules form one else-if chain: the Chaos_EnemyFear
      // cook power makes every enemy afraid and skips all habit checks; otherwise only the first
      // matching habit is applied.
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Hunter) {
          continue;
        }
        Unit.HunterUnit hunter = (Unit.HunterUnit)unit;
        hunter.CheckCatching();
      }
      for (int i = 0; i < unitSetList.Count; ++i) {
        Unit.UnitBase unit = unitSetList[i];
        if (unit.unitType != Unit.eUnitType.Enemy) {
          continue;
        }
        Unit.EnemyUnit enemy = (Unit.EnemyUnit)unit;
        if (ZenbeZo.ZenbeZoManager.IsHavingStyle(enemy.zenbeZo, ZenbeZo.STYLE.BARRIER_CHANGE)) {// とくせい:石頭
          enemy.ChangeBarrier();
        }
        if (DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Chaos_EnemyFear) {
          enemy.ChangeFear(true);
        } else
        if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, ZenbeZo.HABIT.AIM_WEAK)) {// しゅうせい:仲間が傷つくと激怒する
          // Anger here depends on the stored party having a hurt member, not on the units on the
          // field.
          if (Storage.PartyStorage.GetInstance().IsExistHurtedMember()) {
            enemy.ChangeAngry();
          }
        } else
        if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, ZenbeZo.HABIT.ANGEL_CONTROL)) {// しゅうせい:天使が傷つくと激怒する
          // Searches the whole unit list with no distance check. ChangeAngry runs once for each
          // matching unit, including this enemy itself if its own ID matches.
          for (int j = 0; j < unitSetList.Count; ++j) {
            Unit.UnitBase unit2 = unitSetList[j];
            if (unit2.zenbeZo == ZenbeZo.ZenbeZoManager.GetEnemyID(ZenbeZo.eEnemy.AngelLeader) ||
                unit2.zenbeZo == ZenbeZo.ZenbeZoManager.GetEnemyID(ZenbeZo.eEnemy.Taisyakuten)) {
              enemy.ChangeAngry();
            }
          }
        } else
        if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, ZenbeZo.HABIT.NINJA_CONTROL)) {// しゅうせい:ハエが近くにいると激怒する
          // Same whole-field search as above, matching either of the two enemy IDs.
          for (int j = 0; j < unitSetList.Count; ++j) {
            Unit.UnitBase unit2 = unitSetList[j];
            if (unit2.zenbeZo == ZenbeZo.ZenbeZoManager.GetEnemyID(ZenbeZo.eEnemy.October) ||
                unit2.zenbeZo == ZenbeZo.ZenbeZoManager.GetEnemyID(ZenbeZo.eEnemy.May)) {
              enemy.ChangeAngry();
            }
          }
        } else 
         if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, ZenbeZo.HABIT.RIVAL)) {// しゅうせい:無神論者が近くにいると激怒する
          // Any GhostCat anywhere in the unit list triggers ChangeAngry.
          for (int j = 0; j < unitSetList.Count; ++j) {
            Unit.UnitBase unit2 = unitSetList[j];
            if (unit2.zenbeZo == ZenbeZo.ZenbeZoManager.GetEnemyID(ZenbeZo.eEnemy.GhostCat)) {
              enemy.ChangeAngry();
            }
          }
        } else if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, ZenbeZo.HABIT.AFRAID_MOUSE)) {// しゅうせい:泥棒ねずみが近くにいると恐れる
          // Any Rat anywhere in the unit list makes this enemy afraid.
          for (int j = 0; j < unitSetList.Count; ++j) {
            Unit.UnitBase unit2 = unitSetList[j];
            if (unit2.zenbeZo == ZenbeZo.ZenbeZoManager.GetEnemyID(ZenbeZo.eEnemy.Rat)) {
              enemy.ChangeFear(true);
            }
          }
        }
      }
    }

    /// <summary>
    /// Bit helpers over m_Flag. ChkFlag is true if any of the given bits is set, SetFlag sets them
    /// and ResFlag clears only those bits.
    /// </summary>
    private bool ChkFlag(uint flag) { return (m_Flag & flag) != 0 ? true : false; }
    private void ClrFlag() { m_Flag = 0x00000000; }
    private void SetFlag(uint flag) { m_Flag |= flag; }
    private void ResFlag(uint flag) { m_Flag &= ~flag; }

    /// <summary>
    /// HuntingSceneプロパティ
    /// </summary>
    public HuntingScene scene {
      get { return m_Scene; }
    }

    /// <summary>
    /// unitSetListプロパティ
    /// </summary>
    public List<Unit.UnitBase> unitSetList {
      // This list is not owned here. Every loop in this class reads DataCenter's live list, and
      // _ClearSetting empties that same list.
      get { return DataCenter.GetInstance().unitSetList; }
    }

    /// <summary>
    /// attack1stListプロパティ
    /// </summary>
    public List<Unit.UnitBase> attack1stList {
      // The queue properties return the live lists, so callers see later inserts and clears.
      get { return m_Attack1stList; }
    }

    /// <summary>
    /// moveListプロパティ
    /// </summary>
    public List<Unit.UnitBase> moveList {
      get { return m_MoveList; }
    }

    /// <summary>
    /// trapListプロパティ
    /// </summary>
    public List<Unit.UnitBase> trapList {
      get { return m_TrapList; }
    }

    /// <summary>
    /// enemyListプロパティ
    /// </summary>
    public List<Unit.UnitBase> enemyList {
      get { return m_EnemyList; }
    }

    /// <summary>
    /// inputDirプロパティ
    /// </summary>
    public Common.Define.eDir inputDir {
      get { return m_InputDir; }
    }

    /// <summary>
    /// pushedItemIdxプロパティ
    /// </summary>
    public int pushedItemIdx {
      get { return m_PushedItemIdx; }
    }

    /// <summary>
    /// selectedItemIDプロパティ
    /// </summary>
    public ushort selectedItemID {
      get { return m_SelectedItemID; }
    }

    /// <summary>
    /// selectedSquareIDプロパティ
    /// </summary>
    public int selectedSquareID {
      get { return m_SelectedSquareID; }
    }

  }
}
