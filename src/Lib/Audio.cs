/*
 * Plays background music and sound effects through a fixed set of AudioSource channels on one
 * persistent GameObject. Clips are first registered by id and name into BGM or SE lists loaded
 * from Resources. The Play methods then look a clip up, pick a channel (the first stopped one when
 * All is given), apply an stOption and set that channel's state. Update runs every frame, stepping
 * FadeIn and FadeOut volume ramps and marking channels Stop once their source has finished.
 * Channel state lives in value-type stAudioPlayer entries, so each method copies an entry out,
 * edits it and writes it back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lib
{
/// <summary>
/// サウンドを管理するクラス.
/// </summary>
public sealed class Audio : MonoBehaviour
{
	/// <summary>
	/// BGMチャンネルの識別子.
	/// </summary>
	public enum eBGMChannel
	{
		CH0,
		CH1,

		/// <summary>
		/// Num counts the real channels (2) and sizes the player list and every loop. All (-1) asks
		/// Play to pick the first stopped channel and asks Stop, Pause and Resume to act on every
		/// channel.
		/// </summary>
		Num,

		All = -1
	};
	
	/// <summary>
	/// SEチャンネルの識別子.
	/// </summary>
	public enum eSEChannel
	{
		CH0,
		CH1,
		CH2,
		CH3,
		/// <summary>
		/// SP_CH0 and SP_CH1 sit at or above FreeCHNum, so the free-channel search in PlaySE never
		/// picks them; they play only when named explicitly.
		/// </summary>
		SP_CH0,
		SP_CH1,

		Num,

		All = -1,

		/// <summary>
		/// FreeCHNum (4) bounds the All search in PlaySE to CH0 through CH3. It shares its value
		/// with SP_CH0, which C# permits for enum members.
		/// </summary>
		FreeCHNum = 4
	};
	
	/// <summary>
	/// オーディオプレイヤーの状態.
	/// </summary>
	public enum eState
	{
		/// <summary>
		/// None is returned only by the state getters, when the channel is Num or above.
		/// </summary>
		None = -1,
		
		Stop,
		FadeIn,
		Play,
		FadeOut,
		Pause,

		Num
	};

	/// <summary>
	/// オーディオ再生時のオプション情報.
	/// </summary>
	public struct stOption
	{
		/// <summary>
		/// A default or parameterless stOption leaves every field zero, volume and pitch included.
		/// Use BGMDefault, SEDefault or the bool constructor to get volume 1 and pitch 1.
		/// </summary>
		public bool m_bLoop;		///< ループ再生の有無
		public float m_Volume;		///< ボリューム
		public float m_Pitch;		///< ピッチ
		public float m_FadeInTime;	///< フェードインの時間（BGMのみ適用）
		public float m_FadeOutTime;	///< フェードアウトの時間（BGMのみ適用）

		/// <summary>
		/// Keeps the constructor's 0.5 second fade in and fade out.
		/// </summary>
		public static stOption BGMDefault(bool bLoop = true)
		{
			stOption ret = new stOption(bLoop);

			return ret;
		}

		/// <summary>
		/// Zeroing both fades makes PlaySE start at full volume in Play state and makes StopSE stop
		/// at once instead of entering FadeIn or FadeOut.
		/// </summary>
		public static stOption SEDefault(bool bLoop = false)
		{
			stOption ret = new stOption(bLoop);
			ret.m_FadeInTime = 0f;
			ret.m_FadeOutTime = 0f;

			return ret;
		}

		public stOption(bool bLoop)
		{
			m_bLoop = bLoop;
			m_Volume = 1.0f;
			m_Pitch = 1.0f;
			m_FadeInTime = 0.5f;
			m_FadeOutTime = 0.5f;
		}
	};

	/// <summary>
	/// Bit 1 (value 2) of m_Flag. Only the mute setter sets or clears it, and the mute getter reads
	/// it.
	/// </summary>
	private const uint FLAG_SYSTEM_OFF	= 1 << 1;	///< サウンド機能無効化

	/// <summary>
	/// Static, so it is shared by all instances. GetInstance and DestroyInstance change it, and its
	/// value decides whether GetInstance builds a new object or searches for the existing one.
	/// </summary>
	private static bool s_bCreated = false;	///< シングルトン用フラグ

	private uint m_Flag;	///< フラグ群

	/// <summary>
	/// BGMを再生するプレイヤーの情報.
	/// </summary>
	private struct stAudioPlayer
	{
		/// <summary>
		/// Per-channel playback record. m_PastTime counts seconds into the current fade, and
		/// m_MaxVolume is the level a fade in climbs to and a fade out falls from.
		/// </summary>
		public AudioSource m_Source;
		
		public eState m_State;
		public float m_FadeInTime;
		public float m_FadeOutTime;
		public float m_PastTime;

		public float m_MaxVolume;
	};

	/// <summary>
	/// One entry per channel, indexed by the channel value and filled once in Awake. Because
	/// stAudioPlayer is a struct, reading an entry gives a copy, so every state change must be
	/// stored back with list[i] = player or it is lost. Changes made through m_Source persist
	/// either way, since AudioSource is a reference type.
	/// </summary>
	private List<stAudioPlayer> m_BGMPlayerList = new List<stAudioPlayer>();
	private List<stAudioPlayer> m_SEPlayerList = new List<stAudioPlayer>();

	// Awake

	/// <summary>
	/// プレイヤーの初期化.
	/// </summary>
	public void Awake()
	{
		// The Count check keeps a second Awake call from adding a second set of AudioSource
		// components.
		if (m_BGMPlayerList.Count == 0)
		{
			for (int i = 0; i < (int)eBGMChannel.Num; i++)
			{
				stAudioPlayer player = new stAudioPlayer();
				// Each channel gets its own AudioSource on this same GameObject, so all channels
				// can sound at the same time.
				player.m_Source = gameObject.AddComponent<AudioSource>();
				player.m_State = eState.Stop;
				player.m_FadeInTime = player.m_FadeOutTime = player.m_PastTime = 0.0f;
				player.m_MaxVolume = 0.0f;
				m_BGMPlayerList.Add(player);
			}
		}

		if (m_SEPlayerList.Count == 0)
		{
			for (int i = 0; i < (int)eSEChannel.Num; i++)
			{
				stAudioPlayer player = new stAudioPlayer();
				player.m_Source = gameObject.AddComponent<AudioSource>();
				player.m_State = eState.Stop;
				player.m_FadeInTime = player.m_FadeOutTime = player.m_PastTime = 0.0f;
				player.m_MaxVolume = 0.0f;
				m_SEPlayerList.Add(player);
			}
		}

		// Keeps the object, its sources and its registered clips alive across scene loads, which
		// the name lookup in GetInstance relies on.
		DontDestroyOnLoad(gameObject);
	}

	// Update

	/// <summary>
	/// 更新処理.
	/// </summary>
	public void Update()
	{
		// Relies on Awake having filled the list; indexing past Count would throw.
		for (int i = 0; i < (int)eBGMChannel.Num; i++)
		{
			stAudioPlayer player = m_BGMPlayerList[i];
			if (player.m_State == eState.FadeIn)
			{
				// Linear ramp. With m_MaxVolume 0.8 and m_FadeInTime 0.5, the volume after 0.25 s
				// is 0.8 * 0.25 / 0.5 = 0.4. Once m_PastTime reaches 0.5, the state becomes Play
				// at exactly 0.8.
				player.m_PastTime += Time.deltaTime;
				if (player.m_PastTime >= player.m_FadeInTime)
				{
					player.m_PastTime = 0.0f;
					player.m_State = eState.Play;
					player.m_Source.volume = player.m_MaxVolume;
				}
				else
				{
					player.m_Source.volume = player.m_MaxVolume * player.m_PastTime / player.m_FadeInTime;
				}
			}
			else if (player.m_State == eState.FadeOut)
			{
				// The ramp runs down from m_MaxVolume, not from the current volume. With 0.8 over
				// 0.5 s, after 0.2 s the volume is 0.8 * (0.5 - 0.2) / 0.5 = 0.48. At the end the
				// source is stopped and its volume left at 0.
				player.m_PastTime += Time.deltaTime;
				if (player.m_PastTime >= player.m_FadeOutTime)
				{
					player.m_PastTime = 0.0f;
					player.m_State = eState.Stop;
					player.m_Source.Stop();
					player.m_Source.volume = 0.0f;
				}
				else
				{
					player.m_Source.volume = player.m_MaxVolume * (player.m_FadeOutTime - player.m_PastTime) / player.m_FadeOutTime;
				}
			}

			// IsPlayingBGM reads the stored list entry, which holds the state before this frame's
			// fade step. A channel still counted as playing whose source has finished, such as a
			// non-looping clip at its end, is marked Stop so the All search can reuse it. Paused
			// channels are untouched, since Pause does not count as playing.
			if (IsPlayingBGM((eBGMChannel)i))
			{
				if (player.m_Source.isPlaying == false)
				{
					player.m_State = eState.Stop;
				}
			}

			// Writes the copy back; without this the fade progress and state changes above would
			// be discarded.
			m_BGMPlayerList[i] = player;
		}

		// Same fade and end-of-clip handling as the BGM loop, applied to all six SE channels,
		// SP_CH0 and SP_CH1 included.
		for (int i = 0; i < (int)eSEChannel.Num; i++)
		{
			stAudioPlayer player = m_SEPlayerList[i];
			if (player.m_State == eState.FadeIn)
			{
				player.m_PastTime += Time.deltaTime;
				if (player.m_PastTime >= player.m_FadeInTime)
				{
					player.m_PastTime = 0.0f;
					player.m_State = eState.Play;
					player.m_Source.volume = player.m_MaxVolume;
				}
				else
				{
					player.m_Source.volume = player.m_MaxVolume * player.m_PastTime / player.m_FadeInTime;
				}
			}
			else if (player.m_State == eState.FadeOut)
			{
				player.m_PastTime += Time.deltaTime;
				if (player.m_PastTime >= player.m_FadeOutTime)
				{
					player.m_PastTime = 0.0f;
					player.m_State = eState.Stop;
					player.m_Source.Stop();
					player.m_Source.volume = 0.0f;
				}
				else
				{
					player.m_Source.volume = player.m_MaxVolume * (player.m_FadeOutTime - player.m_PastTime) / player.m_FadeOutTime;
				}
			}

			if (IsPlayingSE((eSEChannel)i))
			{
				if (player.m_Source.isPlaying == false)
				{
					player.m_State = eState.Stop;
				}
			}

			m_SEPlayerList[i] = player;
		}
	}

	#region BGM管理用

	/// <summary>
	/// BGM情報構造体.
	/// </summary>
	private struct stBGM
	{
		public int m_ID;		///< サウンドID
		public string m_Name;	///< サウンド名
		public AudioClip m_Clip;///< オーディオクリップ
	};

	/// <summary>
	/// Lookups scan this list in order, so the first entry with a matching id or name wins.
	/// </summary>
	private List<stBGM> m_BGMList = new List<stBGM>();	///< BGMデータのリスト

	/// <summary>
	/// BGMデータの追加.
	/// </summary>
	public bool RegistBGM(int id, string name, string filePath)
	{
		// 登録したいBGMが既に登録されていないか検索
		for (int i = 0; i < m_BGMList.Count; i++)
		{
			// A negative id skips the id duplicate check, so several entries may share a negative
			// id; likewise, a null name skips the name check. A match on either field rejects the
			// registration before anything is loaded.
			if (id >= 0)
			{
				if (id == m_BGMList[i].m_ID)
				{
					return false;
				}
			}

			if (name != null)
			{
				if (name == m_BGMList[i].m_Name)
				{
					return false;
				}
			}
		}
		
		// Resources.Load returns null when no asset exists at filePath, and the as cast yields
		// null for a non-clip asset. The entry is still added with a null clip, and true is
		// returned.
		AudioClip clip = Resources.Load(filePath, typeof(AudioClip)) as AudioClip;

		stBGM bgm;
		bgm.m_ID = id;
		bgm.m_Name = name;
		bgm.m_Clip = clip;

		m_BGMList.Add(bgm);

		return true;
	}

	/// <summary>
	/// 登録したBGMデータを全て削除.
	/// </summary>
	public void UnregistBGM()
	{
		m_BGMList.Clear();
	}

	/// <summary>
	/// 指定したBGMデータを削除.
	/// </summary>
	public bool UnregistBGM(int id)
	{
		for (int i = 0; i < m_BGMList.Count; i++)
		{
			if (id == m_BGMList[i].m_ID)
			{
				// Remove deletes the first element equal to this struct value, which is the one at
				// i because the loop stops at the first match. Only one entry is removed, even if
				// others share the id.
				m_BGMList.Remove(m_BGMList[i]);
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// 指定したBGMデータを削除.
	/// </summary>
	public bool UnregistBGM(string name)
	{
		for (int i = 0; i < m_BGMList.Count; i++)
		{
			if (name == m_BGMList[i].m_Name)
			{
				// Same as the id overload; a null name matches an entry that was registered with a
				// null name.
				m_BGMList.Remove(m_BGMList[i]);
				return true;
			}
		}
		
		return false;
	}
	#endregion

	#region SE管理用

	/// <summary>
	/// SE情報構造体.
	/// </summary>
	private struct stSE
	{
		public int m_ID;		///< サウンドID
		public string m_Name;	///< サウンド名
		public AudioClip m_Clip;///< オーディオクリップ
	};

	private List<stSE> m_SEList = new List<stSE>();	///< SEデータのリスト

	/// <summary>
	/// SEデータの新規追加.
	/// </summary>
	/// <returns><c>true</c>, if SE was registed, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="name">Name.</param>
	/// <param name="filePath">File path.</param>
	public bool RegistSE(int id, string name, string filePath)
	{
		// 登録したいSEが既に登録されていないか検索
		for (int i = 0; i < m_SEList.Count; i++)
		{
			// Same duplicate rules as RegistBGM: negative ids and null names are not checked.
			if (id >= 0)
			{
				if (id == m_SEList[i].m_ID)
				{
					return false;
				}
			}

			if (name != null)
			{
				if (name == m_SEList[i].m_Name)
				{
					return false;
				}
			}
		}

		AudioClip clip = Resources.Load(filePath, typeof(AudioClip)) as AudioClip;

		stSE se;
		se.m_ID = id;
		se.m_Name = name;
		se.m_Clip = clip;
		
		m_SEList.Add(se);

		return true;
	}

	/// <summary>
	///  登録したSEデータを全て削除.
	/// </summary>
	public void UnregistSE()
	{
		m_SEList.Clear();
	}
	
	/// <summary>
	/// 指定したSEデータを削除.
	/// </summary>
	public bool UnregistSE(int id)
	{
		for (int i = 0; i < m_SEList.Count; i++)
		{
			if (id == m_SEList[i].m_ID)
			{
				// Removes only the first entry with this id.
				m_SEList.Remove(m_SEList[i]);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 指定したSEデータを削除.
	/// </summary>
	public bool UnregistSE(string name)
	{
		for (int i = 0; i < m_SEList.Count; i++)
		{
			if (name == m_SEList[i].m_Name)
			{
				m_SEList.Remove(m_SEList[i]);
				return true;
			}
		}
		return false;
	}
	#endregion

	#region サウンド制御

	/// <summary>
	/// BGMを再生.
	/// </summary>
	public bool PlayBGM(int id, eBGMChannel channel, stOption option)
	{
		// Rejects Num and above; All (-1) passes this check and is resolved below.
		if ((int)channel >= (int)eBGMChannel.Num)
		{
			return false;
		}

		if (channel == eBGMChannel.All)
		{
			// Takes the lowest-index channel in Stop state. Paused, fading and playing channels
			// are skipped, and if none is stopped nothing plays.
			for (int i = 0; i < (int)eBGMChannel.Num; i++)
			{
				if (m_BGMPlayerList[i].m_State == eState.Stop)
				{
					channel = (eBGMChannel)i;
					break;
				}
			}
			
			if (channel == eBGMChannel.All)
			{
				return false;
			}
		}
		
		bool bFound = false;
		// If no registered entry has this id, the method returns false and leaves the chosen
		// channel untouched. A match on a busy channel replaces its clip and restarts it.
		for (int i = 0; i < m_BGMList.Count; i++)
		{
			stBGM bgm = m_BGMList[i];
			if (id == bgm.m_ID)
			{
				stAudioPlayer player = m_BGMPlayerList[(int)channel];
				player.m_Source.clip = bgm.m_Clip;
				player.m_Source.loop = option.m_bLoop;
				player.m_Source.pitch = option.m_Pitch;
				player.m_FadeInTime = option.m_FadeInTime;
				player.m_FadeOutTime = option.m_FadeOutTime;
				// A positive fade time starts the channel silent and lets Update raise the volume
				// to m_MaxVolume. A zero or negative fade time plays at the option volume at once.
				if (player.m_FadeInTime > 0)
				{
					player.m_Source.volume = 0.0f;
					player.m_State = eState.FadeIn;
				}
				else
				{
					player.m_Source.volume = option.m_Volume;
					player.m_State = eState.Play;
				}

				// Stored as the target for Update's fade ramps; ChangeBGMVolume also overwrites
				// it.
				player.m_MaxVolume = option.m_Volume;
				player.m_Source.Play();
				m_BGMPlayerList[(int)channel] = player;

				bFound = true;
				break;
			}
		}
		return bFound;
	}
	
	/// <summary>
	/// BGMを再生.
	/// </summary>
	public bool PlayBGM(string name, eBGMChannel channel, stOption option)
	{
		// Same flow as the id overload, matching on name instead of id.
		if ((int)channel >= (int)eBGMChannel.Num)
		{
			return false;
		}
		
		if (channel == eBGMChannel.All)
		{
			for (int i = 0; i < (int)eBGMChannel.Num; i++)
			{
				if (m_BGMPlayerList[i].m_State == eState.Stop)
				{
					channel = (eBGMChannel)i;
					break;
				}
			}
			
			if (channel == eBGMChannel.All)
			{
				return false;
			}
		}
		
		bool bFound = false;
		for (int i = 0; i < m_BGMList.Count; i++)
		{
			stBGM bgm = m_BGMList[i];
			if (name == bgm.m_Name)
			{
				stAudioPlayer player = m_BGMPlayerList[(int)channel];
				player.m_Source.clip = bgm.m_Clip;
				player.m_Source.loop = option.m_bLoop;
				player.m_Source.pitch = option.m_Pitch;
				player.m_FadeInTime = option.m_FadeInTime;
				player.m_FadeOutTime = option.m_FadeOutTime;
				if (player.m_FadeInTime > 0)
				{
					player.m_Source.volume = 0.0f;
					player.m_State = eState.FadeIn;
				}
				else
				{
					player.m_Source.volume = option.m_Volume;
					player.m_State = eState.Play;
				}
				player.m_MaxVolume = option.m_Volume;
				player.m_Source.Play();
				m_BGMPlayerList[(int)channel] = player;
				bFound = true;
				break;
			}
		}
		return bFound;
	}

	/// <summary>
	/// BGMを停止.
	/// </summary>
	public void StopBGM(eBGMChannel channel)
	{
		// Out-of-range channels are ignored without any result.
		if ((int)channel >= (int)eBGMChannel.Num)
		{
			return;
		}

		// All applies to every channel, including ones already stopped. A stopped channel with a
		// positive fade-out time enters FadeOut and stays unavailable to the All search until
		// Update finishes the fade.
		if (channel == eBGMChannel.All)
		{
			// 全てのチャンネルのサウンドを停止
			for (int i = 0; i < (int)eBGMChannel.Num; i++)
			{
				stAudioPlayer player = m_BGMPlayerList[i];
				if (player.m_FadeOutTime > 0)
				{
					player.m_State = eState.FadeOut;
				}
				else
				{
					player.m_State = eState.Stop;
					player.m_Source.Stop();
				}
				m_BGMPlayerList[i] = player;
			}
		}
		else
		{
			// 指定したサウンドの停止
			stAudioPlayer player = m_BGMPlayerList[(int)channel];
			// With a fade-out time, the source keeps playing while Update lowers its volume and
			// then stops it; otherwise it stops now.
			if (player.m_FadeOutTime > 0)
			{
				player.m_State = eState.FadeOut;
			}
			else
			{
				player.m_State = eState.Stop;
				player.m_Source.Stop();
			}
			m_BGMPlayerList[(int)channel] = player;
		}
	}
	
	/// <summary>
	/// BGMをポーズ.
	/// </summary>
	public void PauseBGM(eBGMChannel channel)
	{
		if ((int)channel >= (int)eBGMChannel.Num)
		{
			return;
		}

		// Every channel whose source is playing is marked Pause, which the All search then skips
		// until resumed.
		if (channel == eBGMChannel.All)
		{
			for (int i = 0; i < (int)eBGMChannel.Num; i++)
			{
				// 再生中のものをポーズする
				stAudioPlayer player = m_BGMPlayerList[i];
				if (player.m_Source.isPlaying == false) continue;
				player.m_State = eState.Pause;
				player.m_Source.Pause();
				m_BGMPlayerList[i] = player;
			}
		}
		else
		{
			// 再生中のものをポーズする
			stAudioPlayer player = m_BGMPlayerList[(int)channel];
			// Unlike the All branch, this marks the channel Pause without checking isPlaying. A
			// stopped channel therefore becomes Pause and is excluded from the All search until it
			// is resumed.
			player.m_State = eState.Pause;
			player.m_Source.Pause();
			m_BGMPlayerList[(int)channel] = player;
		}
	}

	/// <summary>
	/// BGMをリジューム.
	/// </summary>
	public void ResumeBGM(eBGMChannel channel)
	{
		if ((int)channel >= (int)eBGMChannel.Num)
		{
			return;
		}

		if (channel == eBGMChannel.All)
		{
			for (int i = 0; i < (int)eBGMChannel.Num; i++)
			{
				// 一時停止中のものを再開する
				stAudioPlayer player = m_BGMPlayerList[i];
				// Only Pause channels resume, and they resume in Play state even if paused
				// mid-fade. The fade is not continued, and the volume stays where it was.
				if (player.m_State == eState.Pause)
				{
					player.m_State = eState.Play;
					player.m_Source.Play();
				}
				m_BGMPlayerList[i] = player;
			}
		}
		else
		{
			// 一時停止中のものを再開する
			stAudioPlayer player = m_BGMPlayerList[(int)channel];
			if (player.m_State == eState.Pause)
			{
				player.m_State = eState.Play;
				player.m_Source.Play();
			}
			m_BGMPlayerList[(int)channel] = player;
		}
	}

	/// <summary>
	/// ステートを取得.
	/// </summary>
	public eState GetBGMState(eBGMChannel channel)
	{
		// Out of range yields None rather than a channel state.
		if ((int)channel >= (int)eBGMChannel.Num)
		{
			return eState.None;
		}

		// 全てのチャンネルのステートを取得
		if (channel == eBGMChannel.All)
		{
			// For All, the result is Play if any channel is playing or fading, otherwise Stop;
			// paused channels count as Stop here.
			for (int i = 0; i < (int)eBGMChannel.Num; i++)
			{
				if (m_BGMPlayerList[i].m_State == eState.Play)
				{
					return eState.Play;
				}
				if (m_BGMPlayerList[i].m_State == eState.FadeIn)
				{
					return eState.Play;
				}
				if (m_BGMPlayerList[i].m_State == eState.FadeOut)
				{
					return eState.Play;
				}
			}

			return eState.Stop;
		}
		
		// 指定したチャンネルのステートを取得
		return m_BGMPlayerList[(int)channel].m_State;
	}

	/// <summary>
	/// 再生中かどうか.
	/// </summary>
	public bool IsPlayingBGM(eBGMChannel channel)
	{
		// With All, this is true if any single channel is active.
		eState state = GetBGMState(channel);
		if (state == eState.Play) return true;
		if (state == eState.FadeIn) return true;
		if (state == eState.FadeOut) return true;

		return false;
	}

	/// <summary>
	/// ボリュームの調整.
	/// </summary>
	public bool ChangeBGMVolume(eBGMChannel channel, float volume)
	{
		if (channel == eBGMChannel.All)
		{
			for (int i = 0; i < (int)eBGMChannel.Num; i++)
			{
				// Only channels in Play state change. A channel fading in or out keeps its old
				// m_MaxVolume and volume, and the method returns true either way.
				if (GetBGMState((eBGMChannel)i) == eState.Play)
				{
					stAudioPlayer player = m_BGMPlayerList[i];
					player.m_MaxVolume = volume;
					player.m_Source.volume = volume;
					m_BGMPlayerList[i] = player;
				}
			}
		}
		else
		{
			if (GetBGMState(channel) == eState.Play)
			{
				stAudioPlayer player = m_BGMPlayerList[(int)channel];
				player.m_MaxVolume = volume;
				player.m_Source.volume = volume;
				m_BGMPlayerList[(int)channel] = player;
			}
		}

		return true;
	}

	/// <summary>
	/// SEを再生.
	/// </summary>
	public bool PlaySE(int id, eSEChannel channel, stOption option)
	{
		if ((int)channel >= (int)eSEChannel.Num)
		{
			return false;
		}

		// The search covers only CH0 to CH3 (FreeCHNum), so SP channels are never picked
		// automatically.
		if (channel == eSEChannel.All)
		{
			// 使用されていないチャンネルを探索
			for (int i = 0; i < (int)eSEChannel.FreeCHNum; i++)
			{
				if (m_SEPlayerList[i].m_State == eState.Stop)
				{
					channel = (eSEChannel)i;
					break;
				}
			}
			
			// 使用されていないチャンネルがなかったので、探索を打ち切る
			if (channel == eSEChannel.All)
			{
				return false;
			}
		}

		bool bFound = false;
		for (int i = 0; i < m_SEList.Count; i++)
		{
			stSE se = m_SEList[i];
			if (id == se.m_ID)
			{
				stAudioPlayer player = m_SEPlayerList[(int)channel];
				player.m_Source.clip = se.m_Clip;
				player.m_Source.loop = option.m_bLoop;
				player.m_Source.pitch = option.m_Pitch;
				player.m_FadeInTime = option.m_FadeInTime;
				player.m_FadeOutTime = option.m_FadeOutTime;
				if (player.m_FadeInTime > 0)
				{
					player.m_Source.volume = 0.0f;
					player.m_State = eState.FadeIn;
				}
				else
				{
					player.m_Source.volume = option.m_Volume;
					player.m_State = eState.Play;
				}
				player.m_MaxVolume = option.m_Volume;
				player.m_Source.Play();
				m_SEPlayerList[(int)channel] = player;
				
				bFound = true;
				break;
			}
		}
		return bFound;
	}
	
	/// <summary>
	/// SEを再生.
	/// </summary>
	public bool PlaySE(string name, eSEChannel channel, stOption option)
	{
		if ((int)channel >= (int)eSEChannel.Num)
		{
			return false;
		}

		if (channel == eSEChannel.All)
		{
			// 使用されていないチャンネルを探索
			for (int i = 0; i < (int)eSEChannel.FreeCHNum; i++)
			{
				if (m_SEPlayerList[i].m_State == eState.Stop)
				{
					channel = (eSEChannel)i;
					break;
				}
			}

			// 使用されていないチャンネルがなかったので、探索を打ち切る
			if (channel == eSEChannel.All)
			{
				return false;
			}
		}

		bool bFound = false;
		for (int i = 0; i < m_SEList.Count; i++)
		{
			stSE se = m_SEList[i];
			if (name == se.m_Name)
			{
				stAudioPlayer player = m_SEPlayerList[(int)channel];
				player.m_Source.clip = se.m_Clip;
				player.m_Source.loop = option.m_bLoop;
				player.m_Source.pitch = option.m_Pitch;
				player.m_FadeInTime = option.m_FadeInTime;
				player.m_FadeOutTime = option.m_FadeOutTime;
				if (player.m_FadeInTime > 0)
				{
					player.m_Source.volume = 0.0f;
					player.m_State = eState.FadeIn;
				}
				else
				{
					player.m_Source.volume = option.m_Volume;
					player.m_State = eState.Play;
				}
				player.m_MaxVolume = option.m_Volume;
				player.m_Source.Play();
				m_SEPlayerList[(int)channel] = player;

				bFound = true;
				break;
			}
		}
		return bFound;
	}

	/// <summary>
	/// SEを再生（空きチャンネル、SEDefaultのオプション）.
	/// </summary>
	public bool PlaySE(string name, eSEChannel channel = eSEChannel.All)
	{
		// Uses zero fades, so the sound starts at full volume in Play state. With the default All,
		// it takes the first stopped channel among CH0 to CH3.
		return PlaySE(name, channel, stOption.SEDefault());
	}
	
	/// <summary>
	/// SEを停止.
	/// </summary>
	public void StopSE(eSEChannel channel)
	{
		if ((int)channel >= (int)eSEChannel.Num)
		{
			return;
		}

		if (channel == eSEChannel.All)
		{
			// Covers all six channels, the SP ones included, unlike the PlaySE search.
			for (int i = 0; i < (int)eSEChannel.Num; i++)
			{
				stAudioPlayer player = m_SEPlayerList[i];
				if (player.m_FadeOutTime > 0)
				{
					player.m_State = eState.FadeOut;
				}
				else
				{
					player.m_State = eState.Stop;
					player.m_Source.Stop();
				}
				m_SEPlayerList[i] = player;
			}
		}
		else
		{
			stAudioPlayer player = m_SEPlayerList[(int)channel];
			if (player.m_FadeOutTime > 0)
			{
				player.m_State = eState.FadeOut;
			}
			else
			{
				player.m_State = eState.Stop;
				player.m_Source.Stop();
			}
			m_SEPlayerList[(int)channel] = player;
		}
	}

	/// <summary>
	/// SEを一時停止.
	/// </summary>
	public void PauseSE(eSEChannel channel)
	{
		if ((int)channel >= (int)eSEChannel.Num)
		{
			return;
		}

		if (channel == eSEChannel.All)
		{
			for (int i = 0; i < (int)eSEChannel.Num; i++)
			{
				// 再生中のものをポーズする
				stAudioPlayer player = m_SEPlayerList[i];
				if (player.m_Source.isPlaying == false) continue;
				player.m_State = eState.Pause;
				player.m_Source.Pause();
				m_SEPlayerList[i] = player;
			}
		}
		else
		{
			// 再生中のものをポーズする
			stAudioPlayer player = m_SEPlayerList[(int)channel];
			// As in PauseBGM, the channel is marked Pause without checking isPlaying.
			player.m_State = eState.Pause;
			player.m_Source.Pause();
			m_SEPlayerList[(int)channel] = player;
		}
	}

	/// <summary>
	/// SEをリジューム.
	/// </summary>
	public void ResumeSE(eSEChannel channel)
	{
		if ((int)channel >= (int)eSEChannel.Num)
		{
			return;
		}

		if (channel == eSEChannel.All)
		{
			for (int i = 0; i < (int)eSEChannel.Num; i++)
			{
				// 一時停止中のものを再開する
				stAudioPlayer player = m_SEPlayerList[i];
				// As in ResumeBGM, a channel paused mid-fade comes back in Play state at its
				// current volume.
				if (player.m_State == eState.Pause)
				{
					player.m_State = eState.Play;
					player.m_Source.Play();
				}
				m_SEPlayerList[i] = player;
			}
		}
		else
		{
			// 一時停止中のものを再開する
			stAudioPlayer player = m_SEPlayerList[(int)channel];
			if (player.m_State == eState.Pause)
			{
				player.m_State = eState.Play;
				player.m_Source.Play();
			}
			m_SEPlayerList[(int)channel] = player;
		}
	}

	/// <summary>
	/// ステートを取得.
	/// </summary>
	public eState GetSEState(eSEChannel channel)
	{
		if ((int)channel >= (int)eSEChannel.Num)
		{
			return eState.None;
		}

		// 全てのチャンネルのステートを取得
		if (channel == eSEChannel.All)
		{
			// Same aggregation as GetBGMState, over all six SE channels.
			for (int i = 0; i < (int)eSEChannel.Num; i++)
			{
				if (m_SEPlayerList[i].m_State == eState.Play)
				{
					return eState.Play;
				}
				if (m_SEPlayerList[i].m_State == eState.FadeIn)
				{
					return eState.Play;
				}
				if (m_SEPlayerList[i].m_State == eState.FadeOut)
				{
					return eState.Play;
				}
			}
			return eState.Stop;
		}
		return m_SEPlayerList[(int)channel].m_State;
	}

	// 再生中かどうか
	public bool IsPlayingSE(eSEChannel channel)
	{
		eState state = GetSEState(channel);
		if (state == eState.Play) return true;
		if (state == eState.FadeIn) return true;
		if (state == eState.FadeOut) return true;

		return false;
	}

	// ボリュームの調整

	public bool ChangeSEVolume(eSEChannel channel, float volume)
	{
		if (channel == eSEChannel.All)
		{
			for (int i = 0; i < (int)eSEChannel.Num; i++)
			{
				// Same rule as ChangeBGMVolume: only channels in Play state change.
				if (GetSEState((eSEChannel)i) == eState.Play)
				{
					stAudioPlayer player = m_SEPlayerList[i];
					player.m_MaxVolume = volume;
					player.m_Source.volume = volume;
					m_SEPlayerList[i] = player;
				}
			}
		}
		else
		{
			if (GetSEState(channel) == eState.Play)
			{
				stAudioPlayer player = m_SEPlayerList[(int)channel];
				player.m_MaxVolume = volume;
				player.m_Source.volume = volume;
				m_SEPlayerList[(int)channel] = player;
			}
		}

		return true;
	}

	#endregion

	#region get/set

	/// <summary>
	/// True from the first GetInstance call until DestroyInstance.
	/// </summary>
	public static bool bCreated
	{
		get
		{
			return s_bCreated;
		}
	}

	/// <summary>
	/// Reads FLAG_SYSTEM_OFF rather than the sources, so it reports the last value set through this
	/// property.
	/// </summary>
	public bool mute
	{
		get
		{
			return ChkFlag(FLAG_SYSTEM_OFF);
		}

		set
		{
			if (value)
			{
				for (int i = 0; i < (int)eBGMChannel.Num; i++)
				{
					// Editing m_Source on the copy is enough here, because the AudioSource is a
					// shared reference and needs no write-back.
					stAudioPlayer player = m_BGMPlayerList[i];
					player.m_Source.mute = true;
				}

				for (int i = 0; i < (int)eSEChannel.Num; i++)
				{
					stAudioPlayer player = m_SEPlayerList[i];
					player.m_Source.mute = true;
				}

				SetFlag(FLAG_SYSTEM_OFF);
			}
			else
			{
				for (int i = 0; i < (int)eBGMChannel.Num; i++)
				{
					stAudioPlayer player = m_BGMPlayerList[i];
					player.m_Source.mute = false;
				}

				for (int i = 0; i < (int)eSEChannel.Num; i++)
				{
					stAudioPlayer player = m_SEPlayerList[i];
					player.m_Source.mute = false;
				}
				
				ResFlag(FLAG_SYSTEM_OFF);
			}
		}
	}

	#endregion

	#region 生成/破棄

	/// <summary>
	/// ゲームオブジェクトの作成.
	/// </summary>
	private Audio()
	{
	}

	/// <summary>
	/// インスタンスの取得.
	/// </summary>
	public static GameObject GetInstance()
	{
		// The first call builds a GameObject named Audio and adds this component, whose Awake
		// creates the channel sources. Later calls find the object by that name, and
		// GameObject.Find returns null if no active object has it.
		if (s_bCreated == false)
		{
			GameObject gameObj = new GameObject("Audio");
			gameObj.AddComponent<Audio>();
			s_bCreated = true;
			return gameObj;
		}
		else
		{
			GameObject gameObj = GameObject.Find("Audio");
			return gameObj;
		}
	}

	/// <summary>
	/// スクリプトクラスの取得.
	/// </summary>
	public static Audio GetClass()
	{
		// Goes through GetInstance, so the first call also creates the object.
		Audio pAudio = Audio.GetInstance().GetComponent<Audio>();
		return pAudio;
	}
	
	/// <summary>
	/// ゲームオブジェクトの破棄.
	/// </summary>
	public static void DestroyInstance()
	{
		// Resetting the flag lets the next GetInstance create a fresh object. In Unity, Destroy
		// takes effect at the end of the current frame.
		if (s_bCreated)
		{
			GameObject gameObj = GameObject.Find("Audio");
			GameObject.Destroy(gameObj);
			s_bCreated = false;
		}
	}

	#endregion

	#region フラグ操作

	private bool ChkFlag(uint flag)
	{
		// True when any bit of flag is also set in m_Flag.
		return ((m_Flag & flag) != 0) ? true : false;
	}

	private void ClrFlag()
	{
		m_Flag = 0;
	}

	private void SetFlag(uint flag)
	{
		m_Flag |= flag;
	}

	private void ResFlag(uint flag)
	{
		// Clears only the given bits and leaves the others as they were.
		m_Flag &= ~flag;
	}

	#endregion
}
}
