/*
 * Declares view and event categories as enums, numbered from zero in declaration order.
 */
using UnityEngine;
using Analyze;

namespace Analyze
{
	public enum eViewType
	{
		Activity,
	}

	public enum eEventType
	{
		GameEnd1st,
		KOBoss,
		RebuildCart,
		DieUnit,
		WeaponType,
		UseItem,
		RareMonster,
		Ajinotomo,
		Pet,
		MatTicket,
		ItemCode,
		Review,
		Link,
		OfficialSite,
	}
}
