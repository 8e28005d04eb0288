/*
 * Keeps a single AudioSource player that survives scene loads; each request stops any clip still
 * playing, then plays the hover or story-card clip from the start.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	public AudioClip HoverSfx;
	public AudioClip StoryFx;

	public static AudioController Instance;

	AudioSource audio;


	void Awake () {
		if (Instance != null){
			Destroy(this.gameObject);
		}
		else{
			Instance = this;
		}
	}

	void Start () {
		DontDestroyOnLoad(this.gameObject);
		audio = GetComponent<AudioSource>();
	}

	public void PlayClip(AudioClip clip){

		if (audio.isPlaying){
			audio.Stop();
		}

		audio.clip = clip;
		audio.Play();
	}

	public void PlayHover(){
		PlayClip(HoverSfx);
	}

	public void PlayStoryCard(){
		PlayClip(StoryFx);
	}

}
