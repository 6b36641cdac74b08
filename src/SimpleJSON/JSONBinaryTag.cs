/*
 * JSON binary node tags start at 1, so 0 matches none.
 */
using System;

namespace SimpleJSON {
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
	}
}
