/*
 * Plays the game's music and sound effects from one scene object that survives scene loads. Music
 * switches between a normal and a boss source and is muted by volume. Effects go through a small
 * pool of sources picked by GetSoundsSource, which also returns null when effects are off, so
 * every effect method then does nothing. Both on/off switches are read from and written to
 * DatabaseManager on each access and default to on.
 */
using Drasavo.MrGun.Database;
using System.Collections;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioSource musicSourceBoss;
    public AudioSource[] soundsSources;
    public AudioClip[] gunSounds;
    public AudioClip music;
    public AudioClip[] deathSounds;
    public AudioClip[] bossDeathSounds;
    public AudioClip buttonClickSound;
    public AudioClip jumpSound;
    public AudioClip running;
    public AudioClip coinCollection;
    public AudioClip coinSpill;
    public AudioClip levelCompleted;
    public AudioClip levelFailed;
    public AudioClip dropItem;
    public AudioClip bloodSplash;
    public AudioClip buttonTap;
    public AudioClip uiOpen;
    public AudioClip uiClose;

    bool sfxEnabled;
    bool bgMusicEnabled;

    static SoundController instance;

    /// <summary>
    /// Found with FindObjectOfType on first use and cached; returns null if no SoundController
    /// exists in the loaded scenes.
    /// </summary>
    public static SoundController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundController>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Each get rereads the stored flag, so a value written elsewhere through DatabaseManager takes
    /// effect on the next call.
    /// </summary>
    public bool IsSFXEnabled {
        get {
            sfxEnabled = DatabaseManager.GetBool ("IsSFXEnabled", true);
            return sfxEnabled;
        }
        set {
            DatabaseManager.SetBool ("IsSFXEnabled", value);
            sfxEnabled = value;
        }
    }

    public bool IsBGMusicEnabled {
        get {
            bgMusicEnabled = DatabaseManager.GetBool ("IsBGMusicEnabled", true);
            return bgMusicEnabled;
        }
        set {
            DatabaseManager.SetBool ("IsBGMusicEnabled", value);
            bgMusicEnabled = value;
        }
    }

    /// <summary>
    /// Mutes by setting both music volumes to zero rather than stopping them, so playback continues
    /// and turning music back on restores 0.45 and 0.4.
    /// </summary>
    public void ToggleMusic(){
        if (IsBGMusicEnabled) {
			musicSource.volume = 0.0f;
			musicSourceBoss.volume = 0.0f;
            IsBGMusicEnabled = false;
        } else {
			musicSource.volume = 0.45f;
			musicSourceBoss.volume = 0.4f;
            IsBGMusicEnabled = true;
        }
    }

     public void ToggleSound(){
        if (IsSFXEnabled) {
            IsSFXEnabled = false;
        } else {
            IsSFXEnabled = true;
        }
    }

    public void Start(){
        // Keeps this object when new scenes load, so Instance stays valid across scenes.
        DontDestroyOnLoad(this.gameObject);
    }

    public void PlayBGMusic(){
		// Only one track plays: the boss source is stopped first, and the volume follows the music
		// switch, so with music off the loop still starts, silently.
		musicSourceBoss.Stop ();
		musicSource.volume = IsBGMusicEnabled ? 0.45f : 0.0f;
        musicSource.loop = true;
        musicSource.Play();
    }

	public void PlayBGMusicBoss(){
		musicSource.Stop ();
		musicSourceBoss.volume = IsBGMusicEnabled ? 0.4f : 0.0f;
		musicSourceBoss.loop = true;
		musicSourceBoss.Play();
	}

    public void PlayLevelFailed(float volume = 1.0f){
        // The clip plays after 0.5 s, or 1.0 s for level completion, and is dropped if effects are
        // off or no source is free at that moment.
        StartCoroutine(IPlayOneShot(0.5f,levelFailed, volume));
    }

    public void PlayLevelCompleted(float volume = 1.0f){
        StartCoroutine(IPlayOneShot(1.0f,levelCompleted, volume));
    }

    public void PlayGunFire(int GunId, float volume = 1.0f)
    {
        // Wraps the gun id onto the clip array: with 5 clips, gun 7 plays clip 7%5 = 2.
        int currIndex = GunId%gunSounds.Length;
        AudioSource source = GetSoundsSource();
        if (source != null)
        {
            source.PlayOneShot(gunSounds[currIndex], volume);
        }
    }

    public void PlayDeathSound(float volume = 1.0f){
        // The integer overload of Random.Range excludes the upper bound, so any index from 0 to
        // Length-1 can come up.
        int index = Random.Range(0,deathSounds.Length);
        AudioSource source = GetSoundsSource();
        if(source != null){
            source.PlayOneShot(deathSounds[index],volume);
        }
    }

    public void PlayBossDeathSound(float volume = 1.0f){
        int index = Random.Range(0,bossDeathSounds.Length);
        AudioSource source = GetSoundsSource();
        if(source != null){
            source.PlayOneShot(bossDeathSounds[index],volume);
        }
    }

    public void PlayCoinsCollectionSound(float volume = 1.0f)
    {
        AudioSource source = GetSoundsSource();
        if (source != null)
        {
            source.PlayOneShot(coinCollection, volume);
        }
    }

    public void PlayItemDropSound(float volume = 1.0f)
    {
        AudioSource source = GetSoundsSource();
        if (source != null)
        {
            source.PlayOneShot(dropItem, volume);
        }
    }

    public void PlayCoinsSpillSound(float volume = 1.0f)
    {
        AudioSource source = GetSoundsSource();
        if (source != null)
        {
            source.PlayOneShot(coinSpill, volume);
        }
    }

    public void PlayButtonClickSound(float volume = 1.0f)
    {
        AudioSource source = GetSoundsSource();
        if (source != null)
        {
            source.PlayOneShot(buttonClickSound, volume);
        }
    }

    public void BulletSplashSound(float volume = 1.0f)
    {
        AudioSource source = GetSoundsSource();
        if (source != null)
        {
            source.PlayOneShot(bloodSplash, volume);
        }
    }

    public void PlayJumpSound(float volume = 1.0f)
    {
        AudioSource source = GetSoundsSource();
        if (source != null)
        {
            // The source fetched above only decides whether to play; PlayOneShot checks the switch
            // and picks a free source again.
            PlayOneShot(jumpSound, volume);
        }
    }

    public void PalayButtonTapSound()
    {
        // Button tap, UI open and UI close all go through PlayOneShot at full volume.
        PlayOneShot(buttonTap);
    }

    public void PalayUIOpenSound()
    {
        PlayOneShot(uiOpen);
    }

    public void PalayUICloseSound()
    {
        PlayOneShot(uiClose);
    }

    public void PlayRunningSound(float volume = 2.0f){
    }

    public void StopRunningSound(){
    }

    IEnumerator IPlayOneShot(float delay , AudioClip clip, float volume = 1.0f)
    {
        yield return new WaitForSeconds(delay);
        AudioSource source = GetSoundsSource();
        if (source != null)
        {
            source.PlayOneShot(clip, volume);
        }
    }

    void PlayOneShot(AudioClip clip, float volume = 1.0f)
    {
        if (IsSFXEnabled)
        {
            AudioSource source = GetSoundsSource();
            if (source != null)
            {
                source.PlayOneShot(clip, volume);
            }
        }
    }

	/// <summary>
	/// Returns the first source that is not playing, or null when all are busy, so at most
	/// soundsSources.Length clips overlap; null too when sound effects are off, so no player plays.
	/// </summary>
	AudioSource GetSoundsSource(){
        if (!IsSFXEnabled)
            return null;
        // Sources are checked in array order, so earlier entries are reused first.
        for (int i = 0; i < soundsSources.Length; i++)
        {
            AudioSource currSource = soundsSources[i];
            if (!currSource.isPlaying){
                return currSource;
            }
        }
        return null;
	}
}
