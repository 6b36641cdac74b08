using UnityEngine;

namespace Lib
{
/// <summary>
/// FPS用のクラス.
/// </summary>
public class FPS
{
	/// <summary>
	/// Starting at the interval means the first reading comes 0.5 seconds after creation, without
	/// needing Init.
	/// </summary>
	private float m_RestTime = COUNT_INTERVAL;	///< 現在のFPSを出してから残った時間
	private float m_FPSValue;					///< 現在のFPS値
	private float m_Accumulated;				///< 前回のFPS計算からの経過時間
	
	private int m_UpdateCount;					///< Update関数の呼ばれた回数
	
	private const float COUNT_INTERVAL = 0.5f;	///< FPS計算を行う間隔
	
	/// <summary>
	/// ゲーム全体のレート.
	/// </summary>
	public static int Rate()
	{
		return 30;
	}
	
	/// <summary>
	/// 基準となるレート.
	/// </summary>
	public static int Base()
	{
		return 60;
	}

	/// <summary>
	/// 処理値を取得.
	/// </summary>
	public static int Value(int value)
	{
		// Scales a per-frame value tuned for 60 fps to the actual frame time: at 30 fps (about
		// 0.033 s) a value of 2 becomes 4. The int overload truncates.
		return (int)(value * Base() * Time.deltaTime);
	}
	
	/// <summary>
	/// 処理値を取得.
	/// </summary>
	public static float Value(float value)
	{
		return value * Base() * Time.deltaTime;
	}

	/// <summary>
	/// 前フレームからの経過時間（秒）.
	/// </summary>
	public static float DeltaTime()
	{
		return Time.deltaTime;
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		// Caps the frame rate at 30, while Value scales against a base of 60.
		Application.targetFrameRate = Rate();
		m_FPSValue = 0.0f;
		m_Accumulated = 0.0f;
		m_RestTime = COUNT_INTERVAL;
		m_UpdateCount = 0;
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	public void Update()
	{
		m_RestTime -= Time.deltaTime;
		// Adds the instant FPS scaled by timeScale; at timeScale 0 it adds 0, and a delta time of
		// zero would divide by zero.
		m_Accumulated += Time.timeScale / Time.deltaTime;
		m_UpdateCount++;
		
		if (m_RestTime < 0f)
		{
			// Average of the instant rates over the interval: three frames at 30, 30 and 60 give
			// 40.
			m_FPSValue = m_Accumulated / m_UpdateCount;
			m_Accumulated = 0;
			m_RestTime = COUNT_INTERVAL;
			m_UpdateCount = 0;
		}
	}
	
	/// <summary>
	/// FPS表示.
	/// </summary>
	public void GUIDisplay(Rect rect, Color col)
	{
		string str = "現在のFPS: " + m_FPSValue.ToString();
		// A new style on each call; this is meant to be called from OnGUI.
		GUIStyle style = new GUIStyle();
		style.normal.textColor = col;
		GUI.Label(rect, str, style);
	}
}
}
