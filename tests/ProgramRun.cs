using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Tatami.Tests
{
    /// <summary>
    /// The program in a process of its own, as the README starts it, with its preferences beside
    /// the exe; keys reach its window through xdotool, and what it speaks is read from its output.
    /// </summary>
    class ProgramRun : IDisposable
    {
        // Not the test assembly's Location: the test runner may have shadow-copied it alone.
        public static readonly string Ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tatamiConfig.ini");
        readonly Process program;
        readonly StringBuilder said = new StringBuilder();
        // Windows of the same name that were there before, such as the test runner's own.
        readonly string[] others;
        readonly string mainWindow;

        public ProgramRun(params string[] iniLines)
        {
            others = Search();
            File.WriteAllLines(Ini, iniLines);
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tatami.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            program = Process.Start(info);
            program.OutputDataReceived += (sender, e) => { lock (said) said.AppendLine(e.Data); };
            program.BeginOutputReadLine();
            Assert.True(WaitFor("Nuovo gioco", 20000), Said);
            mainWindow = Windows().Single();
        }

        public string Said { get { lock (said) return said.ToString(); } }

        public bool WaitFor(string text, int milliseconds)
        {
            for (int waited = 0; !Said.Contains(text); waited += 100)
            {
                if (waited >= milliseconds) return false;
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>
        /// Activates the main window and presses the keys until the program says what is
        /// expected: a window that has just appeared may not take the first keys yet.
        /// </summary>
        public void Press(string keys, string expected)
        {
            for (int i = 0; i < 5; i++)
            {
                Xdotool("windowactivate --sync " + mainWindow + " key " + keys);
                if (WaitFor(expected, 2000)) return;
            }
            Assert.Contains(expected, Said);
        }

        /// <summary>The program's visible windows: the main one, and a dialog while it is open.</summary>
        public string[] Windows() => Search().Except(others).ToArray();

        string[] Search() => Xdotool("search --onlyvisible --name ^Tatami$").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

        public string Xdotool(string arguments)
        {
            var info = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process xdotool = Process.Start(info))
            {
                string output = xdotool.StandardOutput.ReadToEnd();
                xdotool.WaitForExit();
                return output;
            }
        }

        public bool Exited(int milliseconds) => program.WaitForExit(milliseconds);

        public int ExitCode => program.ExitCode;

        public void Dispose()
        {
            if (!program.HasExited) program.Kill();
            program.Dispose();
        }
    }
}
