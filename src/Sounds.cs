using UnityEngine;

/// <summary>
/// Clips played on intro, attack and death.
/// </summary>
[System.Serializable]
public class Sounds
{
    public AudioClip introAudioClip;
    public AudioClip attackAudioClip;
    public AudioClip deathAudioClip;
}
