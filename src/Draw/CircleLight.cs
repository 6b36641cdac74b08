/*
 * Every frame, slides and scales the "_Mask" texture on this object's sprite material so that a
 * circular light follows the center and scale properties set by other code.
 */
using UnityEngine;

namespace Draw
{
	/// <summary>
	/// 円形ライト的に使う
	/// </summary>
	public class CircleLight : MonoBehaviour
	{
		//----------------------------------------------------
		public Vector2 center { get { return m_Center; } set { m_Center = value; } }
		public Vector2 scale { get { return m_Scale; } set { m_Scale = value; } }

		//----------------------------------------------------
		private Vector2	m_Center;
		private Vector2	m_Scale;

		//----------------------------------------------------
		private	static float	LIGHT_RADIUS = 10.0f;

		//----------------------------------------------------
		public void Awake()
		{
			m_Center = Vector2.zero;
			m_Scale = new Vector2(1.0f, 1.0f);
		}
		//----------------------------------------------------
		public void Update()
		{
			SpriteRenderer	sprite = ((Transform)transform).GetComponent<SpriteRenderer>();

			// Example: center (42, 58) with scale 1 gives an offset of ((10-42)/64, (10-58)/96) =
			// (-0.5, -0.5). The 64 and 96 equal Define's display width and height. Both scale
			// components must be non-zero, because they are used as divisors.
			Vector2	offset = new Vector2((LIGHT_RADIUS-m_Center.x/m_Scale.x)/64.0f, (LIGHT_RADIUS-m_Center.y/m_Scale.y)/96.0f);
			sprite.material.SetTextureOffset("_Mask", offset);

			// A scale of 2 sets the texture tiling to 0.5, which draws the mask twice as large.
			Vector2	scale = new Vector2(1.0f/m_Scale.x, 1.0f/m_Scale.y);
			sprite.material.SetTextureScale("_Mask", scale);
		}
		//----------------------------------------------------
	}
}
