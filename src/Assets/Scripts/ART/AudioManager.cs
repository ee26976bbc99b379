/*
 * Holds the game's sound clips and audio sources behind a static Instance so other scripts can
 * play effects, music, rover sounds and voice by index. Awake keeps the first instance, sets all
 * three volumes to 0.5 and starts music track 1. Update copies the volume fields onto the sources
 * each frame, so a volume change takes effect within a frame.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static AudioManager Instance;
    public AudioClip[] SoundFx;
    public AudioClip[] ConfirmFx;
    public AudioClip[] DenyFx;
    public AudioClip[] WarningFx;
    public AudioClip[] ChirpFx;
    public AudioClip[] Nostromo;
    public AudioClip[] Music;
    public AudioClip[] Rover;
    public AudioClip[] Voice;
    public float soundVolume;
    public float musicVolume;
    public float voiceVolume;

    public AudioSource musicSource;
    public AudioSource soundFxSource;
    public AudioSource roverSource;
    public AudioSource voiceSource;

    void Awake()
    {
        // Destroy is deferred to the end of the frame, so a duplicate still runs the volume setup
        // and PlayMusic below on its own sources.
        if (Instance != null && Instance != this)
            Destroy(this.gameObject);
        else
            Instance = this;

        musicVolume = 0.5f;
        soundVolume = 0.5f;
        voiceVolume = 0.5f;

        PlayMusic(1);
    }

    public void Update()
    {
        musicSource.volume = musicVolume;
        // One-shots pass soundVolume again as their scale, so the two multiply: at 0.5 an effect
        // plays at 0.25.
        soundFxSource.volume = soundVolume;
        voiceSource.volume = voiceVolume;
    }

    public void PlaySoundFx(int index)
    {
        soundFxSource.PlayOneShot(SoundFx[index], soundVolume);
    }

    public void PlayRoverSound(int index)
    {
        // The rover source plays through its clip slot, so a new clip replaces the one playing
        // instead of overlapping it as one-shots do.
        if (roverSource)
            roverSource.clip = Rover[index];

        if (roverSource)
            roverSource.Play();
    }


    public void PlayConfirmFx(int index)
    {
        // Passing -1 picks a random clip; Random.Range with int bounds excludes the upper bound,
        // so the result is always a valid index.
        if (index == -1)
            index = Random.Range(0, ConfirmFx.Length);

        soundFxSource.PlayOneShot(ConfirmFx[index], soundVolume);
    }

    public void PlayDenyFx(int index)
    {
        if (index == -1)
            index = Random.Range(0, DenyFx.Length);

        soundFxSource.PlayOneShot(DenyFx[index], soundVolume);
    }

    public void PlayWarningFx(int index)
    {
        if (index == -1)
            index = Random.Range(0, WarningFx.Length);

        soundFxSource.PlayOneShot(WarningFx[index], soundVolume);
    }

    public void PlayChirpFx(int index)
    {
        if (index == -1)
            index = Random.Range(0, ChirpFx.Length);

        soundFxSource.PlayOneShot(ChirpFx[index], soundVolume);
    }

    public void PlayNostromo(int index)
    {
        if (index == -1)
            index = Random.Range(0, Nostromo.Length);

        soundFxSource.PlayOneShot(Nostromo[index], soundVolume);
    }

    public void RoverStop()
    {
        if (roverSource)
            roverSource.Stop();
    }

    
    public void PlayMusic(int index)
    {
        musicSource.clip = Music[index];
        musicSource.Play();
    }

    public void PlayVoice(int index)
    {
        voiceSource.PlayOneShot(Voice[index], voiceVolume);
    }

}
