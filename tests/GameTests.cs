/*
 * Tests that drive a fresh Host through the same text commands a player would type, and check
 * lines of the digest it returns or the player log of the last command. Each test reaches its
 * state by tapping through the menus and levels, because no state can be set directly. Assertions
 * match substrings, so a test depends on the digest's line formats and the order of its items.
 * Since host.log holds only the last command's output, a DoesNotContain check on it covers only
 * that command.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine stand-in's state is global, so the tests run one at a time. xunit makes a
// new instance, and so a new run, for each test.
public class GameTests
{
    Host host = new Host();

    // Runs the commands; the digest after the last.
    string Do(params string[] commands)
    {
        string digest = null;
        foreach (var command in commands) digest = host.Do(command);
        return digest;
    }

    // Into level n from the menu, its first frame run.
    string Level(int n) => Do("Play", "Play_VehicleSelection", "level " + n, "wait 0.02");

    [Fact]
    public void Level1TimesOutIntoTheFailPanel()
    {
        Level(1);
        // 61 seconds is 3050 frames, past level 1's 60-second limit.
        var digest = Do("wait 61");
        Assert.Contains("panels panel_LevelFail\n", digest);
        Assert.Contains("timeScale 0 ", digest);
        Assert.Contains("timer: 0 |", digest);
        Assert.Contains("AdsManager: interstitial requested", host.log);
        // The log now holds only this second's frames, so no further interstitial request was
        // made.
        Do("wait 1");
        Assert.DoesNotContain("interstitial", host.log);
    }

    [Fact]
    public void TheChosenVehicleIsPlacedFollowedAndTakesTheEngineVolume()
    {
        // Vehicle 3 is chosen, level 1 is completed, and Next starts level 2, whose start point is
        // (0, 0, 200).
        var digest = Do("Play", "btn_SelectVehicle 3", "Play_VehicleSelection", "level 1", "wait 0.02", "enter Destination", "wait 4", "Func_Next", "wait 0.02");
        Assert.Contains("car Car3 at (0, 0, 200) ", digest);
        Assert.Contains("camera follows Car3 ", digest);
        Assert.Contains("engine 0.5 ", Do("sound 0.5"));
    }

    [Fact]
    public void BackKeyAfterABackButtonOpensTheQuitPanel()
    {
        // Each pair opens a sub-panel and leaves it by its back button before the key press;
        // btn_NO closes the quit panel for the next pair.
        foreach (var (open, back) in new[] { ("Play", "Back_VehicleSelection"), ("Play_VehicleSelection", "Back_LevelSelection"), ("btn_Settings", "btn_Settings_Apply") })
        {
            Assert.Contains("panels panel_Quit ", Do(open, back, "escape"));
            Do("btn_NO");
        }
    }

    [Fact]
    public void MenuButtonsShowTheirPanels()
    {
        // The first tile page stays active throughout, so it trails every panel name on the line.
        foreach (var (tap, panel) in new[] { ("Play", "panel_VehicleSelection"), ("Back_VehicleSelection", "panel_MainMenu"), ("btn_VehicleSelection", "panel_VehicleSelection"),
            ("Play_VehicleSelection", "panel_LevelSelection"), ("Back_LevelSelection", "panel_MainMenu"), ("btn_Settings", "panel_Settings"), ("btn_Settings_Apply", "panel_MainMenu"),
            ("Exit_MainMenu", "panel_Quit"), ("btn_NO", "panel_MainMenu"), ("Play", "panel_VehicleSelection"), ("Back", "panel_MainMenu") })
            Assert.Contains("panels " + panel + " ButtonLevelDown\n", Do(tap));
    }

    [Fact]
    public void BackKeyReturnsFromASubPanelThenOpensTheQuitPanel()
    {
        Assert.Contains("panels panel_MainMenu ", Do("btn_Settings", "escape"));
        Assert.Contains("panels panel_Quit ", Do("escape"));
    }

    [Fact]
    public void ExitEndsTheRun()
    {
        Assert.Contains("run ended", Do("Exit_MainMenu", "Exit"));
    }

    [Fact]
    public void MenuSettingsSetSteeringAndVolumes()
    {
        // Option 2 is the steering wheel, 3 is tilt and 1 is buttons, which turns both off.
        Assert.Contains("accelerometer False wheel True", Do("btn_Settings", "btn_SelectControls 2"));
        Assert.Contains("accelerometer True wheel False", Do("btn_SelectControls 3"));
        Assert.Contains("accelerometer False wheel False", Do("btn_SelectControls 1"));
        Assert.Contains("volume 0.3 click 0.4", Do("music 0.3", "sound 0.4"));
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        // The first line of a reply is the caught "opens" line when a link was tapped.
        var pages = new[] { "More_Games", "Func_RateUS", "Func_GameAd 1", "Func_GameAd 2", "Func_GameAd 3" }.Select(tap => Do(tap).Split('\n')[0]).ToList();
        Level(1);
        var banners = Enumerable.Range(1, 6).Select(i => Do("Func_GameAd " + i).Split('\n')[0]).ToList();
        Assert.All(pages.Concat(banners), page => Assert.StartsWith("opens https://", page));
        Assert.Equal(5, pages.Distinct().Count());
        // Six banner taps in a level reach only three different pages.
        Assert.Equal(3, banners.Distinct().Count());
    }

    [Fact]
    public void OutOfRangeBannerIndexOpensNothing()
    {
        // The menu has slots 1 to 3 and a level 1 to 6, so 4 and 7 are just out of range.
        Assert.DoesNotContain("opens", Do("Func_GameAd 4"));
        Level(1);
        Assert.DoesNotContain("opens", Do("Func_GameAd 7"));
    }

    [Fact]
    public void BannersRotateOver31Seconds()
    {
        // The checks fall after 12, 22 and 32 seconds; in the level two of the six pause slots,
        // three apart, are shown together.
        Assert.Contains("banners 1\n", Do("wait 12"));
        Assert.Contains("banners 2\n", Do("wait 10"));
        Assert.Contains("banners 0\n", Do("wait 10"));
        Assert.Contains("banners 0 3\n", Level(1));
        Assert.Contains("banners 1 4\n", Do("wait 12"));
        Assert.Contains("banners 2 5\n", Do("wait 10"));
    }

    [Fact]
    public void LevelSelectOpensPassedLevelsShowsCashAndSwapsPages()
    {
        Level(1);
        // Completing level 1 pays 200 and opens tile 2; going back to the menu rebuilds the tiles
        // from the saved values.
        var digest = Do("enter Destination", "wait 4", "Func_MainMenu", "Play", "Play_VehicleSelection");
        Assert.Contains("levels open 1 2\n", digest);
        Assert.Contains("totalCash: 200", digest);
        // Tile 6 sits on the second page, which is hidden until btn_LevelUP.
        Assert.Contains("level 6 is not shown", Do("level 6"));
        Assert.Contains("panels panel_LevelSelection ButtonLevelUp\n", Do("btn_LevelUP"));
        Assert.Contains("panels panel_LevelSelection ButtonLevelDown\n", Do("btn_LevelDown"));
    }

    [Fact]
    public void LockedTileShowsTheLockedTextForOneSecondAndStartsNothing()
    {
        // Tile 2's lock is still interactable, so the tap lands on the lock and no scene loads.
        Assert.Contains("LevelLocked: Level Locked", Do("Play", "Play_VehicleSelection", "level 2"));
        var digest = Do("wait 1");
        Assert.DoesNotContain("LevelLocked", digest);
        Assert.Contains("scene MainMenu\n", digest);
    }

    [Fact]
    public void ATileLoadsTheSceneWithItsLevel()
    {
        var digest = Do("Play", "Play_VehicleSelection", "level 1");
        Assert.Contains("scene Scene\n", digest);
        Assert.Contains("prefs level=1\n", digest);
    }

    [Fact]
    public void LevelSetUpPlacesTheDestinationAndTheFollowedCar()
    {
        var digest = Level(1);
        Assert.Contains("car Car1 at (0, 0, 100) ", digest);
        // These match the first StartPoint and DestinationPoint the host builds.
        Assert.Contains("camera follows Car1 mode TPS, destination at (100, 0, 500)", digest);
        Assert.Contains("controls Mobile ", digest);
    }

    [Fact]
    public void TimeLimitDependsOnTheLevel()
    {
        Assert.Contains("timer: 60 |", Level(1));
        // Levels 2 to 10, then level 1 again, each reached by completing the one before and tapping Next.
        foreach (var limit in new[] { 60, 60, 60, 60, 90, 90, 90, 100, 120, 60 })
            Assert.Contains("timer: " + limit + " |", Do("enter Destination", "wait 4", "Func_Next", "wait 0.02"));
    }

    [Fact]
    public void TouchingGroundFailsTheLevel()
    {
        Level(1);
        var digest = Do("enter Ground");
        Assert.Contains("panels panel_LevelFail\ntimeScale 0 volume 0 ", digest);
        Assert.Contains("AdsManager: interstitial requested", host.log);
    }

    [Fact]
    public void CoinPaysAndCheckPointHides()
    {
        Level(1);
        var digest = Do("enter Coin");
        Assert.Contains("coinText: 1 | cashText: 5", digest);
        Assert.Contains("prefs Cash=5 Coin=1 ", digest);
        Do("enter CheckPoint");
        // The touching object was built with the name CheckPoint, and Find sees only active
        // objects.
        Assert.Null(GameObject.Find("CheckPoint"));
    }

    [Fact]
    public void DestinationFreezesTheCarAndCompletesFourSecondsLater()
    {
        Level(1);
        var digest = Do("enter Destination");
        Assert.Contains("panels Cam_Sparkles\n", digest);
        Assert.Contains("constraints FreezePositionX, FreezePositionY, FreezePositionZ, FreezeRotationX, FreezeRotationY, FreezeRotationZ wheel camera cameraRotationRight\n", digest);
        Assert.Contains("mode WHEEL", digest);
        // 3.9 seconds is 195 frames and 0.1 more makes 200, so the panel appears exactly at 4
        // seconds.
        Assert.DoesNotContain("panel_LevelComplete", Do("wait 3.9"));
        Assert.Contains("panels panel_LevelComplete Cam_Sparkles\n", Do("wait 0.1"));
    }

    [Fact]
    public void CountdownHoldsAfterTheDestinationAndWhilePaused()
    {
        Level(1);
        // Five seconds of play take 60 to 55; the five paused seconds take nothing.
        Assert.Contains("timer: 55 |", Do("wait 5", "Func_Pause_Game", "wait 5"));
        Assert.Contains("timer: 55 |", Do("Func_Resume_Game", "enter Destination", "wait 3"));
    }

    [Fact]
    public void CompletingTheFirstLockedLevelOpensTheNextAndAReplayOnlyPays()
    {
        Level(1);
        var digest = Do("enter Destination", "wait 4");
        Assert.Contains("panels panel_LevelComplete Cam_Sparkles\ntimeScale 0 volume 0 ", digest);
        Assert.Contains("prefs Cash=200 level=1 LevelPassed=1\n", digest);
        Assert.Contains("AdsManager: ad requested", host.log);
        // The replay adds another 200, but LevelPassed stays 1.
        Assert.Contains("prefs Cash=400 level=1 LevelPassed=1\n", Do("Func_Restart", "wait 0.02", "enter Destination", "wait 4"));
    }

    [Fact]
    public void PauseSettingsSteeringAndSlidersInTheLevel()
    {
        Level(1);
        Assert.Contains("panels panel_Pause\ntimeScale 0 volume 0 ", Do("music 0.4", "Func_Pause_Game"));
        Assert.Contains("panels \ntimeScale 1 volume 0.4 ", Do("Func_Resume_Game"));
        Assert.Contains("panels panel_Settings\ntimeScale 0 volume 0.4 ", Do("btn_Settings"));
        Assert.Contains("panels \ntimeScale 1 ", Do("btn_Settings_Apply"));
        Assert.Contains("accelerometer True wheel False", Do("btn_TiltControls"));
        Assert.Contains("accelerometer False wheel True", Do("btn_SteeringControls"));
        Assert.Contains("accelerometer False wheel False", Do("btn_ButtonControls"));
        Assert.Contains("click 0.6", Do("sound 0.6"));
    }

    [Fact]
    public void RestartNextAndMainMenuLeaveTheLevel()
    {
        Level(1);
        // Failing first shows that Restart clears the fail panel and the time stop.
        var digest = Do("enter Ground", "Func_Restart", "wait 0.02");
        Assert.Contains("scene Scene\npanels \ntimeScale 1 ", digest);
        Assert.Contains("prefs level=1\n", digest);
        Assert.Contains("car Car1 at (0, 0, 200) ", Do("Func_Next", "wait 0.02"));
        Assert.Contains("scene MainMenu\npanels panel_MainMenu ", Do("Func_MainMenu"));
    }

    [Fact]
    public void HudShowsTimeLevelAndDistances()
    {
        Level(1);
        var digest = Do("drive 60", "wait 10", "Func_Pause_Game");
        Assert.Contains("TimeGP: 10 Sec | GPcurrentLevel: 1 |", digest);
        Assert.Contains("Pause_Distance: 60 Meters", digest);
        Assert.Contains("LevelComplete_Distance: 412 Meters", Do("Func_Resume_Game", "enter Destination", "wait 4"));
    }

    [Fact]
    public void CharacterWalksToItsTargetAndTouchingTargetCompletesTheLevel()
    {
        Level(1);
        // The one frame in Level and the 50 of "wait 1" make 51 frames, and 51 × 0.05, the
        // character's speed, is 2.55.
        Assert.Contains("character at (-10, 0, 2.55) plays walk", Do("wait 1"));
        Assert.Contains("panels panel_LevelComplete\n", Do("enter Target", "wait 2"));
    }
}
