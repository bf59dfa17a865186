using UnityEngine;

public static class ProjectileTrajectoryHelper
{
	/// <summary>
	/// The launch velocity that carries a projectile from one point to another when thrown at the
	/// given angle above the horizontal, under a gravity given as a positive magnitude. A target
	/// too high to reach at that angle gives zero.
	/// </summary>
	public static Vector3 CalculateProjectileVelocityWithAngle(float angleDegrees, Vector3 from, Vector3 to, float gravity)
	{
		Vector3 horizontal = new Vector3(to.x - from.x, 0f, to.z - from.z);
		float distance = horizontal.magnitude;
		float height = to.y - from.y;
		float angle = angleDegrees * Mathf.Deg2Rad;
		float cos = Mathf.Cos(angle);

		float denominator = 2f * cos * cos * (distance * Mathf.Tan(angle) - height);
		if (denominator <= 0f)
			return Vector3.zero;

		float speed = Mathf.Sqrt(gravity * distance * distance / denominator);
		return horizontal.normalized * speed * cos + Vector3.up * speed * Mathf.Sin(angle);
	}
}
