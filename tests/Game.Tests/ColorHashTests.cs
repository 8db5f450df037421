using Belmera.Utils;
using Xunit;

namespace Game.Tests
{
    public class ColorHashTests
    {
        [Fact]
        public void SameStringGivesTheSameColourAndDigitsChangeIt()
        {
            var first = ColorHash.GetHashColor("Client_1");
            var again = ColorHash.GetHashColor("Client_1");
            var other = ColorHash.GetHashColor("Client_2");

            Assert.Equal(first, again);
            Assert.NotEqual(first, other);
            Assert.InRange(first.r, 0f, 1f);
        }
    }
}
