using UnityEngine;

namespace Hunting
{
	// 天気
	public enum eWeather
	{
		/// <summary>
		/// No None or Num entry, so 0 is both the first weather and the default value.
		/// </summary>
		Sunny = 0, 					// 晴れ
		Rain,					// 普通の雨
		Mist,					// 霧
		AcidRain,				// 酸性雨
		Storm,					// 嵐
		Pink,					// 桃色
		Cherry,					// 桜吹雪
		Brizzard,				// 吹雪
		VenomMist,				// 毒霧
	}
}
