/*
 * After a three-second delay, disables the Enemies object under Level/AreaBakar and moves the
 * spawned PlayerBakar clone to a fixed position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DebugLevel37 : MonoBehaviour {
  IEnumerator Start() {
    yield return new WaitForSeconds(3f);

    GameObject.Find("Level/AreaBakar/Enemies").SetActive(false);

    GameObject bakarObject = GameObject.Find("PlayerBakar(Clone)");
    bakarObject.transform.position = new Vector3(-69.5f, 2, 146.5f);
  }
}
