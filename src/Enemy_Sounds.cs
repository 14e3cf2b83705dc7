/*
 * Asset of per-state enemy audio clips plus random volume and pitch ranges. Each Play_ method
 * stores its clip in soundClip and hands it to Play, which drives an AudioSource supplied by the
 * caller. Because the asset may be shared, each call rolls its own volume and pitch, but soundClip
 * is shared too. A state whose clip is unassigned plays nothing and leaves the source untouched.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "PluggableAI/Enemy_Sounds")]
public class Enemy_Sounds : ScriptableObject
{
    public AudioClip idle;
    public AudioClip walk;
    public AudioClip follow;     
    public AudioClip attack;     
    public AudioClip getHit;     
    public AudioClip shout;     
    public AudioClip death;     
    public AudioClip eat;     

    public RangedFloat volume;
    [Range(0, 2)]
    public RangedFloat pitch;

    /// <summary>
    /// This is scratch state on the asset: every Play_ call overwrites it, so it only holds the
    /// most recent request.
    /// </summary>
    AudioClip soundClip;

    public void Play_Idle( AudioSource source, bool isLooped = false ) {
        soundClip = idle;
        Play( source, soundClip, isLooped );
    }

    public void Play_Walk( AudioSource source, bool isLooped = false ) {
        soundClip = walk;
        Play( source, soundClip, isLooped );
    }

    public void Play_Follow( AudioSource source, bool isLooped = false ) {
        soundClip = follow;
        Play( source, soundClip, isLooped );
    }

    public void Play_Attack( AudioSource source, bool isLooped = false ) {
        soundClip = attack;
        Play( source, soundClip, isLooped );
    }

    public void Play_getHit( AudioSource source, bool isLooped = false ) {
        soundClip = getHit;
        Play( source, soundClip, isLooped );
    }

    public void Play_Shout( AudioSource source, bool isLooped = false ) {
        soundClip = shout;
        Play( source, soundClip, isLooped );
    }

    public void Play_Death( AudioSource source, bool isLooped = false) {
        soundClip = death;
        Play( source, soundClip, isLooped);
    }

    public void Play_Eat( AudioSource source, bool isLooped = false) {
        soundClip = eat;
        Play( source, soundClip, isLooped);
    }

    /// <summary>
    /// Skips null clips. A different clip stops the one playing and starts with new volume, pitch
    /// and loop; a request for the clip already playing leaves it playing.
    /// </summary>
    void Play( AudioSource source, AudioClip soundClip, bool isLooped = false)
    {
        if ( !soundClip) {
            return;
        }

        // Switching clips restarts playback with a freshly rolled volume and pitch. For example, a
        // volume range of 0.8 to 1.0 gives a new value in that span on each switch.
        if ( source.isPlaying && source.clip != soundClip) {
            source.Stop();
            source.clip = soundClip;

            source.volume = UnityEngine.Random.Range( volume.minValue, volume.maxValue );
            source.pitch = UnityEngine.Random.Range( pitch.minValue, pitch.maxValue );
            source.loop = isLooped;
            source.Play();
        }

        // After a switch the source is already playing, so the block below is skipped. It only
        // starts a stopped source. A repeat request for the clip already playing keeps its old
        // loop setting even if isLooped differs.
        source.clip = soundClip;
        if ( !source.isPlaying) {
            source.volume = UnityEngine.Random.Range( volume.minValue, volume.maxValue );
            source.pitch = UnityEngine.Random.Range( pitch.minValue, pitch.maxValue );
            source.loop = isLooped;
            source.Play();
        }

    }

}
