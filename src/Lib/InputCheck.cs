/*
 * Tracks one pointer press at a time and turns it into tap, long-press and swipe answers for game
 * code. A single persistent GameObject carries the component; GetInstance and DestroyInstance
 * create or remove it, and a static flag records whether it exists. Each Update picks a
 * per-platform routine from the reported operating system. That routine moves the shared m_Input
 * record through None, Down, Keep and Up while timing the press and tracking its start and end
 * points in world space. GetTap and GetSwipe only read that record, so their answers reflect
 * whatever the latest Update left there.
 */
using UnityEngine;
using System;

namespace Lib
{
    public class InputCheck : MonoBehaviour
    {
        // タッチ時間の上限
        private const float TOUCH_TIME_MAX = 99999.0f;

        // 長押し判定時間
        private const float LONG_TOUCH_BORDER = 0.7f;

        // タッチ終了座標を更新する移動距離の閾値
        private const float THRESHOLD_SWIPE = 20.0f;


        // 汎用フラグ
        private uint m_Flag;

        // 入力情報
        private stInput m_Input = stInput.Default();


        // インスタンス生成フラグ
        private static bool s_bCreated = false;


        //-----------------------------------------------------
        // 生成インスタンス
        //-----------------------------------------------------
        public static GameObject GetInstance()
        {
            GameObject obj;

            // インスタンス既に生成済み
            if (s_bCreated)
            {
                // The object is found again by its name, so it must keep the name "InputCheck" for
                // this lookup and for DestroyInstance to work.
                obj = GameObject.Find("InputCheck");

                return obj;
            }


            // インスタンス生成
            obj = new GameObject("InputCheck");
            // Adding the component makes Unity call Awake, which marks the object to survive scene
            // loads, so the static flag stays in step with the object.
            obj.AddComponent<InputCheck>();

            s_bCreated = true;


            return obj;
        }

        /// <summary>
        /// Does nothing when no instance was created; otherwise destroys the named object and
        /// clears the flag so the next GetInstance builds a fresh one.
        /// </summary>
        public static void DestroyInstance()
        {
            // インスタンス生成済み
            if (s_bCreated)
            {
                GameObject obj = GameObject.Find("InputCheck");

                Destroy(obj);

                s_bCreated = false;
            }
        }



        //-----------------------------------------------------
        // プライベートコンストラクタ・初期化
        //-----------------------------------------------------

        public void Awake()
        {
            // シーン遷移しても消滅しないようにする
            DontDestroyOnLoad(gameObject);
        }

        InputCheck() { }


        /// <summary>
        /// The platform is checked every frame. When the operating system string matches none of
        /// the known names the type is None, m_Input never changes, and GetTap and GetSwipe keep
        /// returning their defaults.
        /// </summary>
        public void Update()
        {
            eInputType inputType = _GetInputType();

            // PC
            if (inputType == eInputType.PC)
            {
                _UpdatePC();
            }
            // Android
            else if (inputType == eInputType.Android)
            {
                _UpdateAndroid();
            }
            // iOS
            else if (inputType == eInputType.iOS)
            {
                _UpdateIOS();
            }
        }


        //-----------------------------------------------------
        // 入力情報を取得する
        //-----------------------------------------------------

        /// <summary>
        /// タップ情報を取得
        /// </summary>
        /// <returns>The tap.</returns>
        public eTap GetTap(Collider2D col = null)
        {
            // On Android a release of the Escape key (the back button) takes priority over any
            // touch result for this call.
            eInputType inputType = _GetInputType();

            if (inputType == eInputType.Android)
            {
                // Android戻るボタン
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    return eTap.Return;
                }
            }

            // 短押し（タッチ完了）判定
            if (m_Input.touchState == eTouchState.Up)
            {
                // Reached only in the Up state, which lasts until this component's next Update
                // resets the record, so a release yields a tap result for about one frame.
                bool is_tap = false;

                // 対象オブジェクトの指定がない場合
                if (col == null)
                {
                    is_tap = true;
                }
                else
                {
                    // タッチ座標の2Dオブジェクトの取得
                    Collider2D begin_col = Physics2D.OverlapPoint(m_Input.touchBegin);
                    // With a target collider, both the press point and the current end point must
                    // hit that same collider. OverlapPoint returns one collider at the point or
                    // null, so pressing on the target and releasing elsewhere gives no tap.
                    Collider2D end_col = Physics2D.OverlapPoint(m_Input.touchEnd);

                    // タッチ開始・タッチ終了時に同じオブジェクトをタッチしている場合
                    if (begin_col == end_col && begin_col == col)
                    {
                        is_tap = true;
                    }
                }

                // Left maps to Yes, Right to No and Center to Reset. A targeted left press counts
                // only if it is released before LONG_TOUCH_BORDER: released after 0.5 s it gives
                // Yes, after 0.8 s it gives None. With no target the press duration is ignored.
                if (is_tap)
                {
                    // 左タップ
                    if (m_Input.touchTarget == eTouchTarget.Left && (col == null || m_Input.touchTime < LONG_TOUCH_BORDER))
                    {
                        return eTap.Yes;
                    }
                    // 右タップ
                    else if (m_Input.touchTarget == eTouchTarget.Right)
                    {
                        return eTap.No;
                    }
                    // 中央タップ
                    else if (m_Input.touchTarget == eTouchTarget.Center)
                    {
                        return eTap.Reset;
                    }
                }
            }

            // 長押し判定
            else if (m_Input.touchTarget == eTouchTarget.Left)
            {
                // 長押し判定（タッチ中）
                if (m_Input.touchState == eTouchState.Keep)
                {
                    // Only the Keep state qualifies here. Long is returned on every call while the
                    // left press stays held past the threshold, not just once.
                    if (m_Input.touchTime >= LONG_TOUCH_BORDER)
                    {
                        bool is_tap = false;

                        // 対象オブジェクトの指定がない場合
                        if (col == null)
                        {
                            is_tap = true;
                        }
                        else
                        {
                            // タッチ座標の2Dオブジェクトの取得
                            Collider2D begin_col = Physics2D.OverlapPoint(m_Input.touchBegin);
                            // touchEnd is the latest tracked point, so the pointer must still be
                            // over the collider it started on.
                            Collider2D end_col = Physics2D.OverlapPoint(m_Input.touchEnd);

                            // タッチ開始・タッチ終了時に同じオブジェクトをタッチしている場合
                            if (begin_col == end_col && begin_col == col)
                            {
                                is_tap = true;
                            }
                        }

                        if (is_tap && m_Input.touchTarget == eTouchTarget.Left)
                        {
                            return eTap.Long;
                        }
                    }
                }
            }

            // Also reached for Up-state releases that miss the target.
            return eTap.None;
        }



        /// <summary>
        /// スワイプ情報を取得
        /// </summary>
        public stSwipe GetSwipe(Collider2D col = null)
        {
            // Starts from the default swipe, which is returned unchanged in the None and Down
            // states, or when the press began outside the target collider.
            stSwipe ret = stSwipe.Default();

            if (m_Input.touchState == eTouchState.Keep ||
                m_Input.touchState == eTouchState.Up)
            {
                // タッチ座標の2Dオブジェクトの取得
                Collider2D begin_col = Physics2D.OverlapPoint(m_Input.touchBegin);

                // 対象オブジェクトの指定がない場合
                if (col == null || col == begin_col)
                {
                    // Only the starting point is tested against the target; the end point may lie
                    // anywhere, so a drag that leaves the object still reports its positions.
                    ret.touchState = m_Input.touchState;
                    ret.touchBegin = m_Input.touchBegin;
                    ret.touchEnd = m_Input.touchEnd;
                }
            }

            return ret;
        }



        //-----------------------------------------------------
        // プラットフォーム限定の入力チェック処理
        //-----------------------------------------------------
        /// <summary>
        /// プラットフォーム毎の入力チェック処理を取得
        /// </summary>
        eInputType _GetInputType()
        {
            // PC
            if (SystemInfo.operatingSystem.Contains("Windows"))
            {
                // Matches by substring of SystemInfo.operatingSystem in this order; Windows and
                // Mac both use the mouse routine.
                return eInputType.PC;
            }
            else if (SystemInfo.operatingSystem.Contains("Mac"))
            {
                return eInputType.PC;
            }
            // Android
            else if (SystemInfo.operatingSystem.Contains("Android"))
            {
                return eInputType.Android;
            }
            // iOS
            else if (SystemInfo.operatingSystem.Contains("iPhone"))
            {
                // Only a string containing "iPhone" selects iOS; anything unmatched falls through
                // to None.
                return eInputType.iOS;
            }

            return eInputType.None;
        }


        /// <summary>
        /// エディタなどでの更新処理
        /// </summary>
        public void _UpdatePC()
        {
            // 新規受付フレーム
            if (m_Input.touchState == eTouchState.None || m_Input.touchState == eTouchState.Up)
            {
                // 入力情報をリセット
                m_Input = stInput.Default();

                // Starting a new press also clears the Up record left from the previous frame.
                // Buttons are scanned from Left to Center, and each enum value is passed as the
                // mouse button index; the first button pressed this frame wins.
                for (eTouchTarget i = eTouchTarget.Left; i <= eTouchTarget.Center; i++)
                {
                    if (Input.GetMouseButtonDown((int)i))
                    {
                        // タッチ開始
                        m_Input.touchState = eTouchState.Down;

                        // タッチ情報
                        m_Input.touchTarget = i;

                        // タッチ情報
                        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        // ScreenToWorldPoint through the main camera returns a Vector3, and
                        // assigning it to a Vector2 drops z. Begin and end start equal, and the
                        // timer restarts.
                        m_Input.touchBegin = pos;
                        m_Input.touchEnd = pos;
                        m_Input.touchTime = 0;

                        break;
                    }
                }
            }
            else if (m_Input.touchState == eTouchState.Down || m_Input.touchState == eTouchState.Keep)
            {
                // タッチ時間を計測
                m_Input.touchTime += Time.deltaTime;
                // Time accumulates while the press is Down or Keep, including the frame of
                // release, and is capped at TOUCH_TIME_MAX.
                if (m_Input.touchTime > TOUCH_TIME_MAX)
                {
                    m_Input.touchTime = TOUCH_TIME_MAX;
                }

                // タッチ完了
                if (Input.GetMouseButtonUp((int)m_Input.touchTarget))
                {
                    // Releasing the tracked button ends the press; the release position replaces
                    // touchEnd only if it is within THRESHOLD_SWIPE of the last tracked point.
                    m_Input.touchState = eTouchState.Up;

                    Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    if (Vector2.Distance(m_Input.touchEnd, pos) <= THRESHOLD_SWIPE)
                    {
                        m_Input.touchEnd = pos;
                    }
                }
                // タッチ中
                else if (Input.GetMouseButton((int)m_Input.touchTarget))
                {
                    // While the button is held the state becomes Keep, and touchEnd follows the
                    // pointer in steps no larger than THRESHOLD_SWIPE.
                    m_Input.touchState = eTouchState.Keep;

                    Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    if (Vector2.Distance(m_Input.touchEnd, pos) <= THRESHOLD_SWIPE)
                    {
                        m_Input.touchEnd = pos;
                    }
                }
                // 別ボタンのタッチ開始
                else
                {
                    // The tracked button is neither released nor held this frame, so another held
                    // button, scanned from Left to Center, becomes a new press starting from
                    // scratch. If no other button is held, the record is left as it is.
                    for (eTouchTarget i = eTouchTarget.Left; i <= eTouchTarget.Center; i++)
                    {
                        // 直前のボタン
                        if (i == m_Input.touchTarget)
                        {
                            continue;
                        }


                        if (Input.GetMouseButton((int)i))
                        {
                            // タッチ開始
                            m_Input.touchState = eTouchState.Down;

                            // タッチ情報
                            m_Input.touchTarget = i;

                            // タッチ情報
                            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            m_Input.touchBegin = pos;
                            m_Input.touchEnd = pos;
                            m_Input.touchTime = 0;

                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Android端末での更新処理
        /// </summary>
        public void _UpdateAndroid()
        {
            // 新規受付フレーム
            if (m_Input.touchState == eTouchState.None || m_Input.touchState == eTouchState.Up)
            {
                // 入力情報をリセット
                m_Input = stInput.Default();

                // タッチ開始
                if (Input.GetMouseButtonDown(0))
                {
                    // タッチ開始
                    m_Input.touchState = eTouchState.Down;

                    // タッチ情報
                    if (Input.touchCount == 1)
                    {
                        // A press starts when Unity's touch-as-mouse button 0 goes down. The
                        // number of fingers down in that same frame picks the target: one gives
                        // Left, two gives Right, and any other count gives Center. The target is
                        // not re-evaluated later in the press.
                        m_Input.touchTarget = eTouchTarget.Left;
                    }
                    else if (Input.touchCount == 2)
                    {
                        m_Input.touchTarget = eTouchTarget.Right;
                    }
                    else
                    {
                        m_Input.touchTarget = eTouchTarget.Center;
                    }

                    // タッチ情報
                    Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Same world-space start as the PC routine: begin and end are equal and the
                    // timer restarts.
                    m_Input.touchBegin = pos;
                    m_Input.touchEnd = pos;
                    m_Input.touchTime = 0;
                }
            }
            else if (m_Input.touchState == eTouchState.Down || m_Input.touchState == eTouchState.Keep)
            {
                // タッチ時間を計測
                m_Input.touchTime += Time.deltaTime;
                if (m_Input.touchTime > TOUCH_TIME_MAX)
                {
                    m_Input.touchTime = TOUCH_TIME_MAX;
                }

                // タッチ完了
                if (Input.GetMouseButtonUp(0))
                {
                    // Release and hold are detected on mouse button 0 only, whatever target the
                    // finger count chose.
                    m_Input.touchState = eTouchState.Up;

                    Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    if (Vector2.Distance(m_Input.touchEnd, pos) <= THRESHOLD_SWIPE)
                    {
                        m_Input.touchEnd = pos;
                    }
                }
                // タッチ中
                else if (Input.GetMouseButton(0))
                {
                    m_Input.touchState = eTouchState.Keep;

                    Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    if (Vector2.Distance(m_Input.touchEnd, pos) <= THRESHOLD_SWIPE)
                    {
                        m_Input.touchEnd = pos;
                    }

                }
            }
        }


        /// <summary>
        /// iOS端末での更新処理
        /// </summary>
        public void _UpdateIOS()
        {
            // 二箇所兼用
            _UpdateAndroid();
        }


        // 汎用ﾌﾗｸﾞ制御
        private bool ChkFlag(uint flag) { return (m_Flag & flag) != 0 ? true : false; }
        /// <summary>
        /// ChkFlag above is true when any bit of its argument is set; ClrFlag zeroes every bit.
        /// </summary>
        private void ClrFlag() { m_Flag = (uint)0; }
        private void SetFlag(uint flag) { m_Flag |= flag; }
        /// <summary>
        /// ResFlag clears only the bits in its argument by ANDing with their complement.
        /// </summary>
        private void ResFlag(uint flag) { m_Flag &= (uint)~flag; }

    }

}
