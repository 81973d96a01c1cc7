/*
 * Spins its object about local z at 30 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class Spinner : MonoBehaviour {
    public void Update() {
        transform.Rotate(0, 0, 30 * Time.deltaTime);
    }
}
