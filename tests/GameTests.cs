/*
 * Drives the whole game through the host's typed commands and checks the scene and the drawn GUI
 * after them: aiming, firing, the following camera, block counting, winning, failing, help, keys
 * and the moving scenery. Each test begins with NewGame, which resets static state left by the
 * previous test and rebuilds level 1 through Host.Start. The engine stub, the host and the game
 * keep their state in static fields, so the assembly attribute turns off parallel test runs. Arm
 * and Cam look their objects up on each use, because loading a level drops the old scene and
 * builds new ones.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    static scoop Arm {
        get { return GameObject.Find("scoop").GetComponent<scoop>(); }
    }
    static Transform Cam {
        get { return GameObject.Find("camera").transform; }
    }

    /// <summary>
    /// A new run of the program, help panel closed unless asked to stay.
    /// </summary>
    static void NewGame(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, bool closeHelp = true) {
        // These statics outlive a test, so they are reset before the scene is rebuilt, and the
        // pointer is moved to the corner so the last test's position does not carry over.
        CameraController.tObject = null;
        Application.hasQuit = false;
        Input.mousePosition = Vector3.zero;
        Host.Start(platform);
        // The click closes the help panel and runs two frames; otherwise one frame runs, enough
        // for the new behaviours to get Awake, Start and a first OnGUI.
        Do(closeHelp ? "click 370 388" : "wait 0.02");
    }

    static void Do(string command) {
        // Splits on single spaces and fails the test if the host rejects the command, as for an
        // unknown word or a missing number.
        Assert.True(Host.Command(command.Split(' ')));
    }

    static void Fire() {
        // The wait is 225 frames of 0.02 s, long enough for the shot to land and the blocks to
        // settle.
        Do("click 360 500");
        Do("wait 4.5");
    }

    [Fact]
    public void AimTurnsTheLimiterAndStaysWithinItsRange() {
        NewGame();
        // Holding at x = 170 turns the aim down from its starting 45 to -5; the limiter is
        // compared with Euler(-5, 0, 0) through its x part only.
        Do("hold 170 500 0.5");
        Assert.Equal(-5, Arm.limitAngle, 2);
        Assert.Equal(Quaternion.Euler(-5, 0, 0).x, GameObject.Find("limiter").transform.rotation.x, 4);
        // Longer holds show the two ends of the aim's range, 90 and -130.
        Do("hold 220 500 3");
        Assert.Equal(90, Arm.limitAngle);
        Do("hold 170 500 4");
        Assert.Equal(-130, Arm.limitAngle);
    }

    [Fact]
    public void FireSendsOneBallAlongTheArmAndLoadsTheNext() {
        NewGame();
        Do("click 360 500");
        // Single frames, at most 50, until the stock drops, so the shot is checked in the frame it
        // leaves the arm.
        for (int i = 0; i < 50 && GameManager.ballsLeft == 3; i++) {
            Host.Step();
        }
        Rigidbody shot = CameraController.tObject.rigidbody;
        float angle = Arm.rAngle;
        // The limiter's trigger comes in the frame the arm turns to or past the aim of 45, so the
        // arm can be past 45 in that frame.
        Assert.InRange(angle, 45, 60);
        Assert.Equal(20, shot.velocity.magnitude, 2);
        // The direction of the velocity in the y-z plane equals the arm's angle, so the ball
        // leaves along the arm.
        Assert.Equal(angle, Math.Atan2(shot.velocity.z, shot.velocity.y) * 180 / Math.PI, 1);
        Do("wait 1");
        Assert.Equal(0, Arm.rAngle);
        Assert.Equal(2, GameManager.ballsLeft);
        Assert.Contains(Engine.objects, o => o.name == "ball" && o.transform.parent == Arm.transform);
    }

    [Fact]
    public void CameraFollowsTheShotUntilAClickThenDriftsBack() {
        NewGame();
        Do("click 360 500");
        Do("wait 2");
        // Two seconds after the shot the camera tracks the ball's z exactly and has passed 20.
        Assert.True(Cam.position.z > 20);
        Assert.Equal(CameraController.tObject.transform.position.z, Cam.position.z);
        // A click away from the fire point drops the target; the camera then returns at about 20
        // units a second and stops at 0.
        Do("click 100 300");
        Assert.Null(CameraController.tObject);
        float z = Cam.position.z;
        Do("wait 1");
        Assert.Equal(z - 20, Cam.position.z, 1);
        Do("wait 3");
        Assert.Equal(0, Cam.position.z);
    }

    [Fact]
    public void CameraHoldsWithNoBallsLeft() {
        NewGame();
        Do("move 700 270");
        Do("wait 1");
        // With no balls left, moving the pointer no longer moves the camera.
        GameManager.ballsLeft = 0;
        Do("move 300 270");
        float z = Cam.position.z;
        Do("wait 1");
        Assert.Equal(z, Cam.position.z);
    }

    [Fact]
    public void PointerAtTheRightPansAheadUpTo50() {
        NewGame();
        // The move runs one frame and the wait 100, so 101 frames of 0.2 give 20.2, about 10 units
        // a second; the pan stops at 50.
        Do("move 700 270");
        Assert.Contains("label scright", GUI.drawn);
        Assert.DoesNotContain("button fire", GUI.drawn);
        Do("wait 2");
        Assert.Equal(20.2, Cam.position.z, 2);
        Do("wait 4");
        Assert.Equal(50, Cam.position.z);
        NewGame();
        // On a screen 1440 wide the same x = 720 is mid-screen, so the camera does not pan; the
        // width is put back at once because it is static.
        Screen.width = 1440;
        Do("move 720 270");
        Do("wait 1");
        Screen.width = 720;
        Assert.Equal(0, Cam.position.z);
    }

    [Fact]
    public void KnockedBlocksCountOnce() {
        NewGame();
        Fire();
        // A knocked block counts once: the two blocks of level 1 bring the count from 2 to 0 and
        // no lower.
        Assert.Equal(0, GameManager.wallNo);
        Assert.Contains("label wallinfo 0", GUI.drawn);
    }

    [Fact]
    public void BlockCountsOnlyWhenMovedMoreThan015() {
        NewGame();
        Transform wall = GameObject.Find("wall").transform;
        // A move of 0.1 keeps the block standing; a second one, 0.2 in all, passes 0.15 and the
        // count drops to 1.
        wall.position = wall.position + new Vector3(0, 0, 0.1f);
        Do("wait 0.1");
        Assert.Equal(2, GameManager.wallNo);
        wall.position = wall.position + new Vector3(0, 0, 0.1f);
        Do("wait 0.1");
        Assert.Equal(1, GameManager.wallNo);
    }

    [Fact]
    public void WinningLoadsTheNextLevelWithTheManager() {
        NewGame();
        GameObject manager = GameObject.Find("game");
        Fire();
        Assert.Contains("label clear", GUI.drawn);
        // The load happens at the end of the click's second frame, and the extra frame lets level
        // 2 draw: 2 + 1 blocks and ballsPerLevel[1] = 2 balls.
        Do("click 360 327");
        Do("wait 0.02");
        Assert.Same(manager, GameObject.Find("game"));
        Assert.Equal(3, GameManager.wallNo);
        Assert.Equal(2, GameManager.ballsLeft);
        Assert.Contains("label level 2", GUI.drawn);
    }

    [Fact]
    public void NoBallsLeftFailsAfterTheGraceAndRetryReloads() {
        NewGame();
        // Two seconds of holding turn the aim down to its low end, so the three shots do not win
        // the level.
        Do("hold 170 500 2");
        for (int i = 0; i < 3; i++) {
            Do("click 360 500");
            Do("click 100 300");
            Do("wait 0.1");
        }
        Assert.Equal(0, GameManager.ballsLeft);
        // Failure is not yet shown 8.5 s after the last shot and is shown 1 s later.
        Do("wait 8.5");
        Assert.DoesNotContain("label failed", GUI.drawn);
        Do("wait 1");
        Assert.Contains("label failed", GUI.drawn);
        Do("click 360 327");
        Do("wait 0.02");
        // Retry rebuilds level 1 with 3 balls and the aim back at 45.
        Assert.Equal(3, GameManager.ballsLeft);
        Assert.Equal(45, Arm.limitAngle);
        Assert.DoesNotContain("label failed", GUI.drawn);
    }

    [Fact]
    public void BlockFallingDuringTheGraceWins() {
        NewGame();
        GameManager.ballsLeft = 0;
        Do("wait 5");
        // The count reaches 0 during the grace; 445 frames after the stock ran out nothing is won
        // yet, 455 frames after it the level is won, without game over.
        GameManager.wallNo = 0;
        Do("wait 3.9");
        Assert.False(GameManager.levelWon);
        Do("wait 0.2");
        Assert.True(GameManager.levelWon);
        Assert.False(GameManager.gameOver);
    }

    [Fact]
    public void ClearingTheLastLevelCompletesAndPlayAgainRestarts() {
        NewGame();
        Fire();
        Do("click 360 327");
        Fire();
        // Level 2 is the last entry of ballsPerLevel; playing again leaves exactly one manager,
        // level 0, 3 balls and the help showing.
        Assert.Contains("label gcomplete", GUI.drawn);
        Do("click 360 327");
        Do("wait 0.02");
        Assert.Single(Engine.objects, o => o.name == "game");
        Assert.Equal(0, GameManager.level);
        Assert.Equal(3, GameManager.ballsLeft);
        Assert.Contains("texture help", GUI.drawn);
    }

    [Fact]
    public void HudShowsBallsWallsAndLevel() {
        NewGame();
        // The first three labels, in order: balls, blocks and the level, shown counting from 1.
        Assert.Equal(new[] { "label ballinfo 3", "label wallinfo 2", "label level 1" }, GUI.drawn.Take(3));
    }

    [Fact]
    public void HelpShowsAtTheStartUntilClosed() {
        NewGame(closeHelp: false);
        Assert.Contains("texture help", GUI.drawn);
        Assert.DoesNotContain("button fire", GUI.drawn);
        Do("click 370 388");
        Do("wait 0.02");
        Assert.DoesNotContain("texture help", GUI.drawn);
        Assert.Contains("button fire", GUI.drawn);
    }

    [Fact]
    public void SpaceSwitchesThePreviewCamera() {
        NewGame();
        Camera preview = GameObject.Find("preview").GetComponent<Camera>();
        Do("key space");
        Assert.Equal(1, preview.depth);
        Do("key space");
        Assert.Equal(-2, preview.depth);
        // Once the preview is out of the scene, space no longer changes its depth.
        Engine.objects.Remove(preview.gameObject);
        Do("key space");
        Assert.Equal(-2, preview.depth);
    }

    [Fact]
    public void EscapeOrHomeQuitsOnAndroidOnly() {
        NewGame();
        // Escape does nothing on the Linux player; on Android, Home quits, which ends Main's read
        // loop.
        Do("key escape");
        Assert.False(Application.hasQuit);
        NewGame(RuntimePlatform.Android);
        Do("key home");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void SpinnerTurnsAndCloudDriftsAndWraps() {
        NewGame();
        Transform spinner = GameObject.Find("spinner").transform, cloud = GameObject.Find("cloud").transform;
        float z = cloud.position.z;
        Do("wait 1");
        // 52 frames of 0.02 s since the start.
        Assert.Equal(Quaternion.Euler(0, 0, 31.2f).z, spinner.rotation.z, 3);
        // At speed 5 the cloud moves 5 units in the 50 frames of the wait; within the next 1.1 s
        // it wraps round to between -10 and -9.
        Assert.Equal(z + 5, cloud.position.z, 2);
        Do("wait 1.1");
        Assert.InRange(cloud.position.z, -10, -9);
    }
}
