using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// What the game offers, played through PCScene as the start builds it, with the rules that each rests on
public class PCSceneTests
{
    readonly Controls player;

    public PCSceneTests()
    {
        // Both are static, so a value left by an earlier test would otherwise carry over.
        Controls.score = 0;
        Application.quitRequested = false;
        // A fixed seed makes any Random draw repeat from run to run.
        Random.InitState(7);
        // Load clears Engine.objects and rebuilds the scene, so the player found next is this
        // test's own.
        PCScene.Load();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Controls>();
    }

    // Holds the buttons and the axes (Name=value) during the frames
    static void Play(int frames, params string[] held)
    {
        // Cleared first so nothing stays held from the last call; unlike the host, axis names are
        // used as written, such as "Mouse X".
        Input.buttons.Clear();
        Input.axes.Clear();
        foreach (string[] word in held.Select(h => h.Split('=')))
        {
            if (word.Length == 2)
                Input.axes[word[0]] = float.Parse(word[1], CultureInfo.InvariantCulture);
            else
                Input.buttons.Add(word[0]);
        }
        // Each Step adds 0.02 s, so 50 frames are one second.
        for (int i = 0; i < frames; i++)
            Engine.Step();
    }

    /// <summary>
    /// Any held button counts as a key, which ends the start screen in one frame.
    /// </summary>
    static void Begin() => Play(1, "Space");
    static GameObject[] Tagged(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();
    /// <summary>
    /// Explosions have no tag, so they are found by their DestroyByTime component.
    /// </summary>
    static GameObject[] Explosions() => Engine.objects.Where(o => o.GetComponent<DestroyByTime>() != null).ToArray();
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < .01f, $"{expected} != {actual}");
    Entity Health => player.GetComponent<Entity>();
    float DistanceToPlayer(GameObject o) => Vector3.Distance(o.transform.position, player.transform.position);

    [Fact]
    public void StartScreenFreezesTheGameUntilAnyKey()
    {
        // While timeScale is 0, Step skips FixedUpdate and physics but still runs Update, so the
        // logo keeps moving.
        Play(5);
        float logo = player.logo.transform.localPosition.z;
        Play(5);
        Assert.Equal(0, Time.timeScale);
        Assert.True(player.startCanvas.enabled);
        Assert.False(player.hudCanvas.enabled);
        Assert.NotEqual(logo, player.logo.transform.localPosition.z);
        Begin();
        Assert.False(player.startCanvas.enabled);
        Assert.True(player.hudCanvas.enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain(player.logo, Engine.objects);
    }

    [Fact]
    public void CancelAndTheEndScreensQuitButtonQuit()
    {
        Begin();
        Play(1, "Cancel");
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
        Health.takeDamage(100);
        player.quitBtn.onClick.Invoke();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MouseTurnsThePlayerAndTiltsTheCamera()
    {
        Begin();
        // One frame of Mouse X=90 is expected to turn the player a full 90 degrees right; child 0
        // is the Camera Pivot, tilted down by Mouse Y.
        Play(1, "Mouse X=90", "Mouse Y=-20");
        Near(Vector3.right, player.transform.forward);
        Assert.True(player.transform.GetChild(0).forward.y < -.3f);
    }

    [Fact]
    public void MovesAlongItsFacingAndJumpsOnlyFromTheGround()
    {
        Begin();
        Play(1, "Mouse X=90");
        // Reaching x 2.6 in ten frames is 0.26 a frame, 13 units a second.
        Play(10, "Vertical=1");
        Near(new Vector3(2.6f, 1, 0), player.transform.position);
        Play(27, "Jump"); // Held to the top of the jump: no second jump in mid-air
        Assert.InRange(player.transform.position.y, 2.5f, 3.2f);
        // Sixty free frames bring it back to exactly y 1.
        Play(60);
        Assert.Equal(1, player.transform.position.y);
    }

    [Fact]
    public void DodgeDashesWithTheTrailThenWaitsWhileTheSliderFills()
    {
        Begin();
        // The HUD test expects the slider at half after 25 frames, so fifty frames fill it before
        // the dodge.
        Play(50);
        TrailRenderer trail = player.GetComponent<TrailRenderer>();
        Play(1, "Fire3", "Horizontal=1");
        Near(new Vector3(.56f, 1, 0), player.transform.position); // Its speed and the dodge's
        Assert.Equal(1, trail.widthMultiplier);
        Play(5);
        Assert.Equal(0, trail.widthMultiplier);
        // Holding Fire3 again before the slider refills gives no second dash.
        Play(20, "Fire3");
        Assert.Equal(0, trail.widthMultiplier);
        Assert.Equal(.4f, player.dashSlider.value, 2);
    }

    [Fact]
    public void ShootsEachShotIntervalWhileEnergyLasts()
    {
        Begin();
        // Two bullets and two energy in ten frames: one energy per shot.
        Play(10, "Fire1");
        Assert.Equal(2, Tagged("Bullet").Length);
        Assert.Equal(98, player.energy);
        Assert.True(Tagged("Bullet")[0].transform.forward.z > .99f); // Toward the Hugger in the centre ray
        player.energy = 0;
        Play(10, "Fire1");
        Assert.Equal(2, Tagged("Bullet").Length);
    }

    [Fact]
    public void BulletFliesForwardWithASpriteAndGoesAfterFourSeconds()
    {
        // Taken before Begin: PCScene builds it at z 30, facing back.
        GameObject bullet = Tagged("EnemyBullet")[0];
        Begin();
        Play(10, "Horizontal=1"); // Out of its way
        // Four units in ten frames: 20 units a second.
        Assert.Equal(26, bullet.transform.position.z, 2);
        Bullet script = bullet.GetComponent<Bullet>();
        SpriteRenderer sprite = bullet.GetComponent<SpriteRenderer>();
        Assert.Contains(sprite.sprite, new[] { script.zero, script.one });
        Assert.Equal(.5f, sprite.size.x);
        // Four seconds are 200 frames; the bullet is checked still there after 196 frames and gone
        // after 206.
        Play(185);
        Assert.Contains(bullet, Engine.objects);
        Play(10);
        Assert.DoesNotContain(bullet, Engine.objects);
    }

    [Fact]
    public void BulletsDamageTheHuggerUntilItDiesLeavingAnExplosionAndItsScore()
    {
        GameObject hugger = Tagged("Hugger")[0];
        Begin();
        // One shot, then 40 frames for it to cover the 15 units to the Hugger, taking its health
        // from 3 to 2.
        Play(1, "Fire1");
        Play(40);
        Assert.Equal(2, hugger.GetComponent<Entity>().health);
        Assert.Empty(Tagged("Bullet"));
        // These six frames of fire must land the two hits left.
        Play(6, "Fire1");
        Play(40);
        Assert.DoesNotContain(hugger, Engine.objects);
        Assert.Single(Explosions());
        // The Hugger's Entity score from PCScene.
        Assert.Equal(10, Controls.score);
    }

    [Fact]
    public void HuggerThatTouchesThePlayerHurtsItAndDies()
    {
        GameObject hugger = Tagged("Hugger")[0];
        Begin();
        Play(300);
        Assert.DoesNotContain(hugger, Engine.objects);
        Assert.Equal(40, Health.health); // The Hugger's 50 and the enemy bullet's 10
    }

    [Fact]
    public void EnemyBulletHurtsThePlayerAndGoes()
    {
        GameObject bullet = Tagged("EnemyBullet")[0];
        Begin();
        // At 20 units a second the bullet covers its 30 units in about 75 frames, so 80 are
        // enough.
        Play(80);
        Assert.Equal(90, Health.health);
        Assert.DoesNotContain(bullet, Engine.objects);
    }

    [Fact]
    public void HudFollowsHealthScoreAndDodge()
    {
        Begin();
        Health.takeDamage(30);
        Controls.score = 20;
        // Twenty-five frames later the HUD shows both values and the slider reads half.
        Play(25);
        Assert.Equal("70", player.healthUI.text);
        Assert.Equal("20", player.scoreUI.text);
        Assert.Equal(.5f, player.dashSlider.value, 2);
    }

    [Fact]
    public void UseAtTheStationRecharges()
    {
        Begin();
        player.energy = 90;
        // Turned right by 90 degrees, the player faces the station; one Use is expected to give 5.
        Play(1, "Mouse X=90");
        Play(1, "Use");
        Assert.Equal(95, player.energy);
    }

    [Fact]
    public void RechargeStopsAtMaxEnergyAndWhenTheStationRunsOut()
    {
        Begin();
        Play(1, "Mouse X=90");
        // From 98, one Use adds just the 2 up to the maximum of 100.
        player.energy = 98;
        Play(1, "Use");
        Assert.Equal(100, player.energy);
        player.energy = 0;
        // A hundred frames of Use take the 98 left of the station's 100, as in
        // ChargingStationTests.
        Play(100, "Use");
        Assert.Equal(98, player.energy); // All the station had left
        player.energy = 0;
        Play(10, "Use");
        Assert.Equal(0, player.energy);
    }

    [Fact]
    public void DeathShowsTheEndScreenAndRestartLoadsTheSceneWithNoScore()
    {
        Begin();
        Controls.score = 30;
        // A hundred damage takes all 100 health; one frame later the end screen shows.
        Health.takeDamage(100);
        Play(1);
        Assert.True(player.endCanvas.enabled);
        Assert.False(player.hudCanvas.enabled);
        Assert.Equal("Score 30", player.endScore.text);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // The dead player carries a DestroyByTime child and has lost its controller, body,
        // collider and CameraControl.
        Assert.NotNull(player.GetComponentInChildren<DestroyByTime>());
        Assert.Null(player.GetComponent<CharacterController>());
        Assert.Null(player.GetComponent<Rigidbody>());
        Assert.Null(player.GetComponent<BoxCollider>());
        Assert.Null(player.GetComponentInChildren<CameraControl>());
        // Restart loads the scene anew, so a new Controls is found by tag and the static score is
        // back at 0.
        player.restartBtn.onClick.Invoke();
        Play(1);
        Controls restarted = GameObject.FindGameObjectWithTag("Player").GetComponent<Controls>();
        Assert.NotSame(player, restarted);
        Assert.Equal(0, Controls.score);
        Assert.True(restarted.startCanvas.enabled);
    }

    [Fact]
    public void DeadPlayerNeitherMovesNorShoots()
    {
        Begin();
        Health.takeDamage(100);
        Play(1);
        Vector3 position = player.transform.position;
        // Fire, move and turn are all held, yet position, facing and bullets stay as they were.
        Play(20, "Fire1", "Vertical=1", "Mouse X=10");
        Near(position, player.transform.position);
        Near(Vector3.forward, player.transform.forward);
        Assert.Empty(Tagged("Bullet"));
    }

    [Fact]
    public void HuggerRunsAtThePlayerWithinAggroDistanceAndWandersSlowlyOutOfIt()
    {
        // Index 0 is taken as the Hugger at (1, 1, 15) and index 1 as the one at (-25, 1, 25),
        // about 35 units away.
        GameObject near = Tagged("Hugger")[0], far = Tagged("Hugger")[1];
        Vector3 farStart = far.transform.position;
        Begin();
        Play(150);
        // The near one closes from 15 to under 12; the far one drifts between 0.1 and 6 units.
        Assert.True(DistanceToPlayer(near) < 12);
        Assert.InRange(Vector3.Distance(farStart, far.transform.position), .1f, 6);
    }

    [Fact]
    public void WanderingHuggerTurnsOnlyOnceAnInterval()
    {
        Transform far = Tagged("Hugger")[1].transform;
        Begin();
        int turns = 0;
        for (int i = 0; i < 120; i++)
        {
            // Facing is compared across one frame; a change over 0.01 degrees counts as a turn.
            Vector3 facing = far.forward;
            Play(1);
            if (Vector3.Angle(facing, far.forward) > .01f)
                turns++;
        }
        Assert.InRange(turns, 1, 2); // Once each 60 frames
    }

    [Fact]
    public void HuggerOutOfAggroDistanceIsAggroedOnceHurt()
    {
        GameObject far = Tagged("Hugger")[1];
        Begin();
        // One point of damage is expected to make it chase: from about 35 units to under 20 in 250
        // frames.
        far.GetComponent<Entity>().takeDamage(1);
        Play(250);
        Assert.True(DistanceToPlayer(far) < 20);
    }

    [Fact]
    public void HuggerJumpsWhenSomethingElseIsCloseAhead()
    {
        GameObject hugger = Tagged("Hugger")[0];
        Begin();
        Play(37, "Vertical=-1"); // Behind the wall
        float top = 0;
        // Height is read before each frame; starting at y 1, a top above 1.5 shows a jump as it
        // meets the wall.
        for (int i = 0; i < 300; i++, Play(1))
            top = System.Math.Max(top, hugger.transform.position.y);
        Assert.True(top > 1.5f);
    }

    [Fact]
    public void CameraMovesInWhileTheWallBlocksItAndBackOutOnceClear()
    {
        Transform camera = player.transform.GetChild(0).GetChild(0);
        Begin();
        // Backing up brings the camera, 4 behind, against the wall, so it is pulled in past -3.8.
        Play(20, "Vertical=-1");
        Assert.True(camera.localPosition.z > -3.8f);
        // Eighty frames back at 0.26 a frame, about 20.8 units, take the player well past the wall
        // at z -8; 50 still frames let the camera return to -4.
        Play(60, "Vertical=-1");
        Play(50);
        Assert.Equal(-4, camera.localPosition.z, 2);
    }

    [Fact]
    public void MapDrawsLinesFromAnEdgeWithPropsOnThem()
    {
        MapGanerator map = Engine.objects.Select(o => o.GetComponent<MapGanerator>()).Single(m => m != null);
        LineRenderer[] lines = map.GetComponentsInChildren<LineRenderer>();
        Assert.Equal(map.lines, lines.Length);
        List<Vector3> points = lines.SelectMany(l => Enumerable.Range(0, l.positionCount).Select(l.GetPosition)).ToList();
        // Each line starts on x 0 or z 0, and each gradient's second key is the map's c2.
        Assert.All(lines, l => Assert.True(l.GetPosition(0).x == 0 || l.GetPosition(0).z == 0));
        Assert.All(lines, l => Assert.Equal(map.c2, l.colorGradient.colorKeys[1].color));
        Transform[] props = Engine.objects.Where(o => o.GetComponent<EthernetFlicker>() != null).Select(o => o.transform).ToArray();
        Assert.Equal(map.amountofProps, props.Length);
        // Each prop sits 0.3 above some line point and faces +z or +x.
        Assert.All(props, p => Assert.Contains(points, q => Vector3.Distance(q + Vector3.up * .3f, p.position) < .001f));
        Assert.All(props, p => Assert.True(p.forward.z > .99f || p.forward.x > .99f));
    }

    [Fact]
    public void PropLightJumpsToARandomIntensityEveryTenFrames()
    {
        // No Begin: Update keeps running at timeScale 0, so the light changes on the start screen.
        Light light = Engine.objects.First(o => o.GetComponent<EthernetFlicker>() != null).transform.GetChild(0).GetComponent<Light>();
        List<float> seen = new List<float>();
        for (int i = 0; i < 66; i++, seen.Add(light.intensity))
            Play(1);
        Assert.All(seen.Take(11), i => Assert.Equal(seen[0], i));
        Assert.All(seen, i => Assert.Contains(i, new[] { 0f, 1f, 2f }));
        Assert.True(seen.Distinct().Count() > 1);
    }

    [Fact]
    public void ExplosionGoesAfterItsTime()
    {
        Begin();
        // Three damage is the near Hugger's full health, so it dies at once; its explosion is
        // still there after 46 frames and gone after 56.
        Tagged("Hugger")[0].GetComponent<Entity>().takeDamage(3);
        Play(46);
        GameObject explosion = Assert.Single(Explosions());
        Play(10);
        Assert.DoesNotContain(explosion, Engine.objects);
    }
}
