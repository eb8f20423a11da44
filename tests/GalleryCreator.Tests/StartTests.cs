using Xunit;

namespace GalleryCreator.Tests
{
    public class StartTests
    {
        [Fact]
        public void WindowOpensWithVersionInTitle()
        {
            using (var window = new Window())
                Assert.Equal("Tortevik.NET Web Gallery Creator v1.0", window.Form.Text);
        }
    }
}
