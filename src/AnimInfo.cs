/// <summary>
/// One entry of Enemy_Animations_Info.
/// </summary>
[System.Serializable]
public class AnimInfo
{
}
