/*
 * Keeps save-game progress for an enemy encyclopedia and a place map, plus user options, each in a
 * lazily created singleton. Library holds one struct per enemy, in ZenbeZo.eEnemy index order, and
 * one struct per place page. Encounter, Inspect, Beat and ReadLibrary set the enemy flags, ReadMap
 * sets the place flag, and the Is* queries derive page states from those flags. Load rebuilds both
 * lists from XML paths such as Library/Enemy3/BeatNum and Map/Place7/IsReaded, and Save writes the
 * same paths back. Repair fills zero IDs from the built-in ordering. Option stores the ad-removal,
 * mute and battle-speed settings, and setting mute also updates the shared audio object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Storage
{
	public class Library
	{
		/// <summary>
		/// Number of place pages. It bounds the index check in GetStageID and sets how many place
		/// entries Init and Load create.
		/// </summary>
		public const int PLACE_LIBRARY_PAGE_NUM = 35;



		/// <summary>
		/// Upper bound that Beat clamps beatNum to. Beat is the only place this cap is applied.
		/// </summary>
		private const int BEAT_MAX = 9999;



		/// <summary>
		/// Init or Load fills this with one entry per eEnemy index. Lookups and updates index it
		/// directly from 0 to eEnemy.MAX - 1, so it must hold at least that many entries.
		/// </summary>
		private List<stEnemyLib> m_EnemyLib = new List<stEnemyLib>();

		/// <summary>
		/// Init or Load fills this with one entry per place page. ReadMap and GetPlaceLib index it
		/// by page number, so it needs PLACE_LIBRARY_PAGE_NUM entries.
		/// </summary>
		private List<stPlaceLib> m_PlaceLib = new List<stPlaceLib>();



		/// <summary>
		/// Calls Init so both lists hold default entries before any Load replaces them.
		/// </summary>
		private Library()
		{
			Init();
		}
		public static Library m_Instance = null;
		/// <summary>
		/// Creates the instance on first call and returns the same object afterwards.
		/// </summary>
		public static Library GetInstance()
		{
			if( m_Instance == null )
			{
				m_Instance = new Library();
			}

			return m_Instance;
		}



		/// <summary>
		/// Maps a stage ID to a place page by stage type and sub-stage index, for example Forest
		/// with sub-stage 1 gives 6. It returns -1 only when the ID is not a valid stage ID.
		/// </summary>
		public static int GetLibIdx( ushort stageID )
		{
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( stageID, ZenbeZo.eType.Stage ) == false )
			{
				return -1;
			}

			ZenbeZo.eStageType stageType = ZenbeZo.ZenbeZoManager.GetStageType( stageID );
			int subIdx = ZenbeZo.ZenbeZoManager.GetSubStageIdx( stageID );

			// This default is also the Tutorial page, so a sub-stage index with no branch below
			// (such as Forest sub-stage 3) returns 0.
			int libIdx = 0;

			if( stageType == ZenbeZo.eStageType.Tutorial )
			{
				libIdx = 0;
			}
			else
			if( stageType == ZenbeZo.eStageType.Prairie )
			{
				if( subIdx == 0 )
				{
					libIdx = 1;
				}
				else
				if( subIdx == 1 )
				{
					libIdx = 2;
				}
				else
				if( subIdx == 2 )
				{
					libIdx = 3;
				}
				else
				if( subIdx == 3 )
				{
					libIdx = 4;
				}
			}
			else
			if( stageType == ZenbeZo.eStageType.Forest )
			{
				if( subIdx == 0 )
				{
					libIdx = 5;
				}
				else
				if( subIdx == 1 )
				{
					libIdx = 6;
				}
				else
				if( subIdx == 2 )
				{
					libIdx = 7;
				}
			}
			else
			if( stageType == ZenbeZo.eStageType.Desert )
			{
				if( subIdx == 0 )
				{
					libIdx = 8;
				}
				else
				if( subIdx == 1 )
				{
					libIdx = 9;
				}
				else
				if( subIdx == 2 )
				{
					libIdx = 10;
				}
				else
				if( subIdx == 3 )
				{
					libIdx = 11;
				}
			}
			else
			if( stageType == ZenbeZo.eStageType.Beach )
			{
				if( subIdx == 0 )
				{
					libIdx = 12;
				}
				else
				if( subIdx == 1 )
				{
					libIdx = 13;
				}
				else
				if( subIdx == 2 )
				{
					libIdx = 14;
				}
				else
				if( subIdx == 3 )
				{
					libIdx = 15;
				}
			}
			else
			if( stageType == ZenbeZo.eStageType.SnowMountain )
			{
				if( subIdx == 0 )
				{
					libIdx = 16;
				}
				else
				if( subIdx == 1 )
				{
					libIdx = 17;
				}
				else
				if( subIdx == 2 )
				{
					libIdx = 18;
				}
				else
				if( subIdx == 3 )
				{
					libIdx = 19;
				}
			}
			else
			if( stageType == ZenbeZo.eStageType.YokaiTemple )
			{
				if( subIdx == 0 )
				{
					libIdx = 20;
				}
				else
				if( subIdx == 1 )
				{
					libIdx = 21;
				}
				else
				if( subIdx == 2 )
				{
					libIdx = 22;
				}
			}
			else
			if( stageType == ZenbeZo.eStageType.MysteriousValley )
			{
				if( subIdx == 0 )
				{
					libIdx = 23;
				}
				else
				if( subIdx == 1 )
				{
					libIdx = 24;
				}
				else
				if( subIdx == 2 )
				{
					libIdx = 25;
				}
				else
				if( subIdx == 3 )
				{
					libIdx = 26;
				}
			}
			else
			if( stageType == ZenbeZo.eStageType.SilkRoad )
			{
				if( subIdx == 0 )
				{
					libIdx = 27;
				}
				else
				if( subIdx == 1 )
				{
					libIdx = 28;
				}
				else
				if( subIdx == 2 )
				{
					libIdx = 29;
				}
				else
				if( subIdx == 3 )
				{
					libIdx = 30;
				}
			}
			else
			if( stageType == ZenbeZo.eStageType.MoonCity )
			{
				if( subIdx == 0 )
				{
					libIdx = 31;
				}
				else
				if( subIdx == 1 )
				{
					libIdx = 32;
				}
				else
				if( subIdx == 2 )
				{
					libIdx = 33;
				}
				else
				if( subIdx == 3 )
				{
					libIdx = 34;
				}
			}

			return libIdx;
		}

		public static ushort GetStageID( int libIdx )
		{
			// The table is rebuilt on every call. Its position is the page index, and it must hold
			// exactly PLACE_LIBRARY_PAGE_NUM entries for the range check below to protect the
			// array access.
			ZenbeZo.eStage[] stageIDTable = new ZenbeZo.eStage[]
			{
				ZenbeZo.eStage.TutorialA_1,
				ZenbeZo.eStage.PrairieA_1,
				ZenbeZo.eStage.ForestA_1,
				ZenbeZo.eStage.DesertA_1,
				ZenbeZo.eStage.BeachA_1,
				ZenbeZo.eStage.SnowMountainA_1,
				ZenbeZo.eStage.PrairieB_1,
				ZenbeZo.eStage.ForestB_1,
				ZenbeZo.eStage.DesertB_1,
				ZenbeZo.eStage.BeachB_1,
				ZenbeZo.eStage.SnowMountainB_1,
				ZenbeZo.eStage.PrairieC_1,
				ZenbeZo.eStage.ForestC_1,
				ZenbeZo.eStage.DesertC_1,
				ZenbeZo.eStage.BeachC_1,
				ZenbeZo.eStage.SnowMountainC_1,
				ZenbeZo.eStage.SnowMountainD_1,
				ZenbeZo.eStage.PrairieD_1,
				ZenbeZo.eStage.BeachD_1,
				ZenbeZo.eStage.YokaiTempleA_1,
				ZenbeZo.eStage.MysteriousValleyA_1,
				ZenbeZo.eStage.SilkRoadA_1,
				ZenbeZo.eStage.YokaiTempleB_1,
				ZenbeZo.eStage.MysteriousValleyB_1,
				ZenbeZo.eStage.SilkRoadB_1,
				ZenbeZo.eStage.YokaiTempleC_1,
				ZenbeZo.eStage.MysteriousValleyC_1,
				ZenbeZo.eStage.SilkRoadC_1,
				ZenbeZo.eStage.MoonCityA_1,
				ZenbeZo.eStage.MoonCityB_1,
				ZenbeZo.eStage.MoonCityC_1,
				ZenbeZo.eStage.MoonCityD_1,
				ZenbeZo.eStage.SilkRoadD_1,
				ZenbeZo.eStage.DesertD_1,
				ZenbeZo.eStage.MysteriousValleyD_1,
			};

			// Out-of-range pages return 0, for example -1 or 35. Callers treat 0 as "no stage" on
			// this page.
			if( libIdx < 0 || libIdx >= PLACE_LIBRARY_PAGE_NUM )
			{
				return 0;
			}

			// A None slot also yields 0, so a page can be disabled without shrinking the table.
			if( stageIDTable[ libIdx ] == ZenbeZo.eStage.None )
			{
				return 0;
			}

			return ZenbeZo.ZenbeZoManager.GetStageID( stageIDTable[ libIdx ] );
		}



		/// <summary>
		/// Appends without clearing, so each call adds another full set of entries. Index-based
		/// lookups only use the first set.
		/// </summary>
		public void Init()
		{
			for( int ii=0; ii<(int)( ZenbeZo.eEnemy.MAX ); ii++ )
			{
				ZenbeZo.stEnemyData enemyData = ZenbeZo.ZenbeZoManager.GetEnemyDataFromIdx( ii );

				// Every enemy entry starts with all flags false and beatNum 0. It is keyed by the
				// ID taken from the enemy data at the same index.
				stEnemyLib enemyLib = stEnemyLib.Default( enemyData.zenbeZo );

				m_EnemyLib.Add( enemyLib );
			}

			for( int ii=0; ii<(int)( PLACE_LIBRARY_PAGE_NUM ); ii++ )
			{
				stPlaceLib placeLib = stPlaceLib.Default( GetStageID( ii ) );

				m_PlaceLib.Add( placeLib );
			}
		}



		/// <summary>
		/// Returns a struct copy of the first stored entry with a matching ID. An invalid or
		/// unknown ID returns a default entry with ID 0. Because the entry is a copy, changing it
		/// does not change the stored state.
		/// </summary>
		public stEnemyLib GetEnemyLib( ushort enemyID )
		{
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( enemyID, ZenbeZo.eType.Enemy ) == false )
			{
				return stEnemyLib.Default( 0 );
			}

			for( int ii=0; ii<(int)( ZenbeZo.eEnemy.MAX ); ii++ )
			{
				stEnemyLib enemyLib = m_EnemyLib[ ii ];

				if( enemyLib.enemyID == enemyID )
				{
					return enemyLib;
				}
			}

			return stEnemyLib.Default( 0 );
		}

		/// <summary>
		/// Uses GetStageID to check both the range and a non-None slot before indexing the list.
		/// Otherwise it returns a default entry with stageID 0.
		/// </summary>
		public stPlaceLib GetPlaceLib( int libIdx )
		{
			ushort stageID = GetStageID( libIdx );

			if( stageID == 0 )
			{
				return stPlaceLib.Default( 0 );
			}

			return m_PlaceLib[ libIdx ];
		}

		/// <summary>
		/// True as soon as any enemy in eEnemy order has an open page that has not been read.
		/// </summary>
		public bool IsLibraryExistNewPage()
		{
			for( int ii=0; ii<(int)( ZenbeZo.eEnemy.MAX ); ii++ )
			{
				ushort enemyID = ZenbeZo.ZenbeZoManager.GetEnemyID( (ZenbeZo.eEnemy)ii );

				if( IsLibraryNew( enemyID ) )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// New means open but not yet read, so reading the page with ReadLibrary clears it.
		/// </summary>
		public bool IsLibraryNew( ushort enemyID )
		{
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( enemyID, ZenbeZo.eType.Enemy ) == false )
			{
				return false;
			}

			if( IsLibraryOpen( enemyID ) == false )
			{
				return false;
			}

			if( GetEnemyLib( enemyID ).isReaded )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Shows a page if it is open or the enemy has only been encountered. Encounter alone does
		/// not make the page open.
		/// </summary>
		public bool IsLibraryOn( ushort enemyID )
		{
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( enemyID, ZenbeZo.eType.Enemy ) == false )
			{
				return false;
			}

			if( IsLibraryOpen( enemyID ) )
			{
				return true;
			}

			if( GetEnemyLib( enemyID ).isEncounter )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Open means defeated at least once or inspected. IsLibraryNew and IsLibraryOn both build
		/// on this.
		/// </summary>
		public bool IsLibraryOpen( ushort enemyID )
		{
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( enemyID, ZenbeZo.eType.Enemy ) == false )
			{
				return false;
			}

			stEnemyLib enemyLib = GetEnemyLib( enemyID );
			if( enemyLib.beatNum > 0 )
			{
				return true;
			}

			if( enemyLib.isInspected )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets the encounter flag on the first entry with this ID that does not already have it.
		/// If an earlier entry already has it, the search carries on to later entries with the same
		/// ID.
		/// </summary>
		public void Encounter( ushort enemyID )
		{
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( enemyID, ZenbeZo.eType.Enemy ) == false )
			{
				return;
			}

			for( int ii=0; ii<(int)( ZenbeZo.eEnemy.MAX ); ii++ )
			{
				stEnemyLib enemyLib = m_EnemyLib[ ii ];

				if( enemyLib.enemyID == enemyID && enemyLib.isEncounter == false )
				{
					enemyLib.isEncounter = true;
					// The entries are structs, so the changed copy must be written back into the
					// list, or the change is lost.
					m_EnemyLib[ ii ] = enemyLib;

					break;
				}
			}
		}

		/// <summary>
		/// Same search and write-back pattern as Encounter, but for the inspected flag, which opens
		/// the page without a defeat.
		/// </summary>
		public void Inspect( ushort enemyID )
		{
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( enemyID, ZenbeZo.eType.Enemy ) == false )
			{
				return;
			}

			for( int ii=0; ii<(int)( ZenbeZo.eEnemy.MAX ); ii++ )
			{
				stEnemyLib enemyLib = m_EnemyLib[ ii ];

				if( enemyLib.enemyID == enemyID && enemyLib.isInspected == false )
				{
					enemyLib.isInspected = true;
					m_EnemyLib[ ii ] = enemyLib;

					break;
				}
			}
		}

		/// <summary>
		/// Marks the page as read, which makes IsLibraryNew false for this enemy. It uses the same
		/// first-unset-entry search as Encounter.
		/// </summary>
		public void ReadLibrary( ushort enemyID )
		{
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( enemyID, ZenbeZo.eType.Enemy ) == false )
			{
				return;
			}

			for( int ii=0; ii<(int)( ZenbeZo.eEnemy.MAX ); ii++ )
			{
				stEnemyLib enemyLib = m_EnemyLib[ ii ];

				if( enemyLib.enemyID == enemyID && enemyLib.isReaded == false )
				{
					enemyLib.isReaded = true;
					m_EnemyLib[ ii ] = enemyLib;

					break;
				}
			}
		}
		
		/// <summary>
		/// Increases the defeat count on the first matching entry, whatever its current value. A
		/// single defeat opens the page through IsLibraryOpen.
		/// </summary>
		public void Beat( ushort enemyID )
		{
			if( ZenbeZo.ZenbeZoManager.IsCorrectID( enemyID, ZenbeZo.eType.Enemy ) == false )
			{
				return;
			}

			for( int ii=0; ii<(int)( ZenbeZo.eEnemy.MAX ); ii++ )
			{
				stEnemyLib enemyLib = m_EnemyLib[ ii ];

				if( enemyLib.enemyID == enemyID )
				{
					enemyLib.beatNum++;
					// Clamp, for example 9999 + 1 = 10000, which is set back to 9999.
					if( enemyLib.beatNum > BEAT_MAX )
					{
						enemyLib.beatNum = BEAT_MAX;
					}
					m_EnemyLib[ ii ] = enemyLib;

					break;
				}
			}
		}

		/// <summary>
		/// Checks every page index, and IsMapNew skips the empty or None slots.
		/// </summary>
		public bool IsMapExistNewPage()
		{
			for( int ii=0; ii<(int)( PLACE_LIBRARY_PAGE_NUM ); ii++ )
			{
				if( IsMapNew( ii ) )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A page is new when its slot maps to a stage and its read flag is unset. After Init every
		/// valid slot starts unread.
		/// </summary>
		public bool IsMapNew( int libIdx )
		{
			ushort stageID = GetStageID( libIdx );

			if( stageID == 0 )
			{
				return false;
			}

			if( GetPlaceLib( libIdx ).isReaded )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Invalid or None pages are ignored, which also keeps the list index below in range.
		/// </summary>
		public void ReadMap( int libIdx )
		{
			ushort stageID = GetStageID( libIdx );

			if( stageID == 0 )
			{
				return;
			}

			// Read, modify and write back, because stPlaceLib is a struct.
			stPlaceLib placeLib = m_PlaceLib[ libIdx ];
			placeLib.isReaded = true;
			m_PlaceLib[ libIdx ] = placeLib;
		}

		#region Load&Save

		/// <summary>
		/// Clears both lists and rebuilds exactly eEnemy.MAX enemy entries and
		/// PLACE_LIBRARY_PAGE_NUM place entries, whatever the saved counts were. Missing boolean
		/// nodes load as false, and a missing count loads as 0.
		/// </summary>
		public void Load( Lib.XmlSaveLoad parser )
		{
			m_EnemyLib.Clear();
			m_PlaceLib.Clear();

			// Works as a path stack. Each field name is added, passed to LoadUnit as an array,
			// then removed. For example, Library, Enemy3, IsReaded addresses enemy 3's read flag.
			List<string> hierarchyLibraryStates = new List<string>();
			hierarchyLibraryStates.Add( "Library" );
			for( int ii=0; ii<(int)( ZenbeZo.eEnemy.MAX ); ii++ )
			{
				hierarchyLibraryStates.Add( "Enemy" + ii.ToString() );

				stEnemyLib enemyLib;



				hierarchyLibraryStates.Add( "EnemyID" );
				string enemyIDStr = parser.LoadUnit( hierarchyLibraryStates.ToArray() );
				if( enemyIDStr != null )
				{
					// Missing EnemyID falls back to the ID at this index in ZenbeZo.eEnemy order,
					// matching what Init would have built. A present but non-numeric value makes
					// ushort.Parse throw and abandons the load with both lists already cleared.
					enemyLib.enemyID = ushort.Parse( enemyIDStr );
				}
				else
				{
					enemyLib.enemyID = ZenbeZo.ZenbeZoManager.GetEnemyID( (ZenbeZo.eEnemy)ii );
				}
				// List.Remove drops the first matching string. The names in the path are distinct,
				// so this pops the field just added.
				hierarchyLibraryStates.Remove( "EnemyID" );



				hierarchyLibraryStates.Add( "IsEncounter" );
				string isEncounterStr = parser.LoadUnit( hierarchyLibraryStates.ToArray() );
				// Only the exact text "true" counts. Any other value, or a missing node, gives
				// false.
				if( isEncounterStr == "true" )
				{
					enemyLib.isEncounter = true;
				}
				else
				{
					enemyLib.isEncounter = false;
				}
				hierarchyLibraryStates.Remove( "IsEncounter" );



				hierarchyLibraryStates.Add( "IsInspected" );
				string isInspectedStr = parser.LoadUnit( hierarchyLibraryStates.ToArray() );
				if( isInspectedStr == "true" )
				{
					enemyLib.isInspected = true;
				}
				else
				{
					enemyLib.isInspected = false;
				}
				hierarchyLibraryStates.Remove( "IsInspected" );



				hierarchyLibraryStates.Add( "IsReaded" );
				string isReadedStr = parser.LoadUnit( hierarchyLibraryStates.ToArray() );
				if( isReadedStr == "true" )
				{
					enemyLib.isReaded = true;
				}
				else
				{
					enemyLib.isReaded = false;
				}
				hierarchyLibraryStates.Remove( "IsReaded" );



				hierarchyLibraryStates.Add( "BeatNum" );
				string beatNumStr = parser.LoadUnit( hierarchyLibraryStates.ToArray() );
				if( beatNumStr != null )
				{
					// The count is parsed as saved, with no BEAT_MAX clamp, and non-numeric text
					// throws.
					enemyLib.beatNum = int.Parse( beatNumStr );
				}
				else
				{
					enemyLib.beatNum = 0;
				}
				hierarchyLibraryStates.Remove( "BeatNum" );



				hierarchyLibraryStates.Remove( "Enemy" + ii.ToString() );



				// Entries are added in loop order, so list index ii matches node EnemyN and the
				// eEnemy index.
				m_EnemyLib.Add( enemyLib );
			}
			hierarchyLibraryStates.Remove( "Library" );

			List<string> hierarchyMapStates = new List<string>();
			hierarchyMapStates.Add( "Map" );
			for( int ii=0; ii<(int)( PLACE_LIBRARY_PAGE_NUM ); ii++ )
			{
				hierarchyMapStates.Add( "Place" + ii.ToString() );

				stPlaceLib placeLib;



				hierarchyMapStates.Add( "StageID" );
				string stageIDStr = parser.LoadUnit( hierarchyMapStates.ToArray() );
				if( stageIDStr != null )
				{
					// A present but non-numeric value throws, with both lists already cleared.
					placeLib.stageID = ushort.Parse( stageIDStr );
				}
				else
				{
					// A missing StageID falls back to this page's table entry, as Init would have
					// set it.
					placeLib.stageID = GetStageID( ii );
				}
				hierarchyMapStates.Remove( "StageID" );



				hierarchyMapStates.Add( "IsReaded" );
				string isReadedStr = parser.LoadUnit( hierarchyMapStates.ToArray() );
				if( isReadedStr == "true" )
				{
					placeLib.isReaded = true;
				}
				else
				{
					placeLib.isReaded = false;
				}
				hierarchyMapStates.Remove( "IsReaded" );
				
				
				
				hierarchyMapStates.Remove( "Place" + ii.ToString() );



				m_PlaceLib.Add( placeLib );
			}
			hierarchyMapStates.Remove( "Map" );
		}

		/// <summary>
		/// Writes every entry currently in each list, using the same path scheme Load reads.
		/// Booleans are written as "true" or "false" and numbers as decimal text.
		/// </summary>
		public void Save( Lib.XmlSaveLoad parser )
		{
			List<string> hierarchyLibraryStates = new List<string>();
			hierarchyLibraryStates.Add( "Library" );
			// Loops over Count rather than eEnemy.MAX, so any extra entries are saved too, but
			// Load reads back only the first eEnemy.MAX.
			for( int ii=0; ii<m_EnemyLib.Count; ii++ )
			{
				stEnemyLib enemyLib = m_EnemyLib[ ii ];

				hierarchyLibraryStates.Add( "Enemy" + ii.ToString() );



				hierarchyLibraryStates.Add( "EnemyID" );
				parser.SaveUnit( hierarchyLibraryStates.ToArray(), enemyLib.enemyID.ToString() );
				hierarchyLibraryStates.Remove( "EnemyID" );
				


				hierarchyLibraryStates.Add( "IsEncounter" );
				if( enemyLib.isEncounter )
				{
					parser.SaveUnit( hierarchyLibraryStates.ToArray(), "true" );
				}
				else
				{
					parser.SaveUnit( hierarchyLibraryStates.ToArray(), "false" );
				}
				hierarchyLibraryStates.Remove( "IsEncounter" );



				hierarchyLibraryStates.Add( "IsInspected" );
				if( enemyLib.isInspected )
				{
					parser.SaveUnit( hierarchyLibraryStates.ToArray(), "true" );
				}
				else
				{
					parser.SaveUnit( hierarchyLibraryStates.ToArray(), "false" );
				}
				hierarchyLibraryStates.Remove( "IsInspected" );



				hierarchyLibraryStates.Add( "IsReaded" );
				if( enemyLib.isReaded )
				{
					parser.SaveUnit( hierarchyLibraryStates.ToArray(), "true" );
				}
				else
				{
					parser.SaveUnit( hierarchyLibraryStates.ToArray(), "false" );
				}
				hierarchyLibraryStates.Remove( "IsReaded" );



				hierarchyLibraryStates.Add( "BeatNum" );
				parser.SaveUnit( hierarchyLibraryStates.ToArray(), enemyLib.beatNum.ToString() );
				hierarchyLibraryStates.Remove( "BeatNum" );



				hierarchyLibraryStates.Remove( "Enemy" + ii.ToString() );
			}
			hierarchyLibraryStates.Remove( "Library" );

			List<string> hierarchyMapStates = new List<string>();
			hierarchyMapStates.Add( "Map" );
			for( int ii=0; ii<m_PlaceLib.Count; ii++ )
			{
				stPlaceLib placeLib = m_PlaceLib[ ii ];

				hierarchyMapStates.Add( "Place" + ii.ToString() );



				hierarchyMapStates.Add( "StageID" );
				parser.SaveUnit( hierarchyMapStates.ToArray(), placeLib.stageID.ToString() );
				hierarchyMapStates.Remove( "StageID" );



				hierarchyMapStates.Add( "IsReaded" );
				if( placeLib.isReaded )
				{
					parser.SaveUnit( hierarchyMapStates.ToArray(), "true" );
				}
				else
				{
					parser.SaveUnit( hierarchyMapStates.ToArray(), "false" );
				}
				hierarchyMapStates.Remove( "IsReaded" );
				
				
				
				hierarchyMapStates.Remove( "Place" + ii.ToString() );
			}
			hierarchyMapStates.Remove( "Map" );
		}

		/// <summary>
		/// Fills an enemy ID of 0 from the eEnemy order and a stage ID of 0 from the page table. It
		/// indexes both lists up to their fixed sizes, so it assumes Init or Load has already
		/// filled them.
		/// </summary>
		public void Repair()
		{
			for( int ii=0; ii<(int)( ZenbeZo.eEnemy.MAX ); ii++ )
			{
				stEnemyLib enemyLib = m_EnemyLib[ ii ];

				if( enemyLib.enemyID == 0 )
				{
					enemyLib.enemyID = ZenbeZo.ZenbeZoManager.GetEnemyID( (ZenbeZo.eEnemy)ii );
				}

				m_EnemyLib[ ii ] = enemyLib;
			}

			for( int ii=0; ii<(int)( PLACE_LIBRARY_PAGE_NUM ); ii++ )
			{
				stPlaceLib placeLib = m_PlaceLib[ ii ];

				if( placeLib.stageID == 0 )
				{
					placeLib.stageID = GetStageID( ii );
				}

				m_PlaceLib[ ii ] = placeLib;
			}
		}

		#endregion



		/// <summary>
		/// Per-enemy progress. It is a value type, so every update in Library copies it out of the
		/// list and back in.
		/// </summary>
		public struct stEnemyLib
		{
			public ushort enemyID;
			public bool isEncounter;
			public bool isInspected;//調べた事はあるか？
			public bool isReaded;//図鑑を開いた事はあるか？
			/// <summary>
			/// Defeat count, kept between 0 and BEAT_MAX by Beat.
			/// </summary>
			public int beatNum;
			
			/// <summary>
			/// Builds an entry for the given ID with all flags false and a count of 0. ID 0 is used
			/// as the "not found" result.
			/// </summary>
			public static stEnemyLib Default( ushort enemyID )
			{
				stEnemyLib enemyLib;
				enemyLib.enemyID = enemyID;
				enemyLib.isEncounter = false;
				enemyLib.isInspected = false;
				enemyLib.isReaded = false;
				enemyLib.beatNum = 0;
				return enemyLib;
			}
		}

		/// <summary>
		/// Per-page map state: the stage shown on the page and whether the page has been viewed.
		/// </summary>
		public struct stPlaceLib
		{
			public ushort stageID;
			public bool isReaded;
			
			public static stPlaceLib Default( ushort stageID )
			{
				stPlaceLib placeLib;
				placeLib.stageID = stageID;
				placeLib.isReaded = false;
				return placeLib;
			}
		}
	}

	public class Option
	{
		/// <summary>
		/// None is -1, so the field's default value of 0 is Normal.
		/// </summary>
		public enum eBattleSpeed{
			None = -1,
			Normal,
			Fast,
		}



		private bool m_IsAdRemove;
		private bool m_IsMute;

		/// <summary>
		/// Starts as Normal, since the enum value 0 is Normal, until Load or the setter changes it.
		/// </summary>
		private eBattleSpeed m_BattleSpeed ;



		/// <summary>
		/// Private so that GetInstance is the only way to get an instance.
		/// </summary>
		private Option()
		{
		}
		public static Option m_Instance = null;
		public static Option GetInstance()
		{
			if( m_Instance == null )
			{
				m_Instance = new Option();
			}

			return m_Instance;
		}



		#region Load&Save

		/// <summary>
		/// Assigns through the properties rather than the fields, so loading the mute value also
		/// updates the audio object. Missing booleans give false, and a missing speed gives Normal.
		/// </summary>
		public void Load( Lib.XmlSaveLoad parser )
		{
			List<string> hierarchyStates = new List<string>();
			hierarchyStates.Add( "Option" );
			
			
			
			hierarchyStates.Add( "IsAdRemove" );
			string isAdRemoveStr = parser.LoadUnit( hierarchyStates.ToArray() );
			if( isAdRemoveStr == "true" )
			{
				isAdRemove = true;
			}
			else
			{
				isAdRemove = false;
			}
			hierarchyStates.Remove( "IsAdRemove" );
			
			
			
			hierarchyStates.Add( "IsMute" );
			string isMuteStr = parser.LoadUnit( hierarchyStates.ToArray() );
			if( isMuteStr == "true" )
			{
				mute = true;
			}
			else
			{
				mute = false;
			}
			hierarchyStates.Remove( "IsMute" );
			
			
			
			hierarchyStates.Add( "BattleSpeed" );
			string battleSpeedStr = parser.LoadUnit( hierarchyStates.ToArray() );
			if( battleSpeedStr != null )
			{
				// Any integer is cast without a range check. Values other than 0 and 1 fall back
				// to a rate of 1.0 in battleSpeedRate.
				battleSpeed = (eBattleSpeed)(int.Parse( battleSpeedStr ));
			}
			else
			{
				battleSpeed = eBattleSpeed.Normal;
			}
			hierarchyStates.Remove( "BattleSpeed" );
			
			
			
			hierarchyStates.Remove( "Option" );
		}

		/// <summary>
		/// Reads the fields directly and writes them under the Option path.
		/// </summary>
		public void Save( Lib.XmlSaveLoad parser )
		{
			List<string> hierarchyStates = new List<string>();
			hierarchyStates.Add( "Option" );

			
			
			hierarchyStates.Add( "IsAdRemove" );
			if( m_IsAdRemove )
			{
				parser.SaveUnit( hierarchyStates.ToArray(), "true" );
			}
			else
			{
				parser.SaveUnit( hierarchyStates.ToArray(), "false" );
			}
			hierarchyStates.Remove( "IsAdRemove" );
			
			
			
			hierarchyStates.Add( "IsMute" );
			if( m_IsMute )
			{
				parser.SaveUnit( hierarchyStates.ToArray(), "true" );
			}
			else
			{
				parser.SaveUnit( hierarchyStates.ToArray(), "false" );
			}
			hierarchyStates.Remove( "IsMute" );
			
			
			
			hierarchyStates.Add( "BattleSpeed" );
			// Saved as the enum's integer, for example Fast is saved as "1", which Load parses
			// back.
			parser.SaveUnit( hierarchyStates.ToArray(), ((int)m_BattleSpeed).ToString() );
			hierarchyStates.Remove( "BattleSpeed" );
			
			
			
			hierarchyStates.Remove( "Option" );
		}

		/// <summary>
		/// Kept so that Option has the same Load, Save and Repair set as Library. It changes
		/// nothing.
		/// </summary>
		public void Repair()
		{
		}

		#endregion



		/// <summary>
		/// The getter always returns false and the setter discards the value.
		/// </summary>
		public bool isDebugPerfect
		{
			set
			{
			}

			get
			{
				return false;
			}
		}

		public bool isAdRemove 
		{
			set
			{
				m_IsAdRemove = value;
			}

			get
			{
				return m_IsAdRemove;
			}
		}

		/// <summary>
		/// Setting this also pushes the value to Lib.Audio, so the sound state follows the option
		/// right away.
		/// </summary>
		public bool mute
		{
			set
			{
				m_IsMute = value;
				Lib.Audio.GetClass().mute = m_IsMute;
			}
			
			get
			{
				return m_IsMute;
			}
		}

		public eBattleSpeed battleSpeed
		{
			set
			{
				m_BattleSpeed = value;
			}
			
			get
			{
				return m_BattleSpeed;
			}
		}

		/// <summary>
		/// Multiplier for the battle speed: Normal gives 1.0 and Fast gives 2.0. None or any other
		/// cast value falls through to 1.0.
		/// </summary>
		public float battleSpeedRate
		{
			get
			{
				if( m_BattleSpeed == eBattleSpeed.Normal )
				{
					return 1.0f;
				}
				else
				if( m_BattleSpeed == eBattleSpeed.Fast )
				{
					return 2.0f;
				}

				return 1.0f;
			}
		}
	}
}
