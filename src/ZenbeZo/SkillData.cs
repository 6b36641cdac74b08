/*
 * Holds a fixed table of skill definitions as a static array of stSkillData records, built once
 * when SkillData is first used. Each record takes a numeric code, a boolean flag, a Japanese skill
 * name and a Japanese one-line description. The table has no lookup methods of its own. Callers
 * read entries directly from the array.
 */
namespace ZenbeZo{
	/// <summary>
	/// The struct has no instance fields or methods and serves only as a holder for the static
	/// table. Because Content is a public, non-readonly static array, any code can replace the
	/// array or overwrite its elements, and every reader then sees the change.
	/// </summary>
	public struct SkillData
	{
		/// <summary>
		/// Holds 62 entries, and each code equals 0x8000 plus the entry's own array index, so index
		/// = code - 0x8000. For example, 0x8000+10 (32778) sits at Content[10], and the last entry,
		/// 0x8000+61, sits at Content[61]. Adding or reordering entries keeps this relation only if
		/// the offset stays equal to the position. The boolean is true only for entries 37 to 43,
		/// 59 and 60. Their descriptions name drawbacks, such as damage at turn end, moving one
		/// square per move, or every hit dealing exactly 2 or 3 damage. Every other entry has the
		/// flag false.
		/// </summary>
		public static stSkillData[] Content = new stSkillData[]{
		new stSkillData( 0x8000+0, 	false	,	"攻撃+",				"攻撃が少し上がる"				),
		new stSkillData( 0x8000+1, 	false	,	"命中+",				"命中が少し上がる"				),
		new stSkillData( 0x8000+2, 	false	,	"回避+",				"回避が少し上がる"				),
		new stSkillData( 0x8000+3, 	false	,	"弧を描く",				"味方や障害物を貫通する"			),
		new stSkillData( 0x8000+4, 	false	,	"重撃",					"攻撃対象をのけ反らせる"			),
		new stSkillData( 0x8000+5, 	false	,	"発火",					"炎をまとった攻撃を行う"			),
		new stSkillData( 0x8000+6, 	false	,	"女の敵",				"女性に大ダメージ"				),
		new stSkillData( 0x8000+7, 	false	,	"鬼退治",				"鬼や悪魔に大ダメージ"			),
		new stSkillData( 0x8000+8, 	false	,	"龍殺し",				"龍に大ダメージ"				),
		new stSkillData( 0x8000+9, 	false	,	"反逆者",				"神や天使に大ダメージ"			),
		new stSkillData( 0x8000+10, 	false	,	"会心撃",				"会心が出やすくなる"				),
		new stSkillData( 0x8000+11, 	false	,	"一発勝負",				"会心ダメージが増える"			),
		new stSkillData( 0x8000+12, 	false	,	"加虐",					"獲物を攻撃すると興奮する"			),
		new stSkillData( 0x8000+13, 	false	,	"被虐",					"獲物から攻撃されると興奮する"	),
		new stSkillData( 0x8000+14, 	false	,	"大興奮",				"興奮中 より攻撃が上昇する"		),
		new stSkillData( 0x8000+15, 	false	,	"集中力",				"興奮中 命中や回避が上昇する"		),
		new stSkillData( 0x8000+16, 	false	,	"自動照準",				"命中率が常に一定になる"			),
		new stSkillData( 0x8000+17, 	false	,	"消音",					"射撃音で獲物を驚かせない"		),
		new stSkillData( 0x8000+18, 	false	,	"加護・壱",				"被ダメージを1減らす"			),
		new stSkillData( 0x8000+19, 	false	,	"加護・弐",				"被ダメージを2減らす"			),
		new stSkillData( 0x8000+20, 	false	,	"加護・参",				"被ダメージを3減らす"			),
		new stSkillData( 0x8000+21, 	false	,	"加護・四",				"被ダメージを4減らす"			),
		new stSkillData( 0x8000+22, 	false	,	"加護・伍",				"被ダメージを5減らす"			),
		new stSkillData( 0x8000+23, 	false	,	"仁王弁慶",				"興奮中 被ダメージが減る"			),
		new stSkillData( 0x8000+24, 	false	,	"防犯",					"食料やお金などを奪われない"),
		new stSkillData( 0x8000+25, 	false	,	"耐乱",					"混乱攻撃が無効になる"			),
		new stSkillData( 0x8000+26, 	false	,	"耐眠",					"催眠攻撃が無効になる"			),
		new stSkillData( 0x8000+27, 	false	,	"耐毒",					"毒攻撃が無効になる"				),
		new stSkillData( 0x8000+28, 	false	,	"耐即死",				"即死攻撃が無効になる"			),
		new stSkillData( 0x8000+29, 	false	,	"耐熱",					"火炎攻撃のダメージを減らす"		),
		new stSkillData( 0x8000+30, 	false	,	"忍び足",				"接近しても獲物を驚かせない"		),
		new stSkillData( 0x8000+31, 	false	,	"隠密",					"凶暴な獲物に狙われにくくなる"		),
		new stSkillData( 0x8000+32, 	false	,	"自然回復",				"毎ターン 体力を回復"			),
		new stSkillData( 0x8000+33, 	false	,	"守銭奴",				"戦利品が換金素材のみとなる"		),
		new stSkillData( 0x8000+34, 	false	,	"食物連鎖",				"肉による体力回復量が上昇"		),
		new stSkillData( 0x8000+35, 	false	,	"神の祭儀",				"宝箱に金銀が出やすくなる"		),
		new stSkillData( 0x8000+36, 	false	,	"幸運",					"体力が半分あれば 攻撃を耐える"		),
		new stSkillData( 0x8000+37, 	true	,	"神の束縛",				"ターン終了時 ダメージを受ける"		),
		new stSkillData( 0x8000+38, 	true	,	"鈍足",					"移動毎に1マスしか移動できない"		),
		new stSkillData( 0x8000+39, 	true	,	"貧乏神",				"攻撃する毎 お金を失っていく"		),
		new stSkillData( 0x8000+40, 	true	,	"大食漢",				"攻撃する毎 食料を失っていく"		),
		new stSkillData( 0x8000+41, 	true	,	"絶食",					"肉を食べられなくなる"			),
		new stSkillData( 0x8000+42, 	true	,	"拒否反応",				"薬の効果を受け付けない"			),
		new stSkillData( 0x8000+43, 	true	,	"悪運",					"元気な獲物を 倒しきれない"		),
		new stSkillData( 0x8000+44, 	false	,	"耐幻惑",				"幻惑攻撃が無効になる"			),
		new stSkillData( 0x8000+45, 	false	,	"耐悪臭",				"悪臭攻撃が無効になる"			),
		new stSkillData( 0x8000+46, 	false	,	"耐麻痺",				"移動不可攻撃が無効になる"			),
		new stSkillData( 0x8000+47, 	false	,	"抗体",					"感染攻撃が無効になる"			),
		new stSkillData( 0x8000+48, 	false	,	"毒付加",				"確率で獲物を毒状態にする"			),
		new stSkillData( 0x8000+49, 	false	,	"粘着付加",				"確率で獲物に蜘蛛の巣を張る"		),
		new stSkillData( 0x8000+50, 	false	,	"幻惑付加",				"確率で獲物を幻惑状態にする"		),
		new stSkillData( 0x8000+51, 	false	,	"封印付加",				"確率で獲物を封印状態にする"		),
		new stSkillData( 0x8000+52, 	false	,	"月光付加",				"確率で獲物に月型の傷をつける"		),
		new stSkillData( 0x8000+53, 	false	,	"月光殺",				"月型傷を持つ獲物を一撃で屠る"		),
		new stSkillData( 0x8000+54, 	false	,	"連撃",					"一度に2回ダメージを与える"		),
		new stSkillData( 0x8000+55, 	false	,	"三連撃",				"一度に3回ダメージを与える"		),
		new stSkillData( 0x8000+56, 	false	,	"ハッスル",				"確率で1ターン目溜める状態"		),
		new stSkillData( 0x8000+57, 	false	,	"弱肉強食",				"状態異常の獲物に大ダメージ"		),
		new stSkillData( 0x8000+58, 	false	,	"雨避け",				"雨でも攻撃が弱まらない"			),
		new stSkillData( 0x8000+59, 	true	,	"双子の呪",				"一撃が必ず2ダメージ"			),
		new stSkillData( 0x8000+60, 	true	,	"三子の呪",				"一撃が必ず3ダメージ"			),
		new stSkillData( 0x8000+61, 	false	,	"猟師の鑑",				"プレイしてくれてありがとう！"		)
		};
	}
}
