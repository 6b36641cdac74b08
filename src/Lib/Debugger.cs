namespace Lib
{
/// <summary>
/// デバッグ用のクラス.
/// </summary>
public class Debugger
{
	/// <summary>
	/// Does nothing: the condition is evaluated at the call site and then ignored.
	/// </summary>
	public static void Assert(bool condition)
	{
	}
}
}
