/*
 * Couples two CrushingWalls so that opening or closing either one sets the other to the same
 * direction and wakes its head. OnWidthChanged places the walls at minus and plus half the width
 * and gives both heads a closed position that leaves gapBetweenWalls between them.
 */
using System;
using UnityEngine;

public class CrushingWallsPair : MonoBehaviour
{
    public CrushingWall wallLeft;
    public CrushingWall wallRight;
    [Range(4, 100)]
    public int width = 6;
    public float gapBetweenWalls = 0.2f;

    private void Start()
    {
        wallLeft.TriggerOpenEvent += () => { SyncWallState(wallLeft); };
        wallLeft.TriggerCloseEvent += () => { SyncWallState(wallLeft); };
        wallRight.TriggerOpenEvent += () => { SyncWallState(wallRight); };
        wallRight.TriggerCloseEvent += () => { SyncWallState(wallRight); };
    }

    private void SyncWallState(CrushingWall wall)
    {
        if (wall == wallLeft)
        {
            // Only isClosing is copied. The partner's TriggerOpen or TriggerClose is not called,
            // so its events do not fire and no sync loops back.
            wallRight.head.WakeUp();
            wallRight.isClosing = wallLeft.isClosing;
        }
        else
        {
            wallLeft.head.WakeUp();
            wallLeft.isClosing = wallRight.isClosing;
        }
    }

    private void OnWidthChanged()
    {
        // With width 6 and gap 0.2, the walls sit at -3 and 3 and each head closes to 2.9, leaving
        // 0.2 between heads that face each other.
        float x = (float)width / 2.0f;

        wallLeft.headPositionMax = x - gapBetweenWalls / 2.0f;
        wallRight.headPositionMax = x - gapBetweenWalls / 2.0f;

        Vector3 localPosition = wallLeft.transform.localPosition;
        localPosition.x = -x;
        wallLeft.transform.localPosition = localPosition;

        localPosition = wallRight.transform.localPosition;
        localPosition.x = x;
        wallRight.transform.localPosition = localPosition;
    }
}
