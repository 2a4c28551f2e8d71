/*
 * Drives the title menu through sign-in, log-in and log-out, the games-services and instruction
 * panels, mute and game start. It checks texts, button states, panel visibility and log lines.
 * Sign-in reads its player name from the PLAY_GAMES_PLAYER environment variable.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the title menu does.</summary>
public class MenuTests : Play
{
    static bool Interactable(string button) => Game.Find<Button>(button).interactable;

    [Fact]
    public void SignInOnStart()
    {
        // The static Environment method below hides the System.Environment type inside this class,
        // which is why it spells the type out in full.
        Environment("Ann");
        Game.Start("Menu");
        Assert.Equal("Logging in...", Game.Text("loginText"));
        Game.Wait(0.5f);
        Assert.Equal("Welcome Ann", Game.Text("loginText"));
        // The access token must be logged exactly once per sign-in.
        Assert.Single(Game.Log, "AccessToken received");
        Assert.Equal("LOG OUT", Game.Text("loginLogoutButton"));
        Assert.Equal("LOG OUT", Game.Text("loginLogoutButtonDupe"));
        Assert.True(Interactable("leaderboardButton") && Interactable("achievementsButton"));

        // Launch(null) starts again with no player. Sign-in fails, the buttons read LOG IN, and
        // leaderboard and achievements stay disabled.
        Launch(null);
        Game.Wait(0.5f);
        Assert.Equal("Login failed. Check your network connection.", Game.Text("loginText"));
        Assert.DoesNotContain("AccessToken received", Game.Log);
        Assert.Equal("LOG IN", Game.Text("loginLogoutButton"));
        Assert.False(Interactable("leaderboardButton") || Interactable("achievementsButton"));
    }

    static void Environment(string player) => System.Environment.SetEnvironmentVariable("PLAY_GAMES_PLAYER", player);

    [Fact]
    public void LoginLogoutButton()
    {
        Launch();
        Game.Click("Menu.LoginLogout");
        // Log-out takes effect within one frame.
        Game.Wait(Game.FrameSeconds);
        Assert.Equal("Logged out", Game.Text("loginText"));
        Assert.Equal("LOG IN", Game.Text("loginLogoutButton"));
        Assert.False(Interactable("leaderboardButton"));

        Game.Click("Menu.LoginLogout");
        Game.Wait(Game.FrameSeconds);
        Assert.Equal("Logging in...", Game.Text("loginText"));
        // After the click, log-in first shows "Logging in...", then needs two more frames to
        // complete.
        Game.Wait(Game.FrameSeconds * 2);
        Assert.Equal("Welcome Ann", Game.Text("loginText"));
        Assert.Equal("LOG OUT", Game.Text("loginLogoutButton"));
    }

    [Fact]
    public void LeaderboardAndAchievementsScreens()
    {
        Launch();
        Game.Click("Menu.ShowLeaderboard");
        Game.Click("Menu.ShowAchievements");
        // Both screens log their heading, and each click logs its own analytics event.
        Assert.True(Logged("Play Games leaderboards:") && Logged("Play Games achievements:"));
        Assert.True(Logged("Analytics event: Menu / Clicked Button / Show Leaderboard / 0"));
        Assert.True(Logged("Analytics event: Menu / Clicked Button / Show Achievements / 0"));
    }

    [Fact]
    public void GamesServicesPanel()
    {
        Launch();
        GameObject panel = Get<Menu>().gpsPanel;
        Game.Click("Menu.GPSPanel");
        Assert.True(panel.activeSelf);
        Game.Click("Menu.GPSPanelBack");
        Assert.False(panel.activeSelf);

        Game.Click("Menu.GPSPanel");
        // The first Escape only closes the open panel; the second quits.
        Press(KeyCode.Escape);
        Assert.False(panel.activeSelf);
        Assert.False(Game.Quit);
        Press(KeyCode.Escape);
        Assert.True(Game.Quit);
    }

    [Fact]
    public void Instructions()
    {
        Launch();
        Menu menu = Get<Menu>();
        GameObject[] pages = { menu.instructionsPanel1, menu.instructionsPanel2, menu.instructionsPanel3, menu.instructionsPanel4, menu.instructionsPanel5 };
        // The page numbers are 1-based. The check passes only when the given page is the one
        // active page among the five.
        void OnlyPage(int page) => Assert.Equal(new[] { page }, Enumerable.Range(1, 5).Where(p => pages[p - 1].activeSelf));

        Game.Click("Menu.InstructionsPanel");
        Assert.True(menu.instructionsPanel.activeSelf);
        OnlyPage(1);
        Assert.False(menu.previousInstructionsPanelBtn.activeSelf);
        for (int page = 2; page <= 5; page++)
        {
            Game.Click("Menu.NextInstructionsPanel");
            OnlyPage(page);
            Assert.True(Logged("Analytics screen: Instructions Panel - " + page));
            Assert.True(menu.previousInstructionsPanelBtn.activeSelf);
            // The next button hides on page 5, and the previous button hides on page 1.
            Assert.Equal(page < 5, menu.nextInstructionsPanelBtn.activeSelf);
        }
        for (int page = 4; page >= 1; page--)
        {
            Game.Click("Menu.PreviousInstructionsPanel");
            OnlyPage(page);
            Assert.True(menu.nextInstructionsPanelBtn.activeSelf);
            Assert.Equal(page > 1, menu.previousInstructionsPanelBtn.activeSelf);
        }
        Game.Click("Menu.InstructionsPanelBack");
        Assert.False(menu.instructionsPanel.activeSelf);
    }

    [Fact]
    public void Mute()
    {
        Launch();
        Game.Click("Menu.MuteAudio");
        AssertMuted(Get<Menu>().muteBtn, Get<Menu>().unMuteBtn);

        // Reloading the menu keeps mute without exceptions, since it is stored in PlayerPrefs
        // under "mutekey".
        Game.Start("Menu");
        Game.Wait(Game.FrameSeconds);
        AssertMuted(Get<Menu>().muteBtn, Get<Menu>().unMuteBtn);
        Assert.DoesNotContain(Game.Log, line => line.StartsWith("Exception:"));
        Assert.True(Logged("Analytics screen: Main Menu"));
        Game.Click("Menu.MuteAudio");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("mutekey"));
        Assert.True(Get<Menu>().muteBtn.activeSelf);
    }

    [Fact]
    public void StartGame()
    {
        Launch();
        Game.Click("Menu.StartGame");
        Game.Wait(0.1f);
        // Starting the game removes the menu and brings up the hero and the game controller.
        Assert.Null(Get<Menu>());
        Assert.NotNull(Hero);
        Assert.NotNull(Controller);
        Assert.True(Logged("Analytics screen: In Game"));
    }
}
