using System;
using System.Linq;
using UnityEngine;
using UnityStandIn;

/// <summary>
/// The start: builds the main scene and runs the frame loop until Application.Quit or Ctrl-C, as Unity would.
/// What the screen would show is printed whenever it changes.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            Frame.Post(Application.Quit);
        };
        SceneSetup.BuildMainScene();
        string shown = "";
        while (!Frame.quitRequested)
        {
            Frame.Step();
            string now = Describe();
            if (now != shown)
            {
                Console.WriteLine("[screen] " + now);
                shown = now;
            }
        }
    }

    /// <summary>The open screens and, on the main menu, the header.</summary>
    static string Describe()
    {
        MainMenuController menu = MainMenuController.instance;
        if (menu == null)
        {
            return "";
        }
        string screens = string.Join(", ", menu.screenLayer.SelectMany(layer => layer.GetComponentsInChildren<ScreenScript>())
            .Where(s => !s.IsHiding()).Select(s => s.GetScreenType().ToString()));
        return screens + " | " + menu.userName.text + " coins " + menu.coinText.text;
    }
}
