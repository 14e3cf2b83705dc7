/*
 * Data asset for an enemy shout: a maximum radius, its margin, and a set of roar sounds.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "PluggableAI/Enemy_Shout")]
public class Enemy_Shout : ScriptableObject
{     
    public float radiusMaxLimit = 0;     
    public float radiusMaxLimitMargin = 0;
    public Enemy_Sounds _roarSounds;      
}
