/*
 * Data asset that wraps an array of AnimInfo entries for enemy animations.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "PluggableAI/Enemy_AnimationsInfo")]
public class Enemy_Animations_Info : ScriptableObject
{
        public AnimInfo[] animationInfo;  
}
