/*
 * Shared delegate types and enums: callbacks taking zero to three arguments, input button names,
 * game and button states, character and gadget ids, and pathfinding-related types.
 */
using UnityEngine;
using Pathfinding;

public delegate void Callback ();
public delegate void Callback<T> (T arg1);
public delegate void Callback<T, U> (T arg1, U arg2);
public delegate void Callback<T, U, V> (T arg1, U arg2, V arg3);

public enum ButtonState
{
	Normal,
	Down,
	HeldDown,
	Up
}

/// <summary>
/// Undefined is the first member, so it is the default value of an unassigned CharacterId; GadgetId
/// follows the same pattern.
/// </summary>
public enum CharacterId {
	Undefined,
	Ali,
	Bakar,
	Comot
}

public enum ConnectionType {
	Connection,
	ModifyNode
}

public enum EntityTag {
	Untagged,
	Player,
	Enemy
}

public enum GadgetId {
  Undefined,
  DashBoots,
  IRIS,
  BounceBall,
  YoyoShield,
  HoverSuit,
  DashPaws,
  InvisibleFur,
	DashGear,
  ForceBarrier
}

public enum GameEventPlayTime
{
	Awake,
	Start,
	WaitForFixedUpdate
}

public static class GameInputButton {
	public const string Action1 = "Action1";
	public const string Action2 = "Action2";
	public const string Action3 = "Action3";
	public const string Action4 = "Action4";
}

public enum GameState {
	Ready,
	Started,
	Completed,
	GameOver
}

/// <summary>
/// Takes a pathfinding Path and the current position, and returns an array of points.
/// </summary>
public delegate Vector3[] GetNextTargetDelegate (Path p, Vector3 currentPosition);

public enum GraphDebugMode
{
	Areas,
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags
}
