using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace ScreenshotTaker.Tests
{
    /// <summary>The program itself, started as the README starts it, and used through its tray icon.</summary>
    public class ProgramTests
    {
        // Where the tray that test.sh starts (trayer at the bottom right of 1024x768) shows the icon.
        private const int IconX = 1010, IconY = 756;

        private static readonly string Program = typeof(Form1).Assembly.Location;

        private static Process Start(string home)
        {
            var start = new ProcessStartInfo("mono", Program) { UseShellExecute = false };
            start.EnvironmentVariables["HOME"] = home;
            var program = Process.Start(start);
            // Up once its hidden form exists; the tray takes the icon a moment later.
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 20000 && !program.HasExited && !Ui.Xdo("search", "--name", "\"^Screenshot Taker$\"")) System.Threading.Thread.Sleep(200);
            System.Threading.Thread.Sleep(1000);
            return program;
        }

        [Fact]
        public void Close_EndsTheProgramAndSavesTheSetting()
        {
            string home = Ui.NewFolder();
            using (Process program = Start(home))
            {
                try
                {
                    Ui.Xdo("mousemove", IconX, IconY, "click", 3, "sleep", 1);
                    // The menu opens above and to the left of the pointer; Close is its last entry.
                    Ui.Xdo("mousemove", IconX - 100, IconY - 13, "click", 1);
                    Assert.True(program.WaitForExit(10000), "still running");
                }
                finally
                {
                    if (!program.HasExited) program.Kill();
                }
            }
            string saved = File.ReadAllText(Directory.GetFiles(home, "user.config", SearchOption.AllDirectories).Single());
            Assert.Contains("<value>" + Path.GetDirectoryName(Program) + "</value>", saved);
        }

        [Fact]
        public void SecondStart_HandsOverToTheFirstAndEnds()
        {
            string home = Ui.NewFolder();
            using (Process first = Start(home))
            {
                try
                {
                    using (Process second = Start(home))
                    {
                        Assert.True(second.WaitForExit(10000), "second start still running");
                        Assert.Equal(0, second.ExitCode);
                    }
                    Assert.False(first.HasExited);
                }
                finally
                {
                    if (!first.HasExited) first.Kill();
                    first.WaitForExit();
                }
            }
        }
    }
}
