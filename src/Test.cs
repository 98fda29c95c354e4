/*
 * Logs a fixed message on start and again every frame.
 */
using UnityEngine;

public class Test : MonoBehaviour {

    private void Start() {
        Debug.Log("START");
    }

    private void Update() {
        Debug.Log("UPDATE");
    }
}
