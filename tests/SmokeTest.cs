using Xunit;

public class SmokeTest : GameTest
{
    [Fact]
    public void MenuLoads()
    {
        Load("MainMenu");
        Assert.Equal("$ 2,000", Text("TextPlayerMoney"));
    }
}
