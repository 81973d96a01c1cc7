/*
 * Drives the main camera and records the pointer each frame: touch or mouse x is scaled into a
 * 720-wide GUI grid, while y stays in raw pixels. While a launched ball is held in the static
 * tObject, the camera copies the ball's positive z. With no ball held, a pointer right of 669 pans
 * the camera toward z 50, and any other pointer returns it to z 0 while balls remain. Releasing
 * the touch or mouse after a shot clears tObject.
 */
using UnityEngine;

[System.Serializable]
public class CameraController : MonoBehaviour {
    public static GameObject tObject;
    public GUISkin gSkin;
    public int TouchX;
    public int TouchY;
    public void Update() {
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape)) {
                Application.Quit();
                return;
            }
        }
        // Only the first touch sets the position; for example, x 1400 on a 1440-pixel-wide screen
        // gives TouchX 700, which is inside the pan strip.
        if (Input.touchCount > 0) {
            TouchX = (int) (Input.GetTouch(0).position.x * 720 / Screen.width);
            TouchY = (int) Input.GetTouch(0).position.y;
        } else {
            TouchX = (int) (Input.mousePosition.x * 720 / Screen.width);
            TouchY = (int) Input.mousePosition.y;
        }
        if ((tObject != null) && (tObject.transform.position.z > 0)) {
            Vector3 _newPos = transform.position;
            _newPos.z = tObject.transform.position.z;
            transform.position = _newPos;
        }
        if ((tObject == null) && (TouchX < 669) && (GameManager.ballsLeft > 0)) {
            if (transform.position.z > 0) {
                // Moves 20 units per second along local x until z is no longer positive; the else
                // branch then clamps z to exactly 0, which scoop's fire button tests for.
                transform.Translate(-20 * Time.deltaTime, 0, 0);
            } else {
                Vector3 _newPos = transform.position;
                _newPos.z = 0;
                transform.position = _newPos;
            }
        }
        if ((tObject == null) && (TouchX > 669)) {
            if (transform.position.z < 50) {
                transform.Translate(10 * Time.deltaTime, 0, 0);
            } else {
                Vector3 _newPos = transform.position;
                _newPos.z = 50;
                transform.position = _newPos;
            }
        }
        if ((tObject != null) && (transform.position.z > 0)) {
            if (Input.touchCount > 0) {
                if (Input.GetTouch(Input.touchCount - 1).phase == TouchPhase.Ended) {
                    tObject = null;
                }
            } else if (Input.GetMouseButtonUp(0)) {
                tObject = null;
            }
        }
    }
    public void OnGUI() {
        GUI.skin = gSkin;
        // The GUI is laid out on a 720 by 540 grid and scaled to the screen; Update takes TouchX into
        // that grid, so the 669 threshold matches the GUI strip.
        GUI.matrix = Matrix4x4.Scale(
            new Vector3(Screen.width / 720f,
                        Screen.height / 540f, 1));
        if ((TouchX > 669) && (tObject == null)) {
            GUI.Label(new Rect(669, 141, 41, 257), string.Empty,
                      "scright");
        }
    }
}
