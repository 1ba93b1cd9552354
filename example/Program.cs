using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: loads the example scene, then runs the commands read from standard input, one a
/// line, and prints what the scripts log and what `show` prints.
/// </summary>
public static class Program
{
    static ExampleScene s_Scene;

    public static void Main()
    {
        s_Scene = ExampleScene.Load();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
            {
                Console.WriteLine("Cannot run '" + line + "': " + e.Message);
            }
        }
        Console.WriteLine(Host.QuitRequested ? "Quit asked: the application ends." : "End of the commands.");
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Find(string name)
    {
        if (!s_Scene.m_Objects.TryGetValue(name, out GameObject g))
        {
            Console.WriteLine("No object named " + name);
        }
        return g;
    }

    static void Run(string[] w)
    {
        // Le pointeur reste sur un objet de l'interface jusqu'à la commande suivante
        if (w[0] != "show")
        {
            Host.Exit();
        }
        GameObject g;
        switch (w[0])
        {
            case "mouse":
                Host.MoveMouse(new Vector2(Number(w[1]), Number(w[2])));
                break;
            case "press":
            case "release":
                Host.SetMouseButton(w.Length > 1 ? int.Parse(w[1]) : 0, w[0] == "press");
                break;
            case "click":
                Run(new[] { "mouse", w[1], w[2] });
                Run(new[] { "press" });
                Host.SetMouseButton(0, false);
                break;
            case "wheel":
                Host.TurnWheel(Number(w[1]));
                break;
            case "key":
                KeyCode key = Enum.Parse<KeyCode>(w[1]);
                Host.SetKey(key, true);
                Host.Wait(w.Length > 2 ? Number(w[2]) - 1f / 60 : 0);
                Host.Frame();
                Host.SetKey(key, false);
                return;
            case "touch":
                Host.SetFingers(Enumerable.Range(0, (w.Length - 1) / 2).Select(i => new Vector2(Number(w[1 + 2 * i]), Number(w[2 + 2 * i]))).ToArray());
                break;
            case "lift":
                Host.SetFingers();
                break;
            case "ui":
            case "hover":
                if ((g = Find(w[1])) == null)
                {
                    return;
                }
                Host.Enter(g);
                if (w[0] == "ui")
                {
                    Host.Click(g);
                    Host.Exit();
                }
                break;
            case "set":
                string[] path = w[1].Split('.');
                if ((g = Find(path[0])) == null)
                {
                    return;
                }
                Component owner = g.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetField(path[1]) != null);
                FieldInfo field = owner?.GetType().GetField(path[1]);
                if (field == null)
                {
                    Console.WriteLine("No field " + path[1] + " on " + path[0]);
                    return;
                }
                field.SetValue(owner, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, w[2]) : Convert.ChangeType(w[2], field.FieldType, CultureInfo.InvariantCulture));
                return;
            case "wait":
                Host.Wait(Number(w[1]));
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("Unknown command: " + w[0]);
                return;
        }
        Host.Frame();
    }

    static string OnOff(bool on) => on ? "on" : "off";

    static string Shown(string name) => s_Scene.m_Objects[name].activeInHierarchy ? name : null;

    static void Show()
    {
        GameManager gm = s_Scene.m_GameManager;
        Popup popup = gm.m_Popup;
        Console.WriteLine("Shown: " + string.Join(", ", new[] { "LaunchScreen", "MainScreen", "Navigation", "Popup", "AboutWindow" }.Select(Shown).Where(n => n != null)));
        Console.WriteLine("Version: " + gm.m_VersionApp.text);
        Console.WriteLine("Popup: " + popup.m_Title.text + " | " + popup.m_Content.text + " | " + popup.m_BackgroundColorTitle.color);
        Console.WriteLine("Navigation: previous " + gm.m_PreviousButtonSpaceIcon.sprite + ", next " + gm.m_NextButtonSpaceIcon.sprite + ", buttons " + (gm.m_NextButton.interactable ? "take clicks" : "locked"));
        Console.WriteLine("Current space: " + gm.m_CurrentSpace?.m_Title);
        Console.WriteLine("Background: " + gm.m_BackgroundCanvas.GetComponent<UnityEngine.UI.Image>().color);
        foreach (GraniliaSpace space in s_Scene.m_Spaces)
        {
            Vector3 point = s_Scene.m_Camera.WorldToScreenPoint(space.transform.position);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} ({1}): model {2}, visible {3}, alpha {4}, collider {5}, label {6:F2}, screen {7:F0} {8:F0}",
                space.m_Title, space.name, OnOff(space.m_Model.activeSelf), space.m_IsVisible, string.Join(" ", space.m_Materials.Select(m => m.color.a.ToString("F2", CultureInfo.InvariantCulture))),
                OnOff(space.GetComponent<Collider>().enabled), space.m_3DEtiquette.GetComponent<CanvasGroup>().alpha, point.x, point.y));
        }
        Transform camera = s_Scene.m_OrbitalCamera.transform;
        Vector3 emplacement = s_Scene.m_Camera.WorldToScreenPoint(s_Scene.m_Emplacement.transform.position);
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Camera: target {0}, position {1}, yaw {2:F1}, pitch {3:F1}, size {4:F2}; emplacement on screen {5:F0} {6:F0}",
            s_Scene.m_OrbitalCamera.m_Target.position, camera.position, camera.eulerAngles.y, camera.eulerAngles.x, s_Scene.m_Camera.orthographicSize, emplacement.x, emplacement.y));
        Console.WriteLine("Cursor: " + (Host.CursorTexture != null ? "custom" : "default") + "; opened: " + (Host.OpenedUrl ?? "nothing") + "; quit: " + (Host.QuitRequested ? "asked" : "no"));
    }
}
