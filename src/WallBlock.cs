/*
 * Counts a wall block as toppled once its rigidbody sleeps more than 0.15 units from its spawn
 * position in y or z, and lowers GameManager.wallNo exactly once; x movement is ignored.
 */
using UnityEngine;

[System.Serializable]
public class WallBlock : MonoBehaviour {
    public bool destroy;
    public Vector3 cPos;
    public void Awake() {
        cPos = transform.position;
    }
    public void Update() {
        if (!destroy && rigidbody.IsSleeping()) {
            float _zN;
            float _zO;
            float _yO;
            float _yN;
            _zN = transform.position.z;
            _yN = transform.position.y;
            _zO = Mathf.Abs(cPos.z - _zN);
            _yO = Mathf.Abs(cPos.y - _yN);
            if ((_zO > .15f) || (_yO > .15f)) {
                GameManager.wallNo -= 1;
                destroy = true;
            }
        }
    }
}
