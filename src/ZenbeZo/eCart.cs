/*
 * Lists cart levels Lv1 to Lv50 as values 0 to 49, one less than each level number.
 */
namespace ZenbeZo
{
	public enum eCart : int
	{
		None = -1,	//	ここから
		Lv1 = 0,
		Lv2,
		Lv3,
		Lv4,
		Lv5,
		Lv6,
		Lv7,
		Lv8,
		Lv9,
		Lv10,

		Lv11,
		Lv12,
		Lv13,
		Lv14,
		Lv15,
		Lv16,
		Lv17,
		Lv18,
		Lv19,
		Lv20,

		Lv21,
		Lv22,
		Lv23,
		Lv24,
		Lv25,
		Lv26,
		Lv27,
		Lv28,
		Lv29,
		Lv30,

		Lv31,
		Lv32,
		Lv33,
		Lv34,
		Lv35,
		Lv36,
		Lv37,
		Lv38,
		Lv39,
		Lv40,

		Lv41,
		Lv42,
		Lv43,
		Lv44,
		Lv45,
		Lv46,
		Lv47,
		Lv48,
		Lv49,
		Lv50,

		/// <summary>
		/// Num equals 50, the count of levels.
		/// </summary>
		Num,		//	ここまで
	}
}
