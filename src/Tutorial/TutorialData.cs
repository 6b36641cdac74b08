/*
 * Holds the scripted tutorial as static tables, grouped into five chapters. Each stage has opening
 * mentor dialogue, retry dialogue, the command combinations that count as correct (each with the
 * step it leads to and optional closing dialogue), and the placements of hunters, animals and
 * rocks. MainData gathers these stage by stage in play order, with all-null rows between chapters.
 * Static field initializers run in textual order, so every table must be declared above any table
 * that refers to it; otherwise the reference is captured as null.
 */
using ZenbeZo;
using Hunting;
using UnityEngine;
using Unit;
using Common;


namespace Tutorial
{
	/// <summary>
	/// Has no instance members and serves only as a container of static tables. All inline
	/// initializers run once, before a static member is first used, and the ZenbeZoManager ID
	/// lookups in the placement arrays are evaluated at that moment too.
	/// </summary>
	public struct TutorialData
	{
		/// <summary>
		/// Opening dialogue of the first stage. The mentor introduces herself, reads the manual's
		/// chapter on move commands (tap a waiting hunter's icon, then swipe anywhere in a
		/// direction) and asks for the hunter to be moved right. Entries carry text alone, text
		/// with a flags value, or text with two board coordinates and optional flags. Highlight
		/// tags such as &lt;blue&gt; open and close within the same line of text.
		/// </summary>
		public static stConvData[] ConvData00 = 
		{
			new stConvData( "猟師様。\n" +
			                "此度は、行き倒れていたところを\n" +
			                "助けていただき\n" +
			                "誠にありがとうございました。",
			                0x24UL ),
			
			new stConvData( "あっ、申し遅れました。\n" +
			                "私、「御影(みかげ)」と申します。",
			                0x24UL ),
			
			new stConvData( "…まぁ！\n" +
			                "この洞窟へは\n" +
			                "猟師団の団長として\n" +
			                "修行を積みに来られたのですか。",
			                0x24UL ),
			
			new stConvData( "私にも\n" +
			                "何かお手伝いできる事が\n" +
			                "あればよいのですが…",
			                0x24UL ),
			
			new stConvData( "…そうだ！\n" +
			                "団長様がお持ちの教本を\n" +
			                "代わりに読ませていただきますね。",
			                0x24UL ),
			
			new stConvData( "『団長の仕事は\n" +
			                "部下の猟師達に<blue>移動</blue>や<red>攻撃</red>などの\n" +
			                "命令を出す事である。』" ),
			
			new stConvData( "こちらの方々ですわね。",
			                2, 5,
			                0x1000UL ),
			
			new stConvData( "『第一章\u3000<blue>移動</blue>命令の出し方』" ),
			
			new stConvData( "『移動命令を出す方法は\n" +
			                "待機状態となっている\n" +
			                "<green>猟師のアイコンをタップ</green>する。』",
			                0x100UL ),
			
			new stConvData( "『すると、\n" +
			                "<blue>水色のアイコンが表示</blue>される。\n" +
			                "これが移動状態である。』",
			                0x80100UL ),
			
			new stConvData( "『猟師の行動を決めたら\n" +
			                "<green>画面のどこでも良い</green>ので\n" +
			                "<green>任意の方向にスワイプ</green>すると…』",
			                0x1000000UL ),
			
			new stConvData( "『猟師達は\n" +
			                "その方角へ向けて\n" +
			                "<blue>移動を開始</blue>する。』",
			                0x10000000UL ),
			
			new stConvData( "…だそうです。\n" +
			                "試しに、こちらの猟師様を\n" +
			                "<blue>右へ動かして</blue>みましょう。",
			                0x20040101UL )
		};
		
		/// <summary>
		/// Retry dialogue for stage one, restating tap then swipe right. The direction named here
		/// must stay in step with ActData00's Define.eDir.Right.
		/// </summary>
		public static stConvData[] MissData00 =
		{
			new stConvData( "こちらの猟師様を\n" +
			                "右へ移動させてみましょう。",
			                0x100UL ),
			
			new stConvData( "方法は\n" +
			                "<green>猟師様のアイコンをタップ</green>して\n" +
			                "移動状態にしておき…",
			                0x80100UL ),
			
			new stConvData( "<green>右方向へスワイプ</green>、ですね。", 0x10000000UL ),
			new stConvData( "次はきっと、上手く行きますわ。", 0x20000000UL )
		};
		
		/// <summary>
		/// Accepted command for stage one: the first slot moves, the second does nothing, the swipe
		/// goes right, and play advances to Step1_2. The final argument is null here, while the
		/// Clear entries further down pass an EndData array in this position.
		/// </summary>
		public static stActData[] ActData00 = 
		{
			new stActData( HunterUnit.eAct.Move,
			               HunterUnit.eAct.None,
			               Define.eDir.Right,
			               eTutorialStep.Step1_2,
			               null )			
		};
		
		/// <summary>
		/// Board for stage one: the two tutorial hunters at 0,5 and 4,5, the rabbit at 2,0 and
		/// three rocks. The pairs use the same coordinate order as the int pairs in the dialogue
		/// tables. For example, ConvData01 points at 2,0, which is where the rabbit sits.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData00 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 0, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 4, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 2, 0 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 0, 4 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 3, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 5, 5 )
		};
		
		/// <summary>
		/// Second-stage dialogue. It confirms the move and quotes the rule that a hunter keeps
		/// going until it hits something, pointing at 1,5. It then teaches attacking: tap the
		/// moving icon again for the red attack state, then swipe toward the target. The 2,0 pairs
		/// point at the rabbit placed by EnemyData01, and one entry also passes a Vector2 alongside
		/// them.
		/// </summary>
		public static stConvData[] ConvData01 =
		{
			new stConvData( "猟師様は問題なく\n" +
			                "右へ移動されたようですわね。",
			                0x2UL ),
			
			new stConvData( "『猟師たる者\n" +
			                "一度歩みを始めれば\n" +
			                "<blue>何かにぶつかるまで</blue>\n" +
			                "<blue>止まらず突き進む</blue>べし。』",
			                1, 5,
			                0x1000UL ),
			                
			new stConvData( "…だそうですわ。" ),
			
			new stConvData( "『第二章\u3000<red>攻撃</red>命令の出し方』" ),
			
			new stConvData( "心が痛みますが\n" +
			                "こちらの野うさぎを相手に\n" +
			                "攻撃してみましょう。",
			                2, 0 ),
			new stConvData( "まだ私達の方には\n" +
			                "<green>気づいていない</green>みたいですわね。",
			                2, 0,
			                new Vector2( -3f, 3f ),
			                0xC000UL ),
			                
			new stConvData( "『攻撃命令の出し方は\n" +
			                "移動状態になっている\n" +
			                "<green>猟師のアイコン</green>を\n" +
			                "更に<green>タップ</green>すべし。』",
			                0x80100UL ),
			
			new stConvData( "『<red>赤いアイコンが表示</red>されたら\n" +
			                "攻撃状態となる。』",
			                0x100100UL ),
			               
		    new stConvData( "『その後、移動時と同様に\n" +
			                "<green>攻撃したい方向にスワイプ</green>せよ。』",
			                0x2000000UL ),
			
			new stConvData( "猟師様は\n" +
			                "弓をお持ちなのですね。",
			                0x20000100UL ),
			                
			new stConvData( "では、うさぎを狙って\n" +         
			                "<red>攻撃を仕掛けて</red>みましょう。",
			                2, 2,
			                0x62000UL )
		};
		
		/// <summary>
		/// Retry hints for stage two. The upward swipe named here must match ActData01's
		/// Define.eDir.Up, so changing one means changing the other.
		/// </summary>
		public static stConvData[] MissData01 =
		{
			new stConvData( "こちらの猟師様で\n" +
			                 "うさぎを攻撃しましょう。",
			                 0x100UL ),
			
			new stConvData( "<green>猟師様のアイコンをタップ</green>して\n" +
			                "攻撃状態にしておき…",
			                0x100100UL ),
			
			new stConvData( "<green>上方向へスワイプ</green>、ですわね。", 0x2000000UL ),
			new stConvData( "次はきっと、上手く行きますわ。", 0x20000000UL )
		};
		
		/// <summary>
		/// Closing dialogue for stage two, in which the rabbit takes fright and flees instead of
		/// being caught. It must stay declared above ActData01, which captures this reference
		/// during static initialization.
		/// </summary>
		public static stConvData[] EndData01_0 =
		{
			new stConvData( "さすがに身軽ですわね。\n" +
			                "こちらに<green>怯えて</green>\n" +
			                "<green>逃げ出して</green>しまいましたわ。"),
			
			new stConvData( "こういう事もありますわ。\n" +
			                "落ち込まないで下さいね。")
		};
		
		/// <summary>
		/// Attacking upward with the first slot leads to Clear1 and plays EndData01_0. The story
		/// treats this shot as one that scares the rabbit away, so the first clear is reached
		/// through a failed hunt.
		/// </summary>
		public static stActData[] ActData01 = 
		{
			new stActData( HunterUnit.eAct.Attack,
			               HunterUnit.eAct.None,
			               Define.eDir.Up,
			               eTutorialStep.Clear1,
			               EndData01_0 )			
		};
		
		/// <summary>
		/// Stage two starts with TutorialA at 2,5, the cell just before the rock at 3,5. That is
		/// where a rightward move from 0,5 in EnemyData00 stops, so this layout continues the
		/// previous stage's result. The rabbit at 2,0 shares column 2 with the hunter, which
		/// matches the upward attack.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData01 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 2, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 4, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 2, 0 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 0, 4 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 3, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 5, 5 )
		};
		
		/// <summary>
		/// Opens chapter two (MainData row 3). The rabbit is now at 2,2, and the mentor proposes
		/// that the left hunter move up to close in before attacking.
		/// </summary>
		public static stConvData[] ConvData10 =
		{
			new stConvData( "団長様。\n" +
			                "早速、次の獲物が\n" +
			                "見つかったようですわ。",
			                2, 2 ),
			                
			new stConvData( "先程は、性急に事を仕掛けて\n" +
			                "逃げられてしまいましたから…" ),
			                
			new stConvData( "今回は、こちらの猟師様で\n" +
			                "<blue>うさぎに近づいて</blue>から\n" +
			                "仕掛けてみませんか？",
			                0x100UL ),
			                
			new stConvData( "<green>左側の猟師</green>様に\n" +
			                "<blue>上へ向かって</blue>いただく\n" +
			                "というのはいかがでしょう？",
			                0x2000000UL )
		};
		
		/// <summary>
		/// Retry hints for stage 10. The second line again recommends moving the left hunter up,
		/// consistent with both ActData10 entries using Define.eDir.Up.
		/// </summary>
		public static stConvData[] MissData10 =
		{
			new stConvData( "今回は、うさぎに近づいて\n" +
			                "攻撃してみましょう。"),
			
			new stConvData( "<green>左の猟師</green>様を\n" +
			                "<blue>上に移動</blue>させるのが\n" +
			                "良いと思います。",
			                0x2000000UL ),
			
			new stConvData( "次はきっと、上手く行きますわ。", 0x20000000UL )
		};
		
		/// <summary>
		/// Two accepted combinations, both swiping up. Moving both slots leads to Step2_2, while
		/// moving only the first leads to Step2_3. Each combination carries its own next step, so
		/// two different correct inputs branch to different stages.
		/// </summary>
		public static stActData[] ActData10 = 
		{
			new stActData( HunterUnit.eAct.Move,
			               HunterUnit.eAct.Move,
			               Define.eDir.Up,
			               eTutorialStep.Step2_2,
			               null ),
			               
			new stActData( HunterUnit.eAct.Move,
			               HunterUnit.eAct.None,
			               Define.eDir.Up,
			               eTutorialStep.Step2_3,
			               null )			
		};
		
		/// <summary>
		/// Traced with the keep-going-until-blocked rule, moving up from here sends A from 2,5 to
		/// 2,3, stopped by the rabbit at 2,2. B goes from 4,5 to 4,2, stopped by the rock at 4,1.
		/// EnemyData11 starts from exactly these positions.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData10 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 2, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 4, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 2, 2 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 4, 1 )
		};
		
		/// <summary>
		/// Dialogue once hunter A stands beside the rabbit. The animal resists, A turns out to
		/// carry no melee weapon, and the mentor realises A is holding the rabbit with a rope, so
		/// the other hunter should shoot. The 2,3 pair points at TutorialA in EnemyData11.
		/// </summary>
		public static stConvData[] ConvData11 =
		{
			new stConvData( "うさぎと言えど、やはり獣。\n" +
			                "<green>近づくと抵抗</green>されてしまいますね。"),
			                
			new stConvData( "では、猟師様に\n" +
			                "懐刀で攻撃していただいて…",
			                2, 2,
			                0x20800UL ),
			                
			new stConvData( "………えっ？",
			                0x24UL ) ,
			                
			new stConvData( "猟師たる者、\n" +
			                "誇りにかけて\n" +
			                "<green>近接武器など持たない</green>…？",
			                0x24UL ),
			                
			new stConvData( "も、申し訳ございません！\n" +
			                "出過ぎた真似を…！",
			                0x24UL ),
			                
			new stConvData( "先程の猟師様には\n" +
			                "急いで離れ…",
			                0x4UL ),
			                
			new stConvData( "…もしや。\n" +
			                "今、こちらの猟師様は\n" +
			                "<green>うさぎを縄で捕まえて</green>\n" +
			                "いらっしゃるのですか？",
			                2, 3,
			                new Vector2( 0f, 5f ),
			                0x8000UL ),
			                
			new stConvData( "…そうですわ！\n" +
			                "<green>この状態で矢を撃てば</green>\n" +
			                "もしかして!?" ),
			new stConvData( "もう一方の猟師様に\n" +
			                "攻撃をお願いしてみましょう！",
			                0x200UL ),
			                
			new stConvData( "いざ！", 0x8000000UL )
		};
		
		/// <summary>
		/// Retry hints for the shoot-while-held stage. MainData rows 4 and 6 both use this array,
		/// so any edit here changes both stages.
		/// </summary>
		public static stConvData[] MissData11 =
		{
			new stConvData( "こちらの猟師様が\n" +
			                "うさぎを捕縛されていますので",
			                0x100UL ),
			
			new stConvData( "今のうちに、<green>もう一方の猟師様で</green>…", 0x200UL ),
			
			new stConvData( "<red>攻撃を仕掛ければ</red>\n" +
			                "<red>仕留められる</red>気がします。",
			                0x8000000UL ),
			
			new stConvData( "次はきっと、上手く行きますわ。", 0x20000000UL )
		};
		
		/// <summary>
		/// Closing dialogue for chapter two. It covers the meat gained, the food counter at the top
		/// of the screen and the rule that one food is spent per turn. Several entries pass only a
		/// Vector2, with no board coordinates. ActData11 and ActData13 both refer to this array.
		/// </summary>
		public static stConvData[] EndData11_0 =
		{
			new stConvData( "すごい、すごい！\n" +
			                 "おめでとうございます！"),
			
			new stConvData( "…？\n" +
			                "何か、手に入ったご様子ですわ。",
			                new Vector2( 20f, 13.5f ),
			                0x420UL ),
			
			new stConvData( "…まぁ、<yellow>おにく</yellow>！",
			                new Vector2( 20f, 13.5f ),
			                0x420UL ),
			
			new stConvData( "<green>画面上側の表示</green>を見ますと\n" +
			                "猟師団の備蓄食料に\n" +
			                "<yellow>おにく</yellow>が加算されたようですよ。",
			                new Vector2( 9.5f, 82.5f ),
			                0x8020UL ),
			
			new stConvData( "<yellow>『食料が尽きれば</yellow>\n" +
			                "<yellow>狩りを続ける事が出来なくなる。』</yellow>",
			                new Vector2( 9.5f, 82.5f ),
			                0x8020UL ),
			
			new stConvData( "『<yellow>食料は1ターン毎に</yellow>\n" +
			                "<yellow>1つずつ消費</yellow>される。\n" +
			                "残食料には常に注意を払うべし。』",
			                0x24UL ),
			                
			new stConvData( "…との事ですわ。", 0x20UL )
						
		};
		
		/// <summary>
		/// The first slot waits while the second attacks left, leading to Clear2. In EnemyData11,
		/// TutorialB at 4,2 shares row 2 with the rabbit at 2,2 and lies to its right, so a
		/// leftward shot travels toward it while A at 2,3 keeps holding it.
		/// </summary>
		public static stActData[] ActData11 = 
		{
			new stActData( HunterUnit.eAct.Wait,
			               HunterUnit.eAct.Attack,
			               Define.eDir.Left,
			               eTutorialStep.Clear2,
			               EndData11_0 )			
		};
		
		/// <summary>
		/// Layout after both hunters moved up in stage 10. A is at 2,3 right next to the rabbit,
		/// and B is at 4,2 below the rock at 4,1.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData11 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 2, 3 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 4, 2 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 2, 2 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 4, 1 )
		};
		
		/// <summary>
		/// The first nine lines are identical to ConvData11. Only the last differs: it asks the
		/// second hunter to move up first, because in EnemyData12 it is still at 4,5 and cannot
		/// shoot. Edits to the shared lines must be made in both arrays.
		/// </summary>
		public static stConvData[] ConvData12 =
		{
			new stConvData( "うさぎと言えど、やはり獣。\n" +
			                "<green>近づくと抵抗</green>されてしまいますね。"),
			                
			new stConvData( "では、猟師様に\n" +
			                "懐刀で攻撃していただいて…",
			                2, 2,
			                0x20800UL ),
			                
			new stConvData( "………えっ？",
			                0x24UL ) ,
			                
			new stConvData( "猟師たる者、\n" +
			                "誇りにかけて\n" +
			                "<green>近接武器など持たない</green>…？",
			                0x24UL ),
			                
			new stConvData( "も、申し訳ございません！\n" +
			                "出過ぎた真似を…！",
			                0x24UL ),
			                
			new stConvData( "先程の猟師様には\n" +
			                "急いで離れ…",
			                0x4UL ),
			                
			new stConvData( "…もしや。\n" +
			                "今、こちらの猟師様は\n" +
			                "<green>うさぎを縄で捕まえて</green>\n" +
			                "いらっしゃるのですか？",
			                2, 3,
			                new Vector2( 0f, 5f ),
			                0x8000UL ),
			                
			new stConvData( "…そうですわ！\n" +
			                "<green>この状態で矢を撃てば</green>\n" +
			                "もしかして!?" ),
			new stConvData( "もう一方の猟師様に\n" +
			                "攻撃をお願いしてみましょう！",
			                0x200UL ),
			                
			new stConvData( "今の位置からでは\n" +
			                "攻撃を仕掛けられませんし\n" +
			                "<blue>上に移動</blue>していただきましょう。",
			                0x2000000UL )
		};
		
		/// <summary>
		/// The 4,2 pair points at the cell B reaches moving up from 4,5 before the rock at 4,1. The
		/// closing line here has no flags value, unlike the last retry line of most other arrays.
		/// </summary>
		public static stConvData[] MissData12 =
		{
			new stConvData( "こちらの猟師様で\n" +
			                "攻撃を仕掛けたいので…",
			                0x200UL ),
			
			new stConvData( "<blue>ここまで移動</blue>して\n" +
			                "いただきましょう。",
			                4, 2 ),
			                
			new stConvData( "こちらの猟師様は\n" +
			                "<green>うさぎを捕縛し続けておく</green>\n" +
			                "必要がありますわね。",
			                0x100UL ),
			
			new stConvData( "次はきっと、上手く行きますわ。")
		};
		
		/// <summary>
		/// Two accepted inputs, both leading to Step2_4: the second slot moves up while the first
		/// either moves too or waits. A at 2,3 has the rabbit directly above at 2,2, so on this
		/// layout its upward path is blocked at once. That is consistent with both inputs sharing
		/// one next step.
		/// </summary>
		public static stActData[] ActData12 = 
		{
			new stActData( HunterUnit.eAct.Move,
			               HunterUnit.eAct.Move,
			               Define.eDir.Up,
			               eTutorialStep.Step2_4,
			               null ),
			               
			new stActData( HunterUnit.eAct.Wait,
			               HunterUnit.eAct.Move,
			               Define.eDir.Up,
			               eTutorialStep.Step2_4,
			               null )			
		};
		
		/// <summary>
		/// The same as EnemyData11 except that TutorialB is at 4,5. This is the board left when
		/// only the first slot moved in stage 10.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData12 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 2, 3 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 4, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 2, 2 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 4, 1 )
		};
		
		/// <summary>
		/// A short line once B has reached 4,2. The 3,2 pair points at the cell between B and the
		/// rabbit on row 2, along the line of the coming shot.
		/// </summary>
		public static stConvData[] ConvData13 =
		{
			new stConvData( "ここからなら\n" +
			                "うさぎを狙えますわ。",
			                3, 2,
			                0x400UL ),
			                
			new stConvData( "いざ！", 0x8000000UL )
		};
		
		/// <summary>
		/// The same accepted command as ActData11, and it reuses EndData11_0. Both routes through
		/// chapter two therefore finish with Clear2 and identical closing dialogue.
		/// </summary>
		public static stActData[] ActData13 = 
		{
			new stActData( HunterUnit.eAct.Wait,
			               HunterUnit.eAct.Attack,
			               Define.eDir.Left,
			               eTutorialStep.Clear2,
			               EndData11_0 )
		};
		
		/// <summary>
		/// Identical to EnemyData11. Moving up from 4,5 in stage 12 leaves B at 4,2 under the rock
		/// at 4,1, which rejoins the faster route's board.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData13 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 2, 3 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 4, 2 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 2, 2 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 4, 1 )
		};
		
		/// <summary>
		/// Opens chapter three. The plan is for the right hunter to hold the rabbit and the left
		/// one to shoot, but the rock at 2,3 in EnemyData20 stands in the way, so the mentor turns
		/// to the hunter's tool set. The entries passing Vector2 32,4 reappear in MissData20 with
		/// the same value, so both point at the same place.
		/// </summary>
		public static stConvData[] ConvData20 =
		{
			new stConvData( "こちらの洞窟は\n" +
			                "うさぎ達の住み処に\n" +
			                "なっているのでしょうか？",
			                2, 1 ),
			                
			new stConvData( "今の猟師様と\n" +
			                "うさぎの位置を考えますと…" ),
			                
			new stConvData( "右の猟師様で\n" +
			                "うさぎを捕縛して",
			                3, 3,
			                0x2000UL ),
			                
			new stConvData( "左の猟師様で攻撃を行えば\n" +
			                "仕留められる気がするのですが…",
			                2, 3,
			                0x2000UL ),
			                
			new stConvData( "残念ながら<green>こちらの岩</green>が\n" +
			                "<green>邪魔になって</green>きますね。",
			                2, 3 ),
			                
			new stConvData( "こういう時の対処法は\n" +
			                "教本に載っていないのでしょうか？",
			                0x24UL ),
			                
			new stConvData( "………", 0x24UL ),
			
			new stConvData( "『困った時は\n" +
			                "<green>マタギ七つ道具を用いるべし</green>。』",
			                0x24UL ),
			                
			new stConvData( "これが、七つ道具なのですか？\n" +
			                "……ななつ？？",
			                new Vector2( 32f, 4f ),
			                0x1020UL ),                          
			
			new stConvData( "…いえ、失礼致しました。",
			                0x24UL ),
			                
			new stConvData( "ともあれ、この道具の中に\n" +
			                "<green>岩を壊せる</green>ような\n" +
			                "便利なものはないでしょうか？",
			                new Vector2( 32f, 4f ),
			                0x1020UL )
		};
		
		/// <summary>
		/// Retry hints for the rock-breaking stage. The 2,3 pair must keep matching the rock's cell
		/// in EnemyData20 and the target cell in ActData20.
		/// </summary>
		public static stConvData[] MissData20 =
		{
			new stConvData( "今、私達が模索しているものは\n" +
			                "岩を壊す方法ですわ。" ),
			                
			new stConvData( "それが可能な道具が\n" +
			                "この中にございましたら\n" +
			                "<green>タップ</green>して使ってみましょう。",
			                new Vector2( 32f, 4f ),
			                0x1020UL ),
			                
			new stConvData( "<green>壊す岩</green>は、<green>こちら</green>ですよ。",
			                2, 3 ),
			               
		    new stConvData( "次はきっと、上手く行きますわ。" )
		}; 
		
		/// <summary>
		/// Uses the item form of stActData: the accepted action is the Pecker item ID applied at
		/// 2,3, the rock's cell in EnemyData20, leading to Step3_2. ConvData21 calls the chosen
		/// tool a pickaxe.
		/// </summary>
		public static stActData[] ActData20 = 
		{
			new stActData( ZenbeZoManager.GetItemID( eItem.Pecker ),
			               2,
			               3,
			               eTutorialStep.Step3_2,
			               null )
		};
		
		/// <summary>
		/// Four placements. The rock at 2,3 sits between TutorialA at 2,5 and the rabbit at 2,1 in
		/// column 2, blocking A's shot.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData20 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 2, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 3, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 2, 1 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 2, 3 )
		};
		
		/// <summary>
		/// Teaches giving two hunters commands with one swipe. The right hunter at 3,5 is set to
		/// move and the left one at 2,5 to attack, and then a single swipe sends both.
		/// </summary>
		public static stConvData[] ConvData21 =
		{
			new stConvData( "<green>つるはし</green>ですか。\n" +
			                "確かに、その道具なら\n" +
			                "岩を壊す事ができます！" ),
			                
			new stConvData( "これで、障害はありません。"),
			                
		    new stConvData( "うさぎを捕縛する方と\n" +
			                "攻撃する方に分かれて\n" +
			                "<red>攻撃を仕掛けましょう！</red>",
			                2, 5,
			                0x10400UL ),
			                
			new stConvData( "右の猟師様を<blue>移動</blue>に。", 3, 5 ),
			new stConvData( "左の猟師様を<red>攻撃</red>にしてから、", 2, 5 ),
			new stConvData( "<green>スワイプ</green>して指示を出せば\n" +
			                "<green>2人同時に行動できる</green>\n" +
			                "と教本にありますわ。",
			                0x2000000UL )
		};
		
		/// <summary>
		/// Retry hints for the combined move-and-attack stage. The final line is text only, with no
		/// flags or coordinates.
		/// </summary>
		public static stConvData[] MissData21 =
		{
			new stConvData( "こちらの猟師様が\n" +
			                "<blue>うさぎに近づいて捕縛</blue>し",
			                0x200UL ),
			                
			new stConvData( "こちらの猟師様が<red>攻撃</red>すれば\n"+
			                "きっと仕留められるはずです。",
			                0x100UL ),
			                
			new stConvData( "今回は、それを<green>同時に</green>行って\n"+
			                "一気に終わらせてしまいましょう！"),
			                
			new stConvData( "次はきっと、上手く行きますわ。" )
		};
		
		/// <summary>
		/// Closing dialogue for chapter three: hits only land on animals held so they cannot flee,
		/// plus a hint of a growl ahead. It must stay declared above ActData21.
		/// </summary>
		public static stConvData[] EndData21_0 =
		{
			new stConvData( "…やはり。" ),
			
			new stConvData( "<red>攻撃を当てる</red>には\n" +
			                "獲物が逃げないように\n" +
			                "<red>捕縛</red>しておく必要がありますね。" ),
			                
			new stConvData( "奥へ参りましょう。\n" +
			                "…気のせいでしょうか？\n" +
			                "唸り声が聞こえてくるような…" )
				
		};
		
		/// <summary>
		/// The first slot attacks and the second moves, both upward, leading to Clear3. With the
		/// rock gone, A at 2,5 has a clear column to the rabbit at 2,1, while B travels up column 3
		/// alongside it.
		/// </summary>
		public static stActData[] ActData21 = 
		{
			new stActData( HunterUnit.eAct.Attack,
			               HunterUnit.eAct.Move,
			               Define.eDir.Up,
			               eTutorialStep.Clear3,
			               EndData21_0 )			
		};
		
		/// <summary>
		/// The same as EnemyData20 minus the rock at 2,3, showing the board after the item broke
		/// it.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData21 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 2, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 3, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 2, 1 )
		};

		/// <summary>
		/// Opens chapter four. A wolf at 5,2 attacks instead of fleeing; the manual says such
		/// animals are far stronger and escape comes first, and the last line points where both
		/// hunters should run.
		/// </summary>
		public static stConvData[] ConvData30 =
		{
			new stConvData( "…あ…あ…。\n" +
			                "オオカミ……ひぃ！！",
			                5, 2 ),
			                
			new stConvData( "『獲物が皆、臆病なわけではない。\n" +
			                "<red>赤いフチで囲まれた獲物</red>は\n" +
			                "我々に牙をむいて<red>襲ってくる</red>。』",
			                5, 2 ),
			                
			new stConvData( "『こういった獲物は\n" +
			                "<red>我々より遥かに強い。</red>\n" +
			                "その場から<green>逃げる事を優先</green>せよ。』",
			                0x4UL ),       
			                
			new stConvData( "…と、教本に書いてありました！"  ),
			
			new stConvData( "猟師様が\n" +
			                "オオカミに狙われています…！\n" +
			                "とりあえず、離れましょう！" ),
			                
			new stConvData( "<blue>お二方ともこちらに逃げれば</blue>\n"+
			                "離れられるはずです！",
			                0x4000000UL )
		};
		
		/// <summary>
		/// Retry hints for the escape stage. They repeat ConvData30's last line with the same flags
		/// value.
		/// </summary>
		public static stConvData[] MissData30 =
		{
			new stConvData( "あ…危ない！！" ),
			
			new stConvData( "<blue>お二方ともこちらに逃げれば</blue>\n"+
			                "離れられるはずです！",
			                0x4000000UL ),
			                
			new stConvData( "次は\n" +
			                "上手に動かしてあげて下さい！",
			                0x20000000UL )
		};
		
		/// <summary>
		/// Both slots move down to reach Step4_2. From EnemyData30, A at 3,2 slides down empty
		/// column 3 to 3,5, and B at 5,4 stops at 5,5. These are the positions EnemyData31 uses.
		/// </summary>
		public static stActData[] ActData30 = 
		{
			new stActData( HunterUnit.eAct.Move,
			               HunterUnit.eAct.Move,
			               Define.eDir.Down,
			               eTutorialStep.Step4_2,     
			               null )			
		};
		
		/// <summary>
		/// The wolf at 5,2 starts in column 5 with B at 5,4 below it. The rabbit at 0,5 and the
		/// rock at 4,4 only become relevant in the next stage.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData30 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 3, 2 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 5, 4 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.Wolf ), 5, 2 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 0, 5 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 4, 4 )
		};
		
		
		/// <summary>
		/// The wolf has caught up to 5,4 and pins B at 5,5. The 1,5 pair points between A at 3,5
		/// and the rabbit at 0,5, and the plan is to scare the rabbit off with an attack that may
		/// miss.
		/// </summary>
		public static stConvData[] ConvData31 =
		{
			new stConvData( "…そんな！\n" +
			                "もう追いついてくるなんて…",
			                5, 4,
			                0x20800UL ),
			                
			new stConvData( "捕まってしまって\n" +
			                "<green>身動きできない</green>みたいですわ。",
			                5, 4,
			                new Vector2( 0f, -5f ),
			                0x8000UL ),
			    
			new stConvData( "どうしましょう!?", 0x4UL ),
			
			new stConvData( "…？\n" +
			                "こちらの猟師様が\n" +
			                "今、うさぎを攻撃できる位置に…？",
			                1, 5,
			                0x11000UL ),
			                
			new stConvData( "…そういえば。\n" +
			                "確か教本に…" ),
			                
			new stConvData( "…団長様！\n" +
			                "猟師様が食べられてしまう前に\n" +
			                "<red>こちらのうさぎを追い払う</red>事は\n" +
			                "出来ないでしょうか？",
			                0, 5 ),
			               
			new stConvData( "最初の狩場で\n" +
			                "うさぎに逃げられた時のように\n" +
			                "外れても良いので\n" +
			                "攻撃を仕掛けられれば！" ),
			                
			new stConvData( "それで上手く行くはずです。\n" +
			                "私を信じてください！" )
		};
		
		/// <summary>
		/// Retry hints asking for a warning attack on the rabbit. They point at 1,5 with the same
		/// flags as the matching ConvData31 line.
		/// </summary>
		public static stConvData[] MissData31 =
		{
			new stConvData( "お待ちください、団長様！"  ),
			              
			new stConvData( "こちらのうさぎに\n" +
			                "威嚇のつもりで\n" +
			                "<red>攻撃を仕掛けて頂きたい</red>のです！",
			                1, 5,
			                0x11000UL ),
			                
			new stConvData( "再度、挑戦をお願いいたします！"  )
		};
		
		/// <summary>
		/// Closing dialogue for chapter four. It quotes the rule that even a fierce animal flees
		/// once only hunters remain around it, which is why driving off the rabbit frees B.
		/// </summary>
		public static stConvData[] EndData31_0 =
		{
			new stConvData( "良かった…" ),
			
			new stConvData( "『たとえ凶暴な獣であっても\n" +
			                "<green>周りに猟師以外がいなくなれば</green>\n" +
			                "<green>不安に駆られ逃げ出す</green>だろう。』" ),
			                
			new stConvData( "教本にそう書いてありました。\n" +
			                "さぁ、次へ参りましょう！" )
				
		};
		
		/// <summary>
		/// A attacks left along row 5 toward the rabbit at 0,5, leading to Clear4. The second slot
		/// takes no action, since B is held.
		/// </summary>
		public static stActData[] ActData31 = 
		{
			new stActData( HunterUnit.eAct.Attack,
			               HunterUnit.eAct.None,
			               Define.eDir.Left,
			               eTutorialStep.Clear4,
			               EndData31_0 )			
		};
		
		/// <summary>
		/// Layout after the downward escape: A at 3,5, B at 5,5 with the wolf at 5,4 beside it, and
		/// the rabbit still at 0,5.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData31 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 3, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 5, 5 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.Wolf ), 5, 4 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RiceRabbit ), 0, 5 ),
			
			new StageGenerator.stSetParam( ZenbeZoManager.GetTrapID( eTrap.Rock ), 4, 4 )
		};
		
		/// <summary>
		/// Opens chapter five. A weakened bear at 1,1 sits between the two hunters, and the mentor
		/// asks for it to be defeated within two commands.
		/// </summary>
		public static stConvData[] ConvData40 =
		{
			new stConvData( "…あぁ。\n" +
			                "どうして、このような事に…！"),
			                
			new stConvData( "このままでは\n" +
			                "今必死に戦って下さっている\n" +
			                "団長様のお連れの方々も\n" +
			                "殺されてしまいます。",
			                1, 1,
			                0x400UL ),
			                
			new stConvData( "見たところ\n" +
			                "あの熊は相当に弱っていますわ。",
			                1, 1 ),
			                
			new stConvData( "…<red>二回</red>。<red>二回の命令</red>で\n" +
			                "<red>あの熊を倒す</red>事ができれば\n"+
			                "悲劇は防げるかもしれません。",
			                1, 1 ),
			                
			new stConvData( "…団長様！\n" +
			                "何卒、彼らをお助け下さい！" )
							
		};
		
		/// <summary>
		/// Spells out the two-command plan: the first command must take one hunter away from the
		/// bear so that the second can attack it.
		/// </summary>
		public static stConvData[] MissData40 =
		{
			new stConvData( "駄目です！\n" +
			                "その方法ですと、二回の命令で\n" +
			                "あの熊を倒せません！"  ),

			new stConvData( "二回目の命令では\n" +
			                "熊に攻撃を仕掛けないと\n" +
			                "いけない訳ですから"  ),
			                
			new stConvData( "<green>一回目の命令</green>では\n" +
			                "<blue>お二人の内のどちらかが</blue>\n" +
			                "<blue>熊から離れませんと…</blue>"  ),
			    
			new stConvData( "再度、挑戦をお願いいたします！" )
		};
		
		/// <summary>
		/// The second slot moves right to reach Step5_2. B at 2,1 has nothing further along row 1,
		/// so it ends at 5,1, as placed in EnemyData41.
		/// </summary>
		public static stActData[] ActData40 = 
		{
			new stActData( HunterUnit.eAct.None,
			               HunterUnit.eAct.Move,
			               Define.eDir.Right,
			               eTutorialStep.Step5_2,
			               null )			
		};
		
		/// <summary>
		/// Both hunters flank the bear on row 1, at 0,1 and 2,1.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData40 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 0, 1 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 2, 1 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RivalBear ), 1, 1 )
		};
		
		/// <summary>
		/// Retry dialogue for the final stage. It is the only part of MainData row 15 with text,
		/// because that row's opening dialogue is null.
		/// </summary>
		public static stConvData[] MissData41 =
		{
			new stConvData( "あぁ、やられて…\n" +
			                "やられてしまう…！"  ),
			                
			new stConvData( "再度、挑戦をお願いいたします！" )
		};
		
		/// <summary>
		/// B attacks left along row 1 from 5,1 toward the bear at 1,1. The next step is None rather
		/// than a Clear value, and there is no closing dialogue.
		/// </summary>
		public static stActData[] ActData41 = 
		{
			new stActData( HunterUnit.eAct.None,
			               HunterUnit.eAct.Attack,
			               Define.eDir.Left,			      
			               eTutorialStep.None,
			               null )			
		};
		
		/// <summary>
		/// The board after B's move: A at 0,1 and B at 5,1, with the bear at 1,1 between them.
		/// </summary>
		public static StageGenerator.stSetParam[] EnemyData41 = 
		{
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialA ), 0, 1 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetHunterID( eHunter.TutorialB ), 5, 1 ),
			new StageGenerator.stSetParam( ZenbeZoManager.GetEnemyID( eEnemy.RivalBear ), 1, 1 )
		};

		/// <summary>
		/// Sixteen rows in play order, each holding dialogue, retry, accepted actions and
		/// placement. Chapters occupy rows 0-1, 3-6, 8-9, 11-12 and 14-15, and rows 2, 7, 10 and 13
		/// are all null, so any array in a row may be null. Row 6 reuses MissData11, and row 15 has
		/// no dialogue. Inserting a row shifts every later index.
		/// </summary>
		public static stData[] MainData =
		{
			new stData( ConvData00, MissData00, ActData00, EnemyData00 ),
			new stData( ConvData01, MissData01, ActData01, EnemyData01 ),
			new stData( null, null, null, null ),
			new stData( ConvData10, MissData10, ActData10, EnemyData10 ),
			new stData( ConvData11, MissData11, ActData11, EnemyData11 ),
			new stData( ConvData12, MissData12, ActData12, EnemyData12 ),
			new stData( ConvData13, MissData11, ActData13, EnemyData13 ),
			new stData( null, null, null, null ),
			new stData( ConvData20, MissData20, ActData20, EnemyData20 ),
			new stData( ConvData21, MissData21, ActData21, EnemyData21 ),
			new stData( null, null, null, null ),
			new stData( ConvData30, MissData30, ActData30, EnemyData30 ),
			new stData( ConvData31, MissData31, ActData31, EnemyData31 ),
			new stData( null, null, null, null ),
			new stData( ConvData40, MissData40, ActData40, EnemyData40 ),
			new stData( null, MissData41, ActData41, EnemyData41 )
		};
	}
}
