/*
 * On each spawn it attaches itself to the main camera, optionally picks a clip and plays it. Once
 * playback ends it despawns into the "Sound" pool.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

[RequireComponent(typeof(AudioSource))]
public class PlaySoundOneShot : MonoBehaviour {
	//SOUND MANAGER-PLAY SOUND only.
	AudioSource aud;
	Transform trans;
	Transform transMainCam;
	public AudioClip[] Clips;
	public int MinIndex;
	public int MaxIndex;

	void Awake(){
		aud = audio;
		trans = transform;
		transMainCam = Camera.mainCamera.transform;
	}
	
	public void OnSpawned(){
		trans.parent = transMainCam;
		trans.localPosition = Vector3.zero;
		// Integer Random.Range excludes its upper bound, hence MaxIndex+1 so that MaxIndex can be
		// chosen. With no Clips, the existing clip is kept.
		if(Clips != null && Clips.Length>0)aud.clip = Clips[Random.Range(MinIndex,MaxIndex+1)];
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
