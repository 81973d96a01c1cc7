/*
 * Runs the catapult. A ball is spawned kinematic and parented to the arm, and the fire button
 * starts a swing and hands that ball to CameraController.tObject so the camera follows it. When
 * the arm hits a trigger, the ball is released with an impulse. The arm then swings back and a new
 * ball is spawned. Left and right buttons turn the limiter within a clamped angle range.
 */
using UnityEngine;

[System.Serializable]
public class scoop : MonoBehaviour {
    private bool shooting;
    private bool resetCat;
    private bool resetCam;
    private float swingSpeed;
    private bool canShoot;
    private bool moveLeft;
    private bool moveRight;
    public GameObject ball;
    public Transform cameraTransform;
    private GameObject b;
    private int clicks;
    public Vector3 bPos;
    public int shootForce;
    public GUISkin gSkin;
    public GameObject limiter;
    public bool useLimit;
    public float limitAngle;
    public float rAngle;
    public scoop() {
        shootForce = 40;
    }
    public void Awake() {
        cameraTransform = GameObject.FindWithTag("cam").transform;
        bPos = GameObject.Find("ballstart").transform.position;
    }
    public void Start() {
        rAngle = 0;
        swingSpeed = 10;
        canShoot = true;
        // The ball stays kinematic and a child of the arm so it rides the swing; trail time 0
        // hides the trail until launch.
        b = (GameObject) Object.Instantiate(ball,
                GameObject.Find("ballstart").transform.position,
                Quaternion.identity);
        b.rigidbody.isKinematic = true;
        b.transform.parent = gameObject.transform;
        b.GetComponent<TrailRenderer>().time = 0;
        GameObject.Find("game").GetComponent<GameManager>().ResetGame();
    }
    public void Update() {
        if (shooting) {
            // swingSpeed grows by 15 every frame, so the swing accelerates until rAngle reaches
            // 170.
            if (rAngle < 170f) {
                swingSpeed += 15;
                rAngle += swingSpeed * Time.deltaTime;
                transform.rotation =
                    Quaternion.Euler(rAngle, 0, 0);
            }
        }
        if (resetCat) {
            // Returns the arm at 150 degrees per second. On the frame rAngle drops to 0 or below,
            // the arm snaps to rest and a fresh ball is spawned at the saved start position.
            if (rAngle > 0) {
                transform.rotation = Quaternion.Euler(rAngle, 0,
                                                      0);
                rAngle -= 150 * Time.deltaTime;
            } else {
                transform.rotation = Quaternion.identity;
                rAngle = 0;
                resetCat = false;
                canShoot = true;
                b = (GameObject) Object.Instantiate(ball,
                        bPos,
                        Quaternion.identity);
                b.rigidbody.isKinematic = true;
                b.transform.parent = gameObject.transform;
                b.GetComponent<TrailRenderer>().time = 0;
                canShoot = true;
            }
        }
    }
    public void OnTriggerEnter(Collider col) {
        // Ignores trigger contacts while no swing is in progress.
        if (!shooting) {
            return;
        }
        shooting = false;
        resetCat = true;
        swingSpeed = 15;
        // Unparenting the ball and turning off kinematic hand it to physics; the impulse of
        // shootForce, 40 by default, acts along the ball's own y axis.
        b.transform.parent = null;
        b.rigidbody.isKinematic = false;
        b.GetComponent<TrailRenderer>().time = 0.3f;
        b.rigidbody.AddRelativeForce(0, shootForce, 0,
                                     ForceMode.Impulse);
        GameManager.ballsLeft -= 1;
    }
    public void OnGUI() {
        GUI.skin = gSkin;
        GUI.matrix = Matrix4x4.Scale(
            new Vector3(Screen.width / 720f,
                        Screen.height / 540f, 1));
        if ((!GameManager.gameOver) && (!GameManager.levelWon) &&
                (GameManager.ballsLeft > 0)) {
            // The exact 0 test holds because CameraController snaps its z to 0 when it returns.
            if ((cameraTransform.position.z == 0) && !GameManager.gameHelp) {
                if (GUI.Button(new Rect(334, 475, 52, 52),
                               string.Empty, "fire")) {
                    if (canShoot) {
                        shooting = true;
                        canShoot = false;
                        CameraController.tObject = b;
                    }
                } else {
                    // The left and right buttons are only read in frames where fire was not
                    // clicked; RepeatButton reports true in each frame it is held.
                    if (GUI.RepeatButton(new Rect(150, 475, 48, 48),
                                         string.Empty,
                                         "left")) {
                        limitAngle += -100 * Time.deltaTime;
                        if (limitAngle > 90) {
                            limitAngle = 90;
                        }
                        if (limitAngle < -130) {
                            limitAngle = -130;
                        }
                        limiter.transform.rotation =
                            Quaternion.Euler(limitAngle, 0, 0);
                    }
                    if (GUI.RepeatButton(new Rect(200, 475, 48, 48),
                                         string.Empty,
                                         "right")) {
                        // Turns 100 degrees per second, clamped to -130 to 90; for example, 88
                        // plus 5 from a 0.05 s frame clamps to 90.
                        limitAngle += 100 * Time.deltaTime;
                        if (limitAngle > 90) {
                            limitAngle = 90;
                        }
                        if (limitAngle < -130) {
                            limitAngle = -130;
                        }
                        limiter.transform.rotation =
                            Quaternion.Euler(limitAngle, 0, 0);
                    }
                }
            }
        }
    }
}
