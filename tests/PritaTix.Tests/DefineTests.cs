using Xunit;

namespace PritaTix.Tests
{
    public class BuildTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
