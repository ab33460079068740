/*
 * Runs the library's example program and checks pieces of its printed output. It then calls the
 * paging navigator, the quote doubling of request values and the file writer directly. The example
 * runs with MONO_IOMAP=all, like the programs TestEnvironment.Run starts.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Ixnefen.Tests
{
    public class VelvoMexTests
    {
        [Fact]
        public void ExamplePrintsWhatTheLibraryGivesBack()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(TestEnvironment.Out, "VelvoMex.Example", "VelvoMex.Example.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process example = Process.Start(start);
            // All output is read before WaitForExit, so a full output pipe cannot hold the child
            // process up.
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();

            // Exit code 0 shows the example ran to its end.
            Assert.Equal(0, example.ExitCode);
            Assert.Contains("no RowCount: <font style='font-size:8pt;'>Class 의 RowCount를 지정하세요", output);
            Assert.Contains("<font color='#FF0000' style='font-family:Tahoma,Verdana,Arial;font-size:8pt;'>15</font>", output);
            Assert.Contains("<a href=List.aspx?Page=21><font style='font-size:9pt;'>▶</font></a>", output);
            Assert.Contains("names: [=-- select --] [01=Kim] [02=Lee]", output);
            Assert.Contains("RQ(name) = kim, RQ(none, dflt) = dflt", output);
            Assert.Contains("RQ_INT16(page) = 7, RQ_INT32(count) = -1, RQ_INT32(none, 5) = 5", output);
            Assert.Contains("RF(title) = helloworld", output);
            Assert.Contains("YmdToComma = 2026-12-14, short = 2026", output);
        }

        [Fact]
        public void NavigatorOfAFewPagesHasNoSetLinks()
        {
            VelvoMex.Pagging pagging = new VelvoMex.Pagging { RowCount = 25, ListSetSize = 10, CurPage = 3 };

            string navigator = pagging.GetNavigator();

            Assert.DoesNotContain("◀", navigator);
            Assert.DoesNotContain("▶", navigator);
            // An earlier page is a link; no link to page 4 appears for these 25 rows.
            Assert.Contains("<a href=List.aspx?Page=2>", navigator);
            Assert.DoesNotContain("Page=4", navigator);
        }

        [Fact]
        public void QuotesOfARequestValueAreDoubled()
        {
            // A null constructor argument is enough for this call.
            Assert.Equal("O''Brien", new VelvoMex.WebUtil(null).SQLInjectionConvert("O'Brien"));
        }

        [Fact]
        public void WriteFileCreatesTheFolderThatItWritesIn()
        {
            // Only the parent folder exists; WriteFile has to make logs itself.
            string folder = Path.Combine(TestEnvironment.NewFolder(), "logs");

            VelvoMex.Util.FileHandler.WriteFile(folder, "log.txt", "first");

            // Trim allows for a line ending written after the text.
            Assert.Equal("first", File.ReadAllText(Path.Combine(folder, "log.txt")).Trim());
        }
    }
}
