/*
 * Lets an object expose a settable spawn position offset.
 */
using UnityEngine;

public interface ISpawnable {

    Vector3 spawnPositionOffset { get; set; }

}
