namespace ZenbeZo
{
	/// <summary>
	/// Skills run 0 to 7, and Num is 8.
	/// </summary>
	public enum eFoodSkill : int
	{
		None = -1,		//	ここから

		Grill = 0,		//	焼く
		Boil,			//	煮る
		Fry,			//	揚げる
		Cut,			//	切る
		Decorate,		//	盛る
		Taste,			//	味見
		Know,			//	知る
		Create,			//	創生

		Num,		//	ここまで
	}
}
