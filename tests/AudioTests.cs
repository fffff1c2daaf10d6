/*
 * Loads HomeScene with one AudioClipManager, then GameScene with a second one, and checks that the
 * first stays the registered instance and is not destroyed by the load. It then counts the printed
 * playback lines to show that isSound and isMusic switch off effects and music.
 */
using UnityEngine;
using Xunit;

public class AudioTests : EngineTest
{
	[Fact]
	public void FirstManagerRegistersSurvivesLoadsAndPlaysOnlyWhatIsSwitchedOn()
	{
		// instance is static and outlives Engine.Reset, so a manager left by another test is
		// cleared first.
		AudioClipManager.instance = null;
		AudioClipManager manager = null;
		Open("HomeScene", () => {
			manager = Add<AudioClipManager>("Audio");
			manager.audio = Add<AudioSource>("Sound");
			manager.music = Add<AudioSource>("Music");
			manager.audio.transform.parent = manager.music.transform.parent = manager.transform;
		});
		manager.sfxPop = new AudioClip { name = "pop" };
		manager.sfxEffect = new[] { new AudioClip { name = "vine" }, new AudioClip { name = "fire" } };
		Open("GameScene", () => Add<AudioClipManager>("Audio copy"));
		Assert.Same(manager, AudioClipManager.GetInstance());
		Assert.False(manager.gameObject.destroyed);

		manager.Pop();
		manager.Fire();
		AudioClipManager.isSound = false;
		manager.Pop();
		AudioClipManager.isSound = true;
		Assert.Equal(1, Count("Sound plays one-shot pop"));
		Assert.Equal(1, Count("Sound plays one-shot fire"));

		AudioClipManager.isMusic = false;
		manager.Play();
		manager.Pause();
		AudioClipManager.isMusic = true;
		manager.Play();
		Assert.Equal(1, Count("Music plays"));
		Assert.Equal(1, Count("Music pauses"));
	}
}
