/// <summary>
/// Names of the animator states whose clips are swapped in for each phase.
/// </summary>
[System.Serializable]
public class AnimationNames
{
    public string introAnimName;
    public string attackAnimName;
    public string deathAnimName;
    public string outroAnimName;
}
