/*
 * Guard state for SimpleEnemy: on entry it requests a path back to guardPosition, then follows it
 * each update unless hurt.
 */
using UnityEngine;
using Prime31.StateKit;

public class SimpleEnemy_Guard : SKState<SimpleEnemy>
{
	// ===================================================================
	// Public

	public override void begin()
	{
		base.begin();

		// Follow the path until it ends
		_context.SeekPath(_context.guardPosition);
	}

	public override void update( float deltaTime )
	{
		if (_context.isHurt) return;
		_context.FollowCurrentPath();
	}
}
