/*
 * Unequipping cancels aim through the assigned AimControl, if one is set.
 */
using UnityEngine;

public class EquipControl : MonoBehaviour
{
	
	public AimControl aimControl;

	void Start()
	{
	}

	public void UnEquip()
	{
		if (aimControl)
		{
			aimControl.UnAim();
		}
	}
}
