/*
 * Saves and loads game state through a single shared XmlSaveLoad handler, which each Load or Save
 * replaces with a fresh one. Load has ProcessManager, Option, PartyStorage, ItemStorage and
 * Library each read and then repair their data, and sets a loaded bit only after all of them
 * finish.
 */
using UnityEngine;


namespace Storage
{
	public class SaveLoad
	{
		/// <summary>
		/// Bit in m_Flag that is set only after a full Load and cleared by Reset.
		/// </summary>
		const uint FLAG_LOADED	= (1 << 0);

		//ハンドラ
		Lib.XmlSaveLoad m_Parser;

		//汎用フラグ
		uint			m_Flag;

		private SaveLoad()
		{
			//初期化
			Reset();
		}

		//インスタンス
		public static SaveLoad	m_Instance	= null;

		/// <summary>
		/// The constructor is private, so instances come only from here, created on first call.
		/// </summary>
		public static SaveLoad GetInstance()
		{
			//インスタンスがなかったら作る
			if (m_Instance == null)
			{
				m_Instance	= new SaveLoad();
			}

			//インスタンスを返す
			return m_Instance;
		}

		// 初期化
		public void Reset()
		{
			//ハンドラクリア
			m_Parser	= new Lib.XmlSaveLoad();

			//フラグリセット
			ResFlag(FLAG_LOADED);
		}

		// ロードデータがあるかチェック
		public bool IsLoaded()
		{
			return ChkFlag(FLAG_LOADED);
		}

		// ロードデータがあるかチェック
		public bool IsExist()
		{
			return m_Parser.IsDataExist();
		}

		// データ破棄
		public void Erase()
		{
			//データ消去
			m_Parser.EraseData();
		}

		// ロード
		public void Load()
		{
			//ハンドラを新規に作成し直す
			m_Parser	= new Lib.XmlSaveLoad();

			//ロードスタート
			m_Parser.LoadStart();

			// Each Repair runs right after its own Load, before the next system reads.
			ProcessManager.GetInstance().Load( m_Parser );
			ProcessManager.GetInstance().Repair();

			Option.GetInstance().Load( m_Parser );
			Option.GetInstance().Repair();

			PartyStorage.GetInstance().Load( m_Parser );
			PartyStorage.GetInstance().Repair();

			ItemStorage.GetInstance().Load( m_Parser );
			ItemStorage.GetInstance().Repair();

			Library.GetInstance().Load( m_Parser );
			Library.GetInstance().Repair();

			//後始末
			m_Parser.LoadEnd();

			//ロードしたフラグを立てる
			SetFlag(FLAG_LOADED);
		}

		// セーブ
		public void Save()
		{
			//ハンドラを新規に作成し直す
			m_Parser	= new Lib.XmlSaveLoad();

			//セーブスタート
			m_Parser.SaveStart("EatersTactics");

			// Systems are written in the same order Load reads them.
			ProcessManager.GetInstance().Save( m_Parser );

			Option.GetInstance().Save( m_Parser );

			PartyStorage.GetInstance().Save( m_Parser );

			ItemStorage.GetInstance().Save( m_Parser );

			Library.GetInstance().Save( m_Parser );

			//後始末
			m_Parser.SaveEnd();
		}

		//フラグ管理
		bool	ChkFlag(uint flag)
		{
			// True when any bit of flag is set in m_Flag.
			return (m_Flag & flag) != 0 ? true : false;
		}
		void	ClrFlag()
		{
			m_Flag	= 0;
		}
		void	SetFlag(uint flag)
		{
			m_Flag	|= flag;
		}
		void	ResFlag(uint flag)
		{
			m_Flag	&= ~flag;
		}

	}

}
