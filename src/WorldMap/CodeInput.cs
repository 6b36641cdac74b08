/*
 * Redeems typed bonus codes against the save data. CheckAndPresent matches the input exactly
 * against a fixed set of code strings and looks up that code's bit in ProcessManager's code flags
 * to refuse a second redemption. It checks that the inventory has room for every reward, and only
 * then grants the items, sets the bit and posts an ItemCode analytics event. The returned eError
 * tells the caller whether the code succeeded, was already used, was unknown or was blocked by a
 * full inventory. GetGainMessage supplies the text shown for each code, and codes sharing a reward
 * share a message.
 */
using UnityEngine;
using ZenbeZo;

namespace WorldMap
{
	/// <summary>
	/// コード入力クラス
	/// </summary>
	public class CodeInput
	{
		/// <summary>
		/// None is -1, so the error values count from 0: Overflow is 0, Used is 1 and MissCode is
		/// 2. CheckAndPresent returns None on success.
		/// </summary>
		public enum eError
		{
			None	= -1,
			Overflow,// アイテムがふくろにいっぱい
			Used,// その証書は入力済み
			MissCode,// 存在しない証書
		}

		/// <summary>
		/// Both methods compare input with these strings by exact, case-sensitive ordinal equality,
		/// so editing one changes what must be typed for that reward.
		/// </summary>
		public const string TOP10ITEM_ANDROID_CODE	= "OnabeDaisuki";
		public const string TOP10ITEM_IOS_CODE		= "OnabeBanzai";
		public const string ARIVIA_CODE				= "Zuttomo";
		public const string NEKOPAN_CODE			= "Nekonabe";
		public const string NANOBEAT_CODE			= "NanoBeatBegin";
		public const string TOP10ITEM2_CODE			= "TsukiYoriDango";
		public const string ANDROID_RELEASE_CODE	= "YamadaNo1";
		public const string IOS_RELEASE_CODE		= "SekaitekiBigWave";
		public const string FREE_TIMING_CODE1		= "IkuzeMillion";
		public const string FREE_TIMING_CODE2		= "JitchannoNanikakete";
		public const string FREE_TIMING_CODE3		= "Thanks100000";
		public const string SORRY_CODE1				= "HontoGomennasai";
		public const string SORRY_CODE2				= "HanseiSitemasu";
		public const string SORRY_CODE3				= "Soshinadesu";
		public const string CLEAR_CODE				= "コノホシハマモナクカミノコウズイニスベテナガサレル";

		/// <summary>
		/// コードを認証してから適用
		/// </summary>
		public static eError CheckAndPresent( string codeStr )
		{
			// Starts as success, and each branch overwrites it only on failure. Input that matches
			// no branch, null included, ends as MissCode.
			eError result = eError.None;
			if( codeStr == TOP10ITEM_ANDROID_CODE || codeStr == TOP10ITEM_IOS_CODE )
			{
				// Flag 1 marks the Android code as redeemed and flag 2 the iOS one; bits used are 1,
				// 2, 4, 8, ... 16384, and a new code needs an unused bit.
				ulong codeFlag = ( codeStr == TOP10ITEM_ANDROID_CODE )? 1UL: 2UL;
				// A set bit means the code was already redeemed on this save, which gives Used
				// without touching the inventory.
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( codeFlag ) == false )
				{
					bool addFlag = true;		
					// Every limit is checked before anything is granted, so a failed check grants
					// nothing and leaves the flag clear for a later retry. This code needs a free
					// equipment slot, an Ajinotomo count below 99 (it gains 1) and at most 996
					// potions, so adding 3 stays within 999. A player holding 997 potions gets
					// Overflow.
					if( Storage.ItemStorage.GetInstance().GetRestTotalEquipNum() <= 0 )
					{
						addFlag = false;
					}
					if( Storage.ItemStorage.GetInstance().GetAjinotomo() >= 99 )
					{
						addFlag = false;
					}
					ushort potionZenbeZo = ZenbeZoManager.GetItemID( eItem.Potion );// 回復薬のIDを名前で取得
					if( Storage.ItemStorage.GetInstance().GetStackItemNum( potionZenbeZo ) > 999 - 3 )
					{
						addFlag = false;
					}
					if( addFlag == true )
					{
						// The same branch serves both platform codes; only the granted accessory
						// and the flag bit differ.
						ushort codeAccestoryID = ZenbeZoManager.GetAccessoryID( ( codeStr == TOP10ITEM_ANDROID_CODE )? eAccessory.Top10ItemAndroid: eAccessory.Top10ItemIOS );
						Storage.ItemStorage.GetInstance().AddEquipItem( codeAccestoryID );
						Storage.ItemStorage.GetInstance().AddAjinotomo( 1 );
						Storage.ItemStorage.GetInstance().AddStackItem( potionZenbeZo, 3 );
						// The flag is set only after the items are added, and the analytics event
						// is posted last, wrapped in PostStart and PostEnd and carrying the raw
						// code string.
						Storage.ProcessManager.GetInstance().SetCodeFlag( codeFlag );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == TOP10ITEM2_CODE )
			{
				// Bit 1024. Needs a free pet slot, fewer than 999 pet food (it gains 1) and an
				// Ajinotomo count of at most 97, so that adding 2 reaches at most 99.
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 1024 ) == false )
				{
					bool addFlag = true;		
					if( Storage.ItemStorage.GetInstance().GetRestPetNum() <= 0 )
					{
						addFlag = false;
					}
					ushort petFoodZenbeZo = ZenbeZoManager.GetMaterialID( eMaterial.ExPetFoodSource );
					if( Storage.ItemStorage.GetInstance().GetStackItemNum( petFoodZenbeZo ) >= 999 )
					{
						addFlag = false;
					}
					if( Storage.ItemStorage.GetInstance().GetAjinotomo() > 99 - 2 )
					{
						addFlag = false;
					}
					if( addFlag == true )
					{
						ushort codePetZenbeZo = ZenbeZoManager.GetPetID( ePet.RivalBear );
						Storage.ItemStorage.GetInstance().AddPet( codePetZenbeZo );
						Storage.ItemStorage.GetInstance().AddStackItem( petFoodZenbeZo, 1 );
						Storage.ItemStorage.GetInstance().AddAjinotomo( 2 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 1024 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == ARIVIA_CODE )// アリビアコード
			{
				// Bit 4; the only limit is a free equipment slot for the accessory.
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 4 ) == false )
				{
					bool addFlag = true;		
					if( Storage.ItemStorage.GetInstance().GetRestTotalEquipNum() <= 0 )
					{
						addFlag = false;
					}
					if( addFlag == true )
					{
						ushort codeAccestoryID = ZenbeZoManager.GetAccessoryID( eAccessory.AriviaItem );
						Storage.ItemStorage.GetInstance().AddEquipItem( codeAccestoryID );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 4 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == NEKOPAN_CODE )// ねこのコード
			{
				// Bit 8, with the same single equipment-slot limit as the bit 4 code.
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 8 ) == false )
				{
					bool addFlag = true;		
					if( Storage.ItemStorage.GetInstance().GetRestTotalEquipNum() <= 0 )
					{
						addFlag = false;
					}
					if( addFlag == true )
					{
						ushort codeAccestoryID = ZenbeZoManager.GetAccessoryID( eAccessory.NekopanItem );
						Storage.ItemStorage.GetInstance().AddEquipItem( codeAccestoryID );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 8 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == NANOBEAT_CODE )//ナノビートのコード
			{
				// Bit 2048. Pet food must be at most 997 and the Ajinotomo count at most 97, since
				// each gains 2; holding 998 pet food gives Overflow.
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 2048 ) == false )
				{
					bool addFlag = true;		
					ushort petFoodZenbeZo = ZenbeZoManager.GetMaterialID( eMaterial.ExPetFoodSource );
					if( Storage.ItemStorage.GetInstance().GetStackItemNum( petFoodZenbeZo ) > 999 - 2 )
					{
						addFlag = false;
					}
					if( Storage.ItemStorage.GetInstance().GetAjinotomo() > 99 - 2 )
					{
						addFlag = false;
					}
					if( addFlag == true )
					{
						Storage.ItemStorage.GetInstance().AddStackItem( petFoodZenbeZo, 2 );
						Storage.ItemStorage.GetInstance().AddAjinotomo( 2 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 2048 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == ANDROID_RELEASE_CODE )//ANDROIDの発売記念
			{
				// Bit 16. This code and the bit 64 and bit 256 codes each grant one material
				// ticket and need fewer than 99 held.
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 16 ) == false )
				{
					if( Storage.ItemStorage.GetInstance().GetMatTicket() < 99 )
					{
						Storage.ItemStorage.GetInstance().AddMatTicket( 1 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 16 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == IOS_RELEASE_CODE )//IOSの発売記念
			{
				// Bit 32. This code and the bit 128 and bit 512 codes each add 1 to the Ajinotomo
				// count and need it below 99.
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 32 ) == false )
				{
					if( Storage.ItemStorage.GetInstance().GetAjinotomo() < 99 )
					{
						Storage.ItemStorage.GetInstance().AddAjinotomo( 1 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 32 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == FREE_TIMING_CODE1 )
			{
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 64 ) == false )
				{
					if( Storage.ItemStorage.GetInstance().GetMatTicket() < 99 )
					{
						Storage.ItemStorage.GetInstance().AddMatTicket( 1 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 64 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == FREE_TIMING_CODE2 )
			{
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 128 ) == false )
				{
					if( Storage.ItemStorage.GetInstance().GetAjinotomo() < 99 )
					{
						Storage.ItemStorage.GetInstance().AddAjinotomo( 1 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 128 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == FREE_TIMING_CODE3 )
			{
				// Bit 4096. This code and the bit 8192 code each grant one pet food and need fewer
				// than 999 held.
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 4096 ) == false )
				{
					ushort petFoodZenbeZo = ZenbeZoManager.GetMaterialID( eMaterial.ExPetFoodSource );
					if( Storage.ItemStorage.GetInstance().GetStackItemNum( petFoodZenbeZo ) < 999 )
					{
						Storage.ItemStorage.GetInstance().AddStackItem( petFoodZenbeZo, 1 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 4096 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == SORRY_CODE1 )
			{
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 256 ) == false )
				{
					if( Storage.ItemStorage.GetInstance().GetMatTicket() < 99 )
					{
						Storage.ItemStorage.GetInstance().AddMatTicket( 1 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 256 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == SORRY_CODE2 )
			{
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 512 ) == false )
				{
					if( Storage.ItemStorage.GetInstance().GetAjinotomo() < 99 )
					{
						Storage.ItemStorage.GetInstance().AddAjinotomo( 1 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 512 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == SORRY_CODE3 )
			{
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 8192 ) == false )
				{
					ushort petFoodZenbeZo = ZenbeZoManager.GetMaterialID( eMaterial.ExPetFoodSource );
					if( Storage.ItemStorage.GetInstance().GetStackItemNum( petFoodZenbeZo ) < 999 )
					{
						Storage.ItemStorage.GetInstance().AddStackItem( petFoodZenbeZo, 1 );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 8192 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else if( codeStr == CLEAR_CODE )
			{
				// Bit 16384, the highest bit in use here; needs a free equipment slot.
				if( Storage.ProcessManager.GetInstance().ChkCodeFlag( 16384 ) == false )
				{
				bool addFlag = true;		
					if( Storage.ItemStorage.GetInstance().GetRestTotalEquipNum() <= 0 )
					{
						addFlag = false;
					}
					if( addFlag == true )
					{
						ushort codeAccestoryID = ZenbeZoManager.GetAccessoryID( eAccessory.ClearCertificate );
						Storage.ItemStorage.GetInstance().AddEquipItem( codeAccestoryID );
						Storage.ProcessManager.GetInstance().SetCodeFlag( 16384 );// フラグをセット
						Analyze.PlayerAnalyze.GetClass().PostStart();
						Analyze.PlayerAnalyze.GetClass().PostEvent( Analyze.eEventType.ItemCode, 0, codeStr );
						Analyze.PlayerAnalyze.GetClass().PostEnd();
					}
					else
					{
						result = eError.Overflow;
					}
				}
				else
				{
					result = eError.Used;
				}
			}
			else
			{
				// An unmatched string leaves all flags and the inventory unchanged.
				result = eError.MissCode;
			}
			return result;
		}

		/// <summary>
		/// 獲得メッセージを取得
		/// </summary>
		public static string GetGainMessage( string codeStr )
		{
			// Maps a code to its reward text without checking flags or inventory, so it returns
			// that text whether or not CheckAndPresent succeeded. The text describes a completed
			// grant, so it fits only a None result.
			if( codeStr == TOP10ITEM_ANDROID_CODE )
			{
				return "\n情報強者の証 1つ\n味の友 1つ\n回復薬 3つ\nを手に入れました！";
			}
			if( codeStr == TOP10ITEM_IOS_CODE )
			{
				return "\n真打の証 1つ\n味の友 1つ\n回復薬 3つ\nを手に入れました！";
			}
			else if( codeStr == TOP10ITEM2_CODE )
			{
				return "\n血塗られた熊 1つ\n高級万能エサ 1つ\n味の友 2つ\nを手に入れました！";
			}
			else if( codeStr == ARIVIA_CODE )
			{
				return "\n無駄知識の書 1つ\nを手に入れました！";
			}
			else if( codeStr == NEKOPAN_CODE )
			{
				return "\nねこのてぶくろ 1つ\nを手に入れました！";
			}
			else if( codeStr == NANOBEAT_CODE )
			{
				return "\n高級万能エサ 2つ\n味の友 2つ\nを手に入れました！";
			}
			else if( codeStr == ANDROID_RELEASE_CODE ||
					 codeStr == FREE_TIMING_CODE1 ||
					 codeStr == SORRY_CODE1 )
			{
				// Shared by the three codes that each grant one material ticket.
				return "\n素材交換券 1つ\nを手に入れました！";
			}
			else if( codeStr == IOS_RELEASE_CODE ||
					 codeStr == FREE_TIMING_CODE2 ||
					 codeStr == SORRY_CODE2 )
			{
				// Shared by the three codes that each add 1 to the Ajinotomo count.
				return "\n味の友 1つ\nを手に入れました！";
			}
			else if( codeStr == FREE_TIMING_CODE3 ||
					 codeStr == SORRY_CODE3 )
			{
				// Shared by the two codes that each grant one pet food.
				return "\n高級万能エサ 1つ\nを手に入れました！";
			}
			else if( codeStr == CLEAR_CODE )
			{
				// Unlike the other messages, this one does not begin with a line break.
				return "おめでとうございます！\n完全攻略の証 を\n手に入れました！\nお友達に見せて\n自慢しましょう！";
			}
			// Any unmatched input, null included, yields an empty string rather than null.
			return string.Empty;
		}
	}
}
