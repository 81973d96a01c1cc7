/*
 * Holds round state in static fields that the other scripts read and change: scoop lowers
 * ballsLeft for each shot, WallBlock lowers wallNo for each toppled block, and scoop.Start calls
 * ResetGame to recount the walls and refill the balls. Update ends the round: once balls reach 0
 * it allows 9 more seconds of play, then a final CheckWon declares a win or game over. OnGUI
 * scales a 720 by 540 layout, shows the counters, the result panels and the help image, and
 * reloads scenes. It uses level as both the scene index and the ballsPerLevel index.
 */
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour {
    public static int wallNo;
    public static bool gameOver;
    public static bool levelWon;
    public static bool check;
    public static int level;
    public int[] ballsPerLevel;
    public static int ballsLeft;
    public GUISkin gSkin;
    private float t;
    private bool showPreview;
    private bool levelLoad;
    public Texture2D helpImg;
    public static bool gameHelp;
    public void Awake() {
        gameOver = false;
        levelWon = false;
        check = false;
        level = 0;
        t = 0f;
        // ballsPerLevel must have at least one entry, or this index throws.
        ballsLeft = ballsPerLevel[level];
        gameHelp = true;
        showPreview = false;
    }
    public void Start() {
        wallNo = GameObject.FindGameObjectsWithTag("wall").Length;
    }
    public void Update() {
        if (!gameOver && !levelWon) {
            if ((ballsLeft == 0) && !check && !levelWon) {
                check = true;
            }
            if (check) {
                // t only grows while check is set, so the 9 seconds count from the frame ballsLeft
                // hit 0; ResetGame puts t back to 0.
                if (t < 9f) {
                    t += Time.deltaTime;
                } else {
                    CheckWon();
                }
            }
            // Before the balls run out, CheckWon can only declare a win, never game over.
            if (!check && !gameOver && !levelWon) {
                CheckWon();
            }
        }
        if (Input.GetKeyUp(KeyCode.Space)) {
            GameObject _cam = GameObject.FindWithTag(
                                  "cam2");
            if (_cam != null) {
                if (showPreview) {
                    // Space flips cam2 between depth -2 and 1, which changes where it falls in the
                    // camera draw order.
                    _cam.GetComponent<Camera>().depth =
                        -2f;
                    showPreview = false;
                } else {
                    _cam.GetComponent<Camera>().depth =
                        1f;
                    showPreview = true;
                }
            } else {
                showPreview = false;
            }
        }
    }
    public void OnGUI() {
        GUI.skin = gSkin;
        GUI.matrix = Matrix4x4.Scale(
            new Vector3(Screen.width / 720f,
                        Screen.height / 540f, 1));
        GUI.Label(new Rect(10, 10, 86, 33),
                  string.Empty + ballsLeft, "ballinfo");
        GUI.Label(new Rect(10, 53, 86, 33),
                  string.Empty + wallNo, "wallinfo");
        // level is 0-based, so the first level shows as 1.
        GUI.Label(new Rect(10, 96, 86, 33),
                  string.Empty + (level + 1), "level");
        if (gameOver) {
            GUI.Label(new Rect(228, 245, 265, 50),
                      string.Empty, "failed");
            if (GUI.Button(new Rect(296, 310, 128, 34),
                           string.Empty, "retry")) {
                levelLoad = true;
                Application.LoadLevel(level);
            }
        }
        if (!levelLoad && levelWon) {
            // With three entries in ballsPerLevel, levels 0 and 1 offer a next level, and level 2
            // shows the game-complete panel.
            if (level < ballsPerLevel.Length - 1) {
                GUI.Label(new Rect(247, 245, 227, 50),
                          string.Empty, "clear");
                if (GUI.Button(new Rect(296, 310, 128, 34),
                               string.Empty, "nextlevel")) {
                    // Keeps this object alive across the scene load; levelLoad hides the win panel
                    // until ResetGame clears it.
                    DontDestroyOnLoad(gameObject);
                    level += 1;
                    levelLoad = true;
                    Application.LoadLevel(level);
                }
            } else {
                GUI.Label(new Rect(55, 228, 610, 67),
                          string.Empty, "gcomplete");
                if (GUI.Button(new Rect(296, 310, 128, 34),
                               string.Empty, "playagain")) {
                    Destroy(gameObject);
                    Application.LoadLevel(0);
                }
            }
        }
        if (gameHelp) {
            GUI.DrawTexture(new Rect(220, 120, 300, 290),
                            helpImg, ScaleMode.ScaleToFit, true,
                            0);
            if (GUI.Button(new Rect(340, 378, 68, 22),
                           string.Empty, "close")) {
                gameHelp = false;
            }
        }
    }
    public void CheckWon() {
        if (!check) {
            if (wallNo == 0) {
                levelWon = true;
            }
        } else {
            if (wallNo == 0) {
                levelWon = true;
            } else {
                gameOver = true;
            }
        }
    }
    public void ResetGame() {
        gameOver = false;
        levelWon = false;
        check = false;
        t = 0f;
        wallNo = GameObject.FindGameObjectsWithTag("wall").Length;
        ballsLeft = ballsPerLevel[level];
        levelLoad = false;
    }
}
