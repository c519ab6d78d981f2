using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tatami.Tests
{
    /// <summary>
    /// Form1 as the program starts it: shown, with messages pumped until startTimer has ticked and
    /// the first game is on the grid. Keys go through its ProcessCmdKey; what it speaks is read
    /// from standard output, where the speech stand-in writes it.
    /// </summary>
    class GameForm : Form1
    {
        static readonly StringWriter output = new StringWriter();

        static GameForm()
        {
            Console.SetOut(TextWriter.Synchronized(output));
        }

        public GameForm(bool skipIntro = true)
        {
            Box("skipIntroCB").Checked = skipIntro;
        }

        public GameForm Start()
        {
            Said();
            Show();
            Label level = (Label)Controls.Find("LevelLbl", true)[0];
            for (int i = 0; i < 200 && level.Text == "Livello"; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.NotEqual("Livello", level.Text);
            return this;
        }

        public DataGridView Grid => (DataGridView)Controls.Find("dataGridView1", true)[0];

        public CheckBox Box(string name) => (CheckBox)Controls.Find(name, true)[0];

        /// <summary>What the program has spoken since the last call, one text a line.</summary>
        public static string Said()
        {
            lock (output)
            {
                string text = output.ToString();
                output.GetStringBuilder().Clear();
                return text;
            }
        }

        public bool Key(Keys keyData)
        {
            Message msg = Message.Create(Handle, 0x100, IntPtr.Zero, IntPtr.Zero);
            return ProcessCmdKey(ref msg, keyData);
        }

        public int Value(int row, int col) => (int?)Grid.Rows[row].Cells[col].Value ?? 0;

        public int[,] Values()
        {
            var values = new int[6, 6];
            for (int r = 0; r < 6; r++)
                for (int c = 0; c < 6; c++) values[r, c] = Value(r, c);
            return values;
        }

        public void MoveTo(int row, int col) => Grid.CurrentCell = Grid.Rows[row].Cells[col];

        /// <summary>The solution, as Control+O shows it; the next change shows the entries again.</summary>
        public int[,] Solution()
        {
            Key(Keys.O | Keys.Control);
            return Values();
        }

        /// <summary>
        /// Runs the action on the next dialog that opens over this window, then clicks its OK.
        /// </summary>
        public static void AnswerDialog(Action<Form> check)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (dialog == null) return;
                timer.Stop();
                check(dialog);
                ((Button)dialog.Controls.Find("OKBtn", true)[0]).PerformClick();
            };
            timer.Start();
        }
    }
}
