/*
 * Runs a 6x6 Tatami puzzle in a grid of text cells, playable by mouse and screen or by keyboard
 * with Italian speech. The constructor loads preferences and starts a timer. Its first tick picks
 * a voice, gives the intro and calls newGame, which builds the puzzle and fills grid. Keys reach
 * ProcessCmdKey, which sends digits to trattaScelta and other keys to the other handlers. The
 * handlers share grid (the player's values, 0 for empty), puzzle.Board (the solution) and
 * puzzle.KeepMatrix (given cells). The flags userInputAllowed, stopPlaying and isStoppable gate
 * keys while speech runs, and quitApp saves preferences and ends the process.
 */
using Tatami.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Speech.Synthesis;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Tatami
{
    public partial class Form1 : Form
    {
        #region initialization
        /// <summary>
        /// A new player is assigned on each playSound call; the field only holds the most recent
        /// one.
        /// </summary>
        private System.Media.SoundPlayer audio;
        public Form1()
        {
            // This must run first, because the preference loop below sets Checked on the check
            // boxes it creates.
            InitializeComponent();
            // Closing the window goes through quitApp, so preferences get saved and the process
            // exits from there.
            Closing += new System.ComponentModel.CancelEventHandler(Window_Closing);
            userInputAllowed = false;
            // newGame looks Level up in levelMap, so it must be 1, 2 or 3; a value read from the
            // file is used as parsed.
            Level = 1;
            AppPath = Path.GetDirectoryName(Application.ExecutablePath);
            // The preferences file sits beside the executable, so it is shared by everyone who
            // runs that copy.
            ConfigFileName = AppPath + "\\tatamiConfig.ini";
            // Each line has the form KEY=value. Lines without exactly one '=' are ignored, and so
            // are unknown keys and values that fail to parse. The defaults stay in place in those
            // cases, and in all of them when the file cannot be read.
            if (File.Exists(ConfigFileName))
            {
                // Starts empty, so a failed read makes the loop below do nothing.
                string[] iniLines = new string[0];
                try
                {
                    iniLines = System.IO.File.ReadAllLines(ConfigFileName, System.Text.Encoding.UTF8);
                }
                catch { }
                for (int iniIndex = 0; iniIndex < iniLines.Length; iniIndex++)
                {
                    // For example, "LEVEL=2" splits into "LEVEL" and "2". The key match is
                    // case-sensitive against the INI_ constants.
                    string[] splittedLine = iniLines[iniIndex].Split('=');
                    if (splittedLine.Length == 2)
                    {
                        switch (splittedLine[0])
                        {
                            case INI_LEVEL:
                                try { Level = Int32.Parse(splittedLine[1]); } catch { }
                                break;
                            case INI_SILENT:
                                // Boolean.Parse reads back the "True"/"False" text that quitApp
                                // writes with bool.ToString.
                                try { silentCB.Checked = Boolean.Parse(splittedLine[1]); } catch { }
                                break;
                            case INI_SKIPINTRO:
                                try { skipIntroCB.Checked = Boolean.Parse(splittedLine[1]); } catch { }
                                break;
                            case INI_REALTIMECHECK:
                                try { RealTimecheckCB.Checked = Boolean.Parse(splittedLine[1]); } catch { }
                                break;
                        }

                    }
                }
            }
            // Voice setup and the intro wait for the first tick, which the message loop delivers
            // after the constructor has returned.
            startTimer.Enabled = true;
            startTimer.Start();
            // Rows are 30 px tall to match the 30-px columns, giving square cells in the 183x183
            // grid.
            for (int i = 0; i < 6; i++)
            {
                dataGridView1.Rows.Add();
                dataGridView1.Rows[i].Height = 30;
            }
            dataGridView1.Rows[5].Height = 30;
            // Turning this off after the six Add calls drops the grid's extra blank entry row, so
            // Rows holds exactly rows 0 to 5.
            dataGridView1.AllowUserToAddRows = false;
            startTimer.Start();
        }

        /// <summary>
        /// Stops the timer first so this setup runs once. It then picks a voice, plays or shows the
        /// intro, and starts the first game.
        /// </summary>
        private void startTimer_Tick(object sender, EventArgs e)
        {
            startTimer.Stop();
            startTimer.Enabled = false;
            startTimer.Stop();
            PaintTiles(null);
            string speechLanguage = "";
            try
            {
                foreach (var voice in synth.GetInstalledVoices())
                {
                    VoiceInfo info = voice.VoiceInfo;

                    Console.WriteLine(info.Name);
                    Console.WriteLine(info.Culture.Name);
                    if (info.Culture.Name == "it-IT")
                    {
                        // If several voices have the it-IT culture, the last one listed is kept.
                        speechLanguage = info.Name;
                    }


                }
            }
            catch
            {
                // playSound blocks the UI thread for 6800 ms while this clip plays. The silent box
                // is then forced on and locked, so no speech is attempted.
                playSound("italianSynthNeeded", 6800);
                silentCB.Checked = true;
                silentCB.Enabled = false;
            }
            // After the catch above, the sound has played and silent mode is locked already.
            if (speechLanguage == "" && silentCB.Enabled)
            {
                playSound("italianSynthNeeded", 6800);
                silentCB.Checked = true;
                silentCB.Enabled = false;
            }
            try
            {
                // Any failure here is swallowed, for example when speechLanguage is still empty.
                // The synthesizer then keeps the voice it had.
                synth.SelectVoice(speechLanguage);
                synth.SetOutputToDefaultAudioDevice();
            }
            catch { }
            if (!skipIntroCB.Checked)
            {
                // In spoken mode the intro goes through sayList(true), so Control can cut it short
                // between sentences.
                if (!silentCB.Checked)
                {
                    stClipQueue.Clear();
                    stClipQueue.Enqueue("Tatàmi");
                    stClipQueue.Enqueue("E' possibile interrompere questa intro premendo Control");
                    stClipQueue.Enqueue("Si gioca su una griglia sei per sei, composta da 12 pannelli, ciascuno di 3 caselle in linea, non sovrapponibili");
                    stClipQueue.Enqueue("Ogni pannello può essere posto in orizzontàle o verticale");
                    stClipQueue.Enqueue("Bisogna inserire i numeri da uno a 3 in ogni pannello");
                    stClipQueue.Enqueue("Ogni pannello deve contenere una sola volta i numeri 1, 2 o 3");
                    stClipQueue.Enqueue("Ogni riga o colonna deve contenere 2 volte i numeri 1, 2 o 3");
                    stClipQueue.Enqueue("Numeri uguali possono essere in caselle adiacenti solo in diagonale");
                    stClipQueue.Enqueue("Ci sono 3 livelli di difficoltà");
                    stClipQueue.Enqueue("Si può giocare in modalità per vedenti (uso di mouse e modalità silenziata) o non vedenti (da tastiera e modalità non silenziata)");
                    stClipQueue.Enqueue("Control ACCA per help");
                    sayList(true);
                }
                else
                {
                    // In silent mode the intro is a modal messageForm(0). A No result ticks the
                    // skip-intro box, which quitApp later saves.
                    messageForm messForm = new messageForm(0);
                    DialogResult t = messForm.ShowDialog();
                    skipIntroCB.Checked = (t == DialogResult.No);
                }
            }
            // A game starts whether or not the intro was shown.
            newGame();
        }
        #endregion

        #region puzzle methods

        /// <summary>
        /// Whitens and clears the board, then builds a new puzzle at the current level. Each given
        /// cell is copied into grid and every other cell is set to 0. For example, if
        /// KeepMatrix[2,3] is true and Board[2,3] is 3, then grid[2,3] becomes 3 and the cell shows
        /// it. The panels are coloured, the level and the value at row 0, column 0 are spoken, and
        /// input is allowed again.
        /// </summary>
        private void newGame()
        {
            PaintTiles(null);
            LevelLbl.Text = "Livello " + Level.ToString();
            for (int i = 0; i < 6; i++)
                for (int j = 0; j < 6; j++)
                dataGridView1.Rows[i].Cells[j].Value = null;
            puzzle = new Tatami();
            puzzle.NewBoard();
            // levelMap turns Level 1, 2 or 3 into 28, 30 or 36 for MakePuzzlePlayable.
            puzzle.MakePuzzlePlayable(levelMap[Level]);
            for (int row = 0; row < 6; row++)
            {
                for (int col = 0; col < 6; col++)
                    grid[row, col] = (puzzle.KeepMatrix[row, col]) ? puzzle.Board[row, col] : 0;
            }
            // TileIdentities gives each cell its panel id, which PaintTiles turns into a colour.
            PaintTiles(puzzle.TileIdentities);
            showBoard();
            loadAndPlayClip("Nuovo gioco. Livello " + Level.ToString());
            loadAndPlayClip(grid[0, 0] == 0 ? "vuoto" : grid[0, 0].ToString());
            allowUserInput(true);
        }

        /// <summary>
        /// Handles an entered digit for the current cell. Values outside 1 to 3, such as 4 to 8
        /// from ProcessCmdKey, only give the error sound. Given cells are refused. Otherwise the
        /// digit is stored, shown and spoken, and checked against the solution if real-time
        /// feedback is on. Once all 36 cells hold a value, the board is judged solved or wrong.
        /// </summary>
        private void trattaScelta(int choise)
        {
            if (choise < 1 || choise > 3)
            {
                showError();
                return;
            }
            // Keys are ignored while this runs, because the speech and sounds below block the UI
            // thread.
            allowUserInput(false);
            int row = dataGridView1.CurrentCell.RowIndex;
            int col = dataGridView1.CurrentCell.ColumnIndex;
            if (puzzle.KeepMatrix[row, col])
            {
                showError();
                loadAndPlayClip("casella predefinita");
                allowUserInput(true);
                return;
            }
            grid[row, col] = choise;
            showBoard();
            loadAndPlayClip("Hai inserito " + choise.ToString());
            if (RealTimecheckCB.Checked)
            {
                if (choise == puzzle.Board[row, col])
                {
                    loadAndPlayClip("corretto");
                }
                else
                {
                    showError();
                    loadAndPlayClip("sbagliato");
                }
            }
            try
            {
                bool solved = true;
                int filled = 0;
                for (int i = 0; i < 6; i++)
                {
                    for (int j = 0; j < 6; j++)
                    {
                        // showBoard sets cells to null wherever grid holds 0, so this counts
                        // exactly the nonzero entries of grid.
                        if (dataGridView1.Rows[i].Cells[j].Value == null) solved = false;
                        else
                        {
                            filled++;
                            if (grid[i, j] != puzzle.Board[i, j]) solved = false;
                        }
                    }
                }
                if (filled == 36)
                {
                    string cMessage = "";
                    if (solved)
                    {
                        cMessage = "Completato con successo.\nNuovo gioco?";
                        playSound("success", 1500);
                        if (silentCB.Checked)
                        {
                            DialogResult t = MessageBox.Show(cMessage, "Completato", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                            // With No, quitApp ends the process, so nothing after this runs.
                            if (t == DialogResult.Yes) { newGame(); return; }
                            else quitApp();
                        }
                        else
                        {
                            // A null cMessage would not work here, so it is set above. In spoken
                            // mode input stays blocked after this point. Only Ctrl+N and Ctrl+Q
                            // still work, because ProcessCmdKey handles them before it checks
                            // userInputAllowed.
                            loadAndPlayClip(cMessage + ". Contol enne per nuovo gioco, control Ku per uscire");
                        }
                        allowUserInput(false);
                        return;
                    }
                    else
                    {
                        cMessage = "Mi dispiace ci sono errori";
                        playSound("finalError", 500);
                        if (silentCB.Checked) MessageBox.Show(cMessage, "Errori", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        else loadAndPlayClip(cMessage);
                        // If the full board has errors, the player can keep correcting it.
                        allowUserInput(true);
                    }
                }
            }
            catch { }
            allowUserInput(true);
        }

        /// <summary>
        /// Speaks a stoppable report on the current cell. The report gives its 1-based row and
        /// column and its value, or "vuota" when grid holds 0. It then gives its panel's
        /// orientation and the grid value of each neighbour that lies on the board. For example, at
        /// row 0, column 5 only Sud and Ovest are read. An empty neighbour is spoken as 0.
        /// </summary>
        private void readCell()
        {
            allowUserInput(false);
            int row = dataGridView1.CurrentCell.RowIndex;
            int col = dataGridView1.CurrentCell.ColumnIndex;
            int cVal = grid[row, col];
            string MV = "";
            isStoppable = true;
            stClipQueue.Clear();
            stClipQueue.Enqueue("riga " + (row + 1).ToString() + ", colonna" + (col + 1).ToString());
            if (cVal == 0) MV = "vuota";
            else MV = cVal.ToString();
            stClipQueue.Enqueue("valore " + MV);
            // cell2TiD gives a 1-based panel id, hence the -1 index into TileOrientation. Only 'v'
            // counts as vertical; any other character is read as horizontal.
            MV = (puzzle.TileOrientation[puzzle.cell2TiD(row, col) - 1] == 'v') ? "verticale" : "orizzontàle";
            stClipQueue.Enqueue(". Pannello " + MV);
            if (row > 0) stClipQueue.Enqueue("Nord " + grid[row - 1, col].ToString());
            if (col < 5) stClipQueue.Enqueue("Est " + grid[row, col + 1].ToString());
            if (row < 5) stClipQueue.Enqueue("Sud " + grid[row + 1, col].ToString());
            if (col > 0) stClipQueue.Enqueue("Ovest " + grid[row, col - 1].ToString());
            sayList(true);
        }

        /// <summary>
        /// Gives advice for the current cell without changing grid. A filled cell is judged right
        /// or wrong against Board, and an empty one gets the solution digit. The advice goes to a
        /// message box in silent mode and is spoken otherwise.
        /// </summary>
        private void hint()
        {
            int row = dataGridView1.CurrentCell.RowIndex;
            int col = dataGridView1.CurrentCell.ColumnIndex;
            int cVal = grid[row, col];
            int cSol = puzzle.Board[row, col];
            string tipString = "";
            if (cVal != 0)
            {
                if (cVal != cSol) tipString = "Il valore inserito è sbagliato. Rimuovilo"; else tipString = "Il valore inserito è corretto";
            }
            else
            {
                tipString = "suggerisco " + puzzle.Board[row, col].ToString();
            }
            if (silentCB.Checked)
            {
                MessageBox.Show(tipString, "Suggerimento", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                loadAndPlayClip(tipString);
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// Copies grid into the cells, with 0 shown as an empty cell. trattaScelta's count and the
        /// arrow-key speech depend on that null.
        /// </summary>
        private void showBoard()
        {
            for (int row = 0; row < 6; row++)
            {

                for (int col = 0; col < 6; col++)
                {
                    if (grid[row, col] != 0) dataGridView1.Rows[row].Cells[col].Value = grid[row, col];
                    else
                        dataGridView1.Rows[row].Cells[col].Value = null;
                }
            }
            // Pumps messages so the grid repaints before the speech that callers start next blocks
            // the thread.
            Application.DoEvents();
        }

        /// <summary>
        /// Twelve colours, one for each panel. A panel id n uses entry n-1, so ids must lie in 1 to
        /// 12.
        /// </summary>
        private Color[] tileColors= { Color.LightGray, Color.LightSteelBlue, Color.LightPink, Color.LightGreen, Color.LightCoral, Color.Bisque, Color.LightCyan, Color.Turquoise, Color.Orange, Color.PaleGoldenrod, Color.Beige, Color.MediumSeaGreen };

        /// <summary>
        /// With null, every cell becomes white. Otherwise each cell takes the colour of its panel
        /// id.
        /// </summary>
        private void PaintTiles(int[,] TilesIDs)
        {
            for (int row = 0; row < 6; row++)
            {
                for (int col = 0; col < 6; col++)
                    dataGridView1.Rows[row].Cells[col].Style.BackColor = (TilesIDs == null) ? Color.White : tileColors[TilesIDs[row, col] - 1];
            }
            dataGridView1.Invalidate();
            Application.DoEvents();
        }

        /// <summary>
        /// Writes the solution into the cells without touching grid. The next showBoard, called
        /// after an entry or a deletion, puts the player's values back.
        /// </summary>
        private void ShowSolution()
        {
            for (int row = 0; row < 6; row++)
            {
                for (int col = 0; col < 6; col++)
                {
                    dataGridView1.Rows[row].Cells[col].Value = puzzle.Board[row, col];
                }
            }
        }
        // Mono's DoEvents hands keys straight to the focused control, past ProcessCmdKey.
        protected override bool ProcessKeyPreview(ref Message m)
        {
            // 0x100 and 0x104 are the Win32 WM_KEYDOWN and WM_SYSKEYDOWN messages. WParam holds
            // the virtual key code, and the current modifiers are ORed in to build the same Keys
            // value ProcessCmdKey normally gets.
            if (m.Msg == 0x100 || m.Msg == 0x104) return ProcessCmdKey(ref m, (Keys)(int)m.WParam | ModifierKeys);
            return base.ProcessKeyPreview(ref m);
        }
        /// <summary>
        /// Handles every key for the form. Every path returns true, so the grid never processes
        /// keys itself. Control alone, Ctrl+N and Ctrl+Q are checked before the userInputAllowed
        /// gate, so they work even while speech or a finished game keeps input blocked.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Control pressed on its own. That is the key used to interrupt the intro and help.
            if (keyData == (Keys.ControlKey | Keys.Control))
            {
                if (isStoppable) stopPlaying = true;
                return true;
            }
            if (keyData == (Keys.N | Keys.Control))
            {
                newGame();
                return true;
            }

            if (keyData == (Keys.Q | Keys.Control))
            {
                quitApp();
                return true;
            }

            if (!userInputAllowed)
            {
                // Keys arriving while input is blocked are swallowed.
                SendKeys.Flush();
                return true;
            }


            if (keyData == (Keys.S | Keys.Control))
            {
                // The box is disabled when no Italian voice was found, and then Ctrl+S does
                // nothing.
                if (silentCB.Enabled)
                {
                    if (silentCB.Checked)
                    {
                        // The order matters because playM says nothing while silent is checked.
                        // Unchecking first, and speaking before checking in the other branch,
                        // means both announcements are heard.
                        silentCB.Checked = false;
                        loadAndPlayClip("Modalità silenziosa disattivata");
                    }
                    else
                    {
                        loadAndPlayClip("Modalità silenziosa attivata");
                        silentCB.Checked = true;
                    }
                }
                return true;
            }


            if (keyData == (Keys.K | Keys.Control))
            {
                skipIntroCB.Checked = !skipIntroCB.Checked;
                if (skipIntroCB.Checked)
                {
                    loadAndPlayClip("Intro disattivata");
                }
                else
                {
                    loadAndPlayClip("Intro attivata");
                }
                return true;
            }

            if (keyData == (Keys.V | Keys.Control))
            {
                viewVersion();
                return true;
            }

            if (keyData == (Keys.H | Keys.Control))
            {
                myHelp();
                return true;
            }

            if (keyData == (Keys.T | Keys.Control))
            {
                hint();
                return true;
            }

            if (keyData == (Keys.O | Keys.Control))
            {
                ShowSolution();
                return true;
            }
            if (keyData == (Keys.R | Keys.Control))
            {
                RealTimecheckCB.Checked = !RealTimecheckCB.Checked;
                loadAndPlayClip("Riscontro in tempo reale " + ((RealTimecheckCB.Checked) ? "attivato" : "disattivato"));
                return true;
            }
            if (keyData == (Keys.P | Keys.Alt))
            {
                printSchema();
                return true;
            }
            if (keyData == (Keys.G | Keys.Control))
            {
                readCell();
                return true;
            }

            // Control+1, Control+2 and Control+3 choose the level.
            if (keyData == (Keys.D1 | Keys.Control))
            {
                Level = 1;
                newGame();
                return true;
            }
            if (keyData == (Keys.D2 | Keys.Control))
            {
                Level = 2;
                newGame();
                return true;
            }
            if (keyData == (Keys.D3 | Keys.Control))
            {
                Level = 3;
                newGame();
                return true;
            }
            // This maps top-row and numeric-pad digits to their value. NumPad2 becomes D2 and then
            // 2. Any key with a modifier gives a large value and fails the range test.
            int v = (int)keyData;
            // Keys.NumPad0 is 96 and Keys.D0 is 48, so a numeric-pad key is shifted down by 48
            // into the top-row range.
            if (v >= (int)Keys.NumPad0 && v <= (int)Keys.NumPad9) v -= Keys.NumPad0 - Keys.D0;
            v -= (int)Keys.D0;
            // Values 1 to 8 go to trattaScelta, which accepts only 1 to 3. A 0 or 9 falls through
            // to the tests below and ends up swallowed.
            if (v >0 && v<9)
            {
                trattaScelta(v);
                return true;
            }
            // The code from here on needs a current cell, which the grid provides once its rows
            // exist.
            int row = dataGridView1.CurrentCell.RowIndex;
            int col = dataGridView1.CurrentCell.ColumnIndex;
            if (keyData == Keys.Cancel || keyData == Keys.Back || keyData == Keys.Clear || keyData == Keys.Delete)
            {
                // Given cells cannot be cleared, so this gives the same refusal as trattaScelta.
                if (puzzle.KeepMatrix[row, col])
                {
                    showError();
                    loadAndPlayClip("casella predefinita");
                    allowUserInput(true);
                    return true;
                }

                grid[row, col] = 0;
                showBoard();
                loadAndPlayClip("Cancellato");
                allowUserInput(true);
                return true;
            }
            // Moves the current cell one step and speaks the value of the new cell. At an edge,
            // the error sound plays and the current cell's own value is spoken again.
            if (keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right)
            {
                if (keyData == Keys.Up)
                {
                    if (row == 0) showError();
                    else
                    {
                        row--;
                        dataGridView1.CurrentCell = dataGridView1.Rows[row].Cells[col];
                    }
                }
                if (keyData == Keys.Down)
                {
                    if (row == 5) showError();
                    else
                    {
                        row++;
                        dataGridView1.CurrentCell = dataGridView1.Rows[row].Cells[col];
                    }
                }
                if (keyData == Keys.Left)
                {
                    if (col == 0) showError();
                    else
                    {
                        col--;
                        dataGridView1.CurrentCell = dataGridView1.Rows[row].Cells[col];
                    }
                }
                if (keyData == Keys.Right)
                {
                    if (col == 5) showError();
                    else
                    {
                        col++;
                        dataGridView1.CurrentCell = dataGridView1.Rows[row].Cells[col];
                    }
                }

                if (dataGridView1.Rows.Count > 0)
                {
                    if (dataGridView1.Rows[row].Cells[col].Value != null)
                    {
                        // Cells hold boxed ints, written by showBoard or ShowSolution, so this
                        // unboxing cast matches.
                        int val = (int)dataGridView1.Rows[row].Cells[col].Value;
                        loadAndPlayClip(val.ToString());
                    }
                    else loadAndPlayClip("vuoto");
                }

                return true;

            }
            // Any other key is swallowed.
            return true;
        }


        #endregion

        #region menu events
        private void nuovoGiocoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            newGame();
        }

        private void stampaSchemaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            printSchema();
        }
        /// <summary>
        /// Captures the grid as it appears on screen and prints the picture. Anything covering the
        /// grid on screen is captured as well.
        /// </summary>
        private void printSchema()
        {
            Graphics g = dataGridView1.CreateGraphics();
            Size s = dataGridView1.Size;
            // The image is kept in a field because the print handler draws it later. Only the
            // previous image is disposed.
            memoryImage?.Dispose();
            memoryImage = new Bitmap(s.Width, s.Height, g);
            g.Dispose();
            Graphics gMemory = Graphics.FromImage(memoryImage);
            // The control's screen position is the origin, so the captured rectangle is exactly
            // the grid's area.
            gMemory.CopyFromScreen(dataGridView1.PointToScreen(Point.Empty).X, dataGridView1.PointToScreen(Point.Empty).Y, 0, 0, s);
            gMemory.Dispose();
            // Printing goes to the default printer with no dialog.
            printDocument1.Print();
        }
        private void printDocument1_PrintPage_1(object sender, PrintPageEventArgs e)
        {
            // Draws the captured image at the top-left corner of the page.
            e.Graphics.DrawImage(memoryImage, 0, 0);
        }

        private void esciToolStripMenuItem_Click(object sender, EventArgs e)
        {
            quitApp();
        }
        private void aiutoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            visualHelp();
        }
        private void versioneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            visualVersion();
        }

        /// <summary>
        /// In spoken mode this reads the entry assembly's major and minor version. For example,
        /// version 1.2 gives "1punto2" at the end of the message.
        /// </summary>
        private void viewVersion()
        {
            if (silentCB.Checked)
            {
                visualVersion();
            }
            else
            {
                var Version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
                String message = this.Text + " di Marco Bellini e Paolo Ferri. versione ";
                message += Version.Major.ToString() + "punto";
                message += Version.Minor.ToString();
                loadAndPlayClip(message);
            }
        }
        private void visualVersion()
        {
            versionForm m = new versionForm();
            m.ShowDialog();
        }

        /// <summary>
        /// Shows the help form in silent mode. Otherwise it reads the key list through sayList,
        /// where Control stops it between sentences.
        /// </summary>
        private void myHelp()
        {

            if (silentCB.Checked)
            {
                visualHelp();
            }
            else
            {
                isStoppable = true;
                stClipQueue.Clear();
                stClipQueue.Enqueue("Premi Control per interrompere help");
                stClipQueue.Enqueue("Frecce per muoversi nello schema");
                stClipQueue.Enqueue("tasti da 1 a 3 per inserire un valore");
                stClipQueue.Enqueue("Tasto CANC per cancellare un valore");
                stClipQueue.Enqueue("Control 1 per livello facile");
                stClipQueue.Enqueue("Control 2 per livello medio");
                stClipQueue.Enqueue("Control 3 per livello difficile");
                stClipQueue.Enqueue("Control TI per suggerimento");
                stClipQueue.Enqueue("Control R per abilitare o disabilitare riscontro in tempo reale");
                stClipQueue.Enqueue("Control GI per informazioni sulla cella corrente");
                stClipQueue.Enqueue("Premi Control per interrompere");
                stClipQueue.Enqueue("Viene fornita riga, colonna e valore della cella corrente");
                stClipQueue.Enqueue("Viene fornito il valore delle caselle in direzione nord, est, sud e ovest");
                stClipQueue.Enqueue("Viene fornito l'orientamento (orizzontàle o verticale) del pannello a cui la cella appartiene");
                stClipQueue.Enqueue("ALT-PI per stampare lo schema");
                stClipQueue.Enqueue("Control ESSE per attivare o disattivare modalità silenziosa");
                stClipQueue.Enqueue("Control CAPPA per attivare o disattivare intro");
                stClipQueue.Enqueue("Control ENNE per nuovo gioco");
                stClipQueue.Enqueue("Control Ku per uscire");
                stClipQueue.Enqueue("Control VI per la versione");
                sayList(true);
            }

        }
        private void visualHelp()
        {
            messageForm hform = new messageForm(1);
            hform.ShowDialog();
        }
        #endregion

        #region utilities
        /// <summary>
        /// Turns the selection colour red for the length of the error sound, then puts the old
        /// colour back. playSound's DoEvents repaints the red before its 775 ms sleep.
        /// </summary>
        private void showError()
        {
            int row = dataGridView1.CurrentCell.RowIndex;
            int col = dataGridView1.CurrentCell.ColumnIndex;
            Color colSelectionCol = dataGridView1.DefaultCellStyle.SelectionBackColor;
            dataGridView1.DefaultCellStyle.SelectionBackColor = Color.Red;
            playSound("error", 775);
            dataGridView1.DefaultCellStyle.SelectionBackColor = colSelectionCol;
        }

        /// <summary>
        /// Sets the gate that ProcessCmdKey checks, then pumps pending messages. Keys already
        /// queued are handled under the value just set: dropped when false, acted on when true.
        /// </summary>
        private void allowUserInput(bool allowed)
        {
            userInputAllowed = allowed;
            SendKeys.Flush();
            Application.DoEvents();
        }

        /// <summary>
        /// Loads the named stream from the resources and starts it. The sleep blocks the UI thread
        /// for duration ms, which is how callers wait for the sound to finish. Sounds play even in
        /// silent mode.
        /// </summary>
        private void playSound(string audioType, int duration)
        {
            Application.DoEvents();
            audio = new System.Media.SoundPlayer((Stream)Resources.ResourceManager.GetObject(audioType));
            audio.Play();
            Thread.Sleep(duration);
        }

        private void loadAndPlayClip(string resource)
        {
            loadAndPlayClip(resource, true);
        }

        /// <summary>
        /// clipQueue is a shared field, so this call discards anything queued in it before speaking
        /// the one string.
        /// </summary>
        private void loadAndPlayClip(string resource, bool sync)
        {
            clipQueue.Clear();
            clipQueue.Enqueue(resource);
            playM(clipQueue, sync);
        }

        private void playM(Queue<string> clipList)
        {
            playM(clipQueue, true);
        }

        /// <summary>
        /// Returns at once, with nothing said, when silent is checked or a stop is pending.
        /// Otherwise each queued string goes to SpeakAsync in order. When sync is set, the empty
        /// synchronous Speak waits until the queued speech has finished. stopPlaying is reset at
        /// the end, so one Control press acts only once.
        /// </summary>
        private void playM(Queue<string> clipQueue, bool sync)
        {
            if (stopPlaying || silentCB.Checked) { clipQueue.Clear(); return; }
            while (true)
            {
                Application.DoEvents();
                if (isStoppable && stopPlaying) clipQueue.Clear();
                if (clipQueue.Count > 0)
                {
                    Application.DoEvents();
                    synth.SpeakAsync(clipQueue.Peek());
                    clipQueue.Dequeue();
                }
                else break;
            }
            if (sync)  synth.Speak("");
            clipQueue.Clear();
            stopPlaying = false;
        }
   
        /// <summary>
        /// Speaks stClipQueue one sentence at a time, each through a blocking loadAndPlayClip. A
        /// Control press made during a sentence is handled by the DoEvents after it returns. The
        /// next pass then beeps and drops the remaining sentences. When the list can be stopped,
        /// keys other than those handled before the gate are blocked until it ends.
        /// </summary>
        private void sayList(bool canBeStopped)
        {
            isStoppable = canBeStopped;
            if (canBeStopped)  allowUserInput(false);
            while (true)
            {
                Application.DoEvents();
                if (stopPlaying && canBeStopped)
                {
                    System.Media.SystemSounds.Beep.Play();
                    stClipQueue.Clear();
                    break;
                }
                if (stClipQueue.Count > 0)
                {
                    Application.DoEvents();
                    loadAndPlayClip(stClipQueue.Peek());
                    stClipQueue.Dequeue();
                }
                else
                    break;
                Application.DoEvents();
            }
            isStoppable = false;
            stopPlaying = false;
            if (canBeStopped)  allowUserInput(true);
        }
        /// <summary>
        /// quitApp ends the process, so the close never completes on its own.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            quitApp();
        }
        private void quitApp()
        {
            try
            {
                // Cancels any speech still playing so the farewell is not queued behind it.
                synth.SpeakAsyncCancelAll();
            }
            catch { }
            // A leftover stop request would make playM skip the farewell.
            stopPlaying = false;
            loadAndPlayClip("Esci dal gioco");
            // A folder that cannot be written keeps the preferences unsaved, and the process
            // still exits.
            try
            {
                // Writes the four KEY=value lines that the constructor reads back, overwriting the
                // file.
                using (StreamWriter swIni = new StreamWriter(ConfigFileName))
                {
                    swIni.WriteLine(INI_LEVEL + "=" + Level.ToString());
                    swIni.WriteLine(INI_SILENT + "=" + silentCB.Checked.ToString());
                    swIni.WriteLine(INI_SKIPINTRO + "=" + skipIntroCB.Checked.ToString());
                    swIni.WriteLine(INI_REALTIMECHECK + "=" + RealTimecheckCB.Checked.ToString());
                }
            }
            catch
            {
            }
            Environment.Exit(0);
        }

        #endregion
    }
}
