/*
 * Shows the assigned view controller when U is pressed.
 */
using UnityEngine;

public class TestUI : MonoBehaviour {

    public UIViewController viewController;

    void Start() {
    }

    void Update() {
        if(Input.GetKeyDown(KeyCode.U)) {
            viewController.Show();
        }
    }
}
