using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the hit-point canvas prefab: Level_Manager sends Show with the damage to each copy.
/// </summary>
public class HitPointText : MonoBehaviour
{
	public void Show(int damage)
	{
		GetComponentInChildren<Text> ().text = damage.ToString ();
	}
}
