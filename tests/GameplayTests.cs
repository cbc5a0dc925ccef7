/*
 * Runs the gameplay scene's scripts and checks what they show, print and change. The constructor's
 * command strings load level 1 from the main menu and let 0.1 s pass, so every script has had its
 * first frame before a test starts. Time moves only in frames of 0.02 s of scaled time, so each
 * expected number follows from a frame count.
 */
using System.Collections.Generic;
using System.Linq;
using Invector;
using Invector.CharacterController;
using NorleTro.SceneTransition.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : SceneTest
{
    const float RingStart = 0.2681075f;

    public GameplayTests() => Do("send MainMenu LoadLevel 1", "wait 0.1");

    [Fact]
    public void JumpAndLandingPlayTheirEffectsOnce()
    {
        var fires = Get<FloorDetection>("Player").GetComponentsInChildren<ParticleSystem>();
        Do("send Player Jump", "wait 0.1");
        // vThirdPersonController.Jump lands 0.5 s of Time.time later, so after 0.1 s the player is
        // still in the air; the expected counts of 1 check that each effect comes once.
        Assert.Equal((1, 1), (Printed("On Jump"), Printed("Sound: Jump")));
        Assert.All(fires, f => Assert.True(f.isPlaying));
        Do("wait 1");
        Assert.Equal((1, 1), (Printed("Now Hit Effect"), Printed("Sound: GroundImpact")));
        Assert.True(Shown("Dust"));
        Assert.Equal(Find("Player").transform.position, Find("Dust").transform.position);
        Assert.All(fires, f => Assert.False(f.isPlaying));
        Do("wait 1.1");
        Assert.False(Shown("Dust"));
    }

    [Fact]
    public void EnergyRestartsTheSliderAndHealthIsTakenOnlyBelow100()
    {
        var energy = Get<Controller>("Controller").EnergySlider;
        energy.fillAmount = 0.3f;
        Do("send Player OnTriggerEnter Energy");
        Assert.Null(Find("Energy"));
        Assert.Equal(1, Printed("Minimap icon hidden: Energy"));
        Assert.Equal(1, energy.fillAmount);
        Do("wait 1");
        // 50 frames × 0.02 s × SliderSpeed 0.05 drain 0.05, which leaves 0.95.
        Assert.Equal(0.95f, energy.fillAmount, 0.001f);
        Do("wait 30");
        // 30 s more would drain 1.5, but Image clamps fillAmount at 0, where Controller stops the
        // run-down.
        Assert.Equal(0, energy.fillAmount);

        Do("send Player OnTriggerEnter Health");
        Assert.NotNull(Find("Health"));
        // ChangeHealth gives min(70, 100) = 70, so the expected 90 means the pickup adds 20.
        Do("send Player ChangeHealth 70", "send Player OnTriggerEnter Health");
        Assert.Null(Find("Health"));
        Assert.Equal(1, Printed("Minimap icon hidden: Health"));
        Assert.Equal(90, Get<vThirdPersonController>("Player").currentHealth);
    }

    [Fact]
    public void RangeRingGrowsAtHalfTimeUntilItStopsAndHurtsEnemies()
    {
        var ring = Find("RangeCircle").transform;
        Do("send RangeCircle SetActive true");
        Assert.Equal(RingStart, ring.localScale.x);
        // While timeScale is 0.5, each frame adds 0.01 s to Time.time but 0.02 s to unscaledTime.
        Do("wait 0.02");
        Assert.Equal(0.5f, Time.timeScale);
        Do("wait 0.9");
        Assert.Equal(0.5f, Time.timeScale);
        Do("wait 0.2");
        Assert.Equal(1, Time.timeScale);
        float grown = ring.localScale.x;
        Assert.Equal(RingStart + 0.52f, grown, 0.011f);
        Do("wait 1");
        Assert.Equal(grown, ring.localScale.x);
        // Turning it off and on takes activeInHierarchy from false to true, so OnEnable runs again
        // and the ring is expected back at its start.
        Do("send RangeCircle SetActive false", "send RangeCircle SetActive true");
        Assert.Equal(RingStart, ring.localScale.x);
        Do("send RangeCircle OnTriggerEnter Enemy");
        Assert.Equal(70, Get<v_AIController>("Enemy").currentHealth);
    }

    [Fact]
    public void SubPointsFallBackToTheWaypointsOwnPosition()
    {
        var waypoint = Get<vWaypoint>("Waypoint");
        var subPoints = waypoint.subPoints.Select(p => p.position).ToList();
        // Index 2 is past the end of the two sub-points and is expected to give the waypoint's own
        // position.
        Assert.Equal(subPoints[1], waypoint.GetSubPoint(1));
        Assert.Equal(waypoint.transform.position, waypoint.GetSubPoint(2));
        Assert.Equal(subPoints.ToHashSet(), Enumerable.Range(0, 50).Select(_ => waypoint.GetRandomSubPoint()).ToHashSet());
        waypoint.subPoints.Clear();
        Assert.Equal(waypoint.transform.position, waypoint.GetRandomSubPoint());
    }

    [Fact]
    public void FadeDrawsAQuadInTheMaterialsColourOnlyWithAMaterial()
    {
        const string quad = "GL QUADS RGBA(0.000, 0.000, 0.000, 0.500): (0, 0, -12) (0, 1, -12) (1, 1, -12) (1, 0, -12)";
        // The constructor's 0.1 s draws the same quad on 5 frames, and GL.End prints only a
        // drawing that differs from the last one.
        Assert.Equal(1, Printed(quad));
        var fade = Get<ScreenFadeControl>("Camera");
        var material = fade.fadeMaterial;
        fade.fadeMaterial = null;
        // Frames where nothing reaches GL.End leave GL.drawn false, so Run clears GL.last and the
        // restored quad prints a second time.
        Do("wait 0.1");
        fade.fadeMaterial = material;
        Do("wait 0.1");
        Assert.Equal(2, Printed(quad));
    }

    [Fact]
    public void GoLoadsItsSceneAndAnUnregisteredOneChangesNothing()
    {
        var go = Get<GoScript>("Go");
        go.ToScene = "Nowhere";
        // An unregistered scene is only logged as an error by SceneManager, which returns before
        // destroying anything.
        go.GoToNextScene();
        Assert.NotNull(Find("Player"));
        go.ToScene = "MainMenu";
        go.GoToNextScene();
        Assert.Null(Find("Player"));
        Assert.NotNull(Find("MainMenu"));
    }

    [Fact]
    public void SpinnerSnapsBackNear180AndTextDotsChangeInUnscaledTime()
    {
        Do("send Universal ShowLoading");
        // With timeScale 0, deltaTime is 0 and Time.time stands still, while unscaledTime still
        // grows by 0.02 s a frame, so 120 frames are 2.4 s.
        Time.timeScale = 0;
        var spinner = Find("LoadingSpinner").transform;
        var text = Get<Text>("LoadingText");
        var texts = new List<string>();
        var snaps = new List<float>();
        float last = 0;
        for (int frame = 0; frame < 120; frame++)
        {
            Do("wait 0.02");
            if (texts.LastOrDefault() != text.text) texts.Add(text.text);
            // Angle takes the absolute dot product and stays within 0 to 180 degrees, so any frame
            // where it falls is recorded.
            float angle = Quaternion.Angle(Quaternion.identity, spinner.rotation);
            if (angle < last) snaps.Add(last - angle);
            last = angle;
        }
        Assert.Single(snaps);
        Assert.InRange(snaps[0], 178, 180);
        Assert.Equal(new[] { ".", "..", "...", "", ".", "..", "...", "" }.Select(dots => "Loading" + dots), texts);
    }
}
