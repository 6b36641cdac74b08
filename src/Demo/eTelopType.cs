/*
 * Declares the two telop colour styles, white and red.
 */
using UnityEngine;
using Effect;

namespace Demo
{
	public enum eTelopType
	{
		WhiteTelop,
		RedTelop
	}
}
