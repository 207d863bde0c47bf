/*
 * Central sound player reached through the static inst: other scripts call it for one-shot
 * effects, UI clicks, the police siren, the dialogue typing sound and sounds placed in the world.
 * Gameplay music cycles through musicClips by itself in Update, and the current index survives
 * restarts through the PlayerPrefs key "Mus". Menu and gameplay music swap by pausing one source
 * and fading the other in.
 */
using System.Collections;
using UnityEngine;
using MyTPS;

/// <summary>
/// Audio manager plays and sources sounds.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager inst;
    [Header("Sources")]
    public AudioSource source;
    public AudioSource action;
    public AudioSource music;
    public AudioSource menuMus;
    public AudioSource text;
    public AudioSource policeSiren;
    [Space(5)]
    [Header("Clips")]
    public AudioClip[] policeRadio;
    public AudioClip[] musicClips;
    public AudioClip menu;
    public AudioClip[] clicks;
    int curMusic;

    void Awake()
    {
        inst = this;
        curMusic =  PlayerPrefs.GetInt("Mus", 0);
    }

    public void SirenSound(bool on)
    {
        if(on)
        {
            if(!policeSiren.isPlaying)
                policeSiren.Play();
        }
        else
        {
            if (policeSiren.isPlaying)
                policeSiren.Stop();
        }
    }

    public void ActionSound(AudioClip clip, float volume = 1f)
    {
        action.PlayOneShot(clip, volume);
    }

    public void PoliceTalk(int num)
    {
        action.PlayOneShot(policeRadio[num]);
    }

    public void Click()
    {
        action.PlayOneShot(clicks[0]);
    }

    public void WeaponClick()
    {
        action.PlayOneShot(clicks[1]);
    }

    // Play/Stop Text sound.
    public void TextAudio(bool play)
    {
        if(play) text.Play();
        else text.Stop();
    }

    // Instantiate audio in position. After play the audio will be destroyed.
    public void InstSource(AudioClip clip, Vector3 position)
    {
        source.clip = clip;
        // The template source takes the clip first so the instantiated copy carries it; the copy
        // is destroyed after clip.length seconds, e.g. 1.2 s for a 1.2 s clip.
        Destroy(Instantiate(source, position, Quaternion.identity).gameObject, clip.length);
    }

    void Update()
    {
        // Runs only when both music sources are silent. The index advances before playing, so a
        // saved index of 2 with three clips moves to 3, wraps to 0 and plays clip 0; the new index
        // is stored right away.
        if (!menuMus.isPlaying && !music.isPlaying)
        {
            curMusic++;
            if (curMusic >= musicClips.Length)
                curMusic = 0;
            music.clip = musicClips[curMusic];
            music.Play();
            PlayerPrefs.SetInt("Mus", curMusic);
        }
    }

    public void PlayMenuMusic()
    {
        music.Pause();
        StartCoroutine(SmoothVolumeStart(menuMus));
    }

    public void ExitMenu()
    {
        menuMus.Pause();
        StartCoroutine(SmoothVolumeStart(music));
    }

    // Smoothly start AudioSource.
    IEnumerator SmoothVolumeStart(AudioSource source, AudioClip clip = null)
    {
        if (clip != null) source.clip = clip;
        source.volume = 0f;
        if (source.isPlaying) source.UnPause();
        else source.Play();
        // Raises the volume by 0.02 each frame until it passes 0.9, which takes about 46 frames,
        // then snaps it to full volume.
        while (source.volume <= 0.9f)
        {
            source.volume += 0.02f;
            yield return null;
        }
        source.volume = 1f;
    }
}
