/// <summary>
/// Animator parameter ids, filled once by the managers through Animator.StringToHash.
/// </summary>
public struct HashIDs
{
    public int attack_ID;
    public int follow;
    public int speed;
    public int hitReaction;
    public int hitReaction_ID;
    public int idle;
    public int walk;
    public int speedMultiplier;
    public int InSight;
    public int IsCrawling;
    public int IsEating;
    public int Eating;
    public int attack;
    public int death;
}
