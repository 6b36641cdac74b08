/*
 * Declares the outcomes an Android dialog can report, including rate, remind and close.
 */
using UnityEngine;


public enum AndroidDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}
