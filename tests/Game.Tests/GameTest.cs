using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {
	/// <summary>
	/// Base of every test: a fresh engine stand-in, fresh game singletons (their public static m_Instance)
	/// and a temporary GAME_FILES_DIR for the save file.
	/// </summary>
	public abstract class GameTest : IDisposable {
		protected readonly string FilesDir;

		protected GameTest() {
			Engine.Reset();
			Engine.Out = TextWriter.Null;
			FilesDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_FILES_DIR", FilesDir);
			ResetSingletons();
		}

		public void Dispose() {
			Engine.Reset();
			if(Directory.Exists(FilesDir)) Directory.Delete(FilesDir, true);
		}

		/// <summary>Forgets the game's singletons and static state (a scene's start stage, world, ...), as a new
		/// start of the program would: every static field gets its initial value again.</summary>
		protected static void ResetSingletons() {
			foreach(Type t in typeof(Scene.SceneBase).Assembly.GetTypes()) {
				if(t.ContainsGenericParameters) continue;
				FieldInfo f = t.GetField("m_Instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
				if(f != null) f.SetValue(null, null);
				if(t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
			}
		}

		/// <summary>Loads SCENE as the player does and runs frames until its fade-in has ended.</summary>
		protected static void Load(string scene, int frames = 30) {
			Engine.LoadFirst(scene);
			Engine.Frames(frames);
		}

		/// <summary>Taps a UI.Button of the scene with the id its scene file gives it, then lets the fade run.</summary>
		protected static void Press(string name, int id, int frames = 30) {
			Assert.True(Engine.Press(name, id), "no object " + name);
			Engine.Frames(frames);
		}

		protected static string Scene { get { return Application.loadedLevelName; } }

		protected static T Find<T>(string path) where T : Component {
			GameObject go = Engine.FindObject(path);
			Assert.NotNull(go);
			return go.GetComponent<T>();
		}
	}
}
