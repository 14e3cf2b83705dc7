/*
 * Data asset holding one speed value for each enemy animation state, from idle through eat.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "PluggableAI/Enemy_AnimationSpeed")]
public class Enemy_AnimationSpeed : ScriptableObject
{  
    public float idle;
    public float walk;
    public float follow;     
    public float attack;     
    public float getHit;     
    public float shout;     
    public float death;     
    public float eat;     
}
