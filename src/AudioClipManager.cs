/*
 * Plays the game's sound effects and background music from clips assigned in the Unity inspector,
 * reached through a static instance. Two static flags, isSound and isMusic, are read at the moment
 * of each call. Every effect method checks isSound before firing its clip as a one-shot on the
 * audio source, and Play checks isMusic before starting the music source. Because the flags are
 * static, every instance shares them. The effect methods keep no state of their own, so they can
 * be called in any order and may overlap.
 */
using UnityEngine;

public class AudioClipManager : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to run Awake; later instances leave it pointing at that first one,
	/// and it stays null until some instance has woken, so GetInstance returns null before then.
	/// </summary>
	public static AudioClipManager instance;

	/// <summary>
	/// Gates every effect method; clearing it blocks new one-shots but does not cut a clip already
	/// sounding on the audio source.
	/// </summary>
	public static bool isSound = true;
	public static bool isMusic = true;

	/// <summary>
	/// Effects go through PlayOneShot on this source, so several can sound at once without
	/// replacing each other, while music has its own source and is not interrupted by them.
	/// </summary>
	public AudioSource audio ;
	public AudioSource music;

	public AudioClip menuMusic ;

	public AudioClip gameMusic ;

	public AnimationClip fadeClip;

	public AudioClip sfxExplosion;
	public AudioClip sfxButtonTap;
	public AudioClip sfxButtonRelease;
	public AudioClip sfxBomb;
	public AudioClip sfxCoin;
	public AudioClip sfxSwap;
	public AudioClip sfxTouched;
	public AudioClip sfxDrop;
	public AudioClip sfxReadyGo;
	public AudioClip sfxThrow;
	public AudioClip sfxPop;
	public AudioClip sfxMetalPop;
	public AudioClip sfxSpikePop;
	public AudioClip sfxSpikeHit;
	public AudioClip sfxArrow;
	public AudioClip sfxBounce;
	public AudioClip sfxBounceHit;
	public AudioClip sfxBubbleLand;
	public AudioClip sfxMorphChange;
	public AudioClip sfxTallyStar;
	public AudioClip sfxPopupApprear;
	public AudioClip[] sfxMama;
	public AudioClip[] sfxLantern;
	public AudioClip[] sfxKits;
	public AudioClip[] sfxEffect;
	public AudioClip[] sfxCombo;
	public AudioClip[] sfxFirework;
	public AudioClip[] sfxBg;
	public AudioClip sfxVictory1;
	public AudioClip sfxVictory2;
	public AudioClip sfxVictory3;
	public AudioClip sfxFailed1;
	public AudioClip sfxFailed2;
	public AudioClip sfxBadBoonLaugh;
	public AudioClip sfxBadBoonHit;
	public AudioClip sfxDeathActive;
	public AudioClip sfxDeathHit;

	void Awake(){
		if(AudioClipManager.instance == null){
			AudioClipManager.instance = this;
			// Keeps this object alive across scene loads so the static reference stays valid after
			// the first scene unloads; only the first instance reaches this call.
			DontDestroyOnLoad(this);
		}
	}

	public static AudioClipManager GetInstance(){
		return AudioClipManager.instance;
	}

	public void DeathActive(){
		if (AudioClipManager.isSound)
			audio.PlayOneShot (sfxDeathActive);
	}

	public void DeathHit(){
		if (AudioClipManager.isSound)
			audio.PlayOneShot (sfxDeathHit);
	}

	public void PopupApprear(){
		if (AudioClipManager.isSound)
			audio.PlayOneShot (sfxPopupApprear);
	}

	public void Win(){
		if (AudioClipManager.isSound)
			audio.PlayOneShot(sfxVictory3);
	}

	public void BadBoonLaugh(){
		if (AudioClipManager.isSound)
			audio.PlayOneShot(sfxBadBoonLaugh);
	}

	/// <summary>
	/// Plays the sfxBomb clip, not sfxExplosion.
	/// </summary>
	public void Explosion(){
		if (AudioClipManager.isSound)
			audio.PlayOneShot(sfxBomb);
	}

	public void BadBoonHit(){
		if (AudioClipManager.isSound)
			audio.PlayOneShot(sfxBadBoonHit);
	}

	public void MorphChange(){
		if (AudioClipManager.isSound)
			audio.PlayOneShot(sfxMorphChange);
	}

	public void Fail(){
		if (AudioClipManager.isSound)
			audio.PlayOneShot(sfxFailed1);
	}

	/// <summary>
	/// Starts the music source only while isMusic is true, playing whatever clip that source
	/// already holds, since nothing here assigns menuMusic or gameMusic to it.
	/// </summary>
	public void Play(){
		if(isMusic) music.Play();
	}

	/// <summary>
	/// Pauses without checking isMusic; clearing isMusic alone does not stop a track that is
	/// already playing.
	/// </summary>
	public void Pause(){
		music.Pause();
	}

	public void ReadyGo(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxReadyGo);
	}

	public void Swap(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxSwap);
	}

	public void TapButton(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxButtonTap);
	}

	public void ReleaseButton(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxButtonRelease);
	}

	public void Throw(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxThrow);
	}

	public void Bounce(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxBounce);
	}

	public void BounceHit(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxBounceHit);
	}


	public void Pop(){ if(AudioClipManager.isSound) audio.PlayOneShot(sfxPop); }
	public void MetaPop(){ if(AudioClipManager.isSound) audio.PlayOneShot(sfxMetalPop); }
	public void SpikePop(){ if(AudioClipManager.isSound) audio.PlayOneShot(sfxSpikePop); }
	public void SpikeHit(){ if(AudioClipManager.isSound) audio.PlayOneShot(sfxSpikeHit); }

	public void Land(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxBubbleLand);
	}

	public void TallyStar() {
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxTallyStar);
	}


	/// <summary>
	/// The lantern sounds read sfxLantern at 0, 1 and 2, so that array needs at least three clips
	/// in this order or these calls throw IndexOutOfRangeException.
	/// </summary>
	public void LanternTap(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxLantern[0]);
	}
	public void LanternFill(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxLantern[1]);
	}
	public void LanternFull(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxLantern[2]);
	}
	/// <summary>
	/// sfxMama needs at least two clips: slot 0 for happy, slot 1 for sad.
	/// </summary>
	public void MamaHappy(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxMama[0]);
	}

	public void MamaSad(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxMama[1]);
	}

	/// <summary>
	/// sfxKits is read at slots 0 and 1, so it also needs two clips.
	/// </summary>
	public void Cry(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxKits[0]);
	}
	public void UnLockEnd(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxKits[1]);
	}

	/// <summary>
	/// sfxEffect is read at slots 0 through 5, so it needs six clips ordered as vine, fire, sun,
	/// water and the two dragon sounds.
	/// </summary>
	public void Vine(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxEffect[0]);
	}
	public void Fire(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxEffect[1]);
	}
	public void Sun(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxEffect[2]);
	}
	public void Water(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxEffect[3]);
	}
	public void Dragon1(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxEffect[4]);
	}
	public void Dragon2(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxEffect[5]);
	}

	/// <summary>
	/// Each combo method maps to one slot of sfxCombo, 0 through 3, so the array needs four clips.
	/// </summary>
	public void Combo1(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxCombo[0]);
	}
	public void Combo2(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxCombo[1]);
	}
	public void Combo3(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxCombo[2]);
	}
	public void Combo4(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxCombo[3]);
	}

	/// <summary>
	/// sfxFirework needs two clips, burst at slot 0 and shoot at slot 1.
	/// </summary>
	public void Burst(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxFirework[0]);
	}
	public void Shoot(){
		if(AudioClipManager.isSound)
			audio.PlayOneShot(sfxFirework[1]);
	}
}
