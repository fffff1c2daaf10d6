using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// Each test starts on a new engine and reads what the game prints.
public abstract class EngineTest : IDisposable
{
	protected const float Step = 0.05f;
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected EngineTest()
	{
		Engine.Reset();
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(console);
	}

	// Names a scene, loads it as the engine would and runs its first frame.
	protected static void Open(string name, Action build)
	{
		Engine.AddScene(name, build);
		SceneManager.LoadScene(name);
		Frames(2);
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(Step);
	}

	protected static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	// How often the game has printed this text.
	protected int Count(string text)
	{
		string printed = log.ToString();
		return (printed.Length - printed.Replace(text, "").Length) / text.Length;
	}
}
