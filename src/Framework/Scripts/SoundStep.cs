/*
 * On each spawn, plays the AudioSource's clip and waits a frame at a time until it stops. It then
 * despawns into the "Sound" pool.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;///garbage 최소화.(call spawn & despawn)

[RequireComponent(typeof(AudioSource))]
public class SoundStep : MonoBehaviour {
	AudioSource aud;
	void Awake(){
		aud = audio;
	}
	
	public void OnSpawned(){
		StartCoroutine(PlayClip());
	}
	
	IEnumerator PlayClip(){
		
		aud.Play();
		while(aud.isPlaying){
			yield return null;
		}
		
		PoolManager.Pools["Sound"].Despawn(transform);
		
	}
}
