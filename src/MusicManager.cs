/*
 * Plays background music as a chain of random clips from one of three lists, chosen by musicType.
 * Awake adds an AudioSource and starts the first clip. Every clip picked by GetRandomClip also
 * resets the musicLength countdown, and Update swaps in a new clip when that countdown runs out.
 * The J and K keys start a per-frame fade out or fade in of the source's volume.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour
{
    public enum MusicType
    {
        Normal,
        Obstacle,
        Boss
    }  

    public List<AudioClip> Normal;
    public List<AudioClip> Obstacle;
    public List<AudioClip> Boss;

    public MusicType musicType;
    public float musicLength;

    /// <summary>
    /// Last picked position, shared by all three lists; -1 lets the first pick take any clip. After
    /// a type change it still rules out that same position in the new list.
    /// </summary>
    private int index = -1;
    private AudioSource audioSource;
    public float volume = 1f;
    public float fadeDuration = 2f;
    public float fadeTimer;

    private bool fadeOut = false;
    private bool fadeIn = false;

    void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();        
        audioSource.clip = GetRandomClip();
        audioSource.Play();
    }

    void Update()
    {
        if(musicLength > 0f)
        {
            // Counts down the clip's length in real time, as the clip plays on through slow motion
            // and pause; GetRandomClip refills it, so the next clip starts as soon as this reaches
            // zero.
            musicLength -= Time.unscaledDeltaTime;
        }
        else
        { 
            // Runs once the countdown ends. The new clip also resets the source to volume, even
            // after a finished fade-out.
            audioSource.Stop();
            audioSource.clip = GetRandomClip();
            audioSource.Play();
            audioSource.volume = volume;
        }

        if(Input.GetKeyUp(KeyCode.J))
        {
            fadeOut = true;            
            fadeIn = false;
        }

        if (Input.GetKeyUp(KeyCode.K))
        {
            fadeIn = true;
            fadeOut = false;
        }

        // A fade that starts ends the other one, so at most one of them moves the volume.
        FadeOut();
        FadeIn();
    }

    public void SetMusicType(MusicType type)
    {
        musicType = type;
    }

    /// <summary>
    /// Sets the countdown from the clip at index in the current type's list without changing the
    /// clip or the stored index; index must be valid for that list.
    /// </summary>
    public void SetTimer(int index)
    {
        switch(musicType)
        {
            case MusicType.Normal:
                musicLength = Normal[index].length;     
                break;

            case MusicType.Obstacle:
                musicLength = Obstacle[index].length;          
                break;

            case MusicType.Boss:
                musicLength = Boss[index].length;       
                break;
        }      
    }

    /// <summary>
    /// SetMusicType only stores the type, so this call switches lists at once; otherwise the change
    /// waits for the current clip to run out.
    /// </summary>
    public void PlayRandomClip()
    {  
        if(audioSource.isPlaying)
        {
            audioSource.Stop();          
        }
        
        audioSource.clip = GetRandomClip();
        audioSource.Play();
        audioSource.volume = volume;
    }
    
    public AudioClip GetRandomClip()
    {
        int randomIndex = 0;        
        AudioClip randomClip = new AudioClip();

        // Each case re-rolls until the pick differs from the last one. A one-clip list breaks out
        // with 0, allowing a repeat. The chosen list needs at least one clip, because indexing an
        // empty list throws.
        switch(musicType)
        {
            case MusicType.Normal:
                do
                {
                    randomIndex = Random.Range(0, Normal.Count);
                    if(Normal.Count == 1)
                    {
                        break;
                    }
                }
                while(randomIndex == index);

                index = randomIndex;
                randomClip = Normal[randomIndex];
                break;

            case MusicType.Obstacle:
                do
                {
                    randomIndex = Random.Range(0, Obstacle.Count);
                    if (Obstacle.Count == 1)
                    {
                        break;
                    }
                }
                while (randomIndex == index);

                index = randomIndex;
                randomClip = Obstacle[randomIndex];
                break;

            case MusicType.Boss:
                do
                {
                    randomIndex = Random.Range(0, Boss.Count);
                    if (Boss.Count == 1)
                    {
                        break;
                    }
                }
                while (randomIndex == index);

                index = randomIndex;
                randomClip = Boss[randomIndex];
                break;
        }

        musicLength = randomClip.length;
        return randomClip;
    }

    public void FadeOut()
    {
        if(fadeOut)
        {            
            // Moves 1% of the remaining distance per call, so speed follows frame rate: from 1 it
            // takes about 688 frames to fall below 0.001, where it snaps to 0.
            audioSource.volume = Mathf.Lerp(audioSource.volume, 0f, 0.01f);
        }      
        if (audioSource.volume <= 0.001f)
        {
            audioSource.volume = 0f;
            fadeOut = false;
        }        
    }

    public void FadeIn()
    {
        if (fadeIn)
        {          
            audioSource.volume = Mathf.Lerp(audioSource.volume, volume, 0.01f);
        }
        // Checked even when no fade is running, so a source at or above volume is set back to
        // volume every frame.
        if (audioSource.volume >= volume - 0.001f)
        {
            audioSource.volume = volume;
            fadeIn = false;
        }
    }

    public void PlayCrossFade(AudioClip newMusic)
    {
    }
}
