// Stand-in for the Unity player loop and scene manager (UnityEngine.SceneManagement). The host names the scenes
// in build order with a method that builds each one's objects, as its scene file would, and advances frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public int frame;
			public double until;
		}

		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static int frameCount, pendingScene = -1;
		static double clock;
		static bool building;
		internal static Scene activeScene;

		public static void AddScene(string name, Action build)
		{
			scenes.Add((name, build));
		}

		// Destroys every object and forgets the scenes, the time and the platform, for a new run.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				Destroy(go);
			scenes.Clear();
			routines.Clear();
			loads.Clear();
			frameCount = 0;
			pendingScene = -1;
			clock = 0;
			Time.deltaTime = 0;
			activeScene = default(Scene);
			Application.platform = Application.thisMachine;
		}

		// One frame: Start for scripts that have not had their first frame, Update, coroutines, then scene loads.
		public static void Frame(float deltaTime)
		{
			frameCount++;
			clock += deltaTime;
			Time.deltaTime = deltaTime;
			foreach (MonoBehaviour script in Running())
				if (!script.started)
				{
					script.started = true;
					Send(script, "Start");
				}
			foreach (MonoBehaviour script in Running())
				if (script.started)
					Send(script, "Update");
			foreach (Routine routine in routines.ToArray())
				if (Ready(routine))
					Resume(routine);
			foreach (AsyncOperation load in loads.ToArray())
				if (--load.framesLeft == 0)
				{
					loads.Remove(load);
					Load(load.sceneIndex);
					load.isDone = true;
				}
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				Load(index);
			}
		}

		static List<MonoBehaviour> Running()
		{
			// Only each object's own activeSelf is checked, so a script under an inactive parent
			// still gets Start and Update here, unlike in Unity, where it would be inactive in the
			// hierarchy.
			return objects.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<MonoBehaviour>())
				.Where(script => script.awake && script.enabled).ToList();
		}

		internal static int IndexOf(string sceneName)
		{
			int index = scenes.FindIndex(scene => scene.name == sceneName);
			// An unknown scene name throws here, unlike Unity, which logs an error instead.
			if (index < 0)
				throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
			return index;
		}

		internal static void LoadAtEndOfFrame(int index)
		{
			pendingScene = index;
		}

		internal static AsyncOperation LoadAsync(int index)
		{
			// Every async load completes after exactly three frames, set by framesLeft, however
			// large the scene; in Unity the time depends on the load.
			AsyncOperation load = new AsyncOperation { sceneIndex = index };
			loads.Add(load);
			return load;
		}

		static void Load(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!Kept(go.transform))
					Destroy(go);
			activeScene = new Scene(scenes[index].name, index);
			int first = objects.Count;
			building = true;
			scenes[index].build();
			building = false;
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				Wake(go, false);
		}

		// DontDestroyOnLoad keeps an object with its children.
		static bool Kept(Transform transform)
		{
			return transform.gameObject.kept || (transform.parent != null && Kept(transform.parent));
		}

		static void Destroy(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>())
				if (script.awake)
					Send(script, "OnDestroy");
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		// Awake then OnEnable for scripts that wake; OnEnable again for the others when their object is activated.
		internal static void Wake(GameObject go, bool activated)
		{
			if (building || !go.activeSelf || go.destroyed)
				return;
			foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
			{
				bool first = !script.awake;
				if (first)
				{
					script.awake = true;
					Send(script, "Awake");
				}
				if ((first || activated) && script.enabled)
					Send(script, "OnEnable");
			}
		}

		static void Send(MonoBehaviour script, string message)
		{
			for (Type type = script.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public
					| BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (method != null)
				{
					// The return value is dropped, so a Start written as an IEnumerator never runs
					// its body, unlike Unity, which runs it as a coroutine.
					method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}

		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = new GameObject(original.name + "(Clone)") { activeSelf = original.activeSelf };
			// Only the object's own components are copied and its children are not, unlike Unity's
			// Instantiate, which copies the whole hierarchy.
			foreach (Component component in original.components)
				if (!(component is Transform))
				{
					Component clone = copy.Attach((Component)component.Copy());
					if (clone is MonoBehaviour script)
						script.awake = script.started = false;
				}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = original.transform.localScale;
			Wake(copy, false);
			return copy;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Resume(routine);
		}

		// A coroutine stops with its component's object; null waits a frame, WaitForSeconds game time,
		// an AsyncOperation or WWW until it is done.
		static bool Ready(Routine routine)
		{
			if (routine.owner.gameObject.destroyed || !routine.owner.gameObject.activeSelf)
			{
				routines.Remove(routine);
				return false;
			}
			switch (routine.wait)
			{
				case WaitForSeconds _: return clock >= routine.until - 1e-5;
				case AsyncOperation load: return load.isDone;
				case WWW www: return www.isDone;
				default: return frameCount > routine.frame;
			}
		}

		static void Resume(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			routine.wait = routine.body.Current;
			routine.frame = frameCount;
			if (routine.wait is WaitForSeconds wait)
				routine.until = clock + wait.seconds;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name, int buildIndex)
		{
			this.name = name;
			this.buildIndex = buildIndex;
		}

		public string name { get; }
		public int buildIndex { get; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => Engine.activeScene;

		// Takes effect at the end of the frame.
		public static void LoadScene(int sceneBuildIndex) => Engine.LoadAtEndOfFrame(sceneBuildIndex);
		public static void LoadScene(string sceneName) => Engine.LoadAtEndOfFrame(Engine.IndexOf(sceneName));

		// Done a few frames later, with the same result as LoadScene.
		public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadAsync(Engine.IndexOf(sceneName));
	}
}
