/*
 * Plays the game's sounds through three AudioSources. One-shot effects go to audioSource, tank
 * movement goes to playerAudioSource, and music plays on musicAudioSource, which is stopped when
 * the game-over clip plays. Each Play method does nothing if its source or clip is unassigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour {
	//sound sources
	public AudioClip bulletEnemy1FX;
	public AudioClip bulletEnemy2FX;
	public AudioClip spawningFX;
	public AudioClip bulletTankFX;
	public AudioClip tankMoveFX;
	public AudioClip tankIdlingFX;
	public AudioClip explosionFX;
	public AudioClip gameOverFX;	
	/// <summary>
	/// Set by PlayTankMoveSoundFX and cleared by OffAudioDelay, so a move call made during the
	/// coroutine's wait keeps the movement sound from being stopped.
	/// </summary>
	private bool tankIsMoving;

	public AudioSource playerAudioSource;
	public AudioSource audioSource;
	public AudioSource musicAudioSource;

	// Start is called before the first frame update
	void Start(){
	}

	// Update is called once per frame
	void Update(){
	}

	/// <summary>
	/// This reports the effects source, not playerAudioSource.
	/// </summary>
	public bool IsPlaying(){
		if (audioSource != null) {
			return audioSource.isPlaying;
		}
		return false;
	}

	public void StopMovingSoundFX() {
		StartCoroutine(OffAudioDelay(0));
	}

	public void PlayBulletEnemySoundFX(){
		if (audioSource != null && bulletEnemy1FX !=null){
	    	audioSource.PlayOneShot(bulletEnemy1FX);
		}
	}
	public void PlayBulletEnemy2SoundFX(){
		if (audioSource != null && bulletEnemy2FX !=null){
	    	audioSource.PlayOneShot(bulletEnemy2FX);
		}
	}

	public void PlaySpawningSoundFX(){
		if (audioSource != null && spawningFX !=null){
	    	audioSource.PlayOneShot(spawningFX);
		}
	}

	public void PlayBulletTankSoundFX(){
		if (audioSource != null && bulletTankFX !=null){
	    	audioSource.PlayOneShot(bulletTankFX);
		}
	}

	public void PlayExplosionSoundFX(){
		if (audioSource != null && explosionFX !=null){
	    	audioSource.PlayOneShot(explosionFX);
		}
	}

	public void PlayGameOverSoundFX(){
		if (audioSource != null && gameOverFX !=null){
	    	audioSource.PlayOneShot(gameOverFX);
			musicAudioSource.Stop();
		}
	}

	public void PlayTankMoveSoundFX(){
		// The isPlaying check keeps the move clip from restarting on every call; once the clip
		// ends, the next call starts it again.
		if (playerAudioSource != null && tankMoveFX !=null && !playerAudioSource.isPlaying){
			tankIsMoving=true;
	    	playerAudioSource.PlayOneShot(tankMoveFX);
		}
	}

//delay functions
	private IEnumerator SpawnEnemyDelay(int afterSeconds) {
		yield return new WaitForSeconds(afterSeconds);
	}
	private IEnumerator OffAudioDelay(float afterSeconds) {
		// The flag is cleared first and checked again after the wait, so only a move-free wait
		// stops the sound.
		tankIsMoving=false;
		yield return new WaitForSeconds(afterSeconds);
		if ( tankIsMoving==false) {
			playerAudioSource.Stop();
		}
	}


}
