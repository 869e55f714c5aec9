using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game in a console: loads the scenes, runs simulated frames of 1/60 s
/// and turns the player's commands into clicks and drags. Commands, one a line: a number clicks
/// that button, "drag DX" drags the mouse DX pixels, "wait S" runs S more seconds.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 60;
    static bool quit;

    public static void Main(string[] args)
    {
        Scenes.Register(args.Length > 0 ? args[0] : Scenes.DefaultStory);
        Application.quitting += () => quit = true;
        SceneManager.LoadScene(0);
        Engine.Step(FrameTime);
        Console.WriteLine(Screen());
        string command = "";
        while (!quit && command != null)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Button[] buttons = Buttons();
            if (words.Length == 1 && int.TryParse(words[0], out int number) && number >= 1 && number <= buttons.Length)
            {
                Click(buttons[number - 1]);
            }
            else if (words.Length == 2 && words[0] == "drag" && int.TryParse(words[1], out int dx))
            {
                Drag(dx);
            }
            else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
            {
                Run(seconds);
            }
            else if (words.Length > 0)
            {
                Console.WriteLine("Commands: a button's number, drag DX, wait S");
            }
            Settle();
            Console.WriteLine(quit ? "The game has quit." : Screen());
            command = quit ? null : Console.ReadLine();
        }
    }

    public static void Run(float seconds)
    {
        for (float t = 0; t < seconds && !quit; t += FrameTime)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>
    /// Runs frames until the screen stops changing and nothing waits, two simulated minutes at
    /// most.
    /// </summary>
    public static void Settle()
    {
        string last = null;
        for (int frame = 0; frame < 7200 && !quit; frame++)
        {
            Engine.Step(FrameTime);
            string screen = Screen("R");
            if (screen == last && !Engine.Busy)
            {
                return;
            }
            last = screen;
        }
    }

    /// <summary>
    /// A press and a release with no move. The release reaches the button before the frame's
    /// updates, as Unity's event system does.
    /// </summary>
    public static void Click(Button button)
    {
        Input.SetMouseButton(0, true);
        Engine.Step(FrameTime);
        Release(button);
    }

    /// <summary>
    /// Presses the mouse, moves it DX pixels over five frames and releases it, over the button
    /// if one is given.
    /// </summary>
    public static void Drag(int dx, Button over = null)
    {
        Vector3 start = Input.mousePosition;
        Input.SetMouseButton(0, true);
        Engine.Step(FrameTime);
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = new Vector3(start.x + dx * i / 5, start.y, 0);
            Engine.Step(FrameTime);
        }
        Release(over);
    }

    static void Release(Button over)
    {
        Input.SetMouseButton(0, false);
        if (over)
        {
            over.onClick.Invoke();
        }
        Engine.Step(FrameTime);
    }

    public static Button[] Buttons()
    {
        return UnityEngine.Object.FindObjectsOfType<Button>();
    }

    /// <summary>
    /// Every active text, the active buttons numbered with their labels, and the poll bars'
    /// heights in the given format.
    /// </summary>
    public static string Screen(string heightFormat = "0")
    {
        StringBuilder screen = new StringBuilder($"--- scene {SceneManager.GetActiveScene().buildIndex} ---\n");
        Button[] buttons = Buttons();
        Text[][] labels = buttons.Select(b => b.GetComponentsInChildren<Text>()).ToArray();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Except(labels.SelectMany(l => l)).Where(t => t.text.Trim() != ""))
        {
            screen.AppendLine(text.text.Trim());
        }
        for (int i = 0; i < buttons.Length; i++)
        {
            string label = string.Join(" ", labels[i].Select(t => t.text).Where(t => t != ""));
            ActiveCard holder = buttons[i].transform.parent?.GetComponent<ActiveCard>();
            screen.AppendLine($"[{i + 1}] {label}" + (holder ? $"  (x {holder.location.localPosition.x}, scale {holder.location.localScale.x})" : ""));
        }
        foreach (string bar in new[] { "Red", "Blue", "Red Bar", "Blue Bar" })
        {
            GameObject found = GameObject.Find(bar);
            if (found)
            {
                screen.AppendLine($"{bar}: {((RectTransform)found.transform).sizeDelta.y.ToString(heightFormat)}");
            }
        }
        return screen.ToString();
    }
}
