/*
 * Specialises the colour animation for sprites. The channel and colour properties inherited from
 * Rend are overridden to read and write SpriteRenderer.color, the sprite's tint, instead of a
 * material colour. As a result Update, Blink and ForceQuit in the base class tint sprites without
 * creating material instances. It also loads a sprite into the SpriteRenderer, either as a single
 * image or by name from an atlas through TextureResource. Child propagation follows the base
 * pattern but visits only children that carry this sprite component.
 */
using UnityEngine;

namespace Lib
{
    public class SpriteRend : Rend
    {
        public SpriteRend() { }

        /// <summary>
        /// 単一のスプライト画像の読み込み
        /// </summary>
        public bool LoadSingle(string filePath)
        {
            // Fails early when there is no SpriteRenderer; on any failure the current sprite stays
            // in place and false is returned.
            SpriteRenderer spRend = GetComponent<SpriteRenderer>();
            if (spRend == null)
            {
                return false;
            }

            // Loading is left to TextureResource.Load, and a null result counts as failure.
            Sprite sprite = TextureResource.Load(filePath);
            if (sprite == null)
            {
                return false;
            }

            spRend.sprite = sprite;

            return true;
        }

        /// <summary>
        /// SpriteAtlas内の複数分割されている画像の読み込み。spriteIdxが0以上の場合は「_番号」を付けた名前で探す
        /// </summary>
        public bool LoadMultiple(string filePath, string spriteName, int spriteIdx = -1)
        {
            // Builds the atlas sprite name: "icon" with index 3 becomes "icon_3", while the
            // default -1, or any negative index, keeps the name unchanged. The result is passed to
            // LoadMulti.
            string fullSpriteName = spriteName;

            if (spriteIdx >= 0)
            {
                fullSpriteName += ("_" + spriteIdx);
            }

            return LoadMulti(filePath, fullSpriteName);
        }

        /// <summary>
        /// SpriteAtlas内の複数分割されている画像内の指定スプライトをフルネームで指定して表示する
        /// </summary>
        public bool LoadMulti(string filePath, string spriteFullName)
        {
            // Same checks as LoadSingle, but the sprite is looked up inside the atlas file by its
            // full name.
            SpriteRenderer spRend = GetComponent<SpriteRenderer>();
            if (spRend == null)
            {
                return false;
            }

            Sprite sprite = TextureResource.LoadAtlas(filePath, spriteFullName);
            if (sprite == null)
            {
                return false;
            }

            spRend.sprite = sprite;

            return true;
        }

        public override UnityEngine.Color color
        {
            get
            {
                // Reads this object's SpriteRenderer tint, or else the first child SpriteRend's
                // colour, and returns white if neither exists. Children that carry only a plain
                // Rend are not consulted.
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    return rend.color;
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        return childRend.color;
                    }
                }

                return UnityEngine.Color.white;
            }

            set
            {
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    // Sets this object's tint and every child SpriteRend's; nothing is clamped
                    // here.
                    rend.color = value;
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        childRend.color = value;
                    }
                }
            }
        }

        public override float red
        {
            get
            {
                // Reads the tint's red, or else the first child SpriteRend's; returns 0 when
                // neither exists.
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    UnityEngine.Color color = rend.color;

                    return (color.r);
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        return (childRend.red);
                    }
                }

                return (0.0f);
            }

            set
            {
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    // The tint is a struct copy: the red value is clamped to 0..1, written into
                    // the copy, and the whole colour is written back.
                    UnityEngine.Color color = rend.color;

                    if (value < 0.0f)
                        value = 0.0f;
                    if (value > 1.0f)
                        value = 1.0f;
                    color.r = value;

                    rend.color = color;
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        // Children get the clamped value only if this object has a SpriteRenderer;
                        // each child clamps again in its own setter.
                        childRend.red = value;
                    }
                }
            }
        }

        /// <summary>
        /// 色（緑属性）
        /// </summary>
        public override float green
        {
            get
            {
                // Same lookup order and 0 fallback as red, for the green channel of the tint.
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    UnityEngine.Color color = rend.color;

                    return (color.g);
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        return (childRend.green);
                    }
                }

                return (0.0f);
            }

            set
            {
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    UnityEngine.Color color = rend.color;

                    if (value < 0.0f)
                        value = 0.0f;
                    if (value > 1.0f)
                        value = 1.0f;
                    color.g = value;

                    rend.color = color;
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        childRend.green = value;
                    }
                }
            }
        }

        /// <summary>
        /// 色（青属性）
        /// </summary>
        public override float blue
        {
            get
            {
                // Same lookup order and 0 fallback as red, for the blue channel of the tint.
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    UnityEngine.Color color = rend.color;

                    return (color.b);
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        return (childRend.blue);
                    }
                }

                return (0.0f);
            }

            set
            {
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    UnityEngine.Color color = rend.color;

                    if (value < 0.0f)
                        value = 0.0f;
                    if (value > 1.0f)
                        value = 1.0f;
                    color.b = value;

                    rend.color = color;
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        childRend.blue = value;
                    }
                }
            }
        }

        /// <summary>
        /// 色（アルファ属性）
        /// </summary>
        public override float alpha
        {
            get
            {
                // Rend.Update writes this property for blinking and alpha fades, so those change
                // the sprite tint's alpha here.
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    UnityEngine.Color color = rend.color;

                    return (color.a);
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        return (childRend.alpha);
                    }
                }

                return (0.0f);
            }

            set
            {
                SpriteRenderer rend = GetComponent<SpriteRenderer>();

                if (rend != null)
                {
                    UnityEngine.Color color = rend.color;

                    if (value < 0.0f)
                        value = 0.0f;
                    if (value > 1.0f)
                        value = 1.0f;
                    // The alpha is clamped to 0..1 before it goes into the tint copy, so a fade
                    // step that overshoots stores the bound instead.
                    color.a = value;

                    rend.color = color;
                }

                foreach (Transform childTrans in this.transform)
                {
                    SpriteRend childRend = childTrans.GetComponent<SpriteRend>();

                    if (childRend != null)
                    {
                        childRend.alpha = value;
                    }
                }
            }
        }

    }

}
