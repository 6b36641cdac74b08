/*
 * Defines the data that a tutorial script is built from. stData groups conversation steps, miss
 * steps, action conditions and enemy placements. stConvData is one message with a highlight
 * position and eConvCmd bit flags. stActData is a trigger condition that names the next tutorial
 * step and the messages shown when the condition is met. A stConvData resolves its highlight
 * position through FieldManager when it is built, so it stores a coordinate rather than a square
 * or item ID; the copying constructors allocate fresh arrays, so later writes to the caller's
 * arrays do not reach the stored data.
 */
using UnityEngine;
using Hunting;
using Common;

namespace Tutorial {
	/// <summary>
	/// Holds one tutorial script. A null argument stays null rather than becoming an empty array,
	/// so readers must check each array for null.
	/// </summary>
	public struct stData {
		public stConvData[] convData;
		public stConvData[] missData;
		public stActData[] actData;
		public StageGenerator.stSetParam[] enemyData;

		/// <summary>
		/// Copies each argument array into a new array of the same length, field by field. The
		/// elements are structs, so the copy shares no elements with the caller's array. The msg
		/// strings are shared, and strings are immutable. A zero-length input gives a zero-length
		/// array, not null.
		/// </summary>
		public stData(stConvData[] valConv, stConvData[] valMiss, stActData[] valAct, StageGenerator.stSetParam[] valEnemy) {
			//instead of memcpy

			if(valConv != null) {
				convData = new stConvData[valConv.Length];
				for(int ii = 0; ii < convData.Length; ii++) {
					convData[ii].msg = valConv[ii].msg;
					convData[ii].lightPos = valConv[ii].lightPos;
					convData[ii].cmd = valConv[ii].cmd;
				}
			}
			else {
				convData = null;
			}

			if(valMiss != null) {
				missData = new stConvData[valMiss.Length];
				for(int ii = 0; ii < missData.Length; ii++) {
					missData[ii].msg = valMiss[ii].msg;
					missData[ii].lightPos = valMiss[ii].lightPos;
					missData[ii].cmd = valMiss[ii].cmd;
				}
			}
			else {
				missData = null;
			}

			if(valAct != null) {
				actData = new stActData[valAct.Length];

				for(int ii=0; ii<actData.Length ;ii++) {
					actData[ii].act0 = valAct[ii].act0;
					actData[ii].act1 = valAct[ii].act1;
					actData[ii].dir = valAct[ii].dir;
					actData[ii].itemID = valAct[ii].itemID;
					actData[ii].itemSquareX = valAct[ii].itemSquareX;
					actData[ii].itemSquareY = valAct[ii].itemSquareY;
					actData[ii].nextStep = valAct[ii].nextStep;
					// The nested endData arrays are reallocated as well; copying only the outer
					// fields would leave both entries pointing at the same endData array.
					if(valAct[ii].endData != null) {
						actData[ii].endData = new stConvData[valAct[ii].endData.Length];
						for(int jj =0; jj<actData[ii].endData.Length; jj++) {
							actData[ii].endData[jj].msg = valAct[ii].endData[jj].msg;
							actData[ii].endData[jj].lightPos = valAct[ii].endData[jj].lightPos;
							actData[ii].endData[jj].cmd = valAct[ii].endData[jj].cmd;
						}
					}
					else {
						actData[ii].endData = null;
					}
				}
			}
			else {
				actData = null;
			}

			if(valEnemy != null) {
				enemyData = new StageGenerator.stSetParam[valEnemy.Length];
				// Only zenbeZo, squareX and squareY are copied. Any other stSetParam fields are
				// left at their defaults.
				for(int ii = 0; ii < valEnemy.Length; ii++) {
					enemyData[ii].zenbeZo = valEnemy[ii].zenbeZo;
					enemyData[ii].squareX = valEnemy[ii].squareX;
					enemyData[ii].squareY = valEnemy[ii].squareY;
				}
			}
			else {
				enemyData = null;
			}
		}
	}

	/// <summary>
	/// One message step with a highlight position and eConvCmd bit flags. Constructors without a
	/// position set lightPos to (-1,-1), which means no highlight.
	/// </summary>
	public struct stConvData {
		public string msg;
		/// <summary>
		/// The highlight centre. A negative x or y means no highlight, as IsBlackBG checks.
		/// </summary>
		public Vector2 lightPos;
		/// <summary>
		/// A bitwise OR of eConvCmd constants.
		/// </summary>
		public ulong cmd;

		public stConvData(string valMsg, ushort valItemID) {
			msg = valMsg;
			// Highlights the item button for valItemID, using the coordinates that FieldManager
			// reports for it.
			lightPos = new Vector2(FieldManager.GetItemButtonX(valItemID), FieldManager.GetItemButtonY(valItemID));
			cmd = eConvCmd.ConvCmd_None;
		}

		public stConvData(string valMsg, ushort valItemID, ulong valCmd) {
			msg = valMsg;
			lightPos = new Vector2(FieldManager.GetItemButtonX(valItemID), FieldManager.GetItemButtonY(valItemID));
			cmd = valCmd;
		}

		public stConvData(string valMsg, int valSqX, int valSqY) {
			msg = valMsg;
			// The square is first turned into a square ID, and the position is then read from that
			// ID.
			int pos = FieldManager.GetSquareID(valSqX, valSqY);
			lightPos = new Vector2(FieldManager.GetSquarePixelX(pos), FieldManager.GetSquarePixelY(pos));
			cmd = eConvCmd.ConvCmd_None;
		}

		public stConvData(string valMsg, int valSqX, int valSqY, ulong valCmd){
			msg = valMsg;
			int pos = FieldManager.GetSquareID(valSqX, valSqY);
			lightPos = new Vector2(FieldManager.GetSquarePixelX(pos), FieldManager.GetSquarePixelY(pos));
			cmd = valCmd;
		}

		public stConvData(string valMsg, int valSqX, int valSqY, Vector2 dif) {
			msg = valMsg;
			int pos = FieldManager.GetSquareID(valSqX, valSqY);
			// dif is added after the square's position is looked up. For example, dif (0, 10)
			// moves the highlight 10 units along y from the square's position.
			lightPos = new Vector2(FieldManager.GetSquarePixelX(pos)+dif.x, FieldManager.GetSquarePixelY(pos)+dif.y);
			cmd = eConvCmd.ConvCmd_None;
		}

		public stConvData(string valMsg, int valSqX, int valSqY, Vector2 dif, ulong valCmd) {
			msg = valMsg;
			int pos = FieldManager.GetSquareID(valSqX, valSqY);
			lightPos = new Vector2(FieldManager.GetSquarePixelX(pos)+dif.x, FieldManager.GetSquarePixelY(pos)+dif.y);
			cmd = valCmd;
		}

		public stConvData(string valMsg, Vector2 valLightPos) {
			msg = valMsg;
			lightPos = valLightPos;
			cmd = eConvCmd.ConvCmd_None;
		}

		public stConvData(string valMsg, Vector2 valLightPos, ulong valCmd) {
			msg = valMsg;
			lightPos = valLightPos;
			cmd = valCmd;
		}

		public stConvData(string valMsg) {
			msg = valMsg;
			// (-1,-1) marks no highlight, so IsBlackBG then depends only on cmd.
			lightPos = new Vector2(-1,-1);
			cmd = eConvCmd.ConvCmd_None;
		}

		public stConvData(string valMsg, ulong valCmd) {
			msg = valMsg;
			lightPos = new Vector2(-1,-1);
			cmd = valCmd;
		}

		/// <summary>
		/// Returns true when the screen should be darkened. That happens when both highlight
		/// coordinates are zero or above, or when any of UnitFollowingHunterA, UnitFollowingHunterB
		/// or DISPLAY_BLACK is set. For example, stConvData("msg") gives (-1,-1) with no flags and
		/// returns false, while stConvData("msg", eConvCmd.DISPLAY_BLACK) returns true. A position
		/// of (0,-1) with no flags also returns false.
		/// </summary>
		public bool IsBlackBG() {
			if(lightPos.x >= 0 && lightPos.y >= 0) {
				return true;
			}
			else if((cmd & eConvCmd.ConvCmd_UnitFollowingHunterA) != eConvCmd.ConvCmd_None) {	//プレイヤーを光らせるとき
				return true;
			}
			else if((cmd & eConvCmd.ConvCmd_UnitFollowingHunterB) != eConvCmd.ConvCmd_None) {	//プレイヤー使い魔を光らせるとき
				return true;
			}
			else if((cmd & eConvCmd.DISPLAY_BLACK) != eConvCmd.ConvCmd_None) {	//シーン遷移時には必ず暗くする
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// A condition is either a combat condition (act0, act1, dir) or an item condition (itemID and
	/// its square). Each constructor leaves the fields of the other kind at None, 0 or -1.
	/// </summary>
	public struct stActData {
		//発動条件（2番目の条件はnoneでも可）
		public Unit.HunterUnit.eAct act0;
		public Unit.HunterUnit.eAct act1;

		//撃った時の向き
		public Define.eDir dir;

		//拾った時のアイテムID
		public ushort itemID;
		public int itemSquareX;
		public int itemSquareY;

		//次の行動予定へ遷移
		public eTutorialStep nextStep;

		public stConvData[] endData;

		//default
		public stActData( bool ignore ) {
			this.act0 = Unit.HunterUnit.eAct.None;
			this.act1 = Unit.HunterUnit.eAct.None;
			this.dir = Define.eDir.None;
			this.itemID = 0;
			this.itemSquareX = -1;
			this.itemSquareY = -1;
			this.nextStep = eTutorialStep.None;
			this.endData = null;
		}

		//アイテムアクション条件
		public stActData(ushort valItemID, int valX, int valY, eTutorialStep valNextStep, stConvData[] valEndData) {
			this.act0 = Unit.HunterUnit.eAct.None;
			this.act1 = Unit.HunterUnit.eAct.None;
			this.dir = Define.eDir.None;
			this.itemID = valItemID;
			this.itemSquareX = valX;
			this.itemSquareY = valY;
			this.nextStep = valNextStep;
			// endData is copied into a new array, so the caller may reuse its own array
			// afterwards.
			if(valEndData != null) {
				this.endData = new stConvData[valEndData.Length];
				for(int ii=0; ii<endData.Length; ii++) {
					this.endData[ii].msg = valEndData[ii].msg;
					this.endData[ii].lightPos = valEndData[ii].lightPos;
					this.endData[ii].cmd = valEndData[ii].cmd;
				}
			}
			else {
				this.endData = null;
			}
		}

		//戦闘アクション条件
		public stActData(Unit.HunterUnit.eAct valAct0, Unit.HunterUnit.eAct valAct1, Define.eDir valDir, eTutorialStep valNextStep, stConvData[] valEndData) {
			this.act0 = valAct0;
			this.act1 = valAct1;
			this.dir = valDir;
			this.itemID = 0;
			this.itemSquareX = -1;
			this.itemSquareY = -1;
			this.nextStep = valNextStep;
			if(valEndData != null) {
				this.endData = new stConvData[valEndData.Length];
				for(int ii=0; ii<endData.Length; ii++) {
					this.endData[ii].msg = valEndData[ii].msg;
					this.endData[ii].lightPos = valEndData[ii].lightPos;
					this.endData[ii].cmd = valEndData[ii].cmd;
				}
			}
			else {
				this.endData = null;
			}
		}
	}

	public class POS {
		public const float WIN_MSG_X = 20f;
		public const float WIN_MSG_Y = 13.5f;
		public const float WIN_FOOD_X = 9.5f;
		public const float WIN_FOOD_Y = 82.5f;
		public const float ITEM_BUTTONS_X = 32f;
		public const float ITEM_BUTTONS_Y = 4f;
	}

	/// <summary>
	/// Each command is a single distinct bit. Several combine with | and are tested with (cmd &amp;
	/// flag) != ConvCmd_None.
	/// </summary>
	public class eConvCmd {
		public const ulong ConvCmd_None = 0;
		public const ulong ConvCmd_NoMove = 1;
		public const ulong ConvCmd_EndNoMove = 1 << 1;
		public const ulong DISPLAY_BLACK = 1 << 2;
		public const ulong ConvCmd_WinPosSP_UP = 1 << 3;
		public const ulong ConvCmd_WinPosUP = 1 << 4;
		public const ulong ConvCmd_WinPosMIDDLE = 1 << 5;
		public const ulong ConvCmd_WinPosDOWN = 1 << 6;
		public const ulong ConvCmd_WinPosSP_DOWN = 1 << 7;
		public const ulong ConvCmd_UnitFollowingHunterA = 1 << 8;
		public const ulong ConvCmd_UnitFollowingHunterB = 1 << 9;
		public const ulong ConvCmd_LightAdjustLarge_X2 = 1 << 10;
		public const ulong ConvCmd_LightAdjustLarge_Y2 = 1 << 11;
		public const ulong ConvCmd_LightAdjustLarge_X3 = 1 << 12;
		public const ulong ConvCmd_LightAdjustLarge_Y3 = 1 << 13;
		public const ulong ConvCmd_LightAdjustSmall_X2 = 1 << 14;
		public const ulong ConvCmd_LightAdjustSmall_Y2 = 1 << 15;
		public const ulong ConvCmd_LightAdjustPositionRight = 1 << 16;
		public const ulong ConvCmd_LightAdjustPositionUp = 1 << 17;
		public const ulong ConvCmd_HunterA_Wait = 1 << 18;
		public const ulong ConvCmd_HunterA_Move = 1 << 19;
		public const ulong ConvCmd_HunterA_Attack = 1 << 20;
		public const ulong ConvCmd_HunterB_Wait = 1 << 21;
		public const ulong ConvCmd_HunterB_Move = 1 << 22;
		public const ulong ConvCmd_HunterB_Attack = 1 << 23;
		public const ulong ConvCmd_Project_SwipeMark_None = 1 << 24;
		public const ulong ConvCmd_Project_SwipeMark_Up = 1 << 25;
		public const ulong ConvCmd_Project_SwipeMark_Down = 1 << 26;
		public const ulong ConvCmd_Project_SwipeMark_Left = 1 << 27;
		public const ulong ConvCmd_Project_SwipeMark_Right = 1 << 28;
		public const ulong ConvCmd_Project_SwipeMark_None_Clear = 1 << 29;
		public const ulong ConvCmd_Project_UseItem_Stone = 1 << 30;
		/// <summary>
		/// The cast makes the shift happen on ulong. As int, 1 &lt;&lt; 31 would be negative, and 1
		/// &lt;&lt; 32 would wrap to a shift by 0, giving 1.
		/// </summary>
		public const ulong ConvCmd_Project_UseItem_Pecker = (ulong)1 << 31;
		public const ulong ConvCmd_Project_UseItem_None_Clear = (ulong)1 << 32;
	}
}
