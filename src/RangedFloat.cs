/// <summary>
/// A range that Random.Range picks a value from, both ends included.
/// </summary>
[System.Serializable]
public struct RangedFloat
{
    public float minValue;
    public float maxValue;
}
