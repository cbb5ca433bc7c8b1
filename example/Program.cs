/*
 * Drives the level from standard input. Each line's words set the Move stick, press named actions
 * or set a frame count. That many frames then run through Host.Frame, and the level's state is
 * printed. The loop ends at end of input or once the active scene is no longer "level".
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

// The host's part: loads the level, then runs frames from typed lines ("Move X Y", "Attack", "Item",
// "Pause", "Bucket", "wait N"; an empty line runs one frame) and prints the level after each line.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var level = new Level();
InputActionMap controls = level.controls.FindActionMap("MainControls");
string line;
while (SceneManager.GetActiveScene().name == "level" && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int frames = 1;
    for (int i = 0; i < words.Length; i++)
    {
        if (words[i] == "Move")
        {
            // "Move 1 0" takes the next two words as the stick. SetValue also presses Move, so the
            // change triggers it.
            controls.FindAction("Move").SetValue(new Vector2(float.Parse(words[++i]), float.Parse(words[++i])));
        }
        else if (words[i] == "wait")
        {
            // A later "wait" on the same line overrides an earlier one.
            frames = int.Parse(words[++i]);
        }
        else if (controls.FindAction(words[i]) is InputAction action)
        {
            // The press is seen only by the next frame that runs.
            action.Press();
        }
        else
        {
            Console.Error.WriteLine("unknown input: " + words[i]);
        }
    }
    // The check stops early once a frame leaves the scene.
    for (int f = 0; f < frames && SceneManager.GetActiveScene().name == "level"; f++)
    {
        Host.Frame();
    }
    Print();
}

void Print()
{
    GameObject held = level.player.GetComponent<ItemPickup>().item;
    Console.WriteLine($"t {Time.time:0.00} | player {(Vector2)level.player.transform.position} hp {level.player.GetComponent<HP>()._hitpoints} " +
        $"item {(held != null ? held.GetComponent<Item>()._name : "none")}");
    // A destroyed enemy compares equal to null, so it prints as gone.
    Console.WriteLine("  " + string.Join(" | ", new[] { level.regular, level.bomber, level.boss }.Select(e => e == null ? "gone" :
        $"{e.type} {e.state} hp {e.GetComponent<HP>()._hitpoints} {(Vector2)e.transform.position}")));
    // For a rotation about z, 2 * atan2(z, w) gives back the angle: 90 degrees has z = w = 0.707,
    // so atan2 gives 45, doubled to 90.
    Quaternion arrow = level.arrow.transform.rotation;
    Console.WriteLine($"  label {(level.label.activeSelf ? level.label.GetComponent<TMPro.TextMeshProUGUI>().text : "hidden")}" +
        $" | HP bar {level.hpBar.anchoredPosition.x:0} | arrow {2 * Math.Atan2(arrow.z, arrow.w) * 180 / Math.PI:0}" +
        $" | camera {level.cameraScript.transform.position} | pause {On(level.pauseImage)} | death {On(level.deathPanel)}" +
        $" | hint {On(level.hint)} | HUD {On(level.hud)} | fires {UnityEngine.Object.FindObjectsOfType<DestroyInTime>().Count(d => d.gameObject.name == "fire(Clone)")}" +
        $" | tail {(level.tail.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("attack") ? "attack" : "idle")}" +
        $" | scene {SceneManager.GetActiveScene().name}");
}

static string On(GameObject go) => go != null && go.activeSelf ? "on" : "off";
