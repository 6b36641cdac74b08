using UnityEngine;

namespace Unit
{	
	// 状態異常
	public enum eAbnormal {
		/// <summary>
		/// Sentinel, distinct from Empty, which means no status effect.
		/// </summary>
		None = -1,

		/// <summary>
		/// 0 is the no-effect state, so a default value reads as Empty.
		/// </summary>
		Empty = 0,				// 状態異常無し

		//ステータス異常
		Fear,				// 恐怖
		Angry,				// 怒り
		DontMove,			// 動けない
		Panic,				// 混乱
		Sleep,				// 眠る
		Venom,				// 毒
		Smell,				// 悪臭
		Blind,				// 盲目
		Ill,				// 病気

		//トラップによる拘束
		SpiderNet,			//クモの巣
		MoonLight,			//月光
		Seal,				//封印

		Charge,				//チャージ

		//武器交換可否
		SlingShotOK,
		BowOK,
		GunOK,

		/// <summary>
		/// Card entries run 17..29 in order.
		/// </summary>
		CardA,
		Card2,
		Card3,
		Card4,
		Card5,
		Card6,
		Card7,
		Card8,
		Card9,
		Card10,
		CardJ,
		CardQ,
		CardK,

		/// <summary>
		/// Count of all entries, 30.
		/// </summary>
		Num,

		//ステータス異常の数
		StatusNum = Charge + 1,
		Max = Num,
	}
}
