using Xunit;

public class StartGateTests
{
    [Fact]
    public void FirstStartWithNobodySignedInOpensSignIn()
    {
        using (var program = new ProgramHarness().Boot())
        {
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<SignInPanel>(), 2000));
        }
    }
}
