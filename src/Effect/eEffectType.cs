using UnityEngine;
using ZenbeZo;

namespace Effect {
	//エフェクト

	public enum eEffectType
	{
		None =-1,

		//DemoEffect
		Attack=0,	//攻撃
		Resist,	//抵抗
		Escape,	//逃走
		Warp,	//ワープ

		Damage,	//ダメージ
		Recovery,	//回復
		PowerUp,	//強化
		AddWindow,	//画面加色
		Throw,	//投石
		ThrowNet,	//投網

		Prize,	//盗む
		Treasure,	//お宝
		Appear,	//出現
		Illusion,	//幻影
		Death,	//死

		State, //特殊状態

		/// <summary>
		/// Num is 16, the count from Attack to State; new effects go above it.
		/// </summary>
		Num
	}
}
