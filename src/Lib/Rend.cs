/*
 * Animates the colour of a renderer and of child objects carrying the same component, either by
 * fading each channel toward a target or by blinking alpha on and off. Callers set dstRed through
 * dstAlpha and speedRed through speedAlpha, or call Blink. Every Update then advances one step
 * unless the pause flag is set, and a running blink holds back the channel fades until it ends.
 * The colour and visibility properties read from this object's own Renderer and fall back to
 * children, and they write to both, so one call tints a whole hierarchy. The colour properties are
 * virtual so a subclass can redirect them to another colour source.
 */
using UnityEngine;

namespace Lib
{
    public class Rend : MonoBehaviour
    {
        /// <summary>
        /// Update ends only blinks whose time is positive, so this negative value keeps blinking
        /// until ForceQuit, Reset or another Blink call.
        /// </summary>
        public const float BLINK_ETERNAL = -1.0f;

        /// <summary>
        /// Bit 0 of m_Flag; while it is set, Update returns before any blink or fade step.
        /// </summary>
        public const uint FLAG_PAUSE = (uint)(1 << 0);

        //--------------------------------------------
        // [private] メンバー変数
        //--------------------------------------------

        float m_BlinkNowTime;	// 時間経過
        float m_BlinkTime;	// 点滅時間（0で停止中、ETERNALで永遠）
        float m_BlinkInterval;	// 点滅間隔
        bool m_bBlinkRetAppear;	// 終了時に表示するか

        /// <summary>
        /// Fade targets, one per channel; black means RGB targets of 0 and an alpha target of 1.
        /// </summary>
        UnityEngine.Color m_DstColor = UnityEngine.Color.black;
        /// <summary>
        /// Signed per-channel fade speeds; zero marks that channel as idle.
        /// </summary>
        UnityEngine.Color m_SpeedColor = new UnityEngine.Color(0, 0, 0, 0);

        /// <summary>
        /// Bit flags; FLAG_PAUSE is the only flag this class defines.
        /// </summary>
        uint m_Flag;



        //--------------------------------------------
        // コンストラクタ
        //--------------------------------------------

        public Rend()
        {
            // Puts fade and blink state back to its initial values; the rendered colour and the
            // pause flag are not touched.
            Reset();
        }

        /// <summary>
        /// Per-frame step: while a blink is active only alpha toggles; otherwise each channel fades
        /// toward its target.
        /// </summary>
        public void Update()
        {
            // ポーズ中
            if (ChkFlag(FLAG_PAUSE))
            {
                return;
            }


            // 点滅中
            if (m_BlinkTime != 0)
            {
                // Blink elapsed time is driven by FPS.DeltaTime() rather than Time.deltaTime.
                m_BlinkNowTime += FPS.DeltaTime();

                // 点滅終了
                if (m_BlinkTime > 0.0f &&
                    m_BlinkNowTime >= m_BlinkTime)
                {
                    // 最後に見えたまま終了
                    if (m_bBlinkRetAppear)
                    {
                        alpha = 1.0f;
                    }
                    // 最後に見えなくして終了
                    else
                    {
                        alpha = 0.0f;
                    }

                    // Clearing m_BlinkTime sends Update back to the fade branch from the next
                    // frame on.
                    m_BlinkNowTime = 0.0f;
                    m_BlinkTime = 0.0f;
                    m_BlinkInterval = 0.0f;
                    m_bBlinkRetAppear = false;
                }
                // 点滅更新中
                else
                {
                    // Counts the whole intervals elapsed; an even count shows the object and an
                    // odd count hides it. Example: with interval 0.1, elapsed 0.25 gives 2, so
                    // alpha is 1; elapsed 0.15 gives 1, so alpha is 0. Alpha is set through the
                    // virtual property, so subclasses decide where it goes.
                    int blinkFreq = (int)(m_BlinkNowTime / m_BlinkInterval);

                    // 点滅間隔ごとにα値を切り替える
                    if ((blinkFreq % 2) == 0)
                    {
                        alpha = 1.0f;
                    }
                    else
                    {
                        alpha = 0.0f;
                    }
                }
            }
            // 変化中
            else
            {
                //-------------------------------
                // 色の変化
                //-------------------------------

                // 赤
                if (this.dstRed != this.red)
                {
                    // 正の
                    if (this.speedRed > 0.0f)
                    {
                        // Steps red by FPS.Value(speedRed). The red setter clamps to 0..1, and
                        // once red reaches or passes the target it snaps to dstRed and the speed
                        // drops to 0. Example: red 0.9, target 1.0 and a step of 0.2 store 1.0,
                        // 1.0 <= 1.0 holds, so red stays 1.0 and speed becomes 0. With speed 0 and
                        // red off target, nothing moves.
                        this.red += FPS.Value(this.speedRed);

                        if (this.dstRed <= this.red)
                        {
                            this.red = this.dstRed;
                            this.speedRed = 0.0f;
                        }
                    }
                    // 負の
                    else if (this.speedRed < 0.0f)
                    {
                        // Negative speed moves red down; the test is mirrored, so overshooting
                        // below the target also snaps back to it.
                        this.red += FPS.Value(this.speedRed);

                        if (this.dstRed >= this.red)
                        {
                            this.red = this.dstRed;
                            this.speedRed = 0.0f;
                        }
                    }
                }
                else
                {
                    // Target already reached, so the channel is marked idle even if a speed was
                    // still set.
                    this.speedRed = 0.0f;
                }

                // 緑
                if (this.dstGreen != this.green)
                {
                    // 正の
                    if (this.speedGreen > 0.0f)
                    {
                        // Green, blue and alpha repeat the red logic, each with its own target and
                        // speed.
                        this.green += FPS.Value(this.speedGreen);

                        if (this.dstGreen <= this.green)
                        {
                            this.green = this.dstGreen;
                            this.speedGreen = 0.0f;
                        }
                    }
                    // 負の
                    else if (this.speedGreen < 0.0f)
                    {
                        this.green += FPS.Value(this.speedGreen);

                        if (this.dstGreen >= this.green)
                        {
                            this.green = this.dstGreen;
                            this.speedGreen = 0.0f;
                        }
                    }
                }
                else
                {
                    this.speedGreen = 0.0f;
                }

                // 青
                if (this.dstBlue != this.blue)
                {
                    // 正の
                    if (this.speedBlue > 0.0f)
                    {
                        this.blue += FPS.Value(this.speedBlue);

                        if (this.dstBlue <= this.blue)
                        {
                            this.blue = this.dstBlue;
                            this.speedBlue = 0.0f;
                        }
                    }
                    // 負の
                    else if (this.speedBlue < 0.0f)
                    {
                        this.blue += FPS.Value(this.speedBlue);

                        if (this.dstBlue >= this.blue)
                        {
                            this.blue = this.dstBlue;
                            this.speedBlue = 0.0f;
                        }
                    }
                }
                else
                {
                    this.speedBlue = 0.0f;
                }

                // アルファ
                if (this.dstAlpha != this.alpha)
                {
                    // 正の
                    if (this.speedAlpha > 0.0f)
                    {
                        // Alpha fades are separate from blinking and run only while no blink is
                        // active.
                        this.alpha += FPS.Value(this.speedAlpha);

                        if (this.dstAlpha <= this.alpha)
                        {
                            this.alpha = this.dstAlpha;
                            this.speedAlpha = 0.0f;
                        }
                    }
                    // 負の
                    else if (this.speedAlpha < 0.0f)
                    {
                        this.alpha += FPS.Value(this.speedAlpha);

                        if (this.dstAlpha >= this.alpha)
                        {
                            this.alpha = this.dstAlpha;
                            this.speedAlpha = 0.0f;
                        }
                    }
                }
                else
                {
                    this.speedAlpha = 0.0f;
                }
            }
        }

        /// <summary>
        /// アニメーションを即座に終了させる
        /// </summary>
        public void ForceQuit()
        {
            // 点滅中
            if (m_BlinkTime != 0)
            {
                // Ends any blink, timed or endless, and leaves alpha at the final value the blink
                // requested.
                m_BlinkNowTime = 0.0f;
                m_BlinkTime = 0.0f;
                m_BlinkInterval = 0.0f;

                // 最後に見えたまま終了
                if (m_bBlinkRetAppear)
                {
                    alpha = 1.0f;
                }
                // 最後に見えなくして終了
                else
                {
                    alpha = 0.0f;
                }

                m_bBlinkRetAppear = false;
            }

            // 赤
            if (this.speedRed != 0.0f)
            {
                // Only channels that are still moving (non-zero speed) jump to their targets; a
                // channel with speed 0 keeps its current value even if it differs from its target.
                this.red = this.dstRed;
                this.speedRed = 0.0f;
            }

            // 緑
            if (this.speedGreen != 0.0f)
            {
                this.green = this.dstGreen;
                this.speedGreen = 0.0f;
            }

            // 青
            if (this.speedBlue != 0.0f)
            {
                this.blue = this.dstBlue;
                this.speedBlue = 0.0f;
            }

            // アルファ
            if (this.speedAlpha != 0.0f)
            {
                this.alpha = this.dstAlpha;
                this.speedAlpha = 0.0f;
            }
        }

        /// <summary>
        /// Restarts the blink clock. A time above 0 is a duration, BLINK_ETERNAL runs until
        /// stopped, and 0 cancels blinking without setting alpha. Fades keep their speeds but do
        /// not advance while the blink runs. bRetAppear chooses alpha 1 or 0 when a timed blink
        /// ends.
        /// </summary>
        public void Blink(float time, float interval, bool bRetAppear)
        {
            m_BlinkNowTime = 0.0f;
            m_BlinkTime = time;
            m_BlinkInterval = interval;
            m_bBlinkRetAppear = bRetAppear;
        }


        /// <summary>
        /// パラメーターのリセット
        /// </summary>
        public void Reset()
        {
            // Restores fade targets and speeds and cancels any blink without applying its final
            // alpha; the displayed colour, the visibility and the pause flag stay as they are.
            this.m_DstColor = UnityEngine.Color.black;
            this.m_SpeedColor = new UnityEngine.Color(0, 0, 0, 0);
            m_BlinkNowTime = 0.0f;
            m_BlinkTime = 0.0f;
            m_BlinkInterval = 0.0f;
            m_bBlinkRetAppear = false;
        }

        /// <summary>
        /// 活動停止
        /// </summary>
        public void Pause()
        {
            // Pause stops only Update; the colour properties can still be set directly while
            // paused.
            SetFlag(FLAG_PAUSE);
        }

        /// <summary>
        /// 活動再開
        /// </summary>
        public void Resume()
        {
            // Clears just the pause bit and leaves other flags alone.
            ResFlag(FLAG_PAUSE);
        }


        // 汎用ﾌﾗｸﾞ制御
        public bool ChkFlag(uint flag) { return (m_Flag & flag) != 0 ? true : false; }
        /// <summary>
        /// ClrFlag clears every bit, including FLAG_PAUSE, so it also lets Update run again.
        /// </summary>
        public void ClrFlag() { m_Flag = (uint)0; }
        public void SetFlag(uint flag) { m_Flag |= flag; }
        /// <summary>
        /// ResFlag clears only the given bits; ChkFlag is true if any of its bits are set.
        /// </summary>
        public void ResFlag(uint flag) { m_Flag &= (uint)~flag; }


        //--------------------------------------------
        // プロパティ
        //--------------------------------------------

        /// <summary>
        /// 表示中か（自身または子のRendererが有効であるか）
        /// 表示設定は全Rendererに対して行う
        /// </summary>
        public bool visible
        {
            get
            {
                // True when this object's own Renderer is enabled, or when any direct child with a
                // Rend reports visible, which checks that child's children in turn. Children
                // without a Rend are skipped together with everything below them.
                Renderer rend = GetComponent<Renderer>();

                if (rend != null)
                {
                    if (rend.enabled)
                    {
                        return true;
                    }
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        if (childRend.visible)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            set
            {
                // Sets this object's Renderer and recurses into each child Rend, so a whole Rend
                // tree switches together.
                Renderer rend = GetComponent<Renderer>();

                if (rend != null)
                {
                    rend.enabled = value;
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        childRend.visible = value;
                    }
                }
            }
        }

        /// <summary>
        /// 色（全体色属性）
        /// </summary>
        public virtual UnityEngine.Color color
        {
            get
            {
                // This object's own Renderer wins. Otherwise the first child with a Rend, in
                // transform order, answers, and white is returned if there is none.
                Renderer rend = GetComponent<Renderer>();

                if (rend != null)
                {
                    // Renderer.material gives this renderer its own material instance, so tinting
                    // does not change other objects that share the asset.
                    return rend.material.color;
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        return childRend.color;
                    }
                }

                return UnityEngine.Color.white;
            }

            set
            {
                Renderer rend = GetComponent<Renderer>();

                if (rend != null)
                {
                    // The same colour goes to this object's material and to every child Rend;
                    // nothing is clamped here, unlike the channel setters.
                    rend.material.color = value;
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        childRend.color = value;
                    }
                }
            }
        }

        public UnityEngine.Color dstColor
        {
            get
            {
                // Raw access to all four fade targets; unlike dstRed and the other channel
                // properties, this setter does not clamp.
                return (this.m_DstColor);
            }

            set
            {
                this.m_DstColor = value;
            }
        }

        public UnityEngine.Color speedColor
        {
            get
            {
                // Raw access to all four fade speeds, with no clamp to -1..1.
                return (this.m_SpeedColor);
            }

            set
            {
                this.m_SpeedColor = value;
            }
        }


        /// <summary>
        /// 色（赤属性）
        /// </summary>
        public virtual float red
        {
            get
            {
                // Reads red from this object's material, or else from the first child Rend;
                // returns 0 when neither exists, whereas the colour getter returns white.
                Renderer rend = GetComponent<Renderer>();
                if (rend != null)
                {
                    UnityEngine.Color color = rend.material.color;

                    return (color.r);
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        return (childRend.red);
                    }
                }

                return (0.0f);
            }

            set
            {
                Renderer rend = GetComponent<Renderer>();

                if (rend != null)
                {
                    // Color is a struct, so the material colour is copied, changed and written
                    // back as a whole.
                    UnityEngine.Color color = rend.material.color;

                    if (value < 0.0f)
                        value = 0.0f;
                    if (value > 1.0f)
                        value = 1.0f;
                    color.r = value;

                    rend.material.color = color;
                }

                // Children receive the clamped value only when this object has a Renderer;
                // otherwise they get the raw value and clamp it in their own setter.
                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        childRend.red = value;
                    }
                }
            }
        }

        public float dstRed
        {
            get
            {
                return (this.m_DstColor.r);
            }

            set
            {
                // Targets are clamped to 0..1, the same range the red setter stores, so a fade
                // target always lies within reach.
                if (value < 0.0f)
                    value = 0.0f;
                if (value > 1.0f)
                    value = 1.0f;
                this.m_DstColor.r = value;
            }
        }

        public float speedRed
        {
            get
            {
                return (this.m_SpeedColor.r);
            }

            set
            {
                // Clamped to -1..1; the sign picks the fade direction in Update.
                if (value < -1.0f)
                    value = -1.0f;
                if (value > 1.0f)
                    value = 1.0f;
                this.m_SpeedColor.r = value;
            }
        }

        /// <summary>
        /// 色（緑属性）
        /// </summary>
        public virtual float green
        {
            get
            {
                // Same lookup order and fallback as red, for the green channel.
                Renderer rend = GetComponent<Renderer>();
                if (rend != null)
                {
                    UnityEngine.Color color = rend.material.color;

                    return (color.g);
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        return (childRend.green);
                    }
                }

                return (0.0f);
            }

            set
            {
                Renderer rend = GetComponent<Renderer>();

                if (rend != null)
                {
                    UnityEngine.Color color = rend.material.color;

                    if (value < 0.0f)
                        value = 0.0f;
                    if (value > 1.0f)
                        value = 1.0f;
                    color.g = value;

                    rend.material.color = color;
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        childRend.green = value;
                    }
                }
            }
        }

        public float dstGreen
        {
            get
            {
                return (this.m_DstColor.g);
            }

            set
            {
                if (value < 0.0f)
                    value = 0.0f;
                if (value > 1.0f)
                    value = 1.0f;
                this.m_DstColor.g = value;
            }
        }

        public float speedGreen
        {
            get
            {
                return (this.m_SpeedColor.g);
            }

            set
            {
                if (value < -1.0f)
                    value = -1.0f;
                if (value > 1.0f)
                    value = 1.0f;
                this.m_SpeedColor.g = value;
            }
        }

        /// <summary>
        /// 色（青属性）
        /// </summary>
        public virtual float blue
        {
            get
            {
                // Same lookup order and fallback as red, for the blue channel.
                Renderer rend = GetComponent<Renderer>();
                if (rend != null)
                {
                    UnityEngine.Color color = rend.material.color;

                    return (color.b);
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        return (childRend.blue);
                    }
                }

                return (0.0f);
            }

            set
            {
                Renderer rend = GetComponent<Renderer>();

                if (rend != null)
                {
                    UnityEngine.Color color = rend.material.color;

                    if (value < 0.0f)
                        value = 0.0f;
                    if (value > 1.0f)
                        value = 1.0f;
                    color.b = value;

                    rend.material.color = color;
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        childRend.blue = value;
                    }
                }
            }
        }

        public float dstBlue
        {
            get
            {
                return (this.m_DstColor.b);
            }

            set
            {
                if (value < 0.0f)
                    value = 0.0f;
                if (value > 1.0f)
                    value = 1.0f;
                this.m_DstColor.b = value;
            }
        }

        public float speedBlue
        {
            get
            {
                return (this.m_SpeedColor.b);
            }

            set
            {
                if (value < -1.0f)
                    value = -1.0f;
                if (value > 1.0f)
                    value = 1.0f;
                this.m_SpeedColor.b = value;
            }
        }

        /// <summary>
        /// 色（アルファ属性）
        /// </summary>
        public virtual float alpha
        {
            get
            {
                // Also read by the blink and fade steps in Update; returns 0 when no Renderer is
                // found anywhere below.
                Renderer rend = GetComponent<Renderer>();
                if (rend != null)
                {
                    UnityEngine.Color color = rend.material.color;

                    return (color.a);
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        return (childRend.alpha);
                    }
                }

                return (0.0f);
            }

            set
            {
                Renderer rend = GetComponent<Renderer>();

                if (rend != null)
                {
                    // While a blink runs, Update writes 0 or 1 here every frame.
                    UnityEngine.Color color = rend.material.color;

                    if (value < 0.0f)
                        value = 0.0f;
                    if (value > 1.0f)
                        value = 1.0f;
                    color.a = value;

                    rend.material.color = color;
                }

                foreach (Transform childTrans in this.transform)
                {
                    Rend childRend = childTrans.GetComponent<Rend>();

                    if (childRend != null)
                    {
                        childRend.alpha = value;
                    }
                }
            }
        }

        public float dstAlpha
        {
            get
            {
                return (this.m_DstColor.a);
            }

            set
            {
                if (value < 0.0f)
                    value = 0.0f;
                if (value > 1.0f)
                    value = 1.0f;
                this.m_DstColor.a = value;
            }
        }

        public float speedAlpha
        {
            get
            {
                return (this.m_SpeedColor.a);
            }

            set
            {
                if (value < -1.0f)
                    value = -1.0f;
                if (value > 1.0f)
                    value = 1.0f;
                this.m_SpeedColor.a = value;
            }
        }


        /// <summary>
        /// True while a timed blink or any channel fade is running. An endless blink has a negative
        /// m_BlinkTime and does not count, and a paused object that was animating still reports
        /// true.
        /// </summary>
        public bool isAnimated
        {
            get
            {
                // 点滅中
                if (m_BlinkTime > 0)
                {
                    return true;
                }

                // 変化中
                // 赤
                if (this.speedRed != 0)
                {
                    return true;
                }

                // 緑
                if (this.speedGreen != 0)
                {
                    return true;
                }

                // 青
                if (this.speedBlue != 0)
                {
                    return true;
                }

                // アルファ
                if (this.speedAlpha != 0)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
