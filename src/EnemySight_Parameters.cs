/*
 * Shared sight settings read by EnemySight: detection range, accepted root tags, and the full view
 * cone in degrees.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "PluggableAI/EnemySight_Parameters")]
public class EnemySight_Parameters : ScriptableObject
{     
    public float DetectingDistance;
    public string[] tagsToDetect;
    public float fieldOfViewAngle = 110;   
}
