/*
 * Adds hit box and shield placeholder references to the model.
 */
using UnityEngine;


public class PlayerModel_Bakar : PlayerModel
{
	public Transform [] hitBoxGroups;
	public HitBox[] hitBoxes;

	public Transform plasmaShieldPlaceholder_L;
	public Transform plasmaShieldPlaceholder_R;


	[ContextMenu("Find HitBoxes")]
	void FindHitBoxes()
	{
		// Inactive children are included. Each group is the parent of the hit box at the same
		// index, so both arrays share indices.
		hitBoxes = GetComponentsInChildren<HitBox>(true);
		hitBoxGroups = new Transform[hitBoxes.Length];
		for(int i = 0; i < hitBoxes.Length; i++)
		{
			hitBoxGroups[i] = hitBoxes[i].transform.parent;
		}
	}
}
