/*
 * Checks the level's non-enemy parts: HP bar, sanity gauge, death screen, pause, hint, exit, fire
 * spot, timed removal, camera and audio manager. Each test runs frames on a fresh level and
 * asserts on UI positions, active flags, time scale, scene names, spawned objects and captured
 * sound output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void HPBar_SitsByThePlayersHitpointsOutOfFifty()
    {
        Run(1);
        PlayerHP._hitpoints = 25;
        Run(1);
        Assert.Equal(new Vector2(0, -50), level.hpBar.anchoredPosition);
    }

    [Fact]
    public void Gauge_TurnsTheArrowBetweenItsAnglesBySanity()
    {
        Object.FindObjectOfType<ControlBarScript>().sanity = 1;
        Run(1);
        Assert.Equal(Quaternion.AngleAxis(90, Vector3.forward), level.arrow.transform.rotation);
    }

    [Fact]
    public void DeathScreen_ShowsOnDeath_PlaysMusicOnce_AndAttackRevivesAtTheSpawn()
    {
        Run(1);
        Place(level.player.transform, 2, 0);
        PlayerHP._hitpoints = 0;
        // 200 frames of death must play the death music once, not once per frame.
        string sounds = Sounds(() => Run(200));
        Assert.Single(Regex.Matches(sounds, "death music"));
        Assert.True(level.deathPanel.activeSelf);
        Assert.False(level.hud.activeSelf);
        Assert.False(Player.canMove);

        Press("Attack");
        Run(1);
        Assert.Equal(50, PlayerHP._hitpoints);
        Assert.Equal(Vector3.zero, level.player.transform.position);
        Assert.False(level.deathPanel.activeSelf);
        Assert.True(level.hud.activeSelf);
        Assert.True(Player.canMove);
    }

    [Fact]
    public void Pause_TogglesTheImageAndTheTimeScale()
    {
        Press("Pause");
        Run(1);
        Assert.True(level.pauseImage.activeSelf);
        Assert.Equal(0.0001f, Time.timeScale);
        Press("Pause");
        Run(1);
        Assert.False(level.pauseImage.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Hint_IgnoresActionsForOneAndAHalfSeconds_ThenGoesOnAny()
    {
        Press("Attack");
        Assert.True(level.hint != null);
        // 75 frames are the 1.5 s in the test name, so a frame is 0.02 s here; Bucket, an action
        // other than Attack, then dismisses the hint.
        Run(75);
        Press("Bucket");
        Assert.True(level.hint == null);
    }

    [Fact]
    public void Exit_LoadsTheCreditsAfterOverASecondInside_AndLeavingResetsTheTimer()
    {
        level.boss.gameObject.SetActive(false);
        Place(level.player.transform, 30, 1);
        // The player spends 40 frames inside, 1 outside and then 50 inside; without the reset, 90
        // frames would be past a second. Instead the scene must still be the level after 50 frames
        // (1.0 s) and switch within 2 more.
        Run(40);
        Place(level.player.transform, 30, 2);
        Run(1);
        Place(level.player.transform, 30, 1);
        Run(50);
        Assert.Equal("level", SceneManager.GetActiveScene().name);
        Run(2);
        Assert.Equal("credits", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FireSpot_SpawnsAFireWithinItsRadiusEveryDelay()
    {
        // One fire after 51 frames, within 1 of (3,-4); two after 102, so the first fire is still
        // alive then.
        Run(51);
        DestroyInTime[] fires = Object.FindObjectsOfType<DestroyInTime>();
        Assert.Single(fires);
        Assert.True(Distance(fires[0], new Vector3(3, -4, 0)) <= 1);
        Run(51);
        Assert.Equal(2, Object.FindObjectsOfType<DestroyInTime>().Length);
    }

    [Fact]
    public void TimedRemoval_RemovesTheObjectAfterItsDelay()
    {
        Run(1);
        GameObject explosion = Object.Instantiate(level.explosion, Vector3.zero, Quaternion.identity);
        // The explosion must vanish between its 25th and 27th frame.
        Run(25);
        Assert.True(explosion != null);
        Run(2);
        Assert.True(explosion == null);
    }

    [Fact]
    public void Camera_FollowsItsTarget_HoldsAStationaryPoint_OrWalksItsCutscene()
    {
        Transform cam = level.cameraScript.transform;
        Place(level.player.transform, 3, 4);
        Run(1);
        Assert.Equal(new Vector3(3, 4, -10), cam.position);

        Host.Set(level.cameraScript, "state", CameraScript.CamStates.Stationary);
        Run(1);
        Assert.Equal(new Vector3(0, 0, -10), cam.position);

        // Three nodes at (1,1), (2,2) and (3,3), all at zoom 5; without repeat the camera stays on
        // the last node, and setting repeat on it sends the camera back to the first.
        CutsceneNode[] nodes = Enumerable.Range(1, 3).Select(i => new CutsceneNode { pos = new Vector3(i, i, 0), zoom = 5 }).ToArray();
        Host.Set(level.cameraScript, "nodes", nodes);
        Host.Set(level.cameraScript, "state", CameraScript.CamStates.Cutscene);
        Run(1);
        // After one frame x is only 0.01 to 0.1, so the camera eases toward the first node rather
        // than jumping.
        Assert.InRange(cam.position.x, 0.01f, 0.1f);
        RunUntil(() => Distance(cam, new Vector3(3, 3, -10)) < 0.1f);
        Run(100);
        Assert.True(Distance(cam, new Vector3(3, 3, -10)) < 0.1f);
        nodes[2].repeat = true;
        RunUntil(() => Distance(cam, new Vector3(1, 1, -10)) < 0.1f);
    }

    [Fact]
    public void CameraShake_OffsetsTheCameraForItsDuration_ThenReturnsExactly()
    {
        Run(1);
        // With 0.2 s as the first argument the shake lasts about 10 frames at 0.02 s each, so 13
        // frames later the camera must be back at exactly (0,0,-10).
        level.cameraScript.CameraShake(0.2f, 1, 4);
        Run(1);
        Assert.NotEqual(new Vector3(0, 0, -10), level.cameraScript.transform.position);
        Run(12);
        Assert.Equal(new Vector3(0, 0, -10), level.cameraScript.transform.position);
    }

    [Fact]
    public void AudioManager_DoesNotRestartAClipWhileItSounds_AndPicksOneOfAnArray()
    {
        Run(1);
        // 4410 samples at 44100 Hz make each clip 0.1 s long, so the second call falls while ping
        // still sounds and is dropped; the call after 6 frames, 0.12 s, plays it again, giving two
        // pings.
        AudioClip ping = AudioClip.Create("ping", 4410, 1, 44100, false), pong = AudioClip.Create("pong", 4410, 1, 44100, false);
        string sounds = Sounds(() =>
        {
            AudioManager.Instance.PlaySFXOnce(ping);
            AudioManager.Instance.PlaySFXOnce(ping);
            Run(6);
            AudioManager.Instance.PlaySFXOnce(ping);
        });
        Assert.Equal(2, Regex.Matches(sounds, "ping").Count);
        sounds = Sounds(() => AudioManager.Instance.PlaySFXOnce(new[] { ping, pong }));
        Assert.Single(Regex.Matches(sounds, "sound: p[io]ng"));
    }
}
