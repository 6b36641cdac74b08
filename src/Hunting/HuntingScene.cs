/*
 * Runs one hunting battle scene as a set of phase handlers, one of which Update calls on each call
 * while the base scene is in main mode. A stage begins with a background, sub-stage or telop intro
 * and a tile slide. It then loops through player select, move, attack, item placement and use,
 * enemy, step end and end check. It finishes with result or game-over popups and a scene change.
 * FieldManager supplies input and board state and BattleManager reports when each step is
 * finished. DataCenter, ItemStorage and the static start-stage fields hold the state that outlives
 * the scene.
 */
using UnityEngine;

namespace Hunting
{
  public class HuntingScene : Scene.SceneBase
  {
    /// <summary>
    /// Magnitude of the tile's horizontal slide speed, always multiplied by the battle speed rate;
    /// at a rate of 2 the slide runs at -4.0.
    /// </summary>
    private const float TILE_SPEED = 2.0f;
    /// <summary>
    /// Key of the shared alarm that times how long the background stays on screen before it starts
    /// to darken.
    /// </summary>
    private const string START_ANIM_ALARM = "START_ANIM";
    /// <summary>
    /// Seconds the background stays on screen, divided by the battle speed rate, so a rate of 2
    /// gives 0.5 seconds.
    /// </summary>
    private const float DISP_BG_TIME =1.0f;
    /// <summary>
    /// Alpha step for fading the background mask in, multiplied by the battle speed rate; a rate of
    /// 2 gives 0.04.
    /// </summary>
    private const float DARKEN_BG_SPEED =0.02f;
    /// <summary>
    /// Alpha step for fading the weather overlay in or out, scaled by the battle speed rate like
    /// the other animation speeds.
    /// </summary>
    private const float WEATHER_SPEED =0.02f;

    /// <summary>
    /// Sub-steps of the intro animation, read only while the phase is StartStageAnim or
    /// StartAreaAnim. A stage intro enters at DispBG and an area intro enters at DisplayTelop or
    /// TileOutWait.
    /// </summary>
    private  enum eStartAnimStep{
      None	=	-1,
      DispBG	=	0,
      DispBGEnd,
      DarkenBG,
      DisplaySubStage,
      DisplaySubStageEnd,
      DisplayTelop,
      DisplayTelopWait,
      DisplayTelopEnd,
      TileOutWait,
      TileInWait,
      TileEndWait,
      BannerWait,
      AppearEffectWait,

      End,
    };

    /// <summary>
    /// Sub-steps of the ending sequence, read only in the End phase. A map clear enters at
    /// DisplayPreTextCheck and a game over goes straight to PopUp.
    /// </summary>
    private  enum eEndAnimStep{
      None	=	-1,
      DisplayPreTextCheck,
      DisplayTelop,
      DisplayTelopWait,
      DisplayTelopEnd,
      DisplayTutorial,
      DisplayTutorialWait,
      PopUp,
      PopUpWait,
    };

    /// <summary>
    /// Top-level states that Update dispatches on; None stops all dispatch after the game-over
    /// popup is dismissed.
    /// </summary>
    private  enum ePhase{
      None	=	-1,
      StartStage,
      StartStageAnim,
      StartArea,
      StartAreaAnim,
      Select,
      Move,
      Attack1st,
      ItemPlace,
      ItemUse,
      Enemy,
      StepEnd,
      EndCheck,
      End,

      Num,
    };

    /// <summary>
    /// Ids that buttons pass to the shared button callback; Speed and Switch are handled here, and
    /// any other id is forwarded to the field manager.
    /// </summary>
    enum eButton
    {
      Item0	=	0,
      Item1,
      Item2,
      Item3,
      Item4,
      Item5,
      Item6,
      Item7,
      Speed	=	10,
      Switch,
    };

    /// <summary>
    /// Current top-level phase; Start sets it to StartStage, and the phase handlers and popup
    /// callbacks move it on.
    /// </summary>
    private ePhase m_Phase = ePhase.None;
    /// <summary>
    /// Step within the intro animation, meaningful only during the two intro phases.
    /// </summary>
    private eStartAnimStep m_StAnimStep = eStartAnimStep.None;
    /// <summary>
    /// Step within the ending sequence; the result callback resets it to None.
    /// </summary>
    private eEndAnimStep m_EdAnimStep = eEndAnimStep.None;

    /// <summary>
    /// Static, so it survives a scene reload: SetStartStage is called before "Hunting" is loaded
    /// again, and Start and _LoadSound read it back.
    /// </summary>
    private static ushort m_StartStageID = 0;
    /// <summary>
    /// Stored along with the start stage and only exposed through Is1stStage in this class.
    /// </summary>
    private static bool m_Is1stStage = true;

    /// <summary>
    /// Created along with the scene and set up with this scene in Awake; it supplies input checks,
    /// turn and board state for every phase.
    /// </summary>
    private FieldManager m_FieldMngr = new FieldManager();

    private BattleManager m_BattleMngr = new BattleManager();
    /// <summary>
    /// Which page of item buttons is visible: 0 shows Item02–Item05 and 1 shows Item06–Item09.
    /// </summary>
    private int m_DispItemListNo = 0;
    private Overlay.BannerManager m_BannerMngr;

    private StatusWindow m_StatusWindow;

    private Alert.AlertPopUp    m_Alert;
    private ResultPopUp    m_Result;
    private GameOverPopUp  m_GameOver;
    private SubStagePopUp  m_SubStage;
    private TelopPopUp     m_Telop;

    private InspectHTPopUp m_InspectHT;
    private InspectENPopUp m_InspectEN;
    private Tutorial.TutorialBoardPopUp m_TutorialBoard;

    /// <summary>
    /// Returns the stage that the next Start and _LoadSound use to pick the background and music.
    /// </summary>
    public static ushort GetStartStage()
    {
      return m_StartStageID;
    }
    public static bool Is1stStage()
    {
      return m_Is1stStage;
    }
    /// <summary>
    /// Must run before the Hunting scene loads, because Start and _LoadSound read these static
    /// values; _GoToNewAreaCallback passes false for the second flag.
    /// </summary>
    public static void SetStartStage(ushort stageID, bool is1stStage = true)
    {
      m_StartStageID = stageID;
      m_Is1stStage = is1stStage;
    }
    /// <summary>
    /// Looks up the component and popup references on this GameObject, wires up the callbacks, and
    /// puts the overlays in their initial state before base.Awake runs. The managers are
    /// initialized here with this scene, so Start and the phase handlers can use them.
    /// </summary>
    public override void Awake()
    {
      m_BannerMngr = GetComponent<Overlay.BannerManager>();

      m_FieldMngr.Init(this);
      m_BattleMngr.Init(this);

      m_StatusWindow = GetComponent<StatusWindow>();
      m_StatusWindow.Init(this);

      m_Alert = GetComponent<Alert.AlertPopUp>();
      m_Result = GetComponent<ResultPopUp>();
      m_Result.callback = _ResultCallback;
      m_GameOver = GetComponent<GameOverPopUp>();
      m_GameOver.callback = _GameOverCallback;
      m_SubStage = GetComponent<SubStagePopUp>();

      m_Telop = GetComponent<TelopPopUp>();

      m_InspectHT = GetComponent<InspectHTPopUp>();
      m_InspectHT.callback = _InspectHTCallback;
      m_InspectEN = GetComponent<InspectENPopUp>();
      m_InspectEN.callback = _InspectENCallback;

      m_TutorialBoard = GetComponent<Tutorial.TutorialBoardPopUp>();
      m_TutorialBoard.callback = _TutorialBoardCallback;


      // Connects the buttons named Item00 to Item09 to _ButtonCallback; i.ToString("00") pads the
      // number, so i = 3 gives "Item03".
      for( int i = 0; i < 10; ++i ){
        string buttonName = "Item" + i.ToString("00");

        UI.Button button = gameObject.transform.FindChild(buttonName).GetComponent<UI.Button>();
        button.pushedCallback = _ButtonCallback;
      }
      UI.Button button2 = gameObject.transform.FindChild("Speed Button").GetComponent<UI.Button>();
      button2.pushedCallback = _ButtonCallback;
      UI.Button button3 = gameObject.transform.FindChild("Switch Button").GetComponent<UI.Button>();
      button3.pushedCallback = _ButtonCallback;

      // Registers the three message lines in order Line0, Line1, Line2, then makes this window the
      // target that MsgSender draws into.
      Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();
      UI.Label line0 = gameObject.transform.FindChild("MsgWindow").FindChild("Line0").GetComponent<UI.Label>();
      msgWindow.AddDrawLabel(line0);
      UI.Label line1 = gameObject.transform.FindChild("MsgWindow").FindChild("Line1").GetComponent<UI.Label>();
      msgWindow.AddDrawLabel(line1);
      UI.Label line2 = gameObject.transform.FindChild("MsgWindow").FindChild("Line2").GetComponent<UI.Label>();
      msgWindow.AddDrawLabel(line2);
      Msg.MsgSender.GetInstance().SetMsgWindow(msgWindow);

      // Message speed is 0.5 times the battle speed rate, so a rate of 2 gives 1.0;
      // _ButtonCallback recomputes it when the speed is toggled.
      const float DEF_MSG_SPEED = 0.5f;
      msgWindow.msgSpeed = DEF_MSG_SPEED*Storage.Option.GetInstance().battleSpeedRate;

      ResetWeather();

      // The item-blocking overlay starts collapsed (scaleY 0) with its collider off, so the item
      // buttons below it take touches until UseItemSpace(false) raises it.
      Lib.Trans itemUnable = gameObject.transform.FindChild("ItemUnable").GetComponent<Lib.Trans>();
      itemUnable.scaleY = 0.0f;
      BoxCollider2D collider = gameObject.transform.FindChild("ItemUnable").GetComponent<BoxCollider2D>();
      collider.enabled = false;

      // The flash layer starts transparent; DisplayLastAttackEffect later sets it fully opaque and
      // fades it out.
      Lib.SpriteRend bgEffect = gameObject.transform.FindChild("BGEffect").GetComponent<Lib.SpriteRend>();
      bgEffect.alpha = 0.0f;

      base.Awake();
    }
    /// <summary>
    /// Reads the start stage from the static field, not from DataCenter, to choose the background,
    /// then resets the HUD. It hides the tile and mask until _PhaseStartStage shows them, and hands
    /// over to the StartStage phase on the first main-mode Update.
    /// </summary>
    public override void Start()
    {
      ushort stageID = GetStartStage();
      ZenbeZo.eStageType stageType = ZenbeZo.ZenbeZoManager.GetStageType(stageID);
      int subStageNo = ZenbeZo.ZenbeZoManager.GetSubStageIdx(stageID);

      // BG
      Lib.SpriteRend bg = gameObject.transform.FindChild("BG").GetComponent<Lib.SpriteRend>();
      // The background file depends on both the stage type and its sub-stage index, which
      // GetSubStageIdx derives from the stage id.
      string bgFileName = Storage.ProcessManager.GetStageBGFileName(stageType,subStageNo);
      bg.LoadSingle(bgFileName);

      // Always opens on the first item page; false means the page index is not toggled, only
      // applied.
      m_DispItemListNo = 0;
      _ChangeItemButton(false);
      _ChangeSpeedButton();

      Lib.Rend tileRend = gameObject.transform.FindChild("Tile").GetComponent<Lib.Rend>();
      tileRend.visible = false;

      // The mask starts transparent and is faded to alpha 1 during the DarkenBG intro step.
      Lib.SpriteRend bgMaskSprite = gameObject.transform.FindChild("BGMask").GetComponent<Lib.SpriteRend>();
      bgMaskSprite.alpha = 0.0f;

      m_Phase = ePhase.StartStage;

      base.Start();
    }


    /// <summary>
    /// base.Update runs first, and nothing below it runs unless IsMainMode is true, so phases do
    /// not advance while the scene is not in main mode. Exactly one phase handler runs per call,
    /// and the handlers change m_Phase to pick the next one.
    /// </summary>
    public override void Update()
    {
      base.Update();
      // 表示中は更新しない
      if( !IsMainMode() ){
        return;
      }

      // Phase
      if( m_Phase == ePhase.StartStage ){
        // Entry for a new stage, run once; it moves on to StartStageAnim immediately.
        _PhaseStartStage();
      }
      else if( m_Phase == ePhase.StartArea ){
        _PhaseStartArea();
      }
      else if( m_Phase == ePhase.StartStageAnim
          || m_Phase == ePhase.StartAreaAnim
          ){
        // Both intro phases share one step machine; the BannerWait step tells them apart by
        // m_Phase.
        _PhaseStartAnim();
      }
      else if( m_Phase == ePhase.Select ){
        _PhaseSelect();
      }
      else if( m_Phase == ePhase.Move ){
        _PhaseMove();
      }
      else if( m_Phase == ePhase.Attack1st ){
        _PhaseAttack1st();
      }
      else if( m_Phase == ePhase.ItemPlace ){
        _PhaseItemPlace();
      }
      else if( m_Phase == ePhase.ItemUse ){
        _PhaseItemUse();
      }
      else if( m_Phase == ePhase.Enemy ){
        _PhaseEnemy();
      }
      else if( m_Phase == ePhase.StepEnd ){
        _PhaseStepEnd();
      }
      else if( m_Phase == ePhase.EndCheck ){
        _PhaseEndCheck();
      }
      else if( m_Phase == ePhase.End ){
        _PhaseEnd();
      }
    }

    public void OnGUI()
    {
    }
    public override void OnDestroy()
    {
      base.OnDestroy();
    }

    /// <summary>
    /// Opens the hunter inspector for the given unit, also passing the item storage's cart.
    /// </summary>
    public void DisplayInspectorHT(Unit.HunterUnit ht)
    {
      m_InspectHT.Generate(ht,Storage.ItemStorage.GetInstance().cart);
    }
    public void DisplayInspectorEN(Unit.EnemyUnit en)
    {
      m_InspectEN.Generate(en);
    }
    /// <summary>
    /// Reports only the two inspector popups; isOpenPopUp covers the larger set.
    /// </summary>
    public bool IsInspectorOpen()
    {
      if( m_InspectHT.isOpen ){
        return true;
      }
      if( m_InspectEN.isOpen ){
        return true;
      }
      return false;
    }
    //	-------------------------------------------------------------------------

    private void _PhaseStartStage()
    {
      // Moves the item storage into battle and starts the stage on the field, then initializes the
      // tutorial for DataCenter's stage id. It shows the tile already parked at x = -64, so the
      // first TileOutWait check finds it still and swaps in the stage's tile at once.
      Storage.ItemStorage itemStrg = Storage.ItemStorage.GetInstance();

      itemStrg.ToBattle();

      m_FieldMngr.StartStage();
      Tutorial.TutorialManager.GetClass().Init(this,DataCenter.GetInstance().stageID);
      // Passing !IsMischieved into UseItemSpace keeps a persisted flag. If it is set,
      // UseItemSpace(false) shows the overlay at once at 0.1 without animating; if it is not set,
      // UseItemSpace(true) keeps the overlay collapsed.
      if( DataCenter.GetInstance().IsMischieved() ){
        UseItemSpace(false);
      }
      else{
        UseItemSpace(true);
      }

      Lib.Rend tileRend = gameObject.transform.FindChild("Tile").GetComponent<Lib.Rend>();
      tileRend.visible = true;
      Lib.Trans tileTrans = gameObject.transform.FindChild("Tile").GetComponent<Lib.Trans>();
      tileTrans.posX = -64.0f;

      // The stage intro always starts at DispBG, which times the background display before
      // darkening.
      m_Phase = ePhase.StartStageAnim;
      m_StAnimStep = eStartAnimStep.DispBG;
    }
    /// <summary>
    /// Entered from the result popup's NextArea choice when the next area id is the current id + 1.
    /// It starts the area on the field and slides the current tile out to x = -64 at -TILE_SPEED
    /// times the rate. Boss zones show a telop first, and other areas wait directly for the slide
    /// to finish.
    /// </summary>
    private void _PhaseStartArea()
    {
      m_FieldMngr.StartArea();

      Lib.Rend tileRend = gameObject.transform.FindChild("Tile").GetComponent<Lib.Rend>();
      tileRend.visible = true;
      Lib.Trans tileTrans = gameObject.transform.FindChild("Tile").GetComponent<Lib.Trans>();
      tileTrans.dstPosX = -64.0f;
      tileTrans.speedPosX = -TILE_SPEED*Storage.Option.GetInstance().battleSpeedRate;

      m_Phase = ePhase.StartAreaAnim;
      if( ZenbeZo.ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID).areaType == ZenbeZo.eAreaType.BossZone ){
        m_StAnimStep = eStartAnimStep.DisplayTelop;
      }
      else{
        m_StAnimStep = eStartAnimStep.TileOutWait;
      }
    }
    /// <summary>
    /// One step runs per call. Wait steps leave the step unchanged until their condition holds, so
    /// the sequence advances over several Update calls. Stage intro path: DispBG, DarkenBG,
    /// SubStage popup or telop, tile out/in, banner, optional appear effect, End.
    /// </summary>
    private void _PhaseStartAnim()
    {
      if( m_StAnimStep == eStartAnimStep.DispBG ){
        // Background time is shortened by faster battle speed, for example 1.0 / 2 = 0.5 seconds
        // at double speed.
        float seconds = DISP_BG_TIME/Storage.Option.GetInstance().battleSpeedRate;
        Lib.Alarm.GetClass().Set(START_ANIM_ALARM,seconds);
        m_StAnimStep = eStartAnimStep.DispBGEnd;
      }
      else if( m_StAnimStep == eStartAnimStep.DispBGEnd ){
        // Once the alarm no longer reports remaining time, the mask fades toward alpha 1 at a
        // speed scaled by the rate.
        if( !Lib.Alarm.GetClass().IsRest(START_ANIM_ALARM) ){
          Lib.SpriteRend bgMaskSprite = gameObject.transform.FindChild("BGMask").GetComponent<Lib.SpriteRend>();
          bgMaskSprite.dstAlpha = 1.0f;
          bgMaskSprite.speedAlpha = DARKEN_BG_SPEED * Storage.Option.GetInstance().battleSpeedRate;
          m_StAnimStep = eStartAnimStep.DarkenBG;
        }
      }
      else if( m_StAnimStep == eStartAnimStep.DarkenBG ){
        // The darkening mask must finish before any popup appears; boss zones then skip the
        // sub-stage popup and show the telop.
        Lib.SpriteRend bgMaskSprite = gameObject.transform.FindChild("BGMask").GetComponent<Lib.SpriteRend>();
        if( bgMaskSprite.isAnimated ){
          // Wait
        }
        else{
          ZenbeZo.stStageData data = ZenbeZo.ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID);
          if( data.areaType != ZenbeZo.eAreaType.BossZone ){
            m_StAnimStep = eStartAnimStep.DisplaySubStage;
          }
          else{
            m_StAnimStep = eStartAnimStep.DisplayTelop;
          }
        }
      }
      else if( m_StAnimStep == eStartAnimStep.DisplaySubStage ){
        // Generate opens the popup, and the next step polls isOpen until it closes.
        m_SubStage.Generate(DataCenter.GetInstance().stageID);
        m_StAnimStep = eStartAnimStep.DisplaySubStageEnd;
      }
      else if( m_StAnimStep == eStartAnimStep.DisplaySubStageEnd ){
        if( !m_SubStage.isOpen ){
          m_StAnimStep = eStartAnimStep.TileOutWait;
        }
      }
      else if( m_StAnimStep == eStartAnimStep.DisplayTelop ){
        m_Telop.Generate(DataCenter.GetInstance().stageID,false);
        m_StAnimStep = eStartAnimStep.DisplayTelopWait;
      }
      else if( m_StAnimStep == eStartAnimStep.DisplayTelopWait ){
        // Both the field input check and the telop's own push check must succeed, so a touch is
        // ignored while the telop is not ready to accept it.
        bool isTouched = m_FieldMngr.InputCheck_Telop();
        if( isTouched && m_Telop.DisplayPushed() ){
          m_StAnimStep = eStartAnimStep.DisplayTelopEnd;
        }
      }
      else if( m_StAnimStep == eStartAnimStep.DisplayTelopEnd ){
        if( !m_Telop.isOpen ){
          m_StAnimStep = eStartAnimStep.TileOutWait;
        }
      }
      else if( m_StAnimStep == eStartAnimStep.TileOutWait ){
        // Waits for the slide-out from _PhaseStartArea, or passes at once after _PhaseStartStage
        // parked the tile. Then it loads the stage's tile texture, jumps the tile to x = 64 and
        // slides it left to 0.
        Lib.Trans tileTrans = gameObject.transform.FindChild("Tile").GetComponent<Lib.Trans>();
        if( tileTrans.isAnimated ){
        }
        else{
          ZenbeZo.stStageData data = ZenbeZo.ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID);
          // A tile type not matched in _ChangeTile leaves the previously loaded texture.
          _ChangeTile(data.tileType);
          tileTrans.posX = 64.0f;
          tileTrans.dstPosX = 0.0f;
          tileTrans.speedPosX = -TILE_SPEED*Storage.Option.GetInstance().battleSpeedRate;
          m_StAnimStep = eStartAnimStep.TileInWait;
        }
      }
      else if( m_StAnimStep == eStartAnimStep.TileInWait ){
        // When the tile has arrived, the round state is computed for this stage before the banner
        // is chosen, because the banner and later music read DataCenter.roundState.
        Lib.Trans tileTrans = gameObject.transform.FindChild("Tile").GetComponent<Lib.Trans>();
        if( tileTrans.isAnimated ){
        }
        else{
          // バナー演出
          BattleCalc.CalcRoundState(DataCenter.GetInstance().stageID);
          ZenbeZo.stStageData data = ZenbeZo.ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID);
          // Zone banners take priority over round-state banners; a normal area with neither
          // TreasureChance nor SurpriseAttack shows no banner, and BannerWait then passes as soon
          // as the manager reports no animation.
          if( data.areaType == ZenbeZo.eAreaType.MonsterZone ){
            m_BannerMngr.Display(Overlay.eBannerType.MonsterZone);
          }
          else if( data.areaType == ZenbeZo.eAreaType.BossZone ){
            m_BannerMngr.Display(Overlay.eBannerType.BossZone);
          }
          else{
            if( DataCenter.GetInstance().roundState == DataCenter.eRoundState.TreasureChance ){
              m_BannerMngr.Display(Overlay.eBannerType.TreasureChance);
            }
            else if( DataCenter.GetInstance().roundState == DataCenter.eRoundState.SurpriseAttack ){
              m_BannerMngr.Display(Overlay.eBannerType.SurpriseAttack);
            }
          }

          m_StAnimStep = eStartAnimStep.BannerWait;
        }
      }
      else if( m_StAnimStep == eStartAnimStep.BannerWait ){
        // Only the two round-state banners are hidden explicitly here; the zone banners get no
        // Undisplay call in this class.
        if( !m_BannerMngr.IsAnimating() ){
          // バナー演出
          if( DataCenter.GetInstance().roundState == DataCenter.eRoundState.TreasureChance ){
            m_BannerMngr.Undisplay(Overlay.eBannerType.TreasureChance);
          }
          else if( DataCenter.GetInstance().roundState == DataCenter.eRoundState.SurpriseAttack ){
            m_BannerMngr.Undisplay(Overlay.eBannerType.SurpriseAttack);
          }

          // The stage and area intros share these steps, so m_Phase picks which field-ready call
          // applies; any other phase is asserted against.
          if( m_Phase == ePhase.StartStageAnim ){
            m_FieldMngr.ReadyStage();
          }
          else if( m_Phase == ePhase.StartAreaAnim ){
            m_FieldMngr.ReadyArea();
          }
          else{
            Lib.Debugger.Assert(false);
          }

          // Boss zones and surprise attacks play an appear effect that must finish before the turn
          // starts; other rounds go straight to End.
          ZenbeZo.stStageData data = ZenbeZo.ZenbeZoManager.GetStageData(DataCenter.GetInstance().stageID);
          if( data.areaType == ZenbeZo.eAreaType.BossZone ){
            m_FieldMngr.AppearEffect_Boss();
            m_StAnimStep = eStartAnimStep.AppearEffectWait;
          }
          else if( DataCenter.GetInstance().roundState == DataCenter.eRoundState.SurpriseAttack ){
            m_FieldMngr.AppearEffect_Active();
            m_StAnimStep = eStartAnimStep.AppearEffectWait;
          }
          else{
            m_StAnimStep = eStartAnimStep.End;
          }
        }
      }
      else if( m_StAnimStep == eStartAnimStep.AppearEffectWait ){
        if( !m_FieldMngr.IsPlayAppearEffect() ){
          m_StAnimStep = eStartAnimStep.End;
        }
      }
      else if( m_StAnimStep == eStartAnimStep.End ){
        // Sets up the battle and the first turn, readies the tutorial and starts the music that
        // fits the area and round state, then hands control to player selection.
        m_BattleMngr.InitBattle();
        m_FieldMngr.StartTurn();
        Tutorial.TutorialManager.GetClass().ReadyMyTurn(this);
        _MainBGMStart();

        m_Phase = ePhase.Select;
      }
    }

    private void _PhaseSelect()
    {
      // The tutorial updates every Select call. While it is talking, only a tutorial tap is acted
      // on and direction or item input is ignored.
      Tutorial.TutorialManager.GetClass().UpdateMyTurn();
      FieldManager.stInputInfo input = m_FieldMngr.InputCheck();
      if( Tutorial.TutorialManager.GetClass().IsTalk() ){
        if( input.isTutorialTap ){
          Tutorial.TutorialManager.GetClass().AdvanceMyTurn(this);
        }
      }
      else
      if( input.dir != Common.Define.eDir.None ){
        // A swipe direction ends the player's turn without an item: actors are listed and the move
        // starts, then _PhaseMove polls it.
        Tutorial.TutorialManager.GetClass().CheckAction(this,input.dir);
        m_FieldMngr.EndTurn(false);
        m_FieldMngr.SetActorList();
        m_BattleMngr.StartMove();
        m_Phase = ePhase.Move;
      }
      else if( input.itemID != 0 ){
        // SmokeBall and TrumpetShell need a yes/no confirmation instead of square selection; their
        // callbacks return the phase to Select when the player cancels.
        if( input.itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.SmokeBall) ){
          Msg.MsgSender.GetInstance().SendItemPlaceMsg(input.itemID);
          m_Alert.Generate(Alert.AlertPopUp.eType.YesNo,"煙玉を使用して\n都へ緊急帰還します。\n本当によろしいですか？\n(今いる狩場での戦利品は\n手に入りません)",_SmokeBallCallback);
          m_Phase = ePhase.ItemPlace;
        }
        else if( input.itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.TrumpetShell) ){
          Msg.MsgSender.GetInstance().SendItemPlaceMsg(input.itemID);
          m_Alert.Generate(Alert.AlertPopUp.eType.YesNo,"\n法螺貝を使用して\n猟師達を再配置します。\n本当によろしいですか？",_TrumpetShellCallback);
          m_Phase = ePhase.ItemPlace;
        }
        else{
          // Other items show the squares they can be placed on, and _PhaseItemPlace waits for a
          // square or another item button.
          m_FieldMngr.DisplayFieldSquare(input.itemID);

          Msg.MsgSender.GetInstance().SendItemPlaceMsg(input.itemID);

          m_Phase = ePhase.ItemPlace;
        }
      }
    }
    private void _PhaseMove()
    {
      // When the move is finished the attack starts, but _CheckGoEndPhase can move straight to
      // StepEnd if the map is already cleared or the game is over.
      if( m_BattleMngr.UpdateMove() ){
        m_BattleMngr.StartAttack();
        m_Phase = ePhase.Attack1st;
        _CheckGoEndPhase();
      }
    }
    private void _PhaseAttack1st()
    {
      // After the attack the enemies are listed and act, unless _CheckGoEndPhase overrides the
      // phase with StepEnd.
      if( m_BattleMngr.UpdateAttack() ){
        m_FieldMngr.SetEnemyList();
        m_BattleMngr.StartEnemy();
        m_Phase = ePhase.Enemy;
        _CheckGoEndPhase();
      }
    }
    private void _PhaseItemPlace()
    {
      // A square id >= 0 means a target was chosen. Otherwise a valid item id means an item button
      // was pressed again or changed, and with neither the phase stays and waits.
      FieldManager.stInputInfo input = m_FieldMngr.InputCheck_ItemPlace();
      if( input.squareID >= 0 ){
        Tutorial.TutorialManager.GetClass().CheckAction(m_FieldMngr.selectedItemID,input.squareID);
        m_FieldMngr.ClearFieldSquare();
        m_BattleMngr.StartItem();

        m_FieldMngr.ResetPushedButton();
        m_FieldMngr.DisplayActIcon(false);
        m_Phase = ePhase.ItemUse;
      }
      else if( ZenbeZo.ZenbeZoManager.IsCorrectID(input.itemID,ZenbeZo.eType.Item) ){
        // A negative pushed-item index means the pressed button was released, so placement is
        // cancelled and the turn restarts in Select.
        if( m_FieldMngr.pushedItemIdx < 0 ){
          m_FieldMngr.ClearFieldSquare();
          Msg.MsgSender.GetInstance().SendTurnStartMsg(m_FieldMngr);
          m_Phase = ePhase.Select;
        }
        else if( input.itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.SmokeBall) ){
          m_FieldMngr.ClearFieldSquare();
          Msg.MsgSender.GetInstance().SendItemPlaceMsg(input.itemID);
          m_Alert.Generate(Alert.AlertPopUp.eType.YesNo,"煙玉を使用して\n都へ緊急帰還します。\n本当によろしいですか？\n(今いる狩場での戦利品は\n手に入りません)",_SmokeBallCallback);
        }
        else if( input.itemID == ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.TrumpetShell) ){
          m_FieldMngr.ClearFieldSquare();
          Msg.MsgSender.GetInstance().SendItemPlaceMsg(input.itemID);
          m_Alert.Generate(Alert.AlertPopUp.eType.YesNo,"\n法螺貝を使用して\n猟師達を再配置します。\n本当によろしいですか？",_TrumpetShellCallback);
        }
        else{
          // Pressing a different normal item just redraws the target squares for it and stays in
          // ItemPlace.
          m_FieldMngr.DisplayFieldSquare(input.itemID);
          Msg.MsgSender.GetInstance().SendItemPlaceMsg(input.itemID);
        }
      }
    }
    private void _PhaseItemUse()
    {
      // When the item effect is finished, the selected item's isTurnEnd flag decides the path: an
      // item that ends the turn goes to the enemy phase, and any other item returns to Select with
      // the action icon shown again.
      if( m_BattleMngr.UpdateItem() ){
        if( ZenbeZo.ZenbeZoManager.GetItemData(m_FieldMngr.selectedItemID).isTurnEnd ){
          m_FieldMngr.EndTurn(true);
          m_FieldMngr.SetEnemyList();
          m_BattleMngr.StartEnemy();

          m_Phase = ePhase.Enemy;
        }
        else{
          m_FieldMngr.DisplayActIcon(true);
          Msg.MsgSender.GetInstance().SendTurnStartMsg(m_FieldMngr);
          m_Phase = ePhase.Select;
        }
      }
    }
    private void _PhaseEnemy()
    {
      // After the enemies act, tutorial stages pick the next tutorial step from whether the
      // player's action was correct; the icon is redisplayed only when that call returns true.
      if( m_BattleMngr.UpdateEnemy() ){
        m_BattleMngr.StartStepEnd();

        if( Tutorial.TutorialManager.GetClass().IsTutorial() ){
          bool isUpdateIcon = false;
          if( Tutorial.TutorialManager.GetClass().isCorrect ){
            isUpdateIcon = Tutorial.TutorialManager.GetClass().ReadyMyTurn_End(this);
          }
          else{
            isUpdateIcon = Tutorial.TutorialManager.GetClass().ReadyMyTurn_Miss(this);
          }
          if( isUpdateIcon ){
            m_FieldMngr.DisplayActIcon(true);
          }
        }
        m_Phase = ePhase.StepEnd;
      }
    }

    private void _PhaseStepEnd()
    {
      // Tutorial talk blocks the end of the step; UpdateStepEnd is only polled once talking is
      // over.
      Tutorial.TutorialManager.GetClass().UpdateMyTurn();
      if( Tutorial.TutorialManager.GetClass().IsTalk() ){
        FieldManager.stInputInfo input = m_FieldMngr.InputCheck_StepEnd();
        if( input.isTutorialTap ){
          Tutorial.TutorialManager.GetClass().AdvanceMyTurn(this);
        }
      }
      else{
        // In tutorials the action icon is hidden and, when requested, the tutorial units are
        // placed again before the step-end update runs.
        if( Tutorial.TutorialManager.GetClass().IsTutorial() ){
          m_FieldMngr.DisplayActIcon(false);
          if( Tutorial.TutorialManager.GetClass().isReplaceTarget ){
            m_FieldMngr.ReplaceTutorialUnit();
          }
        }
        if( m_BattleMngr.UpdateStepEnd() ){
          m_Phase = ePhase.EndCheck;
        }
      }
    }
    private void _PhaseEndCheck()
    {
      // Waits for the message window to finish drawing, so clear, game over or continue is only
      // decided after the last battle message is shown.
      Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();
      if( msgWindow.isDraw ){
        // メッセージ描画中
      }
      else{
        // A map clear is checked before game over, so a state that reports both is treated as a
        // clear.
        if( m_BattleMngr.IsMapClear() ){
          // クリア
          Tutorial.TutorialManager.GetClass().GoNextStep();
          Tutorial.TutorialManager.GetClass().ReadyMyTurn(this);

          m_Phase = ePhase.End;
          m_EdAnimStep = eEndAnimStep.DisplayPreTextCheck;
        }
        else if( m_BattleMngr.IsGameOver() ){
          // ゲームオーバー
          m_Phase = ePhase.End;
          // Game over skips the pre-text checks and goes straight to the popup step.
          m_EdAnimStep = eEndAnimStep.PopUp;
        }
        else{
          // 継続
          m_FieldMngr.StartTurn();
          // Continuing starts a new turn and moves the tutorial forward one step before returning
          // to Select.
          Tutorial.TutorialManager.GetClass().GoNextStep();
          Tutorial.TutorialManager.GetClass().ReadyMyTurn(this);
          m_Phase = ePhase.Select;
        }
      }
    }
    private void _PhaseEnd()
    {
      // Runs the ending step machine; the tutorial is updated every call and the stage data is
      // read each time.
      Tutorial.TutorialManager.GetClass().UpdateMyTurn();
      ushort stageID = DataCenter.GetInstance().stageID;
      ZenbeZo.stStageData data = ZenbeZo.ZenbeZoManager.GetStageData(stageID);

      // Chooses the ending path once. A boss zone whose boss was killed shows the closing telop.
      // PrairieA_1 or PrairieA_2 whose event flag (1 or 2) is not set shows a tutorial board.
      // Everything else goes to the popup.
      if( m_EdAnimStep == eEndAnimStep.DisplayPreTextCheck ){
        if( data.areaType == ZenbeZo.eAreaType.BossZone
            && DataCenter.GetInstance().IsBossKilled() ){
          m_EdAnimStep = eEndAnimStep.DisplayTelop;
        }
        else if(
              stageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieA_1)
              && !Storage.ProcessManager.GetInstance().ChkEventFlag(1)
              ){
          m_EdAnimStep = eEndAnimStep.DisplayTutorial;
        }
        else if(
              stageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieA_2)
              && !Storage.ProcessManager.GetInstance().ChkEventFlag(2)
              ){
          m_EdAnimStep = eEndAnimStep.DisplayTutorial;
        }
        else{
          m_EdAnimStep = eEndAnimStep.PopUp;
        }
      }
      else if( m_EdAnimStep == eEndAnimStep.DisplayTelop ){
        // true marks the telop as the closing one, unlike the intro telop, which passes false.
        m_Telop.Generate(DataCenter.GetInstance().stageID,true);
        m_EdAnimStep = eEndAnimStep.DisplayTelopWait;
      }
      else if( m_EdAnimStep == eEndAnimStep.DisplayTelopWait ){
        // Same touch rule as the intro telop: field input and the telop's push check must both
        // succeed.
        bool isTouched = m_FieldMngr.InputCheck_Telop();
        if( isTouched && m_Telop.DisplayPushed() ){
          m_EdAnimStep = eEndAnimStep.DisplayTelopEnd;
        }
      }
      else if( m_EdAnimStep == eEndAnimStep.DisplayTelopEnd ){
        if( !m_Telop.isOpen ){
          m_EdAnimStep = eEndAnimStep.PopUp;
        }
      }
      else if( m_EdAnimStep == eEndAnimStep.DisplayTutorial ){
        // PrairieA_1 gets the GetItem board and PrairieA_2 the GameOver board; no event flag is
        // set in this class.
        if( stageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieA_1) ){
          m_TutorialBoard.Generate(Tutorial.TutorialBoardPopUp.eType.GetItem);
        }
        else if(	stageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.PrairieA_2) ){
          m_TutorialBoard.Generate(Tutorial.TutorialBoardPopUp.eType.GameOver);
        }
        m_EdAnimStep = eEndAnimStep.DisplayTutorialWait;
      }
      else if( m_EdAnimStep == eEndAnimStep.DisplayTutorialWait ){
        if( !m_TutorialBoard.isOpen ){
          m_EdAnimStep = eEndAnimStep.PopUp;
        }
      }
      else if( m_EdAnimStep == eEndAnimStep.PopUp ){
        // Clearing the map also fades the weather back to Sunny before the result popup opens.
        // Game over passes IsAllDead to the popup.
        if( m_BattleMngr.IsMapClear() ){
          ChangeWeather(eWeather.Sunny);
          m_Result.Generate(this);
        }
        else if( m_BattleMngr.IsGameOver() ){
          m_GameOver.Generate(this,m_BattleMngr.IsAllDead());
        }

        // The end music starts after the popup is generated, and the step then waits in PopUpWait.
        _EndBGMStart();

        m_EdAnimStep = eEndAnimStep.PopUpWait;
      }
      else if( m_EdAnimStep == eEndAnimStep.PopUpWait ){
        // Only game over is advanced here. A clear is left to the result popup's callback, which
        // resets m_EdAnimStep to None.
        if( m_BattleMngr.IsGameOver() ){
          bool isTouched = m_FieldMngr.InputCheck_GameOver();
          if( isTouched ){
            if( m_GameOver.DisplayPushed(this,m_BattleMngr.IsAllDead()) ){
              // None matches no branch in Update, so the scene stops dispatching phases once the
              // game-over popup accepts the touch.
              m_Phase = ePhase.None;
            }
          }
        }
      }
    }

    //	-------------------------------------------------------------------------
    public void UseItemSpace(bool isEnable)
    {
      // Raises or lowers the overlay that covers the item area and enables its collider, which
      // blocks touches, keeping DataCenter's persisted flag in step. Enabling always collapses the
      // overlay and clears the flag if set. Disabling with the flag already set shows it at 0.1 at
      // once. Disabling without the flag grows it from 0 to 0.1 in 0.005 steps and sets the flag.
      Lib.Trans itemUnable = gameObject.transform.FindChild("ItemUnable").GetComponent<Lib.Trans>();
      BoxCollider2D collider = gameObject.transform.FindChild("ItemUnable").GetComponent<BoxCollider2D>();
      if( isEnable ){
        if( DataCenter.GetInstance().IsMischieved() ){
          itemUnable.scaleY = 0.0f;
          collider.enabled = false;
          DataCenter.GetInstance().SetMischieved(false);
        }
        else{
          itemUnable.scaleY = 0.0f;
          collider.enabled = false;
        }
      }
      else{
        if( DataCenter.GetInstance().IsMischieved() ){
          itemUnable.scaleY = 0.1f;
          collider.enabled = true;
        }
        else{
          itemUnable.scaleY = 0.0f;
          itemUnable.dstScaleY = 0.1f;
          itemUnable.speedScaleY = 0.005f;
          collider.enabled = true;
          DataCenter.GetInstance().SetMischieved(true);
        }
      }
    }

    /// <summary>
    /// The weather lives in DataCenter, not in the scene.
    /// </summary>
    public eWeather GetWeather()
    {
      return DataCenter.GetInstance().GetWeather();
    }
    /// <summary>
    /// Called from Awake to put the weather back to Sunny and hide the overlay at once, without a
    /// fade.
    /// </summary>
    public void ResetWeather()
    {
      DataCenter.GetInstance().ChangeWeather( eWeather.Sunny );
      Lib.SpriteRend weatherRend = gameObject.transform.FindChild("Weather").GetComponent<Lib.SpriteRend>();
      weatherRend.alpha = 0.0f;
    }
    /// <summary>
    /// A weather other than Sunny loads its overlay texture and fades it in from 0 to 1. Sunny
    /// fades the overlay out only when the weather being replaced was not Sunny. Both speeds scale
    /// with the battle speed rate.
    /// </summary>
    public void ChangeWeather(eWeather weather)
    {
      if( weather != eWeather.Sunny ){
        Lib.SpriteRend weatherRend = gameObject.transform.FindChild("Weather").GetComponent<Lib.SpriteRend>();

        // A value not matched here keeps whichever weather texture was last loaded, but the
        // fade-in still runs.
        switch(weather){
          case eWeather.Rain:    weatherRend.LoadSingle("Hunting/Stage/MapTextures/RainMap"); break;
          case eWeather.Mist:    weatherRend.LoadSingle("Hunting/Stage/MapTextures/MistMap"); break;
          case eWeather.AcidRain:    weatherRend.LoadSingle("Hunting/Stage/MapTextures/AcidRainMap"); break;
          case eWeather.Storm:    weatherRend.LoadSingle("Hunting/Stage/MapTextures/StormMap"); break;
          case eWeather.Pink:    weatherRend.LoadSingle("Hunting/Stage/MapTextures/PinkMap"); break;
          case eWeather.Cherry:    weatherRend.LoadSingle("Hunting/Stage/MapTextures/CherryMap"); break;
          case eWeather.Brizzard:    weatherRend.LoadSingle("Hunting/Stage/MapTextures/BrizzardMap"); break;
          case eWeather.VenomMist:    weatherRend.LoadSingle("Hunting/Stage/MapTextures/VenomMistMap"); break;
        }
        weatherRend.alpha = 0.0f;
        weatherRend.dstAlpha = 1.0f;
        weatherRend.speedAlpha = WEATHER_SPEED * Storage.Option.GetInstance().battleSpeedRate;
      }
      else{
        // This check reads the previous weather, which is why DataCenter is only updated at the
        // end of the method.
        if( DataCenter.GetInstance().GetWeather() != eWeather.Sunny ){
          Lib.SpriteRend weatherRend = gameObject.transform.FindChild("Weather").GetComponent<Lib.SpriteRend>();
          weatherRend.alpha = 1.0f;
          weatherRend.dstAlpha = 0.0f;
          weatherRend.speedAlpha = -WEATHER_SPEED * Storage.Option.GetInstance().battleSpeedRate;
        }
      }

      // Recorded after the visual change, so the Sunny branch above could compare against the old
      // value.
      DataCenter.GetInstance().ChangeWeather( weather );
    }
    public void DisplayLastAttackEffect()
    {
      // Flashes the effect layer fully opaque and fades it out at a fixed step that, unlike the
      // other fades, is not scaled by the battle speed.
      Lib.SpriteRend bgEffect = gameObject.transform.FindChild("BGEffect").GetComponent<Lib.SpriteRend>();
      bgEffect.alpha = 1.0f;
      bgEffect.dstAlpha = 0.0f;
      bgEffect.speedAlpha = -0.02f;
    }

    //	-------------------------------------------------------------------------

    public FieldManager fieldMngr{ get{ return m_FieldMngr; } }
    /// <summary>
    /// Exposes the managers and the status window to code that holds this scene.
    /// </summary>
    public BattleManager battleManager{ get{ return m_BattleMngr; } }
    public StatusWindow statusWindow{ get{ return m_StatusWindow; } }

    //	---------

    protected override void _LoadGraphics()
    {
      // Preloads every texture and atlas the scene can display, including all weather overlays and
      // tile colors, so later LoadSingle or LoadAtlas calls can find them.
      Lib.TextureResource.Load("Tutorial/Textures/TutorialBG");
      Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard00_00");
      Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard00_01");
      Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard00_02");
      Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard01_00");
      Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard01_01");
      Lib.TextureResource.Load("Tutorial/Textures/TutorialBoard01_02");
      Lib.TextureResource.Load("Tutorial/Textures/TutorialBoardCanvas");
      Lib.TextureResource.LoadAtlas("Alert/Textures/AlertPopUpParts");
      Lib.TextureResource.LoadAtlas("Common/Textures/PrizeIconList");
      Lib.TextureResource.LoadAtlas("Common/Textures/TalkWindow");
      Lib.TextureResource.LoadAtlas("Hunting/Effect/Textures/BattleEffectList");
      Lib.TextureResource.LoadAtlas("Hunting/Effect/Textures/ExAttackEffectList");
      Lib.TextureResource.LoadAtlas("Hunting/Effect/Textures/LastAttackEffect");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/ExResultPopUp");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/GameOverPopUpParts");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/InspectENPopUp");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/InspectENPopUpParts");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/InspectHTPopUp");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/ItemList");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/MainWindow");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/ResultPopUp");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/ResultPopUpParts");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/StarvationPopUpParts");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/Textures/SwipeArrow");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/AcidRainMap");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/BrizzardMap");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/CherryMap");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/MistMap");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/PinkMap");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/RainMap");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/StageMask");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/Storm");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/SubAreaName00");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/SubAreaName01");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/SubAreaName02");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/TileBlack");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/TileGray");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/TileRed");
      Lib.TextureResource.LoadAtlas("Hunting/Stage/MapTextures/VenomMistMap");
      Lib.TextureResource.LoadAtlas("Hunting/Unit/Textures/AbnormalIconList");
      Lib.TextureResource.LoadAtlas("Hunting/Unit/Textures/BattleIconList");
      Lib.TextureResource.LoadAtlas("Hunting/Unit/Textures/EnemyList");
      Lib.TextureResource.LoadAtlas("Hunting/Unit/Textures/EnemyList2");
      Lib.TextureResource.LoadAtlas("Hunting/Unit/Textures/HunterList");
      Lib.TextureResource.LoadAtlas("Hunting/Unit/Textures/TrapList");
      Lib.TextureResource.LoadAtlas("Overlay/Banner/Textures/BannerBG");
      Lib.TextureResource.LoadAtlas("Tutorial/Textures/TutorialBoardParts");
      Lib.TextureResource.LoadAtlas("Tutorial/Textures/TutorialLight");
    }
    protected override void _UnloadGraphics()
    {
      // Clears the whole texture resource cache rather than unloading each path one by one.
      Lib.TextureResource.Clear();
    }

    protected override void _LoadSound()
    {
      // Reads the static start stage, as Start does, and registers area music in slot 0, boss
      // music in slot 1, and fixed tracks in slots 2–5. _MainBGMStart and _EndBGMStart play by
      // these slot numbers, so the slots must stay in step.
      ushort stageID = GetStartStage();
      ZenbeZo.eStageType stageType = ZenbeZo.ZenbeZoManager.GetStageType(stageID);
      int subStageNo = ZenbeZo.ZenbeZoManager.GetSubStageIdx(stageID);
      // Slot 0 is the area's music; SnowMountain sub-stage 3 and MoonCity sub-stages above 1 use a
      // different track from the rest of their stage type.
      switch( stageType ){
        case ZenbeZo.eStageType.Tutorial: Lib.Audio.GetClass().RegistBGM(0,"Cave","Sound/BGM/Cave"); break;
        case ZenbeZo.eStageType.Prairie: Lib.Audio.GetClass().RegistBGM(0,"Prairie","Sound/BGM/Prairie"); break;
        case ZenbeZo.eStageType.Forest: Lib.Audio.GetClass().RegistBGM(0,"Forest","Sound/BGM/Forest"); break;
        case ZenbeZo.eStageType.Desert: Lib.Audio.GetClass().RegistBGM(0,"Desert","Sound/BGM/Desert"); break;
        case ZenbeZo.eStageType.Beach: Lib.Audio.GetClass().RegistBGM(0,"Beach","Sound/BGM/Beach"); break;
        case ZenbeZo.eStageType.SnowMountain:
          if( subStageNo != 3 ){
            Lib.Audio.GetClass().RegistBGM(0,"SnowMountain","Sound/BGM/SnowMountain");
          }
          else{
            Lib.Audio.GetClass().RegistBGM(0,"Heaven","Sound/BGM/Heaven");
          }
          break;
        case ZenbeZo.eStageType.YokaiTemple: Lib.Audio.GetClass().RegistBGM(0,"YokaiTemple","Sound/BGM/YokaiTemple"); break;
        case ZenbeZo.eStageType.MysteriousValley: Lib.Audio.GetClass().RegistBGM(0,"MysteriousValley","Sound/BGM/MysteriousValley"); break;
        case ZenbeZo.eStageType.SilkRoad: Lib.Audio.GetClass().RegistBGM(0,"SilkRoad","Sound/BGM/SilkRoad"); break;
        case ZenbeZo.eStageType.MoonCity:
          if( subStageNo <= 1 ){
            Lib.Audio.GetClass().RegistBGM(0,"MoonCity","Sound/BGM/MoonCity");
          }
          else{
            Lib.Audio.GetClass().RegistBGM(0,"MoonCity2","Sound/BGM/MoonCity2");
          }
          break;
      }

      // Slot 1 depends on the sub-stage index and then the stage type. MoonCity at index 2
      // registers the LeaderBoss file under the name "MiddleBoss". A stage type not listed for
      // that index, for example Tutorial at index 1, leaves slot 1 unregistered.
      switch( subStageNo ){
        case 0: {
          switch( stageType ){
            case ZenbeZo.eStageType.Tutorial:
            case ZenbeZo.eStageType.Prairie:
            case ZenbeZo.eStageType.Forest:
            case ZenbeZo.eStageType.Desert:
            case ZenbeZo.eStageType.Beach:
            case ZenbeZo.eStageType.SnowMountain:
            case ZenbeZo.eStageType.YokaiTemple:
            case ZenbeZo.eStageType.MysteriousValley:
            case ZenbeZo.eStageType.SilkRoad:
              Lib.Audio.GetClass().RegistBGM(1,"MiddleBoss","Sound/BGM/MiddleBoss");
              break;
            case ZenbeZo.eStageType.MoonCity:
              Lib.Audio.GetClass().RegistBGM(1,"MiddleBoss","Sound/BGM/LeaderBoss");
              break;
          }
          }break;
        case 1: {
          switch( stageType ){
            case ZenbeZo.eStageType.Prairie:
            case ZenbeZo.eStageType.YokaiTemple:
            case ZenbeZo.eStageType.MysteriousValley:
            case ZenbeZo.eStageType.SilkRoad:
              Lib.Audio.GetClass().RegistBGM(1,"MiddleBoss","Sound/BGM/MiddleBoss");
              break;
            case ZenbeZo.eStageType.Forest:
            case ZenbeZo.eStageType.Desert:
            case ZenbeZo.eStageType.Beach:
            case ZenbeZo.eStageType.SnowMountain:
            case ZenbeZo.eStageType.MoonCity:
              Lib.Audio.GetClass().RegistBGM(1,"MiddleBoss","Sound/BGM/LeaderBoss");
              break;
          }
          }break;
        case 2: {
          switch( stageType ){
            case ZenbeZo.eStageType.Prairie:
            case ZenbeZo.eStageType.Forest:
            case ZenbeZo.eStageType.Desert:
            case ZenbeZo.eStageType.Beach:
            case ZenbeZo.eStageType.SnowMountain:
            case ZenbeZo.eStageType.YokaiTemple:
            case ZenbeZo.eStageType.MysteriousValley:
            case ZenbeZo.eStageType.SilkRoad:
              Lib.Audio.GetClass().RegistBGM(1,"GreatBoss","Sound/BGM/GreatBoss");
              break;
            case ZenbeZo.eStageType.MoonCity:
              Lib.Audio.GetClass().RegistBGM(1,"MiddleBoss","Sound/BGM/LeaderBoss");
              break;
          }
          }break;
        case 3: {
          switch( stageType ){
            case ZenbeZo.eStageType.Prairie:
            case ZenbeZo.eStageType.Beach:
              Lib.Audio.GetClass().RegistBGM(1,"GreatBoss","Sound/BGM/GreatBoss");
              break;
            case ZenbeZo.eStageType.Desert:
            case ZenbeZo.eStageType.SnowMountain:
            case ZenbeZo.eStageType.MysteriousValley:
            case ZenbeZo.eStageType.SilkRoad:
              Lib.Audio.GetClass().RegistBGM(1,"LastBoss","Sound/BGM/LastBoss");
              break;
            case ZenbeZo.eStageType.MoonCity:
              Lib.Audio.GetClass().RegistBGM(1,"LastBoss2","Sound/BGM/LastBoss2");
              break;
          }
          }break;
      }

      // Slot 2 also serves MonsterZone areas in _MainBGMStart, slot 3 also serves tutorial stage
      // A_4, and slots 4 and 5 are the result and game-over tracks.
      Lib.Audio.GetClass().RegistBGM(2,"TreasureChance","Sound/BGM/TreasureChance");
      Lib.Audio.GetClass().RegistBGM(3,"SurpriseAttack","Sound/BGM/SurpriseAttack");
      Lib.Audio.GetClass().RegistBGM(4,"Result","Sound/BGM/Result");

      Lib.Audio.GetClass().RegistBGM(5,"GameOver","Sound/BGM/GameOver");

      // Sound effects are registered by name with -1 as their slot; _UnloadSound must list the
      // same names, or entries remain registered after the scene ends.
      Lib.Audio.GetClass().RegistSE(-1,"DecideSE","Sound/SE/DecideSE");
      Lib.Audio.GetClass().RegistSE(-1,"CancelSE","Sound/SE/CancelSE");
      Lib.Audio.GetClass().RegistSE(-1,"OpenSE","Sound/SE/OpenSE");
      Lib.Audio.GetClass().RegistSE(-1,"CloseSE","Sound/SE/CloseSE");
      Lib.Audio.GetClass().RegistSE(-1,"TabSE","Sound/SE/TabSE");

      Lib.Audio.GetClass().RegistSE(-1,"ActChangeSE","Sound/SE/ActChangeSE");
      Lib.Audio.GetClass().RegistSE(-1,"MoveSE","Sound/SE/MoveSE");

      Lib.Audio.GetClass().RegistSE(-1,"LuckyBannerSE","Sound/SE/LuckyBannerSE");
      Lib.Audio.GetClass().RegistSE(-1,"UnluckyBannerSE","Sound/SE/UnluckyBannerSE");
      Lib.Audio.GetClass().RegistSE(-1,"EatSE","Sound/SE/EatSE");
      Lib.Audio.GetClass().RegistSE(-1,"MadSE","Sound/SE/MadSE");
      Lib.Audio.GetClass().RegistSE(-1,"BearTrapSE","Sound/SE/BearTrapSE");
      Lib.Audio.GetClass().RegistSE(-1,"IceFloorSE","Sound/SE/IceFloorSE");
      Lib.Audio.GetClass().RegistSE(-1,"HoleSE","Sound/SE/HoleSE");

      Lib.Audio.GetClass().RegistSE(-1,"SummonSE","Sound/SE/SummonSE");
      Lib.Audio.GetClass().RegistSE(-1,"AppearSE","Sound/SE/AppearSE");

      Lib.Audio.GetClass().RegistSE(-1,"SlingShotSE","Sound/SE/SlingShotSE");
      Lib.Audio.GetClass().RegistSE(-1,"BowSE","Sound/SE/BowSE");
      Lib.Audio.GetClass().RegistSE(-1,"GunSE","Sound/SE/GunSE");
      Lib.Audio.GetClass().RegistSE(-1,"FireSE","Sound/SE/FireSE");
      Lib.Audio.GetClass().RegistSE(-1,"ThunderSE","Sound/SE/ThunderSE");
      Lib.Audio.GetClass().RegistSE(-1,"ResistSE","Sound/SE/ResistSE");
      Lib.Audio.GetClass().RegistSE(-1,"RockSE","Sound/SE/RockSE");
      Lib.Audio.GetClass().RegistSE(-1,"PeckerSE","Sound/SE/PeckerSE");

      Lib.Audio.GetClass().RegistSE(-1,"HitSE","Sound/SE/HitSE");
      Lib.Audio.GetClass().RegistSE(-1,"CriticalSE","Sound/SE/CriticalSE");

      Lib.Audio.GetClass().RegistSE(-1,"RecoverySE","Sound/SE/RecoverySE");
      Lib.Audio.GetClass().RegistSE(-1,"PowerUpSE","Sound/SE/PowerUpSE");
      Lib.Audio.GetClass().RegistSE(-1,"PowerDownSE","Sound/SE/PowerDownSE");
      Lib.Audio.GetClass().RegistSE(-1,"EscapeSE","Sound/SE/EscapeSE");
      Lib.Audio.GetClass().RegistSE(-1,"PrizeSE","Sound/SE/PrizeSE");

      Lib.Audio.GetClass().RegistSE(-1,"TransformSE","Sound/SE/TransformSE");

      Lib.Audio.GetClass().RegistSE(-1,"SulfurBallSE","Sound/SE/SulfurBallSE");
      Lib.Audio.GetClass().RegistSE(-1,"DigSE","Sound/SE/DigSE");
      Lib.Audio.GetClass().RegistSE(-1,"TrumpetShellSE","Sound/SE/TrumpetShellSE");
      Lib.Audio.GetClass().RegistSE(-1,"ExplosionSE","Sound/SE/ExplosionSE");

      Lib.Audio.GetClass().RegistSE(-1,"MoonLightSE","Sound/SE/MoonLightSE");
      Lib.Audio.GetClass().RegistSE(-1,"MoonShadowSE","Sound/SE/MoonShadowSE");
      Lib.Audio.GetClass().RegistSE(-1,"ShiningSE","Sound/SE/ShiningSE");

    }
    protected override void _UnloadSound()
    {
      // Unregisters all six BGM slots whether or not _LoadSound filled slot 1, and then every
      // effect name registered above.
      Lib.Audio.GetClass().UnregistBGM(0);
      Lib.Audio.GetClass().UnregistBGM(1);
      Lib.Audio.GetClass().UnregistBGM(2);
      Lib.Audio.GetClass().UnregistBGM(3);
      Lib.Audio.GetClass().UnregistBGM(4);
      Lib.Audio.GetClass().UnregistBGM(5);
      Lib.Audio.GetClass().UnregistSE("DecideSE");
      Lib.Audio.GetClass().UnregistSE("CancelSE");
      Lib.Audio.GetClass().UnregistSE("OpenSE");
      Lib.Audio.GetClass().UnregistSE("CloseSE");
      Lib.Audio.GetClass().UnregistSE("TabSE");

      Lib.Audio.GetClass().UnregistSE("ActChangeSE");
      Lib.Audio.GetClass().UnregistSE("MoveSE");

      Lib.Audio.GetClass().UnregistSE("LuckyBannerSE");
      Lib.Audio.GetClass().UnregistSE("UnluckyBannerSE");
      Lib.Audio.GetClass().UnregistSE("EatSE");
      Lib.Audio.GetClass().UnregistSE("MadSE");
      Lib.Audio.GetClass().UnregistSE("BearTrapSE");
      Lib.Audio.GetClass().UnregistSE("IceFloorSE");
      Lib.Audio.GetClass().UnregistSE("HoleSE");

      Lib.Audio.GetClass().UnregistSE("SummonSE");
      Lib.Audio.GetClass().UnregistSE("AppearSE");

      Lib.Audio.GetClass().UnregistSE("SlingShotSE");
      Lib.Audio.GetClass().UnregistSE("BowSE");
      Lib.Audio.GetClass().UnregistSE("GunSE");
      Lib.Audio.GetClass().UnregistSE("FireSE");
      Lib.Audio.GetClass().UnregistSE("ThunderSE");
      Lib.Audio.GetClass().UnregistSE("ResistSE");
      Lib.Audio.GetClass().UnregistSE("RockSE");
      Lib.Audio.GetClass().UnregistSE("PeckerSE");

      Lib.Audio.GetClass().UnregistSE("HitSE");
      Lib.Audio.GetClass().UnregistSE("CriticalSE");

      Lib.Audio.GetClass().UnregistSE("RecoverySE");
      Lib.Audio.GetClass().UnregistSE("PowerUpSE");
      Lib.Audio.GetClass().UnregistSE("PowerDownSE");
      Lib.Audio.GetClass().UnregistSE("EscapeSE");
      Lib.Audio.GetClass().UnregistSE("PrizeSE");

      Lib.Audio.GetClass().UnregistSE("TransformSE");

      Lib.Audio.GetClass().UnregistSE("SulfurBallSE");
      Lib.Audio.GetClass().UnregistSE("DigSE");
      Lib.Audio.GetClass().UnregistSE("TrumpetShellSE");
      Lib.Audio.GetClass().UnregistSE("ExplosionSE");

      Lib.Audio.GetClass().UnregistSE("MoonLightSE");
      Lib.Audio.GetClass().UnregistSE("MoonShadowSE");
      Lib.Audio.GetClass().UnregistSE("ShiningSE");
    }
    protected void _MainBGMStart()
    {
      ushort stageID = DataCenter.GetInstance().stageID;
      ZenbeZo.stStageData data = ZenbeZo.ZenbeZoManager.GetStageData(stageID);

      // Tutorial stages choose music by exact stage id: A_1–A_3 use slot 0, A_4 slot 3 and A_Boss
      // slot 1. Another tutorial id plays nothing here.
      if( Tutorial.TutorialManager.GetClass().IsTutorial() ){
        Lib.Audio.stOption option = Lib.Audio.stOption.BGMDefault();
        if( stageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_1) ){
          Lib.Audio.GetClass().PlayBGM(0,Lib.Audio.eBGMChannel.CH0,option);
        }
        else if( stageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_2) ){
          Lib.Audio.GetClass().PlayBGM(0,Lib.Audio.eBGMChannel.CH0,option);
        }
        else if( stageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_3) ){
          Lib.Audio.GetClass().PlayBGM(0,Lib.Audio.eBGMChannel.CH0,option);
        }
        else if( stageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_4) ){
          Lib.Audio.GetClass().PlayBGM(3,Lib.Audio.eBGMChannel.CH0,option);
        }
        else if( stageID == ZenbeZo.ZenbeZoManager.GetStageID(ZenbeZo.eStage.TutorialA_Boss) ){
          Lib.Audio.GetClass().PlayBGM(1,Lib.Audio.eBGMChannel.CH0,option);
        }
      }
      else if( data.areaType == ZenbeZo.eAreaType.BossZone ){
        // Outside tutorials, the area type is checked before the round state, so a boss or monster
        // zone ignores a treasure chance or surprise attack.
        Lib.Audio.stOption option = Lib.Audio.stOption.BGMDefault();
        Lib.Audio.GetClass().PlayBGM(1,Lib.Audio.eBGMChannel.CH0,option);
      }
      else if( data.areaType == ZenbeZo.eAreaType.MonsterZone ){
        Lib.Audio.stOption option = Lib.Audio.stOption.BGMDefault();
        Lib.Audio.GetClass().PlayBGM(2,Lib.Audio.eBGMChannel.CH0,option);
      }
      else if( DataCenter.GetInstance().roundState == DataCenter.eRoundState.TreasureChance ){
        Lib.Audio.stOption option = Lib.Audio.stOption.BGMDefault();
        Lib.Audio.GetClass().PlayBGM(2,Lib.Audio.eBGMChannel.CH0,option);
      }
      else if( DataCenter.GetInstance().roundState == DataCenter.eRoundState.SurpriseAttack ){
        Lib.Audio.stOption option = Lib.Audio.stOption.BGMDefault();
        Lib.Audio.GetClass().PlayBGM(3,Lib.Audio.eBGMChannel.CH0,option);
      }
      else{
        Lib.Audio.stOption option = Lib.Audio.stOption.BGMDefault();
        Lib.Audio.GetClass().PlayBGM(0,Lib.Audio.eBGMChannel.CH0,option);
      }
    }
    protected void _EndBGMStart()
    {
      // End music is played without looping; a tutorial clear stops channel 0 instead of playing
      // the result track.
      if( m_BattleMngr.IsMapClear() ){
        Lib.Audio.stOption option = Lib.Audio.stOption.BGMDefault(false);	//ループしない
        if( Tutorial.TutorialManager.GetClass().IsTutorial() ){
          Lib.Audio.GetClass().StopBGM(Lib.Audio.eBGMChannel.CH0);
        }
        else{
          Lib.Audio.GetClass().PlayBGM(4,Lib.Audio.eBGMChannel.CH0,option);
        }
      }
      else if( m_BattleMngr.IsGameOver() ){
        Lib.Audio.stOption option = Lib.Audio.stOption.BGMDefault(false);	//ループしない
        Lib.Audio.GetClass().PlayBGM(5,Lib.Audio.eBGMChannel.CH0,option);
      }
    }
    protected void _EndBGMStop()
    {
      Lib.Audio.GetClass().StopBGM(Lib.Audio.eBGMChannel.CH0);
    }

    protected override void _GoNextScene(string nextSceneName)
    {
      // Tells the field manager the stage is over before the base class switches scenes.
      m_FieldMngr.EndStage();
      AdMobManager.instance.hide();
      base._GoNextScene(nextSceneName);
    }

    //	---------

    protected void _ResultCallback(ResultPopUp.eNext selected)
    {
      // Stops the ending step machine and the end music first, then acts on the chosen option.
      // NextArea stays in this scene only when the next area id is the current id + 1, and
      // otherwise asks for confirmation. BackHome and the unlock notices store items and leave
      // through _CheckNextScene.
      m_EdAnimStep = eEndAnimStep.None;

      _EndBGMStop();

      switch(selected){
        case ResultPopUp.eNext.NextArea:{
          Msg.MsgSender.GetInstance().ClearMsg();
          Tutorial.TutorialManager.GetClass().GoNextMap();
          ushort nextAreaID = ZenbeZo.ZenbeZoManager.GetNextAreaID(DataCenter.GetInstance().stageID);
          // For example, at stage 10 a next id of 11 restarts the area intro here, and a next id
          // of 20 opens the confirmation alert.
          if( nextAreaID == DataCenter.GetInstance().stageID + 1 ){

            // Staying in the scene moves items to temporary storage and erases the result popup;
            // StartArea then runs the area intro again.
            Tutorial.TutorialManager.GetClass().GoNextStep();
            Storage.ItemStorage.GetInstance().ToTmpStorage();
            m_Result.Erase();
            m_Phase = ePhase.StartArea;
          }
          else{
            m_Alert.Generate(Alert.AlertPopUp.eType.YesNo,"\n狩場のさらに奥へ移動します。\n現れる獲物が強くなりますが、\nそのまま進みますか？",_GoToNewAreaCallback);
          }
          }break;
        case ResultPopUp.eNext.BackHome:{
          Msg.MsgSender.GetInstance().ClearMsg();
          // The scene change is requested first, then the items move through temporary storage
          // into storage and pet storage, and the boost flag is cleared.
          _CheckNextScene();
          Storage.ItemStorage.GetInstance().ToTmpStorage();
          Storage.ItemStorage.GetInstance().ToStorage();
          Storage.ItemStorage.GetInstance().ToPetStorage();
          Storage.ItemStorage.GetInstance().SetAjiBoost(false);
          }break;
        case ResultPopUp.eNext.NextOpen:{
          // All three unlock notices are OK-only alerts that end in _NextOpenCallback, which
          // leaves the scene the same way as BackHome.
          m_Alert.Generate(Alert.AlertPopUp.eType.OK,"\n\n新しい狩場が解放されました！",_NextOpenCallback);
          }break;
        case ResultPopUp.eNext.PetRoomOK:{
          m_Alert.Generate(Alert.AlertPopUp.eType.OK,"\n飼育小屋の清掃が完了しました！\n飼育小屋へはワールドマップから\n遷移する事ができます。",_NextOpenCallback);
          }break;
        case ResultPopUp.eNext.BothOK:{
          m_Alert.Generate(Alert.AlertPopUp.eType.OK,"飼育小屋の清掃が完了しました！\n飼育小屋へはワールドマップから\n遷移する事ができます。\n\n新しい狩場が解放されました！",_NextOpenCallback);
          }break;
      }
    }
    protected void _GameOverCallback()
    {
      // Game over always returns to the world map; after the scene change is requested, the
      // temporary storage is emptied through its game-over path instead of being moved into
      // storage.
      WorldMap.WorldMapScene.ReduceInterstitialCount();
      _GoNextScene("WorldMap");
      Storage.ItemStorage.GetInstance().ToPetStorage();
      Storage.ItemStorage.GetInstance().EmptyTmpStorage_GameOver();
      Storage.ItemStorage.GetInstance().SetAjiBoost(false);
    }
    protected void _InspectHTCallback(string str)
    {
    }
    protected void _InspectENCallback(string str)
    {
    }
    protected void _TutorialBoardCallback(Tutorial.TutorialBoardPopUp.eType type)
    {
    }
    protected void _SmokeBallCallback(bool isYesNo,int value)
    {
      // Yes uses one smoke ball, records the use in the analytics event sequence, and returns to
      // the world map. Prize and treasure lists are cleared before storage is moved, so loot from
      // this area is not kept. No restores the buttons and the Select phase.
      if( isYesNo ){
        ushort itemID = ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.SmokeBall);
        // -1 lowers the remaining count of this item by one in the status window.
        statusWindow.ChangeRestMovItem(itemID,-1);
        Analyze.PlayerAnalyze.GetClass().PostStart();
        Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.UseItem,itemID);
        Analyze.PlayerAnalyze.GetClass().PostEnd();
        WorldMap.WorldMapScene.ReduceInterstitialCount();
        _GoNextScene("WorldMap");
        Storage.ItemStorage.GetInstance().ClearPrizeAndTreasureList();
        Storage.ItemStorage.GetInstance().ToStorage();
        Storage.ItemStorage.GetInstance().ToPetStorage();
        Storage.ItemStorage.GetInstance().SetAjiBoost(false);
      }
      else{
        m_FieldMngr.ResetPushedButton();
        Msg.MsgSender.GetInstance().SendTurnStartMsg(m_FieldMngr);
        m_Phase = ePhase.Select;
      }
    }
    protected void _TrumpetShellCallback(bool isYesNo,int value)
    {
      // Yes uses one trumpet shell, places the hunters again and plays its effect. Both answers
      // then return to Select without ending the turn.
      if( isYesNo ){
        ushort itemID = ZenbeZo.ZenbeZoManager.GetItemID(ZenbeZo.eItem.TrumpetShell);
        statusWindow.ChangeRestMovItem(itemID,-1);
        Analyze.PlayerAnalyze.GetClass().PostStart();
        Analyze.PlayerAnalyze.GetClass().PostEvent(Analyze.eEventType.UseItem,itemID);
        Analyze.PlayerAnalyze.GetClass().PostEnd();
        StageGenerator.ReplaceHunter();
        Lib.Audio.GetClass().PlaySE("TrumpetShellSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
        m_FieldMngr.ResetPushedButton();
        Msg.MsgSender.GetInstance().SendTurnStartMsg(m_FieldMngr);
        m_Phase = ePhase.Select;
      }
      else{
        m_FieldMngr.ResetPushedButton();
        Msg.MsgSender.GetInstance().SendTurnStartMsg(m_FieldMngr);
        m_Phase = ePhase.Select;
      }
    }
    protected void _NextOpenCallback(bool isYesNo,int value)
    {
      // Ignores the answer because only OK alerts use this callback; it leaves the scene the same
      // way as the BackHome result.
      Msg.MsgSender.GetInstance().ClearMsg();
      _CheckNextScene();
      Storage.ItemStorage.GetInstance().ToTmpStorage();
      Storage.ItemStorage.GetInstance().ToStorage();
      Storage.ItemStorage.GetInstance().ToPetStorage();
      Storage.ItemStorage.GetInstance().SetAjiBoost(false);
    }
    protected void _GoToNewAreaCallback(bool isYesNo,int value)
    {
      // Yes stores the next area as the static start stage, with false for the first-stage flag,
      // and reloads the Hunting scene so Start and _LoadSound pick it up. No returns home like
      // BackHome.
      if( isYesNo ){
        ushort nextAreaID = ZenbeZo.ZenbeZoManager.GetNextAreaID(DataCenter.GetInstance().stageID);
        SetStartStage(nextAreaID,false);
        _GoNextScene("Hunting");
        Storage.ItemStorage.GetInstance().ToTmpStorage();
        Storage.ItemStorage.GetInstance().ToStorage();
        Storage.ItemStorage.GetInstance().ToPetStorage();
      }
      else{
        Msg.MsgSender.GetInstance().ClearMsg();
        _CheckNextScene();
        Storage.ItemStorage.GetInstance().ToTmpStorage();
        Storage.ItemStorage.GetInstance().ToStorage();
        Storage.ItemStorage.GetInstance().ToPetStorage();
        Storage.ItemStorage.GetInstance().SetAjiBoost(false);
      }
    }

    private void _ButtonCallback(int id)
    {
      // Button presses are ignored outside main mode, the same gate Update uses.
      if( !IsMainMode() ){
        return;
      }
      eButton button = (eButton)id;
      if( button == eButton.Speed ){
        // Speed toggles between Normal and Fast with a decide or cancel sound, then recomputes the
        // message speed (0.5 times the new rate) and swaps the button sprites. Animations started
        // earlier keep the speed they were given.
        Storage.Option.eBattleSpeed speed = Storage.Option.GetInstance().battleSpeed;
        if( speed == Storage.Option.eBattleSpeed.Normal ){
          Storage.Option.GetInstance().battleSpeed = Storage.Option.eBattleSpeed.Fast;
          Lib.Audio.GetClass().PlaySE("DecideSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
        }
        else{
          Storage.Option.GetInstance().battleSpeed = Storage.Option.eBattleSpeed.Normal;
          Lib.Audio.GetClass().PlaySE("CancelSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
        }
        const float DEF_MSG_SPEED = 0.5f;
        Msg.MsgWindow msgWindow = gameObject.transform.GetComponent<Msg.MsgWindow>();
        msgWindow.msgSpeed = DEF_MSG_SPEED*Storage.Option.GetInstance().battleSpeedRate;

        _ChangeSpeedButton();
      }
      else if( button == eButton.Switch ){
        // Switch flips between the two item pages.
        Lib.Audio.GetClass().PlaySE("DecideSE",Lib.Audio.eSEChannel.All,Lib.Audio.stOption.SEDefault());
        _ChangeItemButton(true);
      }
      else if( m_Phase == ePhase.Select || m_Phase == ePhase.ItemPlace ){
        // Any other id reaches the field manager only in Select or ItemPlace; presses during other
        // phases are dropped.
        m_FieldMngr.ButtonInputCheck(id);
      }
    }

    private void _CheckGoEndPhase()
    {
      // Called right after Move or Attack1st has started the next action. On a map clear or game
      // over it replaces that phase with StepEnd, so the remaining attack or enemy steps are
      // skipped.
      if( m_BattleMngr.IsMapClear() || m_BattleMngr.IsGameOver() ){
        m_BattleMngr.StartStepEnd();
        Tutorial.TutorialManager.GetClass().ReadyMyTurn_End(this);
        m_Phase = ePhase.StepEnd;
      }
    }
    private void _ChangeTile(ZenbeZo.eTileType type)
    {
      // Picks the tile texture for the stage's tile color; null marks an unmatched type, and the
      // sprite then keeps its current texture.
      Lib.SpriteRend sprite = gameObject.transform.FindChild("Tile").FindChild("Square").GetComponent<Lib.SpriteRend>();
      string textureName = null;
      switch(type){
        case ZenbeZo.eTileType.Black:	textureName = "Hunting/Stage/MapTextures/TileBlack";	break;
        case ZenbeZo.eTileType.Red:		textureName = "Hunting/Stage/MapTextures/TileRed";	break;
        case ZenbeZo.eTileType.Gray:	textureName = "Hunting/Stage/MapTextures/TileGray";	break;
      }
      if( textureName != null ){
        sprite.LoadSingle(textureName);
      }
    }
    private void _ChangeSpeedButton()
    {
      // Sets both the normal and pushed sprites from the MainWindow atlas according to the stored
      // battle speed, so the button shows the current setting.
      UI.Button speedButton = gameObject.transform.FindChild("Speed Button").GetComponent<UI.Button>();
      string filePath = "Hunting/Stage/Textures/MainWindow";
      Storage.Option.eBattleSpeed speed = Storage.Option.GetInstance().battleSpeed;
      if( speed == Storage.Option.eBattleSpeed.Normal ){
        Sprite defaultSprite = Lib.TextureResource.LoadAtlas(filePath,"MainWindow_DefNormal");
        Sprite pushedSprite = Lib.TextureResource.LoadAtlas(filePath,"MainWindow_PushedNormal");
        speedButton.defaultSprite = defaultSprite;
        speedButton.pushedSprite = pushedSprite;
      }
      else{
        Sprite defaultSprite = Lib.TextureResource.LoadAtlas(filePath,"MainWindow_DefFast");
        Sprite pushedSprite = Lib.TextureResource.LoadAtlas(filePath,"MainWindow_PushedFast");
        speedButton.defaultSprite = defaultSprite;
        speedButton.pushedSprite = pushedSprite;
      }
    }
    private void _ChangeItemButton(bool isChange)
    {
      // true toggles the page between 0 and 1; false only applies the current page, as Start does.
      if( isChange ){
        if( m_DispItemListNo == 0 ){
          m_DispItemListNo = 1;
        }
        else{
          m_DispItemListNo = 0;
        }
      }

      // The pushed item button is reset before a page change, so a selection on a hidden button
      // does not remain.
      m_FieldMngr.ResetPushedButton();
      // Page 0 enables Item02–Item05 and disables Item06–Item09, and page 1 does the reverse. Each
      // button's touch flag, frame, count label and collider are switched together. Item00 and
      // Item01 are left as they are on both pages.
      if( m_DispItemListNo == 0 ){
        for( int i = 2; i < 6; ++i ){
          string buttonName = "Item" + i.ToString("00");
          UI.Button button = gameObject.transform.FindChild(buttonName).GetComponent<UI.Button>();
          button.touchable = true;
          Lib.SpriteRend sprite = gameObject.transform.FindChild(buttonName).FindChild("Frame").GetComponent<Lib.SpriteRend>();
          sprite.visible = true;
          UI.Label label = gameObject.transform.FindChild(buttonName).FindChild("Num").GetComponent<UI.Label>();
          label.visible = true;
          BoxCollider2D collider = gameObject.transform.FindChild(buttonName).GetComponent<BoxCollider2D>();
          collider.enabled = true;
        }
        for( int i = 6; i < 10; ++i ){
          string buttonName = "Item" + i.ToString("00");
          UI.Button button = gameObject.transform.FindChild(buttonName).GetComponent<UI.Button>();
          button.touchable = false;
          Lib.SpriteRend sprite = gameObject.transform.FindChild(buttonName).FindChild("Frame").GetComponent<Lib.SpriteRend>();
          sprite.visible = false;
          UI.Label label = gameObject.transform.FindChild(buttonName).FindChild("Num").GetComponent<UI.Label>();
          label.visible = false;
          BoxCollider2D collider = gameObject.transform.FindChild(buttonName).GetComponent<BoxCollider2D>();
          collider.enabled = false;
        }
      }
      else{
        for( int i = 2; i < 6; ++i ){
          string buttonName = "Item" + i.ToString("00");
          UI.Button button = gameObject.transform.FindChild(buttonName).GetComponent<UI.Button>();
          button.touchable = false;
          Lib.SpriteRend sprite = gameObject.transform.FindChild(buttonName).FindChild("Frame").GetComponent<Lib.SpriteRend>();
          sprite.visible = false;
          UI.Label label = gameObject.transform.FindChild(buttonName).FindChild("Num").GetComponent<UI.Label>();
          label.visible = false;
          BoxCollider2D collider = gameObject.transform.FindChild(buttonName).GetComponent<BoxCollider2D>();
          collider.enabled = false;
        }
        for( int i = 6; i < 10; ++i ){
          string buttonName = "Item" + i.ToString("00");
          UI.Button button = gameObject.transform.FindChild(buttonName).GetComponent<UI.Button>();
          button.touchable = true;
          Lib.SpriteRend sprite = gameObject.transform.FindChild(buttonName).FindChild("Frame").GetComponent<Lib.SpriteRend>();
          sprite.visible = true;
          UI.Label label = gameObject.transform.FindChild(buttonName).FindChild("Num").GetComponent<UI.Label>();
          label.visible = true;
          BoxCollider2D collider = gameObject.transform.FindChild(buttonName).GetComponent<BoxCollider2D>();
          collider.enabled = true;
        }
      }
    }

    private void _CheckNextScene()
    {
      // Checks the story milestones in order and evaluates only the first one not yet cleared. If
      // Check now marks it cleared, the matching demo (Ending1, TurningPoint2 or Ending2) plays.
      // Otherwise the scene returns to the world map, as it does once all three are cleared.
      if( !Storage.ProcessManager.GetInstance().isClearedMainStory1 ){
        Storage.ProcessManager.GetInstance().Check();
        if( Storage.ProcessManager.GetInstance().isClearedMainStory1 ){
          Demo.DemoScene.SetDemoType(Demo.eDemoType.Ending1);
          _GoNextScene("Demo");
        }
        else{
          WorldMap.WorldMapScene.ReduceInterstitialCount();
          _GoNextScene("WorldMap");
        }
      }
      else if( !Storage.ProcessManager.GetInstance().isClearedMainStory2 ){
        Storage.ProcessManager.GetInstance().Check();
        if( Storage.ProcessManager.GetInstance().isClearedMainStory2 ){
          Demo.DemoScene.SetDemoType(Demo.eDemoType.TurningPoint2);
          _GoNextScene("Demo");
        }
        else{
          WorldMap.WorldMapScene.ReduceInterstitialCount();
          _GoNextScene("WorldMap");
        }
      }
      else if( !Storage.ProcessManager.GetInstance().isClearedMainStory2_2 ){
        Storage.ProcessManager.GetInstance().Check();
        if( Storage.ProcessManager.GetInstance().isClearedMainStory2_2 ){
          Demo.DemoScene.SetDemoType(Demo.eDemoType.Ending2);
          _GoNextScene("Demo");
        }
        else{
          WorldMap.WorldMapScene.ReduceInterstitialCount();
          _GoNextScene("WorldMap");
        }
      }
      else{
        WorldMap.WorldMapScene.ReduceInterstitialCount();
        _GoNextScene("WorldMap");
      }
    }

    // ポップアップ関係
    public bool isOpenPopUp{
      // True if any of the listed popups is open; each reference is tested first, so a missing or
      // destroyed component counts as closed. The alert popup is not part of this check.
      get{
        bool isOpen = false;
        if( m_Result && m_Result.isOpen ){ isOpen = true; }
        if( m_GameOver && m_GameOver.isOpen ){ isOpen = true; }
        if( m_SubStage && m_SubStage.isOpen ){ isOpen = true; }
        if( m_Telop && m_Telop.isOpen ){ isOpen = true; }

        if( m_InspectHT && m_InspectHT.isOpen ){ isOpen = true; }
        if( m_InspectEN && m_InspectEN.isOpen ){ isOpen = true; }
        if( m_TutorialBoard && m_TutorialBoard.isOpen ){ isOpen = true; }
        return isOpen;
      }
    }
  }
}	// namespace Hunting
