/*
 * Plays menu music, level music and one-shot effects through two AudioSources on one persistent
 * object, with volumes taken from the saved settings in SaveLoadController. Callers start the
 * coroutines themselves to fade the music volume in or out. Only the first copy keeps the static
 * reference and survives scene loads. A later copy destroys its object.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    [SerializeField]
    private AudioClip click;
    [SerializeField]
    private AudioClip hit;
    [SerializeField]
    private AudioClip explosion;
    [SerializeField]
    private AudioClip fuel;
    [SerializeField]
    private AudioClip star;
    [SerializeField]
    private AudioClip thrust;
    [SerializeField]
    private AudioClip blackHole;

    [SerializeField]
    private AudioClip mainMenuMusic;
    [SerializeField]
    private AudioClip[] levelMusic;

    private AudioSource musicSource;
    private AudioSource soundSource;

    private void Start()
    {
        // The first AudioSource on the object carries music and the second carries effects, so the
        // order of the components matters.
        musicSource = GetComponents<AudioSource>()[0];
        soundSource = GetComponents<AudioSource>()[1];

        SetMusicVolume();
        SetSoundVolume();

        MakeSingleton();
    }

    public IEnumerator FadeMusicOut()
    {
        while (musicSource.volume > 0)
        {
            // Each frame lowers the volume by deltaTime × 0.75 × the saved volume, so a full fade
            // lasts about 1.33 s at any setting. At 0.8 the volume drops 0.6 per second.
            // FadeMusicIn climbs the same way and stops at the saved volume.
            musicSource.volume = Mathf.Clamp(musicSource.volume - (Time.deltaTime * 0.75f * SaveLoadController.instance.musicVolume), 0, SaveLoadController.instance.musicVolume);
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator FadeMusicIn()
    {
        while (musicSource.volume < SaveLoadController.instance.musicVolume)
        {
            musicSource.volume = Mathf.Clamp(musicSource.volume + (Time.deltaTime * 0.75f * SaveLoadController.instance.musicVolume), 0, SaveLoadController.instance.musicVolume);
            yield return new WaitForEndOfFrame();
        }
    }

    private void MakeSingleton()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void SetMusicVolume()
    {
        musicSource.volume = SaveLoadController.instance.musicVolume;
    }

    public void SetSoundVolume()
    {
        soundSource.volume = SaveLoadController.instance.soundVolume;
    }

    public void PlayMenuMusic()
    {
        // With music muted, the menu clip is not started at all.
        if (SaveLoadController.instance.musicVolume > 0)
        {
            musicSource.clip = mainMenuMusic;
            musicSource.Play();
        }
    }

    public void PlayRandomLevelMusic()
    {
        AudioClip oldMusic = musicSource.clip;
        // Clips are drawn until one differs from the clip that was set on entry, so a level track
        // doesn't play twice in a row.
        while (oldMusic == musicSource.clip)
        {
            musicSource.clip = levelMusic[UnityEngine.Random.Range(0, levelMusic.Length)];
        }
        musicSource.Play();
    }

    public void PlayClickSound()
    {
        // PlayOneShot lets effects overlap on the shared source, and each one is scaled by that
        // source's volume.
        soundSource.PlayOneShot(click);
    }

    public void PlayHitSound()
    {
        soundSource.PlayOneShot(hit);
    }

    public void PlayExplosionSound()
    {
        soundSource.PlayOneShot(explosion);
    }

    public void PlayFuelSound()
    {
        soundSource.PlayOneShot(fuel);
    }

    public void PlayStarSound()
    {
        soundSource.PlayOneShot(star);
    }

    public void PlayThrustSound()
    {
        soundSource.PlayOneShot(thrust);
    }

    public void PlayBlackHoleSound()
    {
        soundSource.PlayOneShot(blackHole);
    }
}
