/*
 * On start, stretches the attached GUI texture to cover the full screen in pixels and moves the
 * object to the world origin.
 */
using UnityEngine;

namespace Draw
{
	public class FadeScaleControl : MonoBehaviour
	{
		private void Start()
		{
			//アスペクト調整
			float	w = Screen.width;
			float	h = Screen.height;

			guiTexture.pixelInset = new Rect(0.0f, 0.0f, w, h);
			transform.position = new Vector3(0.0f, 0.0f, 0.0f);
		}
	}
}
