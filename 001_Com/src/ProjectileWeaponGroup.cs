/*
 * A weapon that fires every child weapon in one direction at once and keeps one firing time for
 * the group.
 */
using UnityEngine;

public class ProjectileWeaponGroup : ProjectileWeapon
{
    public ProjectileWeapon[] weapons;

    public override void Fire(Vector3 direction)
    {
        lastFiringTime = Time.time;

        for (int i = 0; i < weapons.Length; ++i)
        {
            weapons[i].Fire(direction);
        }
    }

}
