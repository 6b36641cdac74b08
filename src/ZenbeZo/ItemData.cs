/*
 * Holds a fixed table of ten item entries in one static array. Each entry has an ID, a name, a
 * flag, an integer, a material and a description.
 */
namespace ZenbeZo
{
	public struct ItemData{
		
		/// <summary>
		/// IDs run from 16384 to 16393 in order, so index equals ID minus 16384. The two entries
		/// whose material is None carry 0 as their integer.
		/// </summary>
		public static stItemData[] Content =new stItemData[]{
			new stItemData(16384,"岩",true,0,eMaterial.None,"任意のマスに岩を置く"),
			new stItemData(16385,"つるはし",true,0,eMaterial.None,"岩・硫黄土・地雷を破壊する"),
			new stItemData(16386,"回復薬",false,50,eMaterial.Carrot,"体力・状態異常を回復する"),
			new stItemData(16387,"興奮剤",false,50,eMaterial.OceanExtract,"その狩場でのみ　攻撃を+2する"),
			new stItemData(16388,"遠眼鏡",false,20,eMaterial.RoundEye,"獲物の強さや宝の有無を判定"),
			new stItemData(16389,"煙玉",false,400,eMaterial.ImmortalMist,"即座にその狩場を離脱する"),
			new stItemData(16390,"とらばさみ",false,80,eMaterial.SharpFang,"踏んだ獲物を移動不能にする"),
			new stItemData(16391,"投網",true,80,eMaterial.Warashibe,"捕縛して弱った獲物を生け捕る"),
			new stItemData(16392,"法螺貝",false,120,eMaterial.MemoryShell,"猟師を再配置　開幕ターンに使用"),
			new stItemData(16393,"硫黄玉",true,60,eMaterial.SpringStone,"獲物が嫌がる匂いをばらまく")
			
		};
	}
}
