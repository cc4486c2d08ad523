/*
 * Checks the in-level controls for vehicle 0, the car, vehicle 1, the motorbike, and vehicle 2,
 * the bicycle. It covers the GameManager buttons, the steering modes, the pause clock, scene
 * changes and the volume sliders, then the gizmo, rotor and rear mirror components. Each test
 * enters a level with Play, issues commands through Run, and then reads GameManager fields, named
 * objects, PlayerPrefs or the console log.
 */
using System;
using System.Linq;
using EVP;
using UnityEngine;
using Xunit;

public class ControlTests : GameTest
{
    /// <summary>
    /// Reads the steering value each vehicle's controller holds, so one assertion serves all three
    /// vehicles.
    /// </summary>
    static float Steer(int vehicle) =>
        vehicle == 0 ? Manager.vc.steerInput : vehicle == 1 ? Manager.bike_control.steerAmount : Manager.bicycleControl.Horizontal;

    /// <summary>
    /// True when the vehicle's sound is on, which each vehicle keeps in a different form: an
    /// enabled component, an active object or an unmuted source.
    /// </summary>
    static bool VehicleSound(int vehicle) =>
        vehicle == 0 ? Object("Car").GetComponent<VehicleAudio>().enabled : vehicle == 1 ? Object("EngineSound").activeSelf : !Object("Bicycle").GetComponent<AudioSource>().mute;

    [Theory]
    [InlineData(0, "Car", "carInput 1|carHandrake 0.5|carSteer -1", "VehicleController steer -1 throttle 1 handbrake 0.5")]
    [InlineData(1, "Bike", "bikeAccel 1|bikeReverse 0.5|bikeBrake true|bikeSteer -1", "BikeControl accelFwd 1 accelBack 0.5 steer -1 brake True")]
    [InlineData(2, "BicycleInputManager", "VerticalInput 1|steeringInput -1|BrkaeInput true", "controlHub Horizontal -1 Vertical 0 rearBrakeOn True reverse False")]
    public void TheControlButtonsDriveTheChosenVehicle(int vehicle, string holder, string calls, string input)
    {
        Play(vehicle, 0);
        Run(calls.Split('|').Select(c => "call GameManager " + c).ToArray());
        // The holder must carry exactly one MonoBehaviour, whose ToString lists the input it
        // received; for the bicycle the expected string keeps Vertical at 0 even though
        // VerticalInput 1 was pressed along with the brake.
        Assert.Equal(input, Object(holder).components.Single(c => c is MonoBehaviour).ToString());
    }

    [Fact]
    public void TheBicycleReversesOnlyWhenNearlyStill()
    {
        Play(2, 0);
        // At a forward speed of 0.2 the toggle is refused and at 0.1 it is accepted, so the
        // cut-off lies between them.
        Manager.b_rig.velocity = new Vector3(0, 0, 0.2f);
        Run("call GameManager reverseToggle");
        Assert.False(Manager.bicycleControl.reverse);
        Manager.b_rig.velocity = new Vector3(0, 0, 0.1f);
        Run("call GameManager reverseToggle");
        Assert.True(Manager.bicycleControl.reverse);
    }

    [Theory]
    [InlineData(0, "Car")]
    [InlineData(1, "Bike")]
    [InlineData(2, "Bicycle")]
    public void TheSteeringModesAreSavedShownAndSteerTheVehicle(int vehicle, string name)
    {
        Play(vehicle, 0);
        // Tilt mode is chosen on the objective panel, and after one short step a tilt of 0.3
        // reaches the vehicle.
        Run("call GameManager btnEvents OKObjective", "call GameManager btnEvents Tilt", "tilt 0.3", "wait 0.02");
        Assert.Equal(2, PlayerPrefs.GetInt("SteeringInputValue"));
        Assert.Equal(new[] { "SteeringNormal0", "SteeringNormal1", "SteeringPressed2" }, Manager.btnSteerings.Select(b => b.image.sprite.name));
        Assert.Equal(0.3f, Steer(vehicle));
        Run("call GameManager btnEvents Resume");
        Assert.Equal(new[] { false, false, true }, new[] { "Wheel", "Buttons", "Tilt" }.Select(m => Object(name + m).activeSelf));
        // In wheel mode a wheel reading of -100 gives a steer of -0.5.
        Run("call GameManager btnEvents Steering", "wheel -100", "wait 0.02");
        Assert.Equal(-0.5f, Steer(vehicle));
        // In button mode neither a wheel nor a tilt reading moves the steer, so it stays at the
        // -0.5 left by the wheel.
        Run("call GameManager btnEvents Buttons", "wheel 100", "tilt 1", "wait 0.02");
        Assert.Equal("SteeringPressed1", Manager.btnSteerings[1].image.sprite.name);
        Assert.Equal(-0.5f, Steer(vehicle));
    }

    [Fact]
    public void PauseStopsTheClockAndResumeStartsIt()
    {
        Play(0, 3);
        // Five paused seconds leave the display at 01:59, so the clock stands still while the
        // pause panel is up.
        Run("call GameManager btnEvents OKObjective", "wait 0.02", "call GameManager btnEvents Pause", "wait 5");
        Assert.Equal(("PausePanel", "01:59"), (Panel, TextOf("Timer")));
        Run("call GameManager btnEvents Resume", "wait 1");
        Assert.Equal(("PlayPanel", "01:58"), (Panel, TextOf("Timer")));
    }

    [Fact]
    public void RestartNextAndHomeLoadTheirScenes()
    {
        Play(0, 3);
        Run("call GameManager btnEvents Pause", "call GameManager btnEvents Restart", "wait 0.1");
        Assert.Equal((1f, "Gameplay", "ObjectivePanel"), (Time.timeScale, Scene, Panel));
        Run("call GameManager btnEvents Next", "wait 0.1");
        // The level after index 3 reads as level 5 because the objective text counts levels from
        // one.
        Assert.Equal("Drive the car through every checkpoint of level 5", TextOf("Objective"));
        Run("call GameManager btnEvents Home", "wait 0.1");
        Assert.Equal("Consent", Scene);
        Run("wait 5");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void RateUsAndUnlikeShowTheResultAndMoreAppsOpensTheStorePage()
    {
        Play(0, 3);
        Run("call GameManager btnEvents OKObjective", "call GameManager btnEvents Unlike");
        Assert.Equal("TimeUpPanel", Panel);
        Finish();
        // RateUs and MoreApps leave the complete panel in place, and MoreApps opens both the store
        // page and the SDK's more apps page.
        Run("call GameManager btnEvents RateUs", "call GameManager btnEvents MoreApps");
        Assert.Equal("CompletePanel", Panel);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.drivinggame", Out);
        Assert.Contains("ConsoliAds more apps page opened", Out);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void TheSlidersSaveTheVolumesAndSoundAtTwoTenthsSilencesTheVehicle(int vehicle)
    {
        Play(vehicle, 0);
        // Each set moves a slider and the matching call saves its value. A sound volume of 0.2
        // silences the vehicle and 0.3 turns it back on, so the cut-off lies between them.
        Run("call GameManager btnEvents Pause", "set MusicSlider 0.4", "call GameManager musicSliderChangeValue",
            "set SoundSlider 0.2", "call GameManager soundSliderChangeValue");
        Assert.Equal((0.4f, 0.2f), (PlayerPrefs.GetFloat("MusicVolume"), PlayerPrefs.GetFloat("SoundVolume")));
        Assert.False(VehicleSound(vehicle));
        Run("set SoundSlider 0.3", "call GameManager soundSliderChangeValue");
        Assert.Equal(0.3f, Manager.sound_source.volume);
        Assert.True(VehicleSound(vehicle));
    }

    [Fact]
    public void ARepaintDrawsTheShapesCopiesTheChildScaleAndJoinsThePath()
    {
        Play(0, 0, consent: false);
        GameObject point = Object("CheckPoint1");
        point.AddComponent<SphereCollider>();
        point.GetComponent<BoxCollider>().isTrigger = false;
        // After the gizmos command the checkpoint is drawn as a red cube of size 12 by 6 by 1. It
        // also takes DemoCube's scale, loses the added sphere collider and has its box set back to
        // a trigger.
        Run("gizmos");
        Assert.Contains("Gizmos cube (0.00, 0.00, 100.00) size (12.00, 6.00, 1.00) RGBA(1, 0, 0, 1)", Out);
        Assert.Equal(Object("DemoCube").transform.localScale, point.transform.localScale);
        Assert.Equal(new[] { typeof(BoxCollider) }, point.components.OfType<Collider>().Select(c => c.GetType()));
        Assert.True(point.GetComponent<BoxCollider>().isTrigger);
        Assert.Contains("Gizmos sphere (10.00, 0.00, 50.00) radius 1 RGBA(0, 1, 0, 1)", Out);
        Assert.Contains("Gizmos line (0.00, 0.00, 0.00) to (10.00, 0.00, 50.00)", Out);
    }

    [Theory]
    [InlineData(GizmoShape.Sphere, true, true, typeof(SphereCollider))]
    [InlineData(GizmoShape.None, true, false, typeof(BoxCollider))]
    [InlineData(GizmoShape.Cube, false, true, null)]
    public void EachShapeKeepsOneColliderTypeWithItsTriggerFlag(GizmoShape shape, bool isCollider, bool isTrigger, Type kept)
    {
        Play(0, 0, consent: false);
        GameObject probe = new GameObject("Probe");
        // Both colliders start with the opposite trigger flag, so the check below proves that the
        // repaint set it.
        probe.AddComponent<BoxCollider>().isTrigger = !isTrigger;
        probe.AddComponent<SphereCollider>().isTrigger = !isTrigger;
        DrawGizmos gizmo = probe.AddComponent<DrawGizmos>();
        (gizmo.Shape, gizmo.isCollider, gizmo.isTriggerActive) = (shape, isCollider, isTrigger);
        Run("gizmos");
        Collider[] colliders = probe.components.OfType<Collider>().ToArray();
        // Sphere keeps only a sphere collider, None keeps only a box, and Cube with isCollider
        // false keeps none.
        Assert.Equal(kept == null ? Type.EmptyTypes : new[] { kept }, colliders.Select(c => c.GetType()));
        Assert.All(colliders, c => Assert.Equal(isTrigger, c.isTrigger));
        Assert.All(colliders.OfType<SphereCollider>(), c => Assert.Equal(1, c.radius));
    }

    [Fact]
    public void TheRotorTurnsAboutItsYAxisAtItsSpeed()
    {
        Play(0, 0, consent: false);
        Transform rotor = Object("Rotor").transform;
        rotor.localRotation = Quaternion.Euler(new Vector3(20, 0, 0));
        Run("wait 0.1");
        // A turn of 72 degrees in 0.1 seconds, applied after the starting 20-degree X tilt, means
        // 720 degrees per second about the rotor's own Y axis.
        Quaternion expected = Quaternion.Euler(new Vector3(20, 0, 0)) * Quaternion.Euler(new Vector3(0, 72, 0));
        Assert.Equal(expected.x, rotor.localRotation.x, 4);
        Assert.Equal(expected.y, rotor.localRotation.y, 4);
        Assert.Equal(expected.z, rotor.localRotation.z, 4);
        Assert.Equal(expected.w, rotor.localRotation.w, 4);
    }

    [Fact]
    public void TheRearMirrorLooksAwayFromItsTargetTiltedByItsOffset()
    {
        Play(0, 0, consent: false);
        RearLookAt mirror = Object("RearMirror").GetComponent<RearLookAt>();
        mirror.target.localPosition = new Vector3(3, 1, -10);
        Run("wait 0.02");
        // Expected look direction: from the target toward the mirror, shifted by the mirror's
        // position offset.
        Vector3 look = mirror.transform.localPosition - mirror.target.localPosition + mirror.position;
        Vector3 forward = mirror.transform.localRotation * new Vector3(0, 0, 1);
        Assert.Equal(0, (forward - new Vector3(look.x / look.magnitude, look.y / look.magnitude, look.z / look.magnitude)).magnitude, 4);
    }
}
