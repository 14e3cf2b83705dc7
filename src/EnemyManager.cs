using UnityEngine;
using Invector.CharacterController;

/// <summary>
/// Holds one wave: the enemies are its children. The wave's last kill advances the level one step.
/// </summary>
public class EnemyManager : MonoBehaviour
{
	static EnemyManager _instance = null;
	public static EnemyManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<EnemyManager>();
			}

			return _instance;
		}
	}

	public GameObject gameCanvas;

	private int enemies, killed;

	void Awake()
	{
		enemies = GetComponentsInChildren<vCharacter>(true).Length;
	}

	public void EnemyKilled()
	{
		killed++;
		if (killed == enemies)
		{
			ObjectivesManager.instance.UpdateObjectiveCounter();
		}
	}
}
