//	レアリティ
namespace ZenbeZo
{
	public enum eRarity : int
	{
		None = -1,
		Copper = 0,
		Silver,
		Gold,
		Num,
		
		/// <summary>
		/// Active and Boss lie past Num, which is 3, outside the counted range.
		/// </summary>
		Active = 10,
		Boss = 11,
	}
}
