/*
 * Chase state for SimpleEnemy. Each update it drops a target that has turned invisible or moved
 * beyond lostTargetDistance, and then returns to guard. With the target in line of sight, the
 * enemy fires from within firingDistance or walks straight at it. Otherwise it requests a new path
 * at most every SeekInterval seconds and follows the current one.
 */
using UnityEngine;
using Prime31.StateKit;

public class SimpleEnemy_Chase : SKState<SimpleEnemy>
{
	/// <summary>
	/// Limits path requests to two per second while the target is out of sight.
	/// </summary>
	private const float SeekInterval = 0.5f;

	private float lastSeekTime;

	// ===================================================================
	// Public

	public override void begin()
	{
		base.begin();
		if (_context.currentTarget != null)
		{
			_context.SeekPath(_context.currentTarget.transform.position);
		}
	}

	public override void update( float deltaTime )
	{
		if (_context.isHurt) return;

		// check if target is still in visible distance
		if (_context.currentTarget != null)
		{
			if (_context.currentTarget.invisible)
			{
				_context.currentTarget = null;
			}
			else
			{
				float targetDistance = (_context.currentTarget.transform.position - _context.transform.position).sqrMagnitude;
				// Squared distances are compared, avoiding a square root; with the default 5, a
				// target more than 5 units away is lost.
				if (targetDistance > Mathf.Pow(_context.lostTargetDistance, 2))
				{
					_context.currentTarget = null;
				}
			}
		}

		// if target is null, transit to guard state
		if (_context.currentTarget == null)
		{
			_machine.changeState<SimpleEnemy_Guard>();
			return;
		}

		// stop and check if we can target the target
		if (_context.IsCurrentTargetInLineOfSight())
		{
			bool inFiringDistance = false;
			Vector3 lookDirection = _context.currentTarget.transform.position - _context.transform.position;
			// Without a weapon the enemy never counts as in range and keeps walking toward a
			// visible target.
			if (_context.weapon != null && lookDirection.sqrMagnitude < Mathf.Pow(_context.firingDistance, 2))
			{
				inFiringDistance = true;
			}

			if (inFiringDistance)
			{
                // Fires only while the enemy's renderer is visible, and at most once per
                // firingInterval measured from the weapon's last shot; it keeps turning toward the
                // target either way.
                if (_context.IsRendererVisible() && (Time.time - _context.weapon.lastFiringTime) > _context.firingInterval) 
				{
					_context.weapon.Fire(lookDirection);
				}
				_context.LookAt(_context.currentTarget.transform.position);
				return;
			}
			else
            {
                _context.MoveTowards(_context.currentTarget.transform.position);
            }
		}
		else
		{
			if (Time.time - lastSeekTime > SeekInterval)
			{
				lastSeekTime = Time.time;
				_context.SeekPath(_context.currentTarget.transform.position);
			}

			_context.FollowCurrentPath();
		}
	}
}
