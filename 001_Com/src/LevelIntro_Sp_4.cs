using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level intro event on EP 4 Sp level 4 (comot and bakar revive together)
/// </summary>
public class LevelIntro_Sp_4 : LevelIntroEvent 
{	
	protected override IEnumerator PlayOnDialogFinished()
	{
		// Non-null, so the base still runs it before resuming the game.
		yield break;
	}
}
