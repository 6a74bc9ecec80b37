/*
 * Checks crane, headlight, horn, link, trigger, camera, velocity and terrain-noise behaviour by
 * building parts by hand on the test scene and stepping time in fixed frames. BuildCrane wires a
 * Manipulator and then calls ReleaseAll, so every crane test starts from the same pose. Drag
 * imitates a user gesture: it presses a scrollbar, sets its value, advances time and releases.
 * Each assertion after a Drag therefore sees the state left once the pointer lifts.
 */
using Assets.Source.Masters;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class PartsTests : SceneTest
{
    /// <summary>
    /// The transforms form one chain (rotation, unit 1, unit 2, unit 3, with both unit 4 halves
    /// under unit 3), so turning a parent carries every unit below it; ReleaseAll runs only after
    /// every field is assigned.
    /// </summary>
    Manipulator BuildCrane()
    {
        var crane = scene.Add<Manipulator>("Crane");
        crane.sensitivity = 1;
        crane.hydSound = crane.gameObject.AddComponent<AudioSource>();
        crane.hydSound.clip = GameScene.Clip("hydraulics");
        crane.rotTransform = scene.Make("Rotation", crane.transform).transform;
        crane.unit1 = scene.Make("Unit 1", crane.rotTransform).transform;
        crane.unit2 = scene.Make("Unit 2", crane.unit1).transform;
        crane.unit3 = scene.Make("Unit 3", crane.unit2).transform;
        crane.unit4_top = scene.Make("Unit 4 Top", crane.unit3).transform;
        crane.unit4_bottom = scene.Make("Unit 4 Bottom", crane.unit3).transform;
        crane.unit1Scroll = Scroll();
        crane.unit2Scroll = Scroll();
        crane.unit3Scroll = Scroll();
        crane.unit4Scroll = Scroll();
        crane.ReleaseAll();
        return crane;
    }

    /// <summary>
    /// Scrollbar is added before ManipulatorScrollbar on the same object, and the tests later read
    /// and set the value through GetComponent&lt;Scrollbar&gt;.
    /// </summary>
    ManipulatorScrollbar Scroll()
    {
        GameObject scroll = scene.Make("Scrollbar");
        scroll.AddComponent<Scrollbar>();
        return scroll.AddComponent<ManipulatorScrollbar>();
    }

    static void Drag(ManipulatorScrollbar scroll, float value, int frames)
    {
        scroll.OnPointerDown(new PointerEventData());
        scroll.GetComponent<Scrollbar>().value = value;
        // Frames are 0.1 s long, so the handle is held for frames × 0.1 seconds; 100 frames hold
        // it for 10 s.
        Frames(frames, 0.1f);
        scroll.OnPointerUp(new PointerEventData());
    }

    [Fact]
    public void CraneSticksAndScrollbarsMoveItsParts()
    {
        Manipulator crane = BuildCrane();
        CrossPlatformInputManager.SetAxis("RotationStickHor", 1);
        CrossPlatformInputManager.SetAxis("RotationHandHor", -1);
        // Both axes are held for one 0.1 s frame and then zeroed, so the asserted angles come from
        // that frame alone.
        Frames(1, 0.1f);
        CrossPlatformInputManager.SetAxis("RotationStickHor", 0);
        CrossPlatformInputManager.SetAxis("RotationHandHor", 0);
        // With sensitivity 1, one 0.1 s frame at full stick is expected to yield 3 degrees.
        Assert.Equal(3, crane.rotTransform.localEulerAngles.y, 0.01);
        // The hand axis at -1 turns unit 3 the same 3 degrees, in the opposite direction from 180.
        Assert.Equal(180 - 3, crane.unit3.localEulerAngles.y, 0.01);
        Assert.True(crane.hydSound.isPlaying);
        // One more frame with both axes at zero must stop the hydraulics sound.
        Frames();
        Assert.False(crane.hydSound.isPlaying);

        Drag(crane.unit1Scroll, 0.2f, 2);
        // 44.7 and -25 (read as 335) are the boom limits checked in the next test, a span of 69.7
        // degrees, so the expected angle is 44.7 - 6.97 = 37.73.
        Assert.Equal(44.7 - 0.1 * 69.7, crane.unit1.localEulerAngles.x, 0.01);
        // After the pointer lifts, the scrollbar is expected back at its middle value of 0.5.
        Assert.Equal(0.5f, crane.unit1Scroll.GetComponent<Scrollbar>().value);
    }

    [Fact]
    public void TheCraneBoomStaysWithinItsLimits()
    {
        Manipulator crane = BuildCrane();
        // A 10 s drag to 1 must leave the boom at the 44.7 ceiling rather than past it.
        Drag(crane.unit1Scroll, 1, 100);
        Assert.InRange(crane.unit1.localEulerAngles.x, 44.6, 44.7001);
        Drag(crane.unit1Scroll, 0, 200);
        // Euler angles are read back in 0–360, so the lower limit of -25 degrees shows as 335.
        Assert.InRange(crane.unit1.localEulerAngles.x, 334.99, 335.1);
    }

    [Fact]
    public void TheGrabHoldsALogAndLetsItFall()
    {
        Manipulator crane = BuildCrane();
        GameObject log = scene.logs[0];
        // The log is parented under unit 3 first, so the grab has something beneath it to take.
        log.transform.SetParent(crane.unit3);
        Drag(crane.unit4Scroll, 0.5f, 1);
        // Holding the grab at its middle for one frame is expected to take the log as cargo: the
        // log loses its Rigidbody, is renamed, and stays under unit 3.
        Assert.True(log.GetComponent<Rigidbody>() == null);
        Assert.Equal("Cargo", log.name);
        Assert.Same(crane.unit3, log.transform.parent);

        // Opening the grab for 2 s brings the top jaw under 20 degrees and must hand the log back
        // to physics with gravity on.
        Drag(crane.unit4Scroll, 0, 20);
        Assert.True(crane.unit4_top.localEulerAngles.x < 20);
        Assert.True(log.GetComponent<Rigidbody>().useGravity);
    }

    [Fact]
    public void TheCraneReleasesToItsPoses()
    {
        Manipulator crane = BuildCrane();
        // This pose is the one ReleaseAll set in BuildCrane.
        Near(new Vector3(56.5f, 180, 180), crane.unit2.localEulerAngles);
        crane.ReleaseUp();
        Near(new Vector3(20.9f, 0, 0), crane.unit3.localEulerAngles);

        // Rotation is put 40 degrees off centre, and 60 frames of 0.1 s give the smooth release 6
        // s to bring it back within 1 degree.
        crane.rotTransform.localEulerAngles = new Vector3(0, 40, 0);
        crane.ReleaseSmoothAll();
        Frames(60, 0.1f);
        Assert.True(crane.rotTransform.localEulerAngles.y <= 1);
    }

    [Fact]
    public void HeadlightsCycleOffNearFar()
    {
        GameObject car = scene.Make("Car");
        // The car stays inactive while fields are set, because Awake and OnEnable of a component
        // on an inactive object run only once it is activated.
        car.SetActive(false);
        var headLights = car.AddComponent<HeadLights>();
        headLights.lights = new[] { scene.Add<Light>("Left", car.transform), scene.Add<Light>("Right", car.transform) };
        foreach (Light light in headLights.lights)
            light.gameObject.AddComponent<LensFlare>();
        headLights.lightOff = scene.Make("Off Sprite", car.transform);
        headLights.lightNear = scene.Make("Near Sprite", car.transform);
        headLights.lightFar = scene.Make("Far Sprite", car.transform);
        car.SetActive(true);
        Light left = headLights.lights[0];

        // Only the left light is inspected; the cycle goes off, then near (range 30, intensity 3,
        // flare 0.4), then far (range 50, intensity 8, flare 0.6).
        Assert.Equal(HeadLights.LightStates.OFF, headLights.lightState);
        Assert.False(left.enabled || left.GetComponent<LensFlare>().enabled);
        Assert.True(headLights.lightOff.activeSelf);
        headLights.ChangeLight();
        Assert.Equal((30f, 3f, 0.4f, true), (left.range, left.intensity, left.GetComponent<LensFlare>().brightness, left.enabled));
        Assert.True(headLights.lightNear.activeSelf && !headLights.lightOff.activeSelf);
        headLights.ChangeLight();
        Assert.Equal((50f, 8f, 0.6f, true), (left.range, left.intensity, left.GetComponent<LensFlare>().brightness, left.enabled));
        Assert.True(headLights.lightFar.activeSelf && !headLights.lightNear.activeSelf);
    }

    [Fact]
    public void TheHornSoundsWhileHeld()
    {
        GameObject horn = scene.Make("Horn");
        horn.AddComponent<AudioSource>().clip = GameScene.Clip("horn");
        var button = horn.AddComponent<HornButton>();
        // The sound starts on press and stops on release, each checked after one frame.
        button.OnPointerDown(new PointerEventData());
        Frames();
        Assert.True(horn.GetComponent<AudioSource>().isPlaying);
        button.OnPointerUp(new PointerEventData());
        Frames();
        Assert.False(horn.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void OpenUrlOpensItsLink()
    {
        var openUrl = scene.Add<OpenUrl>("More Games");
        openUrl.link = "https://example.com/more-games";
        // Output captures the console, so the test expects OpenLink to print its link there.
        Assert.Contains("https://example.com/more-games", Output(openUrl.OpenLink));
    }

    [Fact]
    public void DrivingHelpersSetSnowKostilVelocityAndCamera()
    {
        var snow = scene.Add<SnowTrigger>("Snow");
        // Enter and Exit send the trigger messages directly, with a collider whose tag the trigger
        // checks.
        Enter(snow, Tagged("head"));
        Assert.True(scene.game.inSnow);
        Exit(snow, Tagged("head"));
        Assert.False(scene.game.inSnow);

        var force = scene.Add<kostilTrigerForce>("Kostil Trigger");
        // Master is set by hand, yet the flag is read back through the static UIMaster instance.
        force.Master = scene.ui;
        Enter(force, Tagged("kostil"));
        Assert.True(UIMaster.instance.kostilActivate);
        Exit(force, Tagged("kostil"));
        Assert.False(UIMaster.instance.kostilActivate);

        var cameraObject = scene.Make("Car Camera");
        // The object is deactivated while wiring so the component's start-up sees CarCamera
        // assigned; one frame later the camera should read distance 13 and height 7.
        cameraObject.SetActive(false);
        var kostilCamera = cameraObject.AddComponent<kostilCamera>();
        kostilCamera.CarCamera = cameraObject.AddComponent<RCCCarCamera>();
        cameraObject.SetActive(true);
        Frames();
        Assert.Equal((13f, 7f), (kostilCamera.CarCamera.distance, kostilCamera.CarCamera.height));

        GameObject body = scene.Make("Body");
        body.SetActive(false);
        var kostil = body.AddComponent<kostilBody>();
        kostil.SelfRigidbody = body.AddComponent<Rigidbody>();
        kostil.SelfRigidbody.velocity = new Vector3(0.4f, 0, 0);
        body.SetActive(true);
        Frames();
        // The velocity of 2 is set after the first frame, yet the expected x is 0.4 × 0.81 =
        // 0.324, so the result must derive from the 0.4 seen at start-up.
        kostil.SelfRigidbody.velocity = new Vector3(2, 0, 0);
        Frames(2);
        Near(new Vector3(0.4f * 0.81f, 0, 0), kostil.SelfRigidbody.velocity);
    }

    [Fact]
    public void TerrainNoiseRaisesAndLowersHeights()
    {
        foreach (bool fractalForm in new[] { false, true })
        {
            // The rect starts at (10, 20) with size 32, so the loops below run x 10–41 and z 20–51
            // in world cells.
            var rect = new ErosionBrushPlugin.CoordRect(10, 20, 32, 32);
            ErosionBrushPlugin.Matrix heights = new(rect), cliffs = new(rect), sediments = new(rect);
            // Both forms run: named intensity and maxHeight arguments on one pass, and positional
            // arguments with 0.5 on the other.
            if (fractalForm)
                ErosionBrushPlugin.Noise.NoiseIteration(heights, cliffs, sediments, 16, intensity: 50, maxHeight: 100);
            else
                ErosionBrushPlugin.Noise.NoiseIteration(heights, cliffs, sediments, 16, 50, 0.5f, 100);
            int raised = 0, lowered = 0;
            for (int x = 10; x < 42; x++)
                for (int z = 20; z < 52; z++)
                {
                    // Heights are scaled by maxHeight 100; a height of 0.02 gives noise 2, so
                    // cliffs should hold 0.2 and sediments 0.
                    float noise = heights[x, z] * 100;
                    Assert.Equal(noise > 0 ? noise * 0.1f : 0, cliffs[x, z], 0.0001);
                    Assert.Equal(noise < 0 ? -noise * 0.1f : 0, sediments[x, z], 0.0001);
                    raised += noise > 0 ? 1 : 0;
                    lowered += noise < 0 ? 1 : 0;
                }
            // Both signs must occur, so a noise pass that only raises or only lowers the terrain
            // fails.
            Assert.True(raised > 0 && lowered > 0);
        }
        Assert.InRange(ErosionBrushPlugin.Noise.Fractal(3, 7, 16), 0, 1);

        // global:: selects the top-level Noise, not the plugin's Noise class used above.
        var noiseOverTime = new global::Noise(1);
        float first = noiseOverTime.Update();
        // A 0.5 s frame between the two updates must change the value while keeping it within -1
        // to 1.
        Frames(1, 0.5f);
        float second = noiseOverTime.Update();
        Assert.InRange(first, -1, 1);
        Assert.InRange(second, -1, 1);
        Assert.NotEqual(first, second);
    }
}
