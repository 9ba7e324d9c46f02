using Xunit;

namespace SlotsClub.Tests
{
    public class BuildTests
    {
        [Fact]
        public void EngineStandInLoads()
        {
            Assert.NotNull(typeof(UnityEngine.MonoBehaviour));
        }
    }
}
