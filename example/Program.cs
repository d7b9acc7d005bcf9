/*
 * Runs the example outside Unity: RegisterScenes stores a builder per scene in PlayerLoop.Scenes,
 * and Main loads Init and then calls PlayerLoop.Frame forever, paced to one frame per 20 ms. A
 * background thread queues console lines. The main thread drains them before each frame into
 * Click, which acts on the named object according to the components it has. Builders run inside a
 * frame before Awake, so the fields they set are ready for Awake and Start.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: creates each scene's objects, as the scene files would, and runs
/// a frame each 0.02 s. A typed line clicks the object of that name.
/// </summary>
public static class Program
{
    public static void RegisterScenes()
    {
        PlayerLoop.Scenes["Init"] = () =>
        {
            new GameObject("PythonComunication").AddComponent<PythonComunication>();
            new GameObject("Start").AddComponent<CambiarEscena>().nameScene = "Flechas";
            var stimulus = new GameObject("Stimulus");
            stimulus.AddComponent<ImageBlink>().targetImage = stimulus.AddComponent<Image>();
        };
        PlayerLoop.Scenes["Flechas"] = () =>
        {
            var manager = new GameObject("GameManager").AddComponent<GameManager>();
            manager.gameObject.AddComponent<AudioSource>();
            manager.leftArrow = Arrow("left");
            manager.rightArrow = Arrow("right");
            manager.upArrow = Arrow("up");
            manager.downArrow = Arrow("down");
            manager.leftFrame = Frame("leftFrame");
            manager.rightFrame = Frame("rightFrame");
            manager.upFrame = Frame("upFrame");
            manager.downFrame = Frame("downFrame");
        };
        PlayerLoop.Scenes["Feedback"] = () =>
        {
            // Only this object carries the Player tag; Click hands its transform to Killzone in a
            // faked collision.
            new GameObject("Cube") { tag = "Player" }.AddComponent<CubeRoll>();
            new GameObject("Killzone").AddComponent<killzone>();
        };
    }

    // An opaque arrow image that loads Feedback when clicked.
    static Image Arrow(string direction)
    {
        var arrow = new GameObject(direction);
        arrow.AddComponent<ArrowController>().direction = direction;
        return arrow.AddComponent<Image>();
    }

    // A red frame, clear until the trial shows it.
    static Image Frame(string name)
    {
        var frame = new GameObject(name).AddComponent<Image>();
        frame.color = new Color(1f, 0f, 0f, 0f);
        return frame;
    }

    public static void Click(string name)
    {
        // An unknown name gives null and the line is ignored; a found object is checked for all
        // three kinds, so one carrying several gets each action.
        var clicked = GameObject.Find(name);
        if (clicked == null) return;
        var arrow = clicked.GetComponent<ArrowController>();
        if (arrow != null) arrow.OnArrowClick();
        var button = clicked.GetComponent<CambiarEscena>();
        if (button != null) button.cambiarEscena(button.nameScene);
        if (clicked.GetComponent<killzone>() != null)
            clicked.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Cube").transform));
    }

    public static void Main()
    {
        RegisterScenes();
        SceneManager.LoadScene("Init");
        var lines = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            // ReadLine blocks, so it runs on its own thread and hands lines over through the
            // queue; reading stops at end of input.
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line.Trim());
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        for (long frame = 1; ; frame++)
        {
            while (lines.TryDequeue(out var line)) Click(line);
            PlayerLoop.Frame();
            // Frame n is due n × 20 ms after start, so a late frame is not waited for and the next
            // sleeps less: frame 3 ending at 47 ms sleeps 13 ms.
            long wait = frame * 20 - clock.ElapsedMilliseconds;
            if (wait > 0) Thread.Sleep((int)wait);
        }
    }
}
