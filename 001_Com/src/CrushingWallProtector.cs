/*
 * A marker component: CrushingWall neither pushes nor tracks entities that carry it, so they are
 * not crushed.
 */
using UnityEngine;

public class CrushingWallProtector : MonoBehaviour
{
}
