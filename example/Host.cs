// The host: does the Unity engine's part for the game and is its start. It builds each level's
// scene in code, runs its frames of 0.02 s and turns typed commands into the player's input.
using System;
using System.Globalization;
using UnityEngine;

public static class Host {
    static readonly string[] keyNames = { "space", "escape", "home" };

    /// <summary>
    /// Empties the scene and builds level 1, as the program's start does.
    /// </summary>
    public static void Start(RuntimePlatform platform) {
        Engine.objects.Clear();
        Engine.buildLevel = BuildLevel;
        Application.platform = platform;
        BuildLevel(0);
    }

    /// <summary>
    /// Builds the scene of the level with this index (0 is level 1). A ball fired at the starting
    /// aim of 45 degrees lands on the first block; each block stands 1.2 from the next.
    /// </summary>
    public static void BuildLevel(int level) {
        GameObject cam = Make("camera", "cam", -10, 3, 0);
        cam.transform.rotation = Quaternion.Euler(0, -90, 0);
        cam.AddComponent<CameraController>();
        cam.AddComponent<Camera>();
        Make("preview", "cam2", -10, 20, 25).AddComponent<Camera>().depth = -2;
        if (level == 0) {
            GameManager manager = Make("game", null, 0, 0, 0).AddComponent<GameManager>();
            manager.ballsPerLevel = new int[] { 3, 2 };
            manager.helpImg = new Texture2D { name = "help" };
        }
        GameObject ball = new GameObject("ball");
        ball.AddComponent<Rigidbody>().mass = 2;
        ball.AddComponent<TrailRenderer>();
        Engine.objects.Remove(ball);
        Make("ballstart", null, 0, 3, 0);
        GameObject limiter = Make("limiter", null, 0, 1, 0);
        limiter.transform.rotation = Quaternion.Euler(45, 0, 0);
        limiter.AddComponent<Collider>();
        scoop arm = Make("scoop", null, 0, 1, 0).AddComponent<scoop>();
        arm.ball = ball;
        arm.limiter = limiter;
        arm.limitAngle = 45;
        for (int i = 0; i < 2 + level; i++) {
            GameObject wall = Make("wall", "wall", 0, 0, 45 + 1.2f * i);
            wall.AddComponent<WallBlock>();
            wall.AddComponent<Rigidbody>();
        }
        GameObject cloud = Make("cloud", null, 5, 15, 40);
        cloud.transform.rotation = Quaternion.Euler(0, 90, 0);
        cloud.AddComponent<clouds>().speed = 5;
        Make("spinner", null, 3, 4, 0).AddComponent<Spinner>();
    }

    static GameObject Make(string name, string tag, float x, float y, float z) {
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// One frame; in a frame in which the arm turned forward to or past the aim, the limiter's
    /// trigger reaches the scoop.
    /// </summary>
    public static void Step() {
        scoop arm = GameObject.Find("scoop").GetComponent<scoop>();
        float before = arm.rAngle;
        Engine.Frame();
        if (arm.rAngle > before && arm.rAngle >= arm.limitAngle) {
            arm.OnTriggerEnter(GameObject.Find("limiter").GetComponent<Collider>());
        }
    }

    public static void Run(float seconds) {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) {
            Step();
        }
    }

    /// <summary>
    /// Presses at a screen pixel counted from the top left: the mouse, and on Android a touch that
    /// the mouse follows.
    /// </summary>
    public static void Press(float x, float y) {
        Input.mousePosition = new Vector3(x, Screen.height - y, 0);
        Input.mouseHeld = true;
        if (Application.platform == RuntimePlatform.Android) {
            Touch touch = new Touch { position = new Vector2(x, Screen.height - y), phase = TouchPhase.Began };
            Input.touches = new Touch[] { touch };
        }
    }

    public static void Release() {
        Input.mouseHeld = false;
        Input.mouseUp = true;
        if (Input.touchCount > 0) {
            Input.touches[0].phase = TouchPhase.Ended;
        }
    }

    /// <summary>
    /// Carries out one typed command; false for an unknown command or a missing number.
    /// </summary>
    public static bool Command(string[] words) {
        float[] n = new float[words.Length - 1];
        for (int i = 1; i < words.Length; i++) {
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1])) {
                n = Array.Empty<float>();
            }
        }
        if (words[0] == "key" && words.Length == 2 && Array.IndexOf(keyNames, words[1]) >= 0) {
            KeyCode key = (KeyCode) Array.IndexOf(keyNames, words[1]);
            Input.keys.Add(key);
            Step();
            Input.keys.Remove(key);
            Input.keysUp.Add(key);
            Step();
        } else if (words[0] == "click" && n.Length == 2) {
            Press(n[0], n[1]);
            Step();
            Release();
            Step();
        } else if (words[0] == "hold" && n.Length == 3) {
            Press(n[0], n[1]);
            Run(n[2]);
            Release();
            Step();
        } else if (words[0] == "move" && n.Length == 2) {
            Input.mousePosition = new Vector3(n[0], Screen.height - n[1], 0);
            Step();
        } else if (words[0] == "wait" && n.Length == 1) {
            Run(n[0]);
        } else {
            return false;
        }
        return true;
    }

    static void Print() {
        foreach (string drawn in GUI.drawn) {
            Console.WriteLine(drawn);
        }
        foreach (GameObject o in Engine.objects) {
            Vector3 p = o.transform.position;
            Quaternion q = o.transform.rotation;
            float sign = q.w < 0 ? -1 : 1;
            double w = Math.Min(1, q.w * sign), s = Math.Sqrt(1 - w * w);
            Vector3 axis = s < 1e-6 ? new Vector3(1, 0, 0) : new Vector3(q.x, q.y, q.z) * (float) (sign / s);
            Camera cam = o.GetComponent<Camera>();
            Console.WriteLine($"{o.name} at ({p.x:F2}, {p.y:F2}, {p.z:F2}) turned {360 * Math.Acos(w) / Math.PI:F2}° "
                              + $"about ({axis.x:F2}, {axis.y:F2}, {axis.z:F2})" + (cam == null ? "" : $" depth {cam.depth:F2}"));
        }
    }

    public static void Main(string[] args) {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(Array.IndexOf(args, "--android") >= 0 ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer);
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) {
                continue;
            }
            if (Command(words)) {
                Print();
            } else {
                Console.Error.WriteLine("bad input: " + line);
            }
        }
    }
}
