/*
 * Plays the game's sounds through the one AudioSource on its object, found in Awake and shared
 * through a static instance set there. Awake must run before any play call, since source is null
 * until then. The goat's move sound is the only clip given to the source to loop. Every other
 * sound is a one-shot on that same source.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	
	/// <summary>
	/// All the clips are assigned from outside; this class never sets them.
	/// </summary>
	public AudioClip explosionSound;
	public AudioClip goatMoveSound;
	public AudioClip woodSound;
	public AudioClip metalSound;
	public AudioClip shockClip;
	public AudioClip snowClip;
	public AudioClip treeSound;
	public AudioClip fallingLeavesClip;
	public AudioClip boltClip;
	public AudioClip carHitClip;
	public AudioClip audienceSound;
	public AudioClip femaleSound;
	public AudioClip animalSound;
	
	static SoundManager sharedInstance = null;
	
	AudioSource source;
	
	void Awake() {
		sharedInstance = this;
		source = GetComponent<AudioSource>();
	}
	
	public static SoundManager SharedController() {
		return sharedInstance;
	}
	
	public void PlayGoatMove() {
		
		// Starting only when the source is idle means repeated calls, such as one each frame, do
		// not restart the loop.
		if(!source.isPlaying) {
			source.clip = goatMoveSound;
			source.loop = true;
			source.Play();
		}
	}
	
	public void StopGoatMove() {
		// Clears isPlaying, so the next PlayGoatMove starts the loop again.
		source.Stop();
	}
	
	public void PlayExplosionSound() {
		source.PlayOneShot(explosionSound);
	}
	
	public void PlayWoodSound() {
		source.PlayOneShot(woodSound);
	}
	
	public void PlayMetalSound() {
		source.PlayOneShot(metalSound);
	}
	
	public void PlayShockClip() {
		source.PlayOneShot(shockClip);
	}
	
	public void PlaySnowClip() {
		source.PlayOneShot(snowClip);
	}
	
	public void PlayTreeSound() {
		source.PlayOneShot(treeSound);
	}
	
	public void PlayFallingLeavesClip() {
		source.PlayOneShot(fallingLeavesClip);
	}
	
	public void PlayBoltClip() {
		source.PlayOneShot(boltClip);
	}
	
	public void PlayCarHitClip() {
		source.PlayOneShot(carHitClip);
	}
	
	public void PlayAudienceSound() {
		source.PlayOneShot(audienceSound);
	}
	
	public void PlayFemaleSound() {
		source.PlayOneShot(femaleSound);
	}
	
	public void PlayAnimalSound() {
		source.PlayOneShot(animalSound);
	}
}
