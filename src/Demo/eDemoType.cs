/*
 * Lists demo scenes, with None as -1 and each scene numbered explicitly.
 */
using UnityEngine;
using ZenbeZo;

namespace Demo
{
	public enum eDemoType
	{
		None=-1,
		Opening1=0,
		Ending1=1,
		Opening2=2,
		TurningPoint2=3,
		Ending2=4,

	}
}
