/*
 * Checks that a new game earns coins within 60 waited units, that the show output lists the coin
 * text, and that Restart keeps the coin total.
 */
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void NewGameKillsMonstersAndKeepsTheCoinsAfterRestart()
    {
        var gm = Find<GameManager>();
        double start = gm._coin;
        Run("wait 60");
        Assert.True(gm._coin > start);
        Assert.Contains("_coinText", Run("show"));
        double coins = gm._coin;
        Restart();
        Assert.Equal(coins, Find<GameManager>()._coin);
    }
}
