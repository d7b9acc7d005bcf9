/*
 * Drives the example's scenes through PlayerLoop directly, calling Frame in loops instead of
 * waiting, so each call advances game time by 0.02 s. SetUp registers the scenes, binds a UDP
 * socket on loopback port 8001 to receive what the game sends, and loads Init. TearDown destroys
 * the PythonComunication instance and closes that socket. Helpers write and read the cube's place
 * and move direction through PlayerPrefs and collect the received event codes. The scene table,
 * objects and prefs are static and outlive each test, so tests that depend on the cube's place set
 * it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Each job through the example's scenes and the player loop, frames run without waiting; a socket
/// on 8001 plays the Python side.
/// </summary>
public class JobsTests
{
    UdpClient python;

    [SetUp]
    public void SetUp()
    {
        Program.RegisterScenes();
        python = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8001));
        Load("Init");
    }

    [TearDown]
    public void TearDown()
    {
        if (PythonComunication.instance != null) Object.Destroy(PythonComunication.instance.gameObject);
        python.Close();
    }

    /// <summary>
    /// Load runs one frame, so on return the scene's objects exist and have had Awake, Start and
    /// one Update.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        PlayerLoop.Frame();
    }

    static void Seconds(float seconds)
    {
        // Round turns a time into whole frames: 2.5 s gives 125 frames and 0.02 s gives 1.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) PlayerLoop.Frame();
    }

    static void SetPlace(float x, string direction)
    {
        PlayerPrefs.SetFloat("PosX", x);
        PlayerPrefs.SetFloat("PosY", 0.5f);
        PlayerPrefs.SetFloat("PosZ", 0f);
        PlayerPrefs.SetString("MoveDirection", direction);
    }

    static float[] Place() => new[] { PlayerPrefs.GetFloat("PosX"), PlayerPrefs.GetFloat("PosY"), PlayerPrefs.GetFloat("PosZ") };

    // The event codes that arrived, without their time stamps.
    List<string> Codes()
    {
        var codes = new List<string>();
        // Each datagram is one event written as code-stamp; Split('-')[0] keeps the code. Reading
        // stops when Available is 0, so only what has already arrived is taken, and it is drained
        // for the next call.
        var from = new IPEndPoint(IPAddress.Any, 0);
        while (python.Available > 0) codes.Add(Encoding.UTF8.GetString(python.Receive(ref from)).Split('-')[0]);
        return codes;
    }

    static readonly string[] Directions = { "up", "down", "left", "right" };

    [Test]
    public void SendDataReachesPythonAndDestroyFreesThePort()
    {
        // Without the timeout, a missing datagram would block Receive forever; with it, the test
        // fails after 2 s.
        python.Client.ReceiveTimeout = 2000;
        var from = new IPEndPoint(IPAddress.Any, 0);
        PythonComunication.instance.SendData("417-09:15:02.123.");
        Assert.AreEqual("417-09:15:02.123.", Encoding.UTF8.GetString(python.Receive(ref from)));

        // The new component can send only once the first one's socket is gone; the Frame runs its
        // Awake and Start before instance is used.
        Object.Destroy(PythonComunication.instance.gameObject);
        new GameObject("PythonComunication").AddComponent<PythonComunication>();
        PlayerLoop.Frame();
        PythonComunication.instance.SendData("431");
        Assert.AreEqual("431", Encoding.UTF8.GetString(python.Receive(ref from)));
    }

    [Test]
    public void RollRightMovesOneStepAndNoneStays()
    {
        SetPlace(0f, "right");
        Load("Feedback");
        Seconds(2.5f);
        Assert.That(Place(), Is.EqualTo(new[] { 1f, 0.5f, 0f }).Within(1e-4));
        Assert.That(Codes().Take(3), Is.EqualTo(new[] { "426", "430", "431" }));
        Assert.IsNotNull(GameObject.Find("GameManager"));

        // The earlier Codes call drained the first load's codes, so Take(2) sees only codes from
        // this second load.
        PlayerPrefs.SetString("MoveDirection", "none");
        Load("Feedback");
        Seconds(2.5f);
        Assert.That(Place(), Is.EqualTo(new[] { 1f, 0.5f, 0f }).Within(1e-4));
        Assert.That(Codes().Take(2), Is.EqualTo(new[] { "432", "433" }));
    }

    [Test]
    public void ArrowClickSavesItsDirectionAndLoadsFeedback()
    {
        Load("Flechas");
        Program.Click("up");
        // Click only requests the load; this Frame performs it, so Cube exists afterwards.
        PlayerLoop.Frame();
        Assert.AreEqual("up", PlayerPrefs.GetString("MoveDirection"));
        Assert.IsNotNull(GameObject.Find("Cube"));
    }

    [Test]
    public void CambiarEscenaResetsAndLoadsTheNamedScene()
    {
        SetPlace(3f, "left");
        Program.Click("Start");
        PlayerLoop.Frame();
        Assert.That(Place(), Is.EqualTo(new[] { 0f, 0.5f, 0f }));
        Assert.AreEqual("none", PlayerPrefs.GetString("MoveDirection"));
        Assert.IsNotNull(GameObject.Find("GameManager"));
    }

    [Test]
    public void KillzoneResetsOnlyForThePlayer()
    {
        SetPlace(3f, "left");
        Load("Feedback");
        var cube = GameObject.Find("Cube");
        // A collision from an untagged object must leave the prefs as they were set.
        GameObject.Find("Killzone").SendMessage("OnCollisionEnter", new Collision(new GameObject("Ball").transform));
        PlayerLoop.Frame();
        Assert.AreEqual("left", PlayerPrefs.GetString("MoveDirection"));

        Program.Click("Killzone");
        PlayerLoop.Frame();
        Assert.That(Place(), Is.EqualTo(new[] { 0f, 0.5f, 0f }));
        Assert.AreEqual("none", PlayerPrefs.GetString("MoveDirection"));
        // The reset reloaded the scene, so Find returns a new Cube rather than the destroyed one.
        Assert.AreNotSame(cube, GameObject.Find("Cube"));
    }

    [Test, Timeout(60000)]
    public void ImageBlinksAfterTwoSecondsUntilStopped()
    {
        var stimulus = GameObject.Find("Stimulus");
        var image = stimulus.GetComponent<Image>();
        // 1.98 s leaves the image opaque; one more frame reaches 2 s and clears it.
        Seconds(1.98f);
        Assert.AreEqual(1f, image.color.a);
        Seconds(0.02f);
        Assert.AreEqual(0f, image.color.a);
        // 8 Hz: each 0.125 s, the first frame on or after it.
        Seconds(0.12f);
        Assert.AreEqual(0f, image.color.a);
        Seconds(0.02f);
        Assert.AreEqual(1f, image.color.a);

        stimulus.GetComponent<ImageBlink>().StopBlinking();
        // 0.14 s is longer than one 0.125 s period, so a blink still running would have changed
        // alpha.
        Seconds(0.14f);
        Assert.AreEqual(1f, image.color.a);

        // Half clear when blinking begins: it turns opaque, then blinks on.
        image.color = new Color(1f, 1f, 1f, 0.5f);
        stimulus.GetComponent<ImageBlink>().StartBlinking();
        Seconds(2.02f);
        Assert.AreEqual(1f, image.color.a);
    }

    // From Flechas' load: learns the target from the frame code (419 up to 422 right), answers as
    // Python and runs until the trial's 8 s are up.
    List<string> Trial(Func<string, string> answer, out string target)
    {
        Seconds(3.1f);
        var codes = Codes();
        // Subtracting 419 indexes Directions, whose order must match the codes; Last picks the
        // latest frame code received.
        target = Directions[codes.Select(int.Parse).Last(c => c >= 419 && c <= 422) - 419];
        var manager = GameObject.Find("GameManager").GetComponent<GameManager>();
        string direction = answer(target);
        byte[] choice = Encoding.UTF8.GetBytes(direction);
        // The answer goes by UDP to port 8000. No frames run while the loop waits up to 200 × 10
        // ms, so manager.direction must be set outside PlayerLoop.Frame.
        python.Send(choice, choice.Length, "127.0.0.1", 8000);
        for (int i = 0; i < 200 && manager.direction != direction; i++) Thread.Sleep(10);
        Seconds(6f);
        Assert.IsNotNull(GameObject.Find("Cube"));
        return codes;
    }

    [Test, Timeout(60000)]
    public void TrialMovesTheCubeOnlyWhenPythonChoosesTheTarget()
    {
        Load("Flechas");
        // An arrow that the scene leaves half clear blinks as well.
        GameObject.Find("up").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
        var codes = Trial(t => t, out string target);
        Assert.That(codes.Take(3), Is.EqualTo(new[] { "416", "417", "418" }));
        Assert.AreEqual(target, PlayerPrefs.GetString("MoveDirection"));

        // Flechas comes back with the count kept: the next trial starts 12 s later, with no 416.
        for (int i = 0; i < 200 && GameObject.Find("GameManager") == null; i++) PlayerLoop.Frame();
        Seconds(12f);
        codes = Trial(t => Directions.First(d => d != t), out target);
        Assert.AreEqual("none", PlayerPrefs.GetString("MoveDirection"));

        // Unanswered, the other 28 of the 30 trials run, then 498 ends the experiment once.
        for (int s = 0; s < 660; s += 20) { Seconds(20f); codes.AddRange(Codes()); }
        Assert.AreEqual(29, codes.Count(c => c == "417"));
        Assert.That(codes, Has.No.Member("416"));
        Assert.AreEqual(1, codes.Count(c => c == "498"));
    }
}
