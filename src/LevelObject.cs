using UnityEngine;

/// <summary>
/// A level's step count at completion and the points the player revives at.
/// </summary>
[System.Serializable]
public class LevelObject
{
    public int levelObjectives;
    public Transform[] playerRespawnPoints;
}
