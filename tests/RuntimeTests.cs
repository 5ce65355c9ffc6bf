/*
 * Checks the Wallpaper scene's work from frame to frame: the gyroscope turning Setting and
 * clamping to rotateRange, layers moving against Setting, layer values handed to the shader
 * material, the camera intro, and a finger dragging the particle. Frames run either through
 * Host.Step commands such as gyro and drag or directly through PlayerLoop.Frame and
 * PlayerLoop.Touch.
 */
using UnityEngine;
using Xunit;

public class RuntimeTests : HostTest
{
    [Fact]
    public void GyroTurnsSettingEachFixedStep()
    {
        Host.Start("Wallpaper");
        // With no gyroRate preference stored, the gyroscope updates every 1/60 second.
        Near(1 / 60f, Input.gyro.updateInterval);
        Host.Step("gyro -0.01 -0.02 0");
        Vector3 angles = GameObject.Find("Setting").transform.localEulerAngles;
        Near(1, angles.x);
        // Euler angles read back between 0 and 360, so a turn of -0.5 on y shows as 359.5.
        Near(359.5f, angles.y);
    }

    [Fact]
    public void GyroClampsToRotateRangeBothWays()
    {
        Host.Start("Wallpaper");
        Host.Step("gyro 0.5 -0.3 0");
        // The default range of 5 caps x at 5 and y at half of that, 2.5.
        Assert.Equal(new Vector3(5, 2.5f, 0), GameObject.Find("Setting").transform.localEulerAngles);
        Host.Step("gyro -0.5 0.3 0");
        // The other way the caps are -5 and -2.5, read as 355 and 357.5.
        Assert.Equal(new Vector3(355, 357.5f, 0), GameObject.Find("Setting").transform.localEulerAngles);
        // With the range widened to 30, the first step moves x from -5 to -25 and y from -2.5 to
        // -12.5, still inside; the second step stops at the new caps of -30 and -15.
        Get<gyroscope>("Setting").rotateRange = 30;
        Host.Step("gyro -0.2 0.4 0");
        Near(335, GameObject.Find("Setting").transform.localEulerAngles.x);
        Near(347.5f, GameObject.Find("Setting").transform.localEulerAngles.y);
        Host.Step("gyro -0.2 0.4 0");
        Assert.Equal(new Vector3(330, 345, 0), GameObject.Find("Setting").transform.localEulerAngles);
    }

    [Fact]
    public void WithoutGyroscopeSettingStaysStill()
    {
        // Without gyroscope support, Setting never turns.
        SystemInfo.supportsGyroscope = false;
        Host.Start("Wallpaper");
        Host.Step("gyro 0.5 -0.3 0");
        Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Setting").transform.localEulerAngles);
    }

    [Fact]
    public void LayersMoveAgainstSettingReadAsNegative()
    {
        Host.Start("Wallpaper");
        Get<MoveSpeed>("Middle").speed = 2;
        Get<MoveSpeed>("Middle").rotationSpeed = 3;
        Host.Step("gyro -0.03 0.04 0");
        Transform middle = GameObject.Find("Middle").transform;
        // Above 300 means Setting has turned a little below zero on x.
        Assert.True(GameObject.Find("Setting").transform.localEulerAngles.x > 300);
        // The layer reads that angle as a signed number, so with speed 2 its x ends at -4, twice
        // the -2 passed in _CameraVector.x.
        Near(-4, middle.localPosition.x);
        Near(-1.8f, middle.localPosition.y);
        // Depth is left alone at the resting 0.5.
        Near(0.5f, middle.localPosition.z);
        // A rotationSpeed of 3 gives a turn of 6 on y.
        Near(6, middle.localEulerAngles.y);
        Vector2 cameraVector = Get<Renderer>("Middle").material.GetVector("_CameraVector");
        // _CameraVector gets the signed angles, -2 and -1.5, not their 0 to 360 readings.
        Near(-2, cameraVector.x);
        Near(-1.5f, cameraVector.y);
    }

    [Fact]
    public void LayersHandTheirValuesToTheShader()
    {
        Host.Start("Wallpaper");
        // Loading the built-in wallpaper supplies the back texture checked as _BlendTex.
        Host.Step("LoadLocalResource1 ZHENGZE");
        NewBehaviourScript top = Get<NewBehaviourScript>("Top");
        top.gain = 0.4f;
        top.WeakFactor = 0.2f;
        top.screenPos = new Vector2(3, 4);
        // One frame is enough for the new field values to reach the material.
        PlayerLoop.Frame(0.02f);
        Material mat = Get<Renderer>("Top").material;
        // gain goes to _Gain, WeakFactor to _Weaken and screenPos to _ScreenPos.
        Assert.Equal(0.4f, mat.GetFloat("_Gain"));
        Assert.Equal(0.2f, mat.GetFloat("_Weaken"));
        Assert.Equal(4, mat.GetVector("_ScreenPos").y);
        Assert.Equal("back", mat.GetTexture("_BlendTex").name);
    }

    [Fact]
    public void IntroEasesCameraInThenDisablesItself()
    {
        Host.Start("Wallpaper");
        Transform camera = GameObject.Find("Main Camera").transform;
        // Right after start, the intro tween has moved the camera only part of the way toward -2.
        Assert.InRange(camera.position.z, -1.9999f, -1.99f);
        Assert.True(Get<Intro>("Main Camera").enabled);
        // Three frames of 1/60 second, 0.05 in all, bring the camera exactly to -2.
        for (int i = 0; i < 3; i++)
            PlayerLoop.Frame(1 / 60f);
        Assert.Equal(new Vector3(0, 0, -2), camera.position);
        Assert.Equal(-2, Get<Intro>("Main Camera").beforePosition.z);
        // Once there, Intro records the position in beforePosition and turns itself off.
        Assert.False(Get<Intro>("Main Camera").enabled);
    }

    [Fact]
    public void FingerDragsParticle()
    {
        Host.Start("Wallpaper");
        // A touch starts the particle playing.
        PlayerLoop.Touch(true);
        Assert.True(Get<ParticleSystem>("Particle").isPlaying);
        PlayerLoop.Touch(false);
        // The drag from 540, 960 to 740, 1160 leaves the particle under the finger's last point.
        Host.Step("drag 540 960 740 1160");
        Vector3 particle = GameObject.Find("Particle").transform.position;
        Vector3 screen = Camera.main.WorldToScreenPoint(particle);
        Near(740, screen.x);
        Near(1160, screen.y);
        // Screen depth 2 from a camera at z -2 puts the particle on z 0.
        Near(2, screen.z);
        Assert.Equal(0, particle.z);
        // After the drag ends, the particle is stopped.
        Assert.False(Get<ParticleSystem>("Particle").isPlaying);
    }
}
