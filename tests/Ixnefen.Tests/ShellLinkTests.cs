/*
 * Checks the shortcut helper: writing a link twice to one path keeps the second description.
 * Reading the description of a file that is no shortcut, or of a file that does not exist, gives
 * an empty string instead of throwing.
 */
using System.IO;
using VelvoMex.Util;
using Xunit;

namespace Ixnefen.Tests
{
    public class ShellLinkTests
    {
        [Fact]
        public void CreateThenGetDescriptionGivesItBack()
        {
            string path = Path.Combine(TestEnvironment.NewFolder(), "위젯.lnk");
            ShellLink.Create(path, "/opt/widget.exe", "[홈플러스스토리] 위젯 실행", "/opt/widget.ico");
            ShellLink.Create(path, "/opt/widget.exe", "[홈플러스스토리] 다시", "/opt/widget.ico");

            Assert.Equal("[홈플러스스토리] 다시", ShellLink.GetDescription(path));
        }

        [Fact]
        public void FileThatIsNoShortcutHasNoDescription()
        {
            string folder = TestEnvironment.NewFolder();
            // Plain text resembling a description field, so a reader that searched the text for it
            // would wrongly return a value.
            File.WriteAllText(Path.Combine(folder, "other.lnk"), "Description=[홈플러스스토리] x");

            Assert.Equal("", ShellLink.GetDescription(Path.Combine(folder, "other.lnk")));
            Assert.Equal("", ShellLink.GetDescription(Path.Combine(folder, "missing.lnk")));
        }
    }
}
