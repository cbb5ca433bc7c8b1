/*
 * Base class holding the level and the helpers the game test classes share: shortcuts to player
 * components and input actions, frame stepping through Host.Frame, placing and measuring, and
 * Sounds. Sounds reads what the game wrote to Console.Out while an action ran as the sounds it
 * played. Parallel test runs are switched off for the assembly because Console.Out and the static
 * frame host are shared between tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays a fresh level, built as the example builds it.</summary>
public abstract class GameTest
{
    protected readonly Level level = new Level();
    protected PlayerScript Player => level.player.GetComponent<PlayerScript>();
    protected HP PlayerHP => level.player.GetComponent<HP>();
    protected GameObject Held => level.player.GetComponent<ItemPickup>().item;

    protected InputAction Action(string name) => level.controls.FindActionMap("MainControls").FindAction(name);

    /// <summary>Presses the action and runs the frame in which it is triggered.</summary>
    protected void Press(string name)
    {
        Action(name).Press();
        Host.Frame();
    }

    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
        }
    }

    protected static void RunUntil(Func<bool> done, int limit = 1000)
    {
        for (int i = 0; !done(); i++)
        {
            // Fails once limit frames have run; done is checked before each frame, so a condition
            // that already holds runs none.
            Assert.True(i < limit, "did not happen in time");
            Host.Frame();
        }
    }

    /// <summary>What the speaker played while the action ran.</summary>
    protected static string Sounds(Action play)
    {
        TextWriter speaker = Console.Out;
        var heard = new StringWriter();
        Console.SetOut(heard);
        try
        {
            play();
        }
        finally
        {
            // Restored in finally, so an assertion that fails inside play does not leave later
            // output captured.
            Console.SetOut(speaker);
        }
        return heard.ToString();
    }

    protected static float Hp(Component c) => c.GetComponent<HP>()._hitpoints;
    protected static void Place(Component c, float x, float y) => c.transform.position = new Vector3(x, y, 0);
    protected static float Distance(Component a, Vector3 b) => (a.transform.position - b).magnitude;
}
