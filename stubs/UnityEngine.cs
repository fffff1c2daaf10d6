// Stand-in for the Unity engine (UnityEngine): the members the game's scripts call, plus what a host needs to
// build a scene (new GameObject(name), AddComponent<T>). Engine.cs runs the scripts as the player loop would.
// What is seen or heard and has no getter (a sound, an animator state, a URL opened) prints one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static GameObject Instantiate(GameObject original)
		{
			return Engine.Clone(original, original.transform.position, original.transform.rotation);
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, position, rotation);
		}

		/// <summary>
		/// Any object can be marked, root or child, unlike Unity, which keeps only root objects and
		/// warns for the others.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, destroyed;

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.Register(this);
		}

		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = Attach(new T());
			Engine.Wake(this, false);
			return component;
		}

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
				if (component is T found)
					return found;
			return default(T);
		}

		/// <summary>
		/// Deactivating sends no OnDisable, and Engine never sends it, unlike Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeSelf;
			activeSelf = value;
			if (value && !wasActive)
				Engine.Wake(this, true);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name
		{
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		public void StartCoroutine(System.Collections.IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}
	}

	// Position and rotation follow the parent's position only; the parent's rotation and scale are not applied.
	public class Transform : Component
	{
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform = value;
				position = world;
			}
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	// Keeps the Euler angles it was made from.
	public struct Quaternion
	{
		public Vector3 eulerAngles { get; private set; }

		public static Quaternion identity => default(Quaternion);

		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Object
	{
		/// <summary>
		/// Format and mipChain are ignored; only the size is kept.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }
		public int height { get; private set; }

		public bool LoadImage(byte[] data)
		{
			// No pixels are kept, only the size, and true comes back whenever decoding returns;
			// Unity's LoadImage returns false for data it cannot read.
			ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			width = image.Width;
			height = image.Height;
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		/// <summary>
		/// The pivot is ignored, unlike Unity's Sprite.Create, which stores it.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class AudioClip : Object { }

	public class AnimationClip : Object { }

	public class Renderer : Component
	{
		public int sortingOrder { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class ParticleSystem : Component { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Debug.Log(name + " plays one-shot " + clip.name);
		public void Play() => Debug.Log(name + " plays");
		public void Pause() => Debug.Log(name + " pauses");
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName) => Debug.Log(name + " animates " + stateName);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, LinuxPlayer }

	public static class Application
	{
		internal static readonly RuntimePlatform thisMachine = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
			: OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

		// This machine's player platform; the host may set another one.
		public static RuntimePlatform platform { get; set; } = thisMachine;

		public static void OpenURL(string url) => Debug.Log("Opens " + url);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation
	{
		internal int sceneIndex, framesLeft = 3;

		public bool isDone { get; internal set; }
	}

	// Downloads for real: file:// reads the file, http(s) goes through HttpClient.
	public class WWW : IDisposable
	{
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			download = Fetch(url);
		}

		static async Task<byte[]> Fetch(string url)
		{
			Uri uri = new Uri(url);
			if (uri.IsFile)
				return await File.ReadAllBytesAsync(uri.LocalPath);
			using (HttpClient client = new HttpClient())
				return await client.GetByteArrayAsync(uri);
		}

		public bool isDone => download.IsCompleted;
		public byte[] bytes => download.IsCompletedSuccessfully ? download.Result : null;
		public string error => download.IsFaulted ? download.Exception.InnerException.Message : null;

		/// <summary>
		/// Dispose does nothing here, so the download keeps going, unlike Unity's WWW, which aborts
		/// it.
		/// </summary>
		public void Dispose() { }
	}
}
