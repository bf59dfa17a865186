/*
 * Lets a component offer a hook offset and a hookable flag.
 */
using UnityEngine;

public interface IHookable {
    Vector3 hookOffset { get; set; }
    bool isHookable { get; set; }
}
