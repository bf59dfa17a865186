/*
 * Component with empty Start and Update methods; it adds no behaviour.
 */
using UnityEngine;

public class GameModeButton_ArenaMode : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
