using Xunit;

public class SmokeTests
{
    [Fact]
    public void ProgramStartsInTheMenu()
    {
        string output = Game.Run("look");
        Assert.Contains("StartLabel: text \"START\"", output);
    }
}
