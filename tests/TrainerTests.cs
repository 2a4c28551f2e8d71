/*
 * Drives the swipe trainer scene through three rounds, each reading the prompted direction, making
 * a matching or opposite swipe and checking the shown text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The swipe trainer (GameManager scene): a swipe is read from one finger, or from a second one while another is held.</summary>
public class TrainerTests : Play
{
    /// <summary>
    /// Maps the prompt to a 300-unit swipe; any text other than Right, Left or Up yields Down.
    /// </summary>
    static (float dx, float dy) Asked() => Game.Text("text") switch
    {
        "Right" => (300, 0),
        "Left" => (-300, 0),
        "Up" => (0, 300),
        _ => (0, -300),
    };

    static void SecondFingerSwipe(float dx, float dy)
    {
        Game.Touch(0, TouchPhase.Began, 100, 100);
        Game.Touch(1, TouchPhase.Began, 960, 540);
        Game.Wait(Game.FrameSeconds);
        // Finger 1 ends offset by the swipe while finger 0 is still held, so the swipe comes from
        // the second finger.
        Game.Touch(1, TouchPhase.Ended, 960 + dx, 540 + dy);
        Game.Wait(Game.FrameSeconds);
        Game.Touch(0, TouchPhase.Ended, 100, 100);
        Game.Wait(Game.FrameSeconds);
    }

    [Fact]
    public void SwipeTrainer()
    {
        Launch(scene: "GameManager");
        Assert.Contains(Game.Text("text"), new[] { "Right", "Left", "Up", "Down" });
        (float dx, float dy) = Asked();
        SecondFingerSwipe(dx, dy);
        Assert.Equal("SUCCESS", Game.Text("text"));
        Game.Wait(1);
        Assert.Contains(Game.Text("text"), new[] { "Right", "Left", "Up", "Down" });

        (dx, dy) = Asked();
        Swipe(dx, dy);
        Assert.Equal("SUCCESS", Game.Text("text"));
        Game.Wait(1.1f);

        (dx, dy) = Asked();
        // Negating swipes against the prompt, e.g. Up (0, 300) becomes (0, -300).
        SecondFingerSwipe(-dx, -dy);
        Assert.Equal("FAIL", Game.Text("text"));
        // Each of the three swipes, right or wrong, must log one Swipe line.
        Assert.Equal(3, Game.Log.Count(line => line == "Swipe"));
        Game.Wait(5);
        Assert.Equal("FAIL!!!", Game.Text("text"));
    }
}
