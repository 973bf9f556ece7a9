using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void GameLoads()
    {
        Play.IntoGame();
        Assert.Equal("Floor 1", GameObject.Find("txt_wave").GetComponent<Text>().text);
    }
}
