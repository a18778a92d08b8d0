using System;
using StandIn;
using Xunit;

/// <summary>G3's gate: the video render button follows the membership the login reply carries.</summary>
public class VideoButtonTests : SaveRenderTest
{
    /// <summary>A paid member (not an owner) gets the 3D view's video render button (the login reply opens video renders).</summary>
    [Fact]
    public void MemberSeesTheVideoRenderButton()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            H17Steps.MemberInRoom(program, 0);
            H17Steps.To3D(program);
            Assert.True(SaveRenderSteps.Top.worldRenderVideoBtn.gameObject.activeSelf, "a member sees no video render button");
        }
    }
}
