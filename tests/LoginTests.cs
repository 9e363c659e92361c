using Xunit;

namespace Tests
{
    public class LoginTests : DeviceTest
    {
        [Fact]
        public void StartShowsTheLoginScreenAfterTheSplash()
        {
            Uninstall();
            string screen = Start();
            Assert.StartsWith("[LoginActivity]", screen);
            Assert.Contains("header TextView \"Prihlásenie\"", screen);
            Assert.Contains("tvLogin InputEditText", screen);
            Assert.Contains("btnLogin Button \"Prihlásiť\"", screen);
            // The splash has no history: Back leaves the app.
            Assert.StartsWith("[home]", Run("back"));
        }
    }
}
