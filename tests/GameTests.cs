using Xunit;

// One class: the engine stand-in's state is global, so the tests run one at a time.
public class GameTests
{
    // A new run, through the menu into level n.
    static Host Level(int n)
    {
        var host = new Host();
        host.Do("Play");
        host.Do("Play_VehicleSelection");
        host.Do("level " + n);
        return host;
    }

    [Fact]
    public void Level1TimesOutIntoTheFailPanel()
    {
        var digest = Level(1).Do("wait 61");
        Assert.Contains("panels panel_LevelFail\n", digest);
        Assert.Contains("timeScale 0 ", digest);
        Assert.Contains("timer: 0 |", digest);
    }
}
