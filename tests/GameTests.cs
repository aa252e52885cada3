/*
 * Each test starts its own Game, plays a token and clicks through the example, and reads back the
 * screens as arrays of "Name: value" lines. screens[0] is the start screen and screens[i] is the
 * screen after click i. Expected values come from the server's API, or from the stub's
 * members.json, at the moment of checking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;

// Each job through the example program, against a server stand-in of the test's own.
public class GameTests
{
    /// <summary>
    /// Single throws when no line or more than one line has the name, which fails the test.
    /// </summary>
    private static string Line(string[] screen, string name) => screen.Single(l => l.StartsWith(name + ": "));

    [Fact]
    public void StartShowsTheMembersValues()
    {
        using Game game = new Game();
        string[] screen = game.Play("an")[0];
        UserInfo info = game.Api<UserInfo>("UserInfo?token=an");
        // No Loading line means the fetched user info replaced the loading view.
        Assert.DoesNotContain(screen, l => l.StartsWith("Loading:"));
        Assert.Contains("Username: User: " + info.MemberName, screen);
        Assert.Contains("GP: GP: " + info.GPoint.ToString("N0"), screen);
        Assert.Contains("Silver: Bạc: " + info.Silver.ToString("N0"), screen);
        Assert.Contains("FreeSpin: Lượt quay free: " + info.WheelFree, screen);
        Assert.Contains("WheelPrice: Giá quay: " + info.WheelPrice + " bạc", screen);
        // Since the server's price is not 300, a screen that showed 300 could not have passed the
        // line above.
        Assert.NotEqual(300, info.WheelPrice);
    }

    [Fact]
    public void MissingBlankOrRefusedTokenQuits()
    {
        using Game game = new Game();
        // A null token leaves out the argument, and nobody is refused by the stub. Assert.Single
        // proves the example quit after its loading screen, before the Tutorial click drew
        // anything.
        foreach (string token in new[] { null, " ", "nobody" })
        {
            List<string[]> screens = game.Play(token, "Tutorial");
            Assert.Contains("Loading: Đang tải...", Assert.Single(screens));
        }
    }

    [Fact]
    public void SpinStopsAtThePrizeThatTheServerRecorded()
    {
        using Game game = new Game();
        // The first click comes twice before the reply is in: one spin is sent, not two.
        List<string[]> screens = game.Play("an", "Spin, Spin", "Spin");
        HistoryInfo[] spins = game.Api<HistoryInfo[]>("WheelHistory?token=an&page=1&itemPerPage=10");
        Assert.Equal(2, spins.Length);
        string[] gifts = (string[])typeof(SpinWheel).GetField("gifts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(new SpinWheel());
        for (int i = 1; i <= 2; i++)
        {
            // History lists the newest first, so the spin shown on screens[i] is spins[2 - i].
            string prize = spins[2 - i].PrizeName;
            Assert.Contains("Message: " + Config.GetResultFromPrizeName(prize), screens[i]);
            // "Wheel: " is seven characters, so Substring(7) leaves the angle. Each gift spans 36
            // degrees, so subtracting index times 36 must leave whole turns: an angle of 828 with
            // index 3 gives 828 - 108 = 720, two turns.
            float angle = float.Parse(Line(screens[i], "Wheel").Substring(7)) - Array.IndexOf(gifts, prize) * 36;
            // This is the distance to the nearest multiple of 360, with 0.1 degree allowed for
            // float rounding.
            Assert.InRange(Math.Abs(angle - 360 * Math.Round(angle / 360)), 0, 0.1);
        }
        // screens[2] follows the last spin, so it must show the server's final silver and free
        // spins.
        UserInfo info = game.Api<UserInfo>("UserInfo?token=an");
        Assert.Contains("Silver: Bạc: " + info.Silver.ToString("N0"), screens[2]);
        Assert.Contains("FreeSpin: Lượt quay free: " + info.WheelFree, screens[2]);
    }

    [Fact]
    public void SpinWithTooLittleSilverKeepsTheBalance()
    {
        using Game game = new Game();
        List<string[]> screens = game.Play("binh", "Spin");
        Assert.Contains("Message: Không đủ bạc để quay", screens[1]);
        Assert.Equal(Line(screens[0], "Silver"), Line(screens[1], "Silver"));
    }

    [Fact]
    public void HistoryShowsTenAPage()
    {
        using Game game = new Game();
        // Eleven spins fill page 1 with ten results and put one on page 2.
        for (int i = 0; i < 11; i++)
            game.Api<WheelResult>("wheel?token=an");
        List<string[]> screens = game.Play("an", "History", "2", "Close", "History");
        int[] items = screens.Select(s => s.Count(l => l.StartsWith("Result: "))).ToArray();
        // The screens are start, page 1, page 2, closed, and reopened; reopening shows page 1
        // again.
        Assert.Equal(new[] { 0, 10, 1, 0, 10 }, items);
        Assert.Equal(new[] { "Page: 1", "Page: 2" }, screens[4].Where(l => l.StartsWith("Page: ")));
    }

    [Fact]
    public void LeaderboardFollowsSpent()
    {
        using Game game = new Game();
        List<string[]> screens = game.Play("an", "Leaderboard", "Close", "Leaderboard");
        // The top three get a rank image and the rest a number, each followed by the member's
        // name.
        LeaderboardInfo[] board = game.Api<LeaderboardInfo[]>("WheelLeaderboard?token=an").OrderByDescending(b => b.Spent).ToArray();
        string[] expected = board.SelectMany((b, i) => new[] { i < 3 ? "RankImage: Rank" + (i + 1) : "Rank: " + (i + 1), "Name: " + b.MemberName }).ToArray();
        Assert.Equal(expected, screens[1].Where(l => l.StartsWith("Rank") || l.StartsWith("Name")));
        Assert.Equal(expected, screens[3].Where(l => l.StartsWith("Rank") || l.StartsWith("Name")));
    }

    [Fact]
    public void ExchangeTakesTheChosenOption()
    {
        using Game game = new Game();
        // The second option in the stub's data is the one that the Option2 click chooses.
        JToken option = JObject.Parse(File.ReadAllText(Path.Combine(Game.Root, "stubs/Server/members.json")))["Exchanges"][1];
        UserInfo info = game.Api<UserInfo>("UserInfo?token=an");
        string[] screen = game.Play("an", "Exchange", "Option2", "Confirm")[3];
        Assert.Contains("GP: GP: " + (info.GPoint - (long)option["GPoint"]).ToString("N0"), screen);
        Assert.Contains("Silver: Bạc: " + (info.Silver + (long)option["Silver"]).ToString("N0"), screen);
        Assert.DoesNotContain(screen, l => l.StartsWith("Amount:"));

        // With no option clicked, binh confirms without enough GP; the error shows and both
        // balances stay unchanged.
        List<string[]> screens = game.Play("binh", "Exchange", "Confirm");
        Assert.Contains("Error: Bạn không đủ GPoint", screens[2]);
        Assert.Equal(Line(screens[0], "GP"), Line(screens[2], "GP"));
        Assert.Equal(Line(screens[0], "Silver"), Line(screens[2], "Silver"));
    }

    [Fact]
    public void TutorialShowsAndHidesAndTopUpOpensTheUrl()
    {
        using Game game = new Game();
        List<string[]> screens = game.Play("an", "Tutorial", "Close", "TopUp");
        Assert.Contains(screens[1], l => l.StartsWith("Tutorial: "));
        Assert.DoesNotContain(screens[2], l => l.StartsWith("Tutorial: "));
        // Screens 1 to 3 follow Tutorial, Close and TopUp.
        Assert.Contains("OpenURL: https://luckywheel.example/napbac", screens[3]);
    }
}
