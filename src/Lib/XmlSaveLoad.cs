/*
 * Keeps save data as an XML tree in memory, addressed by paths of tag names, and stores it as a
 * Base64 text file encrypted with Rijndael (256-bit key and block, CBC, PKCS7). Saving runs
 * SaveStart, then SaveUnit once per value, then SaveEnd, which serializes, encrypts, writes and
 * drops the tree. Loading runs LoadStart to read, decrypt and parse, then LoadUnit per value, then
 * LoadEnd. Both sequences share m_Document, so starting one discards any tree the other left.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace Lib
{

	public sealed class XmlSaveLoad
	{
        // 暗号化に使用される定数
        private const string ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER_32_BYTES";
        /// <summary>
        /// Both strings are converted to bytes with UTF-8; with KeySize and BlockSize at 256 the
        /// key must encode to 32 bytes and the IV to one 32-byte block, or creating the transforms
        /// fails, and changing either makes earlier files unreadable.
        /// </summary>
        private const string ENCRYPT_IV = "ENCRYPT_IV_PLACEHOLDER_32_BYTES_";
        
        // 保存ファイル名のデフォルト
        private const string DEFAULT_FILE_NAME = "Data.bin";
        

        /// <summary>
        /// Tree being built or read; while it is null, SaveUnit does nothing and LoadUnit returns
        /// null.
        /// </summary>
        private XmlDocument m_Document;
        
        private string m_FilePath;
        private string m_FileName;
        
        private uint m_Flag;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public XmlSaveLoad()
        {
            m_Document = null;
            
            // Android専用処理でアプリ固有のファイルディレクトリを取得
            AndroidJavaClass _UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
            AndroidJavaObject _Activity = _UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
            AndroidJavaObject _FilesDir = _Activity.Call<AndroidJavaObject> ("getFilesDir");
            m_FilePath = _FilesDir.Call<string> ("getCanonicalPath");
            _FilesDir.Dispose ();
            _Activity.Dispose ();
            _UnityPlayer.Dispose ();
            
            m_FileName = DEFAULT_FILE_NAME;
        }

        /// <summary>
        /// データ有無チェック
        /// </summary>
        /// <returns>true 有り</returns>
        public bool IsDataExist()
        {
            // Only tests for a file at fullPath; LoadStart does no such check, so callers can use
            // this first to avoid the exception File.OpenText throws on a missing file.
            FileInfo info = new FileInfo(fullPath);
            return info.Exists;
        }
        
        /// <summary>
        /// データを削除
        /// </summary>
        public void EraseData()
        {
            FileInfo info = new FileInfo(fullPath);
            if(info.Exists){
                info.Delete();
            }
        }
        

        /// <summary>
        /// Replaces m_Document with a new tree whose single root element is named gameTitleStr,
        /// discarding any tree not yet written; the name must be a valid XML name.
        /// </summary>
        public void SaveStart(string gameTitleStr)
        {
            m_Document = new XmlDocument();
            m_Document.PreserveWhitespace = true;// <data>に空白がなくてもタグをつける処理

            // ルートノードタグ
            XmlElement rootElement = m_Document.CreateElement(gameTitleStr);
            m_Document.AppendChild(rootElement);
        }
        /// <summary>
        /// node[name] finds the first child element with that name, so a repeated path overwrites
        /// its value and shared prefixes reuse elements: {"Party","Member0","HP"} then
        /// {"Party","Member1","HP"} both sit under one Party. Setting InnerText replaces all
        /// children, so writing to a prefix of another path, or with an empty array (the root),
        /// removes the deeper values.
        /// </summary>
        public void SaveUnit(string[] tagNames, string valStr)
        {
            if(m_Document==null)return;

            XmlNode node = m_Document.FirstChild;// ルートノードからスタート
            for(int i=0; i<tagNames.Length; i++){
                XmlNode node2 = node[tagNames[i]];// 指定タグがあるかチェック
                if(node2==null){
                    node2 = m_Document.CreateElement(tagNames[i]);
                    node.AppendChild(node2);
                }
                node = node2;
            }
            node.InnerText = valStr;// 最後のノードにデータをセットする
        }
        /// <summary>
        /// Needs a tree from SaveStart, since m_Document is saved directly; the written file
        /// replaces any earlier one.
        /// </summary>
        public void SaveEnd()
        {
			XmlWriterSettings _Settings = new XmlWriterSettings();
			// With no declaration the root element is the first node, which LoadUnit's walk from
			// FirstChild relies on after loading.
			_Settings.OmitXmlDeclaration = true;// defaultはfalse
			_Settings.Indent = true;
			_Settings.Encoding = Encoding.UTF8;

			
			// 変数srcにLoadしたXMLソース文字列を格納する
			MemoryStream _MemoryStream = new MemoryStream ();
			XmlWriter _XmlWriter = XmlWriter.Create (_MemoryStream, _Settings);
			m_Document.Save (_XmlWriter);

			// UTF-8にエンコードされたMemoryStreamはそのままToString()すると文字列化けするため、
			// 直接変換して対処する
			string srcStr = Encoding.UTF8.GetString (_MemoryStream.ToArray ());

			// 暗号化
			string encryptStr = this._EncryptRJ256(XmlSaveLoad.ENCRYPT_KEY, XmlSaveLoad.ENCRYPT_IV, srcStr);

			// XMLファイルに書き出す
			this._Write(fullPath, encryptStr);

			// はじめに作成したXmlDocumentを削除(サスペンド中にXmlDocumntを残しておくと、アプリが終了できない事態が発生する)
			m_Document = null;
		}
        
        /// <summary>
        /// A missing file or bad Base64 throws before m_Document is replaced; malformed XML throws
        /// inside Load, after m_Document has already been set to a new empty document.
        /// </summary>
        public void LoadStart()
        {
            // XMLファイルを読み込む
			string readStr = this._Read(fullPath);

			// 復号
			string decryptStr = this._DecryptRJ256(XmlSaveLoad.ENCRYPT_KEY, XmlSaveLoad.ENCRYPT_IV, readStr);
			
			// XMLDocument作成
			XmlReaderSettings settings = new XmlReaderSettings();
			MemoryStream _MemoryStream = new MemoryStream(Encoding.UTF8.GetBytes(decryptStr));
			XmlReader reader = XmlReader.Create(_MemoryStream, settings);
			m_Document = new XmlDocument();
			m_Document.PreserveWhitespace = true;// <data></data>と空白でタグがついていない場合もタグをつける処理
			m_Document.Load(reader);
        }
        /// <summary>
        /// Walks the same tag path as SaveUnit without creating anything, returning null if no load
        /// is active or any tag is missing; a path ending at an inner element returns the
        /// concatenated text below it.
        /// </summary>
        public string LoadUnit(string[] tagNames)
        {		
			if (m_Document == null)
			{
				return null;
			}

			XmlNode node = m_Document.FirstChild;// ルートノードからスタート
			for (int i = 0; i < tagNames.Length; i++)
			{
				XmlNode node2 = node[tagNames[i]];// 指定タグがあるかチェック
				if (node2 == null)
				{
					return null;
				}

				node = node2;
			}
			return node.InnerText;// 最後のノードにデータを取得
        }
        public void LoadEnd()
        {
			// (サスペンド中にXmlDocumntを残しておくと、アプリが終了できない事態が発生する)
			m_Document = null;
		}
        
      
        
        
        
        private void _Write(string filePath, string dataStr)
        {
			// 使用中は読み取り専用になっているので、先に削除しておく
			FileInfo _info = new FileInfo (filePath);
			if(_info.Exists){
				_info.Delete ();
			}
            
			StreamWriter _sw = _info.CreateText ();
			_sw.Write (dataStr);
			_sw.Close ();// ファイルをクローズ        
        }
        private string _Read(string filePath)
        {
			// XMLファイルを読み込む
			StreamReader _sr = File.OpenText(filePath);
			
			string srcStr = _sr.ReadToEnd ();

			// file openをcloseしないままとすると、再度fileを取り扱い際、(uso4614)trying to make already closed file object live again.が発生する
			// このエラーは参照元が残っているときにGCにより回収され、発生する模様 
			_sr.Close();

			return srcStr;
        }
        
        
        /// <summary>
        /// PKCS7 pads the UTF-8 bytes to a multiple of the 32-byte block: 100 bytes become 128, and
        /// exactly 96 also become 128 because a full padding block is added. FlushFinalBlock emits
        /// that last block; Base64 lets _Write store the bytes as text.
        /// </summary>
        private string _EncryptRJ256(string key, string iv, string srcStr)
        {
            // RijndaelManagedオブジェクトを作成
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            rijndael.KeySize = 256;// 256bit
            rijndael.BlockSize = 256;// 256bitごとに暗号化することを推奨
            
            // 共通鍵（キー）を設定
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
            
            // 文字→UTF-8→バイト配列へ変換
            byte[] srcBytes = Encoding.UTF8.GetBytes(srcStr);
            
            //バイト配列形式で出力
            ICryptoTransform encryptor = rijndael.CreateEncryptor(keyBytes, ivBytes);
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write);
            cStream.Write(srcBytes, 0, srcBytes.Length);
            cStream.FlushFinalBlock();// flush or close
            byte[] encryptedBytes = mStream.ToArray();
            
            //Base64変換して文字列に戻す
            return System.Convert.ToBase64String(encryptedBytes);
        }
        /// <summary>
        /// The buffer is sized to the ciphertext, never smaller than the plaintext; the loop reads
        /// until it is full or Read returns 0, as one Read may return fewer bytes. For 128
        /// encrypted bytes holding 100 bytes of text, readLen ends at 100 once padding is stripped.
        /// </summary>
        private string _DecryptRJ256(string key, string iv, string srcStr)
        {
            // RijndaelManagedオブジェクトを作成
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.Mode = CipherMode.CBC;
            rijndael.KeySize = 256;// 256bit
            rijndael.BlockSize = 256;// 256bitごとに暗号化することを推奨
            
            // 共通鍵（キー）を設定
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            byte[] ivBytes = Encoding.UTF8.GetBytes(iv);
            

            ICryptoTransform decryptor = rijndael.CreateDecryptor(keyBytes, ivBytes);
            byte[] srcBytes = System.Convert.FromBase64String(srcStr);
            byte[] destBytes = new byte[srcBytes.Length];

            MemoryStream mStream = new MemoryStream(srcBytes);
            CryptoStream encStream = new CryptoStream(mStream, decryptor, CryptoStreamMode.Read);
            int readLen = 0;
            int len;
            while(readLen < destBytes.Length && (len = encStream.Read(destBytes, readLen, destBytes.Length - readLen)) > 0){
                readLen += len;
            }

            // 復号できたバイト数だけ文字列にする(パディング分のNULL文字を残さない)
            return Encoding.UTF8.GetString(destBytes, 0, readLen);
        }
        
        
        
        
        private bool ChkFlag(uint flag)
        {
            return ((m_Flag & flag)!=0) ? true : false;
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
            m_Flag &= ~flag;
        }
        
        
        public string filePath{
            get{ return m_FilePath; }
            set{ m_FilePath=value; }
        }
        public string fileName{
            get{ return m_FileName; }
            set{ m_FileName=value; }
        }
        /// <summary>
        /// Built on every read from the two properties, so changing filePath or fileName redirects
        /// all later saves, loads, checks and erases.
        /// </summary>
        public string fullPath{
            get{ return m_FilePath +"/"+m_FileName; }
        }
	}
}
