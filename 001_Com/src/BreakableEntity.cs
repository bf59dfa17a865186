/*
 * Breaking this entity through IBreakableObject simply kills it with Entity.Kill.
 */
using UnityEngine;

public class BreakableEntity : Entity, IBreakableObject
{
    public void Break()
    {
        Kill();
    }
}
