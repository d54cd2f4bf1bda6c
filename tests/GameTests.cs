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
        var digest = Do("wait 61");
        Assert.Contains("panels panel_LevelFail\n", digest);
        Assert.Contains("timeScale 0 ", digest);
        Assert.Contains("timer: 0 |", digest);
    }

    [Fact]
    public void TheChosenVehicleIsPlacedFollowedAndTakesTheEngineVolume()
    {
        var digest = Do("Play", "btn_SelectVehicle 3", "Play_VehicleSelection", "level 1", "wait 0.02", "enter Destination", "wait 4", "Func_Next", "wait 0.02");
        Assert.Contains("car Car3 at (0, 0, 200) ", digest);
        Assert.Contains("camera follows Car3 ", digest);
        Assert.Contains("engine 0.5 ", Do("sound 0.5"));
    }

    [Fact]
    public void BackKeyAfterABackButtonOpensTheQuitPanel()
    {
        Assert.Contains("panels panel_Quit ", Do("Play", "Back_VehicleSelection", "escape"));
    }
}
