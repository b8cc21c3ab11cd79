using UnityEngine.SceneManagement;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void SplashFadesThenOpensTheLobby()
    {
        Play.Start("Splash");
        Play.Do("wait 2.5");
        Assert.NotEqual("Lobby", SceneManager.GetActiveScene().name);
        var shown = Play.Do("wait 3.5", "show");
        Assert.StartsWith("scene Lobby", shown);
        Assert.Contains("MoneyTxt = 10", shown);
    }
}
