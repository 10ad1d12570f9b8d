/*
 * Exercises the scene's helper scripts: camera shake, fog, flipped normals, rotator, haptics,
 * scene loading, screen adaptation, system info parsing and real-time waits. Shake is judged by
 * whether the shaker camera's local position leaves zero and later returns to it.
 */
using System.Collections;
using System.Globalization;
using System.Linq;
using EZCameraShake;
using PelvoRa;
using PelvoRa.Tools;
using UnityEngine;
using Xunit;

public class ScriptsTests : Fixture
{
    /// <summary>
    /// Shake offsets this transform's local position, so zero means the camera is at rest.
    /// </summary>
    static Transform Camera => CameraShaker.Instance.transform;

    [Fact]
    public void ShiftKeyShakesCameraOnce()
    {
        // LeftShift starts a single shake that has died out five seconds later.
        Run("key LeftShift", "wait 0.5");
        Assert.NotEqual(Vector3.zero, Camera.localPosition);
        Run("wait 5");
        Assert.Equal(Vector3.zero, Camera.localPosition);
    }

    [Fact]
    public void ShakeByDistanceFadesWithDistance()
    {
        // At distance 1 the source moves the camera. At distance 10 no offset remains 0.1 seconds
        // later.
        Run("move ShakeSource 0 0 1", "wait 0.5");
        Assert.NotEqual(Vector3.zero, Camera.localPosition);
        Run("move ShakeSource 0 0 10", "wait 0.1");
        Assert.Equal(Vector3.zero, Camera.localPosition);
    }

    [Fact]
    public void PlayerInTriggerShakesCamera()
    {
        Play(0);
        // The shake lasts while the player stays in the zone and has faded 3.5 seconds after
        // leaving. A second entry starts it again.
        Run("trigger ShakeZone Player", "wait 1");
        Assert.NotEqual(Vector3.zero, Camera.localPosition);
        Run("untrigger ShakeZone Player", "wait 3.5");
        Assert.Equal(Vector3.zero, Camera.localPosition);
        Run("trigger ShakeZone Player", "wait 1");
        Assert.NotEqual(Vector3.zero, Camera.localPosition);
    }

    [Fact]
    public void FogOffRestoresSceneFogAfterRender()
    {
        // Fog is switched off here, yet one engine step later it is on again, so this off state
        // does not survive a frame.
        RenderSettings.fog = false;
        Engine.Step();
        Assert.True(RenderSettings.fog);
    }

    [Fact]
    public void ReverseNormalsTurnsStadiumInsideOut()
    {
        // Every normal must point forward, and the first submesh must hold exactly the index order
        // 2,0,1,3,2,1.
        Mesh Stadium = GameObject.Find("Stadium").GetComponent<MeshFilter>().mesh;
        Assert.All(Stadium.normals, Normal => Assert.Equal(Vector3.forward, Normal));
        Assert.Equal(new[] { 2, 0, 1, 3, 2, 1 }, Stadium.GetTriangles(0));
    }

    [Fact]
    public void RotatorTurnsCupAndResetsOnEnable()
    {
        // Yaw starts at 30. Half a second after the bonus tap it lies in 126–138, a turn of about
        // 96–108 degrees. Disabling and re-enabling the window brings it back to 30.
        Ui.CupPoint.transform.eulerAngles = new Vector3(0, 30, 0);
        Play();
        Lose();
        Run("tap Interface.GetBonusMoney", "wait 0.5");
        Assert.InRange(Ui.CupPoint.transform.eulerAngles.y, 126f, 138f);
        Ui.CupWindow.SetActive(false);
        Ui.CupWindow.SetActive(true);
        Assert.Equal(30f, Ui.CupPoint.transform.eulerAngles.y, 0.01f);
    }

    [Fact]
    public void TapticButtonsStayShownOnPhoneWithHaptics()
    {
        // After the toggle, buttons 1 and 3 must be active and button 0 hidden.
        Run("tap Interface.ChangeTapticSet");
        Assert.True(Ui.TapticButtons[1].activeSelf && Ui.TapticButtons[3].activeSelf);
        Assert.False(Ui.TapticButtons[0].activeSelf);
    }

    [Theory]
    [InlineData(1.5f, "Light")]
    [InlineData(3.5f, "Midium")]
    [InlineData(5f, "Heavy")]
    public void SampleBallHapticFollowsImpact(float Speed, string Feedback)
    {
        // The speed is formatted with the invariant culture so the command reads a decimal point.
        // The log must hold the sound, hit and taptic lines in that order: 1.5 gives Light, 3.5
        // Midium, 5 Heavy. Carriage returns are stripped so the match holds with either line
        // ending.
        Run("collide SampleBall Floor " + Speed.ToString(CultureInfo.InvariantCulture));
        Assert.Contains($"sound: SampleHit {Speed}\nhit :{Speed}\ntaptic: {Feedback}", Printed.Replace("\r", ""));
    }

    [Fact]
    public void SceneLoadButtonLoadsOnceAfterReenable()
    {
        // Turning the owner off and on before the click must still leave only one load line.
        GameObject Owner = GameObject.Find("SceneLoadButton");
        Owner.SetActive(false);
        Owner.SetActive(true);
        Run("click SceneLoadButton");
        Assert.Single(Printed.Split('\n'), Line => Line.Trim() == "load scene: Sample");
    }

    [Theory]
    [InlineData(1920, 135f, 1f)]
    [InlineData(2436, 120f, 0.87f)]
    public void MenuIconsAndLinesFitScreenShape(int Height, float Size, float Scale)
    {
        // Height is set before Build so the adapter reads it. A height of 1920 keeps icons at 135
        // and line scale at 1; 2436 gives 120 and 0.87.
        Screen.height = Height;
        Build();
        iPhoneXAdapter Adapter = Ui.MenuWindow.GetComponent<iPhoneXAdapter>();
        Assert.All(Adapter.Icons, Icon => Assert.Equal(new Vector2(Size, Size), Icon.sizeDelta));
        Assert.All(Adapter.Lines, Line => Assert.Equal(Scale, Line.localScale.x, 0.001f));
    }

    [Theory]
    [InlineData("Android OS 6.0.1 / API-23 (MMB29M/2787413)", DataStorage.SystemType.Android, 6f)]
    [InlineData("Android OS API-30", DataStorage.SystemType.Android, 8.1f)]
    [InlineData("iPhone OS 12.1.2", DataStorage.SystemType.iOS, 12.1f)]
    public void SystemInfoReadsSystemAndVersion(string Os, DataStorage.SystemType Kind, float Version)
    {
        // German culture writes decimals with a comma, so parsing must not depend on culture.
        // "6.0.1 / API-23" reads as 6, "API-30" alone as 8.1, and "12.1.2" as 12.1. Version + 0.1
        // must fail, and a false third argument must pass. The culture is reset afterward for
        // later tests.
        SystemInfo.operatingSystem = Os;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Assert.True(xSystemInfo.SystemIs(Kind, Version));
        Assert.False(xSystemInfo.SystemIs(Kind, Version + 0.1f));
        Assert.True(xSystemInfo.SystemIs(Kind, Version, false));
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void RealTimeWaitEndsWhileTimeIsStopped()
    {
        // timeScale 0 halts scaled time, yet the waiter finishes between 0.45 and 0.55 seconds of
        // real time.
        bool Done = false;
        IEnumerator Waiter()
        {
            yield return xCoroutine.WaitForRealTime(0.5f);
            Done = true;
        }
        Time.timeScale = 0;
        Ui.StartCoroutine(Waiter());
        Run("wait 0.45");
        Assert.False(Done);
        Run("wait 0.1");
        Assert.True(Done);
    }
}
