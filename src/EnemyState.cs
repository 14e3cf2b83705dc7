/// <summary>
/// What an enemy is doing this frame.
/// </summary>
public enum EnemyState { idle, walk, follow, attack, getHit, shout, dead, eat }
