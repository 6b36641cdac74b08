/*
 * Base class for popups: holds the instantiated prefab, the result callback, a generated flag and
 * a step machine that Update drives each frame to scale the prefab's "PopUp" child open and shut
 * through Lib.Trans. A subclass instantiates m_PopUp, sets FLAG_GENERATE and calls _InitAnim; to
 * close, it sets m_Step to CloseReady or calls Close. Opening runs OpenReady, then OpenWait, then
 * None. Closing runs CloseReady, then CloseWait, then Erase and _CallClosed, then None. IsAnimated
 * is true whenever m_Step is not None.
 */
using UnityEngine;

/*
 * popUpBase.cs
 * ポップアップの基本クラス
 */
namespace Scene
{
    public class PopUpBase : MonoBehaviour
    {
        /// <summary>
        /// Ready steps start a Trans animation and Wait steps poll for its end; None means idle,
        /// with input accepted.
        /// </summary>
        protected enum eStep
        {
            None = -1,

            OpenReady,
            OpenWait,

            CloseReady,
            CloseWait,
        }

        private const float POPUP_DEFAULT_SCALE_Y = 1.0f;
        /// <summary>
        /// Speed handed to Lib.Trans; the close step uses its negative to shrink toward 0.
        /// </summary>
        private const float POPUP_SPEED_SCALE_Y  = 0.1f;

        /// <summary>
        /// Bit 30 marks that a popup object exists; isOpen reports it and Erase clears it.
        /// </summary>
        protected const uint FLAG_GENERATE                  = (1 << 30);

        private uint m_Flag = 0;

        protected eStep m_Step = eStep.None;

        protected GameObject m_PopUp = null;

        /// <summary>
        /// Set through the callback property. Subclasses call it with their result, such as a
        /// message, "Yes", "No" or null.
        /// </summary>
        protected System.Action<string> m_SelectedCallback;

        /*
         * public メンバ関数
         */

        // 初回Update前コール
        public virtual void Awake()
        {
            // Stays idle until a subclass calls _InitAnim.
            m_Step = eStep.None;
        }

        // 毎フレームコール
        public virtual void Update()
        {
            switch( m_Step )
            {
                case eStep.None:
                    break;

                case eStep.OpenReady:
                {
                    // Every non-None step looks up "PopUp" again, so m_PopUp must exist whenever
                    // m_Step is not None.
                    Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
                    trans.dstScaleY = POPUP_DEFAULT_SCALE_Y;
                    trans.speedScaleY = POPUP_SPEED_SCALE_Y;
                    Lib.Audio.GetClass().PlaySE("OpenSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                    m_Step = PopUpBase.eStep.OpenWait;
                }
                    break;

                case eStep.OpenWait:
                {
                    Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
                    // Moves to None once Trans reports the scale animation done, which re-enables
                    // input in the subclasses.
                    if (trans.isAnimated == false)
                    {
                        m_Step = PopUpBase.eStep.None;
                    }
                }
                    break;

                case eStep.CloseReady:
                {
                    Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
                    trans.dstScaleY = 0.0f;
                    trans.speedScaleY = -POPUP_SPEED_SCALE_Y;
                    Lib.Audio.GetClass().PlaySE("CloseSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault());
                    m_Step = PopUpBase.eStep.CloseWait;
                }
                    break;

                case eStep.CloseWait:
                {
                    Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
                    if (trans.isAnimated == false)
                    {
                        // The object is destroyed and the flag cleared before _CallClosed, so an
                        // override sees m_PopUp as null and isOpen as false.
                        this.Erase();
                        _CallClosed();
                        m_Step = PopUpBase.eStep.None;
                    }
                }
                    break;
            }
        }

        // 解放時にコール
        public void Erase()
        {
            // Clears the reference and the generated flag together, so isOpen turns false as soon
            // as the object is destroyed.
            GameObject.Destroy(m_PopUp);
            m_PopUp = null;
            this.ResFlag(FLAG_GENERATE);
        }

        // アニメ中かどうか
        public virtual bool IsAnimated()
        {
            // Subclass button handlers use this to drop presses while any open or close step is
            // running.
            if( m_Step != eStep.None )
            {
                return true;
            }

            return false;
        }

        // 閉じるアニメを開始
        public void Close()
        {
            // A close request made during an open or close animation is dropped instead of queued.
            if( this.IsAnimated() == false )
            {
                m_Step = eStep.CloseReady;
            }
        }

        // 初期化
        protected void _InitAnim()
        {
            // 高さを初期化
            Lib.Trans trans = m_PopUp.transform.FindChild("PopUp").GetComponent<Lib.Trans>();
            // Starts the panel flat so the OpenReady step can grow it to full height.
            trans.scaleY = 0.0f;
            m_Step = eStep.OpenReady;
        }

        // 閉じた時にコール
        protected virtual void _CallClosed()
        {
        }

        // フラグを確認
        protected bool ChkFlag(uint flag)
        {
            // True when any bit of the given mask is set.
            return ((m_Flag & flag) > 0) ? true : false;
        }

        // フラグをクリア
        protected void ClrFlag()
        {
            m_Flag = 0;
        }

        // フラグを立てる
        protected void SetFlag(uint flag)
        {
            m_Flag |= flag;
        }

        // フラグを落とす
        protected void ResFlag(uint flag)
        {
            // Clears only the given bits and leaves the rest unchanged.
            m_Flag &= ~flag;
        }

        /*
         * アクセサメンバ関数
         */

        public System.Action<string> callback
        {
            // Write-only: the stored delegate is read only inside the popup classes.
            set
            {
                m_SelectedCallback = value;
            }
        }

        public bool isOpen
        {
            get
            {
                // True from a subclass's SetFlag(FLAG_GENERATE) until Erase, covering the open,
                // idle and closing phases.
                return this.ChkFlag(FLAG_GENERATE);
            }
        }
    }
}
