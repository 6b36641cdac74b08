// Engine stand-in for UnityEngine's Android Java bridge (see README.md). The player activity's files folder is
// the folder named by GAME_FILES_DIR (default ./files), made on demand; every other Java call does nothing
// and returns the type's default.
using System;
using System.IO;

namespace UnityEngine {
	public class AndroidJavaObject: IDisposable {
		internal readonly string m_ClassName;
		internal AndroidJavaObject(string className, bool dummy) { m_ClassName = className; }
		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

		public T Call<T>(string methodName, params object[] args) {
			if(m_ClassName == "android.app.Activity" && methodName == "getFilesDir") return (T)(object)new AndroidJavaObject("java.io.File", true);
			if(m_ClassName == "java.io.File" && (methodName == "getCanonicalPath" || methodName == "getAbsolutePath" || methodName == "getPath")) {
				string dir = Environment.GetEnvironmentVariable("GAME_FILES_DIR");
				if(string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "files");
				dir = Path.GetFullPath(dir);
				Directory.CreateDirectory(dir);
				return (T)(object)dir;
			}
			return default(T);
		}
		public void Call(string methodName, params object[] args) {}
		public T GetStatic<T>(string fieldName) {
			if(m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity", true);
			return default(T);
		}
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) {}
		public void Dispose() {}
	}

	public class AndroidJavaClass: AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className, true) {}
	}
}
