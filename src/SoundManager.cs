/*
 * Keeps one persistent sound manager. It plays a looping soundtrack on one AudioSource and
 * one-shot effects on AudioSources spawned from the "SoundFX" pool. The mute flags for music and
 * effects are read from PlayerPrefs in Start and saved back on pause or quit, stored inverted as
 * "enabled" settings. checkForMuted both reports whether a kind of sound is muted and enforces
 * that state by stopping or resuming playback.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class SoundManager : MonoBehaviour {

	// Contains an instance of this for static references to the class
	public static SoundManager instance = null;
	[HideInInspector]public static bool createdInstance = false;
	public AudioSource soundTrackAudioSource;
	
	public GameObject soundFXSpawn;
	public SpawnPool soundFXSpawnPool;	

    [Range(0f, 1f)]public float soundTrackVolume = 0.35f;
    [Range(0f, 1f)]public float soundFXVolume = 0.55f;

    public bool allSoundMuted = false;
    public bool musicMuted = false;
    public bool soundEffectsMuted = false;

    public virtual void Awake () {
        if (!createdInstance)
        {
            DontDestroyOnLoad(this);
            instance = this;
            createdInstance = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
	public virtual void Start() 
	{
		soundFXSpawnPool.gameObject.SetActive(true);
                
        // Priority 0 is the highest AudioSource priority, so the soundtrack is the last to be cut
        // when voices run short.
        soundTrackAudioSource.priority = 0;
        
        // The preference stores 1 for on and defaults to 1, so a missing key leaves music unmuted;
        // the value is inverted into the muted flag.
        musicMuted = (PlayerManager.instance.boolFromInt(PlayerPrefs.GetInt("music_setting", 1))) ? false : true;
        soundEffectsMuted = (PlayerManager.instance.boolFromInt(PlayerPrefs.GetInt("soundeffects_setting", 1))) ? false : true;
	}

    void OnApplicationPause(bool isPaused)
    {
        if(isPaused)
        {
            saveSettings();
        }
    }

    void OnApplicationQuit()
    {
        saveSettings();
    }

    public void saveSettings()
    {
        PlayerPrefs.SetInt("music_setting", PlayerManager.instance.boolToInt((musicMuted) ? false : true));
        PlayerPrefs.SetInt("soundeffects_setting", PlayerManager.instance.boolToInt((soundEffectsMuted) ? false : true));
    }
		
	// Track
    public void playSoundTrack(AudioClip clip, float forcedVolume = 0f) 
	{
        if(soundTrackAudioSource == null) 
            return;

		if(clip != null && !checkForMuted(true)) 
		{
			// The track restarts only if nothing is playing or the clip name differs, so
			// requesting the current track again does not restart it.
			if(!soundTrackAudioSource.isPlaying || clip.name != soundTrackAudioSource.clip.name) 
			{
				soundTrackAudioSource.loop = true;
				// A forced volume of zero or less falls back to the configured volume.
				soundTrackAudioSource.volume = forcedVolume > 0 ? forcedVolume : soundTrackVolume;
				soundTrackAudioSource.clip = clip;
				soundTrackAudioSource.Play();
			}
		}
	}

    public void stopSoundTrack() 
    {
        soundTrackAudioSource.Stop ();
    }

	// FX
    public void playSound(AudioClip clip, float forcedVolume = 0f, float pitch = 1f) 
	{
		if(clip != null && !checkForMuted(false)) 
		{
            AudioSource audioSource = PoolManager.Pools["SoundFX"].Spawn (soundFXSpawn.transform, Vector3.zero, Quaternion.identity).GetComponent<AudioSource>();			

			if(audioSource != null) 
			{
                audioSource.Stop();
                audioSource.pitch = pitch;
				audioSource.loop = false;
                audioSource.volume = forcedVolume > 0 ? forcedVolume : soundFXVolume;
                audioSource.PlayOneShot(clip);	
                
                // The spawned source returns to the pool after the clip's length, once the
                // one-shot has had time to finish.
                PoolManager.Pools["SoundFX"].Despawn(audioSource.gameObject.transform, clip.length);
			}
		}
	}
	
	public bool checkForMuted(bool checkForMusic)
	{
        if(checkForMusic && soundTrackAudioSource != null) 
		{
            // Muting music stops the soundtrack, and unmuting resumes it if it was stopped, so
            // this check also applies the mute state.
            if(allSoundMuted || musicMuted) 
			{
				soundTrackAudioSource.Stop();
				return true;
			}
			else 
			{
				if(!soundTrackAudioSource.isPlaying)
					soundTrackAudioSource.Play();
			}
		}
		// FX
        else if(!checkForMusic) 
		{
            if(allSoundMuted || soundEffectsMuted) 
			{
				// Stop sound effects that are currently playing
				int cnt = PoolManager.Pools["SoundFX"].Count;
                for(int i = 0; i < cnt; i++)
                {
                    AudioSource audioSource = PoolManager.Pools["SoundFX"][i].GetComponent<AudioSource>();                    
				    
                    if(audioSource != null) 
                        audioSource.Stop();
                }    
				
				return true;
			}
		}
		
		// False is also returned when music is checked but no soundtrack source is assigned.
		return false;
	}
}
