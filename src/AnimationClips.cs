/*
 * Serializable set of the four clips NewEnemyController swaps into its animator override.
 */
using UnityEngine;

[System.Serializable]
public class AnimationClips {

    public AnimationClip introClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip outroClip;

}
