/*
 * Data asset listing blood particle prefabs and a single death particle prefab.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "PluggableAI/Enemy_bloodPrefabs")]
public class Enemy_bloodPrefabs : ScriptableObject
{
      public GameObject[] _bloodParticles;
      public GameObject deathParticle;
}
