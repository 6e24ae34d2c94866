/*
 * Drives the game through Host.Do as a console user would and checks the printed screen and the
 * static engine state. Each test rebuilds the scenes with Host.Start. Host, Engine and
 * Random.source are static and shared, so test parallelization is turned off.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs typed into the host. The health text shows the last Update's health, before its hole.
public class JobTests
{
    // Random.Range answers these in turn, then the last one.
    class Rolls(params int[] rolls) : System.Random
    {
        /// <summary>
        /// Counts calls, so the n-th Next gives the n-th roll and later calls repeat the last one.
        /// minValue and maxValue are ignored, so Rolls(0, 1) answers 0 and then 1 forever.
        /// </summary>
        int next;
        public override int Next(int minValue, int maxValue) => rolls[System.Math.Min(next++, rolls.Length - 1)];
    }

    static void Play(params int[] rolls)
    {
        // The source is set before Start, so every Random.Range call in the new scenes uses these
        // rolls.
        UnityEngine.Random.source = new Rolls(rolls);
        Host.Start();
        Host.Do("play");
    }

    [Fact]
    public void MenuButtonsSwitchPanelsQuitAndPlay()
    {
        Host.Start();
        Assert.Equal("Canvas | Credit", Host.Do("credit"));
        Assert.Equal("Canvas | Menu", Host.Do("back"));
        Assert.Equal("Canvas | How To Play", Host.Do("how"));
        Assert.Equal("Canvas | Menu", Host.Do("back"));
        Host.Do("quit");
        Assert.True(Application.quitCalled);
        Assert.Contains("Space Station Health: 100 |", Host.Do("play"));
    }

    [Fact]
    public void StationLosesAHoleASecondCappedAt100UntilBelowZero()
    {
        Cursor.visible = true;
        Play(1);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        FallingApart.Heal();
        // 181 frames of 1/60 s move the clock on by just over three seconds.
        var screen = Host.Do("181 0 0 0");
        Assert.Contains("Space Station Health: 97 |", screen);
        Assert.Contains("Hole(Clone) at", screen); // the two holes on top of it removed themselves
        Assert.Contains("Space Station Health: 0 |", Host.Do("5821 0 0 0"));
        Assert.Equal("Canvas | Menu", Host.Do("61 0 0 0"));
    }

    [Fact]
    public void MeteorStrikeShowsTheWarningUntilARollMisses()
    {
        Play(0);
        var screen = Host.Do("601 0 0 0");
        Assert.Contains("Meteor Warning", screen);
        Assert.Contains("Space Station Health: 65 |", screen);
        // Swapping the source in mid-game changes only later rolls, and Rolls(1) answers 1 to
        // every call.
        UnityEngine.Random.source = new Rolls(1);
        screen = Host.Do("600 0 0 0");
        Assert.DoesNotContain("Meteor Warning", screen);
        Assert.Contains("Space Station Health: 55 |", screen);
    }

    [Fact]
    public void PlayerKeepsItsVelocityAlongMinusUpAndTurnsAboutZ()
    {
        Play(1);
        // Vertical is held at 1 for 60 frames, one second of game time, and then released.
        Host.Do("60 1 0 0");
        Assert.EndsWith("at (0.00, -2.00, 0.00)", Host.Do("60 0 0 0"));
        Host.Do("45 0 1 0");
        Assert.EndsWith("at (1.00, -2.75, 0.00)", Host.Do("60 1 0 0"));
    }

    [Fact]
    public void RepairRemovesTheHoleAndHealsThenTheRechargerRefills()
    {
        Play(0, 1);
        var screen = Host.Do("301 0 0 1");
        Assert.Contains("Space Station Health: 95 | Player | Charge: 100", screen);
        Assert.DoesNotContain("Spark", screen);
        screen = Host.Do("130 1 0 1");
        Assert.Contains("Space Station Health: 96 | Player | Charge: 99", screen);
        Assert.Contains("Recharger | Hole(Clone) at", screen);
        Assert.Contains("Charge: 100", Host.Do("200 -1 0 0"));
    }
}
