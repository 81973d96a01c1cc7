/*
 * Drifts the cloud along local x at speed units per second and wraps it to z -10 once z passes 50.
 */
using UnityEngine;

[System.Serializable]
public class clouds : MonoBehaviour {
    public float speed;
    public void Update() {
        transform.Translate(-speed * Time.deltaTime, 0, 0);
        if (transform.position.z > 50) {
            Vector3 _newPos = transform.position;
            _newPos.z = -10;
            transform.position = _newPos;
        }
    }
}
