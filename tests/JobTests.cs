using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tatami.Tests
{
    /// <summary>One test a job of the program, through Form1 as the program starts it.</summary>
    public class JobTests
    {
        [Fact]
        public void Start()
        {
            // skipIntro: false runs the intro, so the spoken text also holds the key help that
            // opens the game.
            using (var game = new GameForm(skipIntro: false).Start())
            {
                // Said() is drained in these tests before a key is sent, so each assertion sees
                // only what that key made the program speak.
                string said = GameForm.Said();
                Assert.Contains("Control ACCA per help", said);
                Assert.Contains("Nuovo gioco. Livello 1", said);
                Assert.Equal("Livello 1", game.Controls.Find("LevelLbl", true)[0].Text);
                Assert.Equal(6, game.Grid.RowCount);
                Assert.Equal(6, game.Grid.ColumnCount);
                Assert.False(game.Box("silentCB").Checked);
            }
        }

        /// <summary>A preferences file that cannot be read leaves the defaults.</summary>
        [Fact]
        public void StartWithAConfigFileThatCannotBeRead()
        {
            // The preferences file sits next to the executable, where the program looks for it.
            string ini = Path.GetDirectoryName(Application.ExecutablePath) + "\\tatamiConfig.ini";
            File.WriteAllLines(ini, new[] { "LEVEL=2" });
            try
            {
                // FileShare.None keeps the file locked while the game starts, so the program's
                // read fails and the written LEVEL=2 must not apply.
                using (new FileStream(ini, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                using (var game = new GameForm().Start())
                    Assert.Equal("Livello 1", game.Controls.Find("LevelLbl", true)[0].Text);
            }
            finally
            {
                // Removed so the next tests start from the defaults.
                File.Delete(ini);
            }
        }

        [Fact]
        public void StartWithoutItalianVoiceIsSilentAndShowsTheIntroDialog()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            // With PATH pointing nowhere no speech program can be found, so silent mode is forced
            // and its box is disabled.
            Environment.SetEnvironmentVariable("PATH", "/nonexistent");
            try
            {
                bool boxShown = false;
                // The handler records whether the intro dialog offers its "do not show" box.
                GameForm.AnswerDialog(dialog => boxShown = dialog.Controls.Find("doNotShowCB", true)[0].Visible);
                using (var game = new GameForm(skipIntro: false).Start())
                {
                    Assert.True(game.Box("silentCB").Checked);
                    Assert.False(game.Box("silentCB").Enabled);
                    Assert.True(boxShown);
                    // "Non mostrare più" was left ticked: the intro is skipped from now on.
                    Assert.True(game.Box("skipIntroCB").Checked);
                }
            }
            finally
            {
                // PATH is restored so later tests can find speech again.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void NewGame()
        {
            using (var game = new GameForm().Start())
            {
                game.Key(Keys.N | Keys.Control);
                Assert.Contains("Nuovo gioco. Livello 1", GameForm.Said());
                // Cell i is at row i / 6, column i % 6; for example i = 14 is row 2, column 2.
                var colours = Enumerable.Range(0, 36).Select(i => game.Grid.Rows[i / 6].Cells[i % 6].Style.BackColor);
                // There are 12 tiles of 3 cells each, and 12 × 3 = 36 fills the grid.
                Assert.All(colours.GroupBy(c => c), tile => Assert.Equal(3, tile.Count()));
                Assert.Equal(12, colours.Distinct().Count());
                int given = game.Values().Cast<int>().Count(v => v != 0);
                // A new game is neither all blank nor all given.
                Assert.InRange(given, 1, 35);
            }
        }

        [Fact]
        public void Level()
        {
            using (var game = new GameForm().Start())
            {
                game.Key(Keys.D2 | Keys.Control);
                Assert.Equal("Livello 2", game.Controls.Find("LevelLbl", true)[0].Text);
                Assert.Contains("Nuovo gioco. Livello 2", GameForm.Said());
                Assert.InRange(game.Values().Cast<int>().Count(v => v == 0), 1, 30);
            }
        }

        [Fact]
        public void EnterDigit()
        {
            using (var game = new GameForm().Start())
            {
                int[,] given = game.Values();
                // First() throws when nothing matches, so this relies on a board with at least one
                // blank and one clue.
                var empty = Cells().First(c => given[c.row, c.col] == 0);
                var clue = Cells().First(c => given[c.row, c.col] != 0);

                game.MoveTo(empty.row, empty.col);
                // Digits are typed on both the number pad and the top row.
                game.Key(Keys.NumPad3);
                Assert.Equal(3, game.Value(empty.row, empty.col));
                Assert.Contains("Hai inserito 3", GameForm.Said());
                // 4 lies outside 1..3, so the cell keeps 3 and nothing is spoken.
                game.Key(Keys.D4);
                Assert.Equal(3, game.Value(empty.row, empty.col));
                Assert.Equal("", GameForm.Said());

                // A given cell refuses new digits and says why.
                game.MoveTo(clue.row, clue.col);
                game.Key(Keys.D1);
                Assert.Equal(given[clue.row, clue.col], game.Value(clue.row, clue.col));
                Assert.Contains("casella predefinita", GameForm.Said());
            }
        }

        [Fact]
        public void RealTimeCheck()
        {
            using (var game = new GameForm().Start())
            {
                int[,] given = game.Values();
                int[,] solution = game.Solution();
                var empty = Cells().First(c => given[c.row, c.col] == 0);
                game.MoveTo(empty.row, empty.col);
                game.Key(Keys.R | Keys.Control);
                Assert.True(game.Box("RealTimecheckCB").Checked);
                GameForm.Said();

                // solution % 3 + 1 is always a digit other than the solution: 1 gives 2, 2 gives
                // 3, 3 gives 1.
                game.Key(Keys.D0 + solution[empty.row, empty.col] % 3 + 1);
                Assert.Contains("sbagliato", GameForm.Said());
                game.Key(Keys.D0 + solution[empty.row, empty.col]);
                Assert.Contains("corretto", GameForm.Said());
            }
        }

        [Fact]
        public void FullBoardEndsTheGame()
        {
            using (var game = new GameForm().Start())
            {
                int[,] given = game.Values();
                int[,] solution = game.Solution();
                var empties = Cells().Where(c => given[c.row, c.col] == 0).ToList();
                // All blanks but the first are filled correctly, so the last entry is the one that
                // fills the board.
                foreach (var (row, col) in empties.Skip(1))
                {
                    game.MoveTo(row, col);
                    game.Key(Keys.D0 + solution[row, col]);
                }
                var last = empties[0];
                game.MoveTo(last.row, last.col);
                // A full board with one wrong digit reports errors instead of ending the game.
                game.Key(Keys.D0 + solution[last.row, last.col] % 3 + 1);
                Assert.Contains("Mi dispiace ci sono errori", GameForm.Said());

                game.Key(Keys.D0 + solution[last.row, last.col]);
                Assert.Contains("Completato con successo", GameForm.Said());
            }
        }

        [Fact]
        public void Delete()
        {
            using (var game = new GameForm().Start())
            {
                int[,] given = game.Values();
                var empty = Cells().First(c => given[c.row, c.col] == 0);
                var clue = Cells().First(c => given[c.row, c.col] != 0);
                game.MoveTo(empty.row, empty.col);
                game.Key(Keys.D2);
                // Delete clears an entered digit, and Backspace is refused on a given cell below.
                game.Key(Keys.Delete);
                Assert.Equal(0, game.Value(empty.row, empty.col));
                Assert.Contains("Cancellato", GameForm.Said());

                game.MoveTo(clue.row, clue.col);
                game.Key(Keys.Back);
                Assert.Equal(given[clue.row, clue.col], game.Value(clue.row, clue.col));
                Assert.Contains("casella predefinita", GameForm.Said());
            }
        }

        [Fact]
        public void Move()
        {
            using (var game = new GameForm().Start())
            {
                game.MoveTo(0, 0);
                GameForm.Said();
                game.Key(Keys.Right);
                Assert.Equal(1, game.Grid.CurrentCell.ColumnIndex);
                int value = game.Value(0, 1);
                // The new cell is announced by value, or as "vuoto" when blank.
                Assert.Equal(value == 0 ? "vuoto" : value.ToString(), GameForm.Said().Trim());

                // At the edge the cell stays, with the error sound.
                game.Key(Keys.Up);
                // At row 0 the Up key leaves the current cell where it was.
                Assert.Equal(0, game.Grid.CurrentCell.RowIndex);
                Assert.Equal(1, game.Grid.CurrentCell.ColumnIndex);
            }
        }

        [Fact]
        public void ClickedCellAfterADigitLetsTheCursorMove()
        {
            using (var game = new GameForm().Start())
            {
                int[,] given = game.Values();
                // col < 5 leaves a column to the right for the Right key.
                var empty = Cells().First(c => given[c.row, c.col] == 0 && c.col < 5);
                game.MoveTo(empty.row, empty.col);
                Rectangle cell = game.Grid.GetCellDisplayRectangle(empty.col, empty.row, false);
                var click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                // The grid's protected mouse handlers are called by reflection, so the click is
                // handled as if it came from the mouse.
                foreach (string handler in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                    typeof(DataGridView).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(game.Grid, new object[] { click });
                // DoEvents runs whatever the click posted before the keys are sent.
                Application.DoEvents();
                game.Key(Keys.D1);
                game.Key(Keys.Right);
                Assert.Equal(empty.col + 1, game.Grid.CurrentCell.ColumnIndex);
            }
        }

        [Fact]
        public void CellInformation()
        {
            using (var game = new GameForm().Start())
            {
                game.MoveTo(0, 0);
                GameForm.Said();
                game.Key(Keys.G | Keys.Control);
                string said = GameForm.Said();
                // "colonna1" has no space here, so the text must stay as written.
                Assert.Contains("riga 1, colonna1", said);
                Assert.Contains("valore " + (game.Value(0, 0) == 0 ? "vuota" : game.Value(0, 0).ToString()), said);
                Assert.Matches(". Pannello (verticale|orizzontàle)", said);
                // Cell 0,0 is the top-left corner, so only the east and south neighbours are
                // named.
                Assert.Contains("Est " + game.Value(0, 1), said);
                Assert.Contains("Sud " + game.Value(1, 0), said);
                Assert.DoesNotContain("Nord", said);
                Assert.DoesNotContain("Ovest", said);
            }
        }

        [Fact]
        public void Hint()
        {
            using (var game = new GameForm().Start())
            {
                int[,] given = game.Values();
                int[,] solution = game.Solution();
                var empty = Cells().First(c => given[c.row, c.col] == 0);
                game.MoveTo(empty.row, empty.col);
                GameForm.Said();
                game.Key(Keys.T | Keys.Control);
                Assert.Contains("suggerisco " + solution[empty.row, empty.col], GameForm.Said());

                // Once a wrong digit is in the cell, the hint reports the error instead of
                // suggesting a digit.
                game.Key(Keys.D0 + solution[empty.row, empty.col] % 3 + 1);
                game.Key(Keys.T | Keys.Control);
                Assert.Contains("Il valore inserito è sbagliato", GameForm.Said());
            }
        }

        [Fact]
        public void ShowSolution()
        {
            using (var game = new GameForm().Start())
            {
                int[,] given = game.Values();
                int[,] solution = game.Solution();
                Assert.All(solution.Cast<int>(), v => Assert.InRange(v, 1, 3));
                // The solution agrees with every clue.
                Assert.All(Cells().Where(c => given[c.row, c.col] != 0), c => Assert.Equal(given[c.row, c.col], solution[c.row, c.col]));

                var empty = Cells().First(c => given[c.row, c.col] == 0);
                var other = Cells().First(c => given[c.row, c.col] == 0 && c != empty);
                game.MoveTo(empty.row, empty.col);
                game.Key(Keys.D0 + solution[empty.row, empty.col]);
                // Entering one correct digit leaves every other blank as it was.
                Assert.Equal(0, game.Value(other.row, other.col));
            }
        }

        [Fact]
        public void Toggles()
        {
            using (var game = new GameForm().Start())
            {
                GameForm.Said();
                game.Key(Keys.S | Keys.Control);
                Assert.True(game.Box("silentCB").Checked);
                Assert.Contains("Modalità silenziosa attivata", GameForm.Said());
                game.Key(Keys.S | Keys.Control);
                Assert.False(game.Box("silentCB").Checked);
                Assert.Contains("Modalità silenziosa disattivata", GameForm.Said());

                game.Key(Keys.K | Keys.Control);
                // GameForm() starts with the intro skipped, so Ctrl+K unticks the box.
                Assert.False(game.Box("skipIntroCB").Checked);
                Assert.Contains("Intro attivata", GameForm.Said());

                game.Key(Keys.R | Keys.Control);
                Assert.True(game.Box("RealTimecheckCB").Checked);
                Assert.Contains("Riscontro in tempo reale attivato", GameForm.Said());
            }
        }

        [Fact]
        public void Help()
        {
            using (var game = new GameForm().Start())
            {
                GameForm.Said();
                game.Key(Keys.H | Keys.Control);
                Assert.Contains("Control ENNE per nuovo gioco", GameForm.Said());

                // boxShown starts true, so the false result also shows that the handler ran.
                bool boxShown = true;
                GameForm.AnswerDialog(dialog => boxShown = dialog.Controls.Find("doNotShowCB", true)[0].Visible);
                // Opened from the menu, the help dialog hides its "do not show" box.
                MenuItem(game, "Aiuto").PerformClick();
                Assert.False(boxShown);
            }
        }

        /// <summary>
        /// With speech that takes its time, as with a sound card, Ctrl+Q still ends the program
        /// while the key list is spoken. Under Mono those keys reach the grid, not ProcessCmdKey.
        /// </summary>
        [Fact]
        public void CtrlQEndsTheProgramWhileTheHelpIsSpoken()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tatami-slow-speech")).FullName;
            File.WriteAllText(Path.Combine(folder, "espeak-ng"),
                "#!/bin/sh\ncase \"$*\" in *--voices*) exec /usr/bin/espeak-ng \"$@\";; esac\ncat >/dev/null\nsleep 1\n");
            // The script must be executable to be found on PATH.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(folder, "espeak-ng")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // PATH entries are separated by ':' on Unix.
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                using (var program = new ProgramRun("SKIPINTRO=True"))
                {
                    program.Press("ctrl+h", "Premi Control per interrompere help");
                    program.Press("ctrl+q", "Esci dal gioco");
                    Assert.True(program.Exited(10000));
                    // The help list was cut off before its later entries were spoken.
                    Assert.DoesNotContain("Control VI per la versione", program.Said);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        /// <summary>
        /// versionForm reads the entry assembly's version, which a test runner does not have, so
        /// the program runs in a process of its own.
        /// </summary>
        [Fact]
        public void Version()
        {
            using (var program = new ProgramRun("SKIPINTRO=True"))
            {
                // The second argument is the text expected to be spoken after the key.
                program.Press("ctrl+v", "versione 1punto0");
                program.Press("ctrl+s", "Modalità silenziosa attivata");
                // In silent mode nothing is spoken; the version dialog shows as a second window.
                program.Press("ctrl+v", "");
                // Polls for at most 50 × 100 ms = 5 s.
                for (int i = 0; i < 50 && program.Windows().Length < 2; i++) Thread.Sleep(100);
                Assert.Equal(2, program.Windows().Length);
                program.Xdotool("key Return");
                for (int i = 0; i < 50 && program.Windows().Length > 1; i++) Thread.Sleep(100);
                // The main window answers keys again once the dialog is closed.
                program.Press("ctrl+s", "Modalità silenziosa disattivata");
            }
        }

        [Fact]
        public void Print()
        {
            // Printing writes a PDF into this folder, so a new file proves the print ran.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            Func<int> count = () => Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").Length : 0;
            int before = count();
            using (var game = new GameForm().Start())
            {
                game.Key(Keys.P | Keys.Alt);
            }
            // The game is closed before the wait, which lasts at most 100 × 100 ms = 10 s.
            for (int i = 0; i < 100 && count() == before; i++) Thread.Sleep(100);
            Assert.Equal(before + 1, count());
        }

        /// <summary>
        /// Control+Q ends the process, so the program runs in a process of its own.
        /// </summary>
        [Fact]
        public void QuitSavesThePreferencesThatTheNextStartReads()
        {
            // Lines without one '=' and values that do not parse are passed over.
            using (var program = new ProgramRun("LEVEL=3", "SKIPINTRO=True", "REALTIMECHECK=True", "SILENT=forse", "LEVEL"))
            {
                Assert.Contains("Nuovo gioco. Livello 3", program.Said);
                program.Press("ctrl+q", "Esci dal gioco");
                Assert.True(program.Exited(10000));
            }
            // The file is rewritten in a fixed order. "forse" does not parse, so SILENT keeps its
            // default False, and the bare "LEVEL" line is dropped.
            Assert.Equal(new[] { "LEVEL=3", "SILENT=False", "SKIPINTRO=True", "REALTIMECHECK=True" }, File.ReadAllLines(ProgramRun.Ini));
            File.Delete(ProgramRun.Ini);
        }

        [Fact]
        public void QuitEndsTheProgramWhereThePreferencesCannotBeWritten()
        {
            using (var program = new ProgramRun("SKIPINTRO=True"))
            {
                // A directory at the file's path makes the write fail; the program must still exit
                // with code 0.
                File.Delete(ProgramRun.Ini);
                Directory.CreateDirectory(ProgramRun.Ini);
                try
                {
                    program.Press("ctrl+q", "Esci dal gioco");
                    Assert.True(program.Exited(10000));
                    Assert.Equal(0, program.ExitCode);
                }
                finally
                {
                    // The directory is removed so later runs can write the file.
                    Directory.Delete(ProgramRun.Ini);
                }
            }
        }

        /// <summary>
        /// Only the first-level items under each top menu are searched.
        /// </summary>
        static ToolStripMenuItem MenuItem(Form1 game, string text) =>
            game.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>())
                .OfType<ToolStripMenuItem>().First(item => item.Text == text);

        static System.Collections.Generic.IEnumerable<(int row, int col)> Cells() =>
            Enumerable.Range(0, 36).Select(i => (i / 6, i % 6));
    }
}
