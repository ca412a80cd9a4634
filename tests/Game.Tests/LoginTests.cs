using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.zonk.king.service.ftue;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class LoginTests
    {
        [Fact]
        public void GuestButtonLogsInAndStartsTheTutorial()
        {
            using (var host = new TestHost())
            {
                host.LogIn();

                var user = host.Get<IUserModel>();
                Assert.NotEqual(0, user.UserId);
                Assert.Equal(5000, user.CoinsBalance);
                Assert.True(host.Get<IGiftsModel>().GiftsCount > 0);
                Assert.False(host.Get<ITutorialService>().IsPassed("GameplayTutorial"));
                Assert.Equal("TutorialJackpotGameplay", host.Loaded.Last());
            }
        }
    }
}
