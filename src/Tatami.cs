using System;
using System.Collections.Generic;
using System.Linq;

namespace Tatami
{
    /// <summary>
    /// Holds one 6×6 puzzle: the mat layout, the solved board and which cells stay as clues. A zero
    /// in board marks an empty cell.
    /// </summary>
    class Tatami
    {
        const int GRIDSIZE = 6; // Grid size (6 x 6)
        const int TILESIZE = 3; // number of cells in each tile
        int[,] board;
        int[,] TileIDs;     // map of tile ID vs position on the board
        bool[,] keepMatrix; // maps which puzzle values are preset
        Random rand;
        int tileID; // identifier for each tile. The first has ID = 1
        char[] tileOrientation; // h or v
        List<HashSet<(int, int)>> tidList;

        public Tatami()
        {
            rand = new Random(DateTime.Now.Millisecond);
            TileIDs = new int[GRIDSIZE, GRIDSIZE];
            tidList = new List<HashSet<(int, int)>>();
            // Twelve entries, since 36 cells form mats of 3. Mats are only placed on free cells,
            // so tileID never passes 12.
            tileOrientation = new char[GRIDSIZE * 2];
        }

        /////////////////////////
        ///// Properties:
        /////////////////////////

        public int[,] TileIdentities { get => TileIDs; set => TileIDs = value; }
        /// <summary>
        /// Null until NewBoard runs.
        /// </summary>
        public int[,] Board { get => board; set => board = value; }
        public bool[,] KeepMatrix { get => keepMatrix; }
        public char[] TileOrientation { get => tileOrientation; }

        ///////////////////////////
        //////// Methods
        ///////////////////////////

        // creates a board with the right properties: 6x6 with tiles of 3x3
        public bool NewBoard()
        {
            board = new int[GRIDSIZE, GRIDSIZE];
            keepMatrix = new bool[GRIDSIZE, GRIDSIZE];
            for (int r = 0; r < GRIDSIZE; r++)
            {
                for (int c = 0; c < GRIDSIZE; c++) keepMatrix[r, c] = true;
            }
            // The layout must exist before any value is placed, because the mat check reads
            // TileIDs.
            CreateTileIDs();
            BuildFirstTile();

            // Seeding mat 1 with shuffled values is the only random input to the fill.
            // GenerateBoard tries 1, 2 and 3 in a fixed order.
            return GenerateBoard();
        }

        // build at least one tile with only values 1, 2, 3.
        // I need this to avoid that the algorithm has no solution
        private void BuildFirstTile()
        {
            var pos = TiD2Cells(1); // first tile, always 1 (don't need to randomize this)
            var newNums = ShuffleNumbers(3);
            int k = 0;
            foreach (var p in pos)
            {
                board[p.Item1, p.Item2] = newNums[k];
                k++;
            }
        }

        // uses backtracking to generate a valid board
        private bool GenerateBoard()
        {
            if (!FindUnassignedCell(out int row, out int col))
                return true; // Solution found

            for (int num = 1; num <= 3; num++)
            {
                if (IsSafe(board, row, col, num))
                {
                    board[row, col] = num;

                    if (GenerateBoard()) return true;

                    board[row, col] = 0; // Backtrack
                }
            }
            return false; // Trigger backtracking
        }

        // checks whether the given number can be placed without any conflict
        // in row, column, tile and adjacent cells
        // g = grid, position=(row,col), num = number to insert in the cell at (row,col) position
        private bool IsSafe(int[,] grid, int row, int col, int num)
        {
            // Expects grid[row, col] to be 0, or its own value would be counted. Row and column
            // accept num while it occurs fewer than twice, so a placement makes at most two.
            return SafeInRow(grid, row, num) &&
                   SafeInColumn(grid, col, num) &&
                   SafeInTile(grid, cell2TiD(row, col), num) &&
                   SafeAdjacent(grid, row, col, num);
        }

        // select the first free position available 
        private bool FindUnassignedCell(out int row, out int col)
        {
            for (row = 0; row < GRIDSIZE; row++)
                for (col = 0; col < GRIDSIZE; col++)
                    if (board[row, col] == 0)
                        return true;

            // (-1, -1) when the grid is full. Callers read them only after a true result.
            row = col = -1;
            return false;
        }

        // generate an array in which the values 1..Length are shuffled
        // used for rolling the numbers 1, 2 an 3
        private int[] ShuffleNumbers(int Length)
        {
            int[] ret = new int[Length];
            int tmp;

            for (int i = 0; i < Length; i++)
                ret[i] = i + 1;
            // Fisher–Yates shuffle: Length 3 yields a permutation such as {2, 3, 1}.
            for (int i = Length - 1; i > 0; i--)
            {
                int j = rand.Next(i + 1);
                tmp = ret[i];
                ret[i] = ret[j];
                ret[j] = tmp;
            }
            return ret;
        }


        // assign an AreaID to each cell of the board
        private void CreateTileIDs()
        {
            // Reseeds from the clock millisecond, so there are only 1000 possible seeds.
            rand = new Random(DateTime.Now.Millisecond);
            tileID = 1;
            tidList.Clear();
            for (int i = 0; i < GRIDSIZE; i++)
            {
                int j = 0;
                while (j < GRIDSIZE)
                {
                    // 0 or 1 with even odds picks which orientation is tried first.
                    int tmp = rand.Next(100) % 2; // parto con orizzontale o verticale?
                    if (tmp == 0)   // orizzontale
                    {
                        int result = placeHorizontal(i, j);
                        if (result == 0)        // orizzontale non riuscito
                        {
                            placeVertical(i, j);    // gestisce anche il caso che entrambi non siano fattibili
                            // After a failed horizontal try j advances by one. Otherwise it
                            // advances by the columns placeHorizontal reports.
                            j++;                    // in quel caso passo alla posizione successiva
                        }
                        else
                        {
                            result = placeHorizontal(i, j);
                            j += result;    // avanzo il numero di caratteri generati
                        }
                    }
                    else            // parto con la verticale
                    {
                        int result = placeVertical(i, j);
                        // A failed vertical try leaves j unchanged, so the next pass rolls again.
                        if (result != 0)        // verticale riuscita
                        {
                            result = placeHorizontal(i, j);
                            j += result;
                        }
                    }
                }
            }
        }

        // sottoprogramma creaBoard: collocazione di un tile orizzontale sulla riga target
        // ritorna il numero di colonne avanzate (0 se non riuscita)
        int placeHorizontal(int startRow, int startCol)
        {
            // Scans right for the first free cell and tries the mat only there. A blocked run or
            // one that crosses the edge returns 0 without trying further cells.
            for (int c = startCol; c < GRIDSIZE; c++)
            {
                HashSet<(int, int)> hs;
                if (TileIDs[startRow, c] == 0)
                {
                    // check that tile placement is allowed
                    for (int i = 0; i < TILESIZE; i++)
                    {
                        if (i + c == GRIDSIZE) return 0;
                        if (TileIDs[startRow, i + c] != 0)
                            return 0;
                    }
                    // if allowed, create a record of the tile locations
                    hs = new HashSet<(int row, int col)>();
                    for (int i = 0; i < TILESIZE; i++)
                    {
                        TileIDs[startRow, i + c] = tileID;
                        hs.Add((startRow, i + c));
                    }
                    // add to the list
                    tidList.Add(hs);
                    tileOrientation[tileID - 1] = 'h';
                    tileID++;
                    // Columns consumed from startCol: with startCol 1 and the first free cell at
                    // 2, this returns 2 - 1 + 3 = 4.
                    return c - startCol + TILESIZE;
                }
            }
            return 0;
        }

        // sottoprogramma see above
        int placeVertical(int startRow, int startCol)
        {
            HashSet<(int, int)> hs;

            // Tries only (startRow, startCol) going down. startRow 4 or 5 always fails because the
            // mat would pass row 5.
            for (int i = 0; i < TILESIZE; i++)
            {
                if (startRow + i == GRIDSIZE)
                    return 0;
                if (TileIDs[startRow + i, startCol] != 0)
                    return 0;
            }

            hs = new HashSet<(int, int)>();
            for (int i = 0; i < TILESIZE; i++)
            {
                TileIDs[startRow + i, startCol] = tileID;
                hs.Add((startRow + i, startCol));
            }
            tidList.Add(hs);
            tileOrientation[tileID - 1] = 'v';
            tileID++;
            return TILESIZE;
        }

        // given a cell address (row, col) returns the number that identifies the Tile it belongs to
        public int cell2TiD(int row, int col)
        {
            // 0 when the cell has no mat yet.
            return TileIDs[row, col];
        }

        // given a Tile ID returns the list of cells that are part of it
        HashSet<(int, int)> TiD2Cells(int tileID)
        {
            // Scans the whole map. An id with no cells gives an empty set.
            var pos = new HashSet<(int, int)>();
            for (int r = 0; r < GRIDSIZE; r++)
            {
                for (int c = 0; c < GRIDSIZE; c++)
                {
                    if (TileIDs[r, c] == tileID)
                    {
                        pos.Add((r, c));
                    }
                }
            }
            return pos;
        }

        // check whether, on a given row, a number occurs twice, which is wrong
        // g=grid in changing position of the tile
        private bool SafeInRow(int[,] g, int row, int num)
        {
            int found = 0;
            // Check the row
            for (int x = 0; x < GRIDSIZE; x++)
            {
                if (g[row, x] == num)
                    found++;
            }

            // Counts values already present, so found < 2 still allows a second copy. With two 1s
            // already in the row, 1 is refused.
            return found < 2;
        }

        // see above
        private bool SafeInColumn(int[,] g, int col, int num)
        {
            int found = 0;
            // Check the column
            for (int y = 0; y < GRIDSIZE; y++)
            {
                if (g[y, col] == num)
                    found++;
            }
            return found < 2;
        }

        // see above
        private bool SafeInTile(int[,] g, int tileID, int num)
        {
            int found = 0;
            var pos = TiD2Cells(tileID);
            foreach (var p in pos)
            {
                if (g[p.Item1, p.Item2] == num)
                {
                    found++;
                }
            }
            // Any existing copy refuses num, so each mat holds 1, 2 and 3 once each.
            return found == 0;
        }

        // validity of a number in a cell check adjacant cells, which must be different
        // mandatory but not sufficient.
        private bool SafeAdjacent(int[,] g, int row, int col, int num)
        {
            // Check adjacent cells
            if (row < GRIDSIZE - 1 && g[row + 1, col] == num) return false;
            if (row > 0 && g[row - 1, col] == num) return false;
            if (col < GRIDSIZE - 1 && g[row, col + 1] == num) return false;
            if (col > 0 && g[row, col - 1] == num) return false;
            // Only the four orthogonal neighbours are compared. Diagonal equals pass.
            return true;
        }




        // solve the current board, that could contain zeros to be found out.
        public bool Solve()
        {
            // Fills the zeros of board in place. On false every cell it set is back to 0, so board
            // keeps its input.
            if (!FindUnassignedCell(out int row, out int col))
                return true; // Puzzle solved

            for (int num = 1; num <= 3; num++)
            {
                if (IsSafe(board, row, col, num))
                {
                    board[row, col] = num;

                    if (Solve()) return true;

                    board[row, col] = 0; // Backtrack
                }
            }
            return false; // Trigger backtracking
        }

        // calculate the minimum number of cells to maintain to still have 
        // a puzzle with only one solution
        // Remove numbers while maintaining uniqueness
        public void MakePuzzlePlayable(int maxRemovals)
        {
            // create a shuffle of the Tiles
            var al = ShuffleNumbers(GRIDSIZE * 2); // concept: get the positions 1...36, change their order and rconstruct positions
                                                   // but get rid of the fact that each tile has adjacent positions by ordering the 3 cells of each tile
            var ck = ShuffleNumbers(3);
            (int, int)[] alp = new (int, int)[TILESIZE * GRIDSIZE * 2];
            int[,] chiaveBoard;
            int inEliminato;

            // Slot j*12 + k takes the j-th cell of the k-th shuffled mat. For k = 0 that fills
            // slots 0, 12 and 24, so one cell of every mat is tried before a second cell of any
            // mat.
            for (int k = 0; k < GRIDSIZE * 2; k++)
            {
                var tmp = TiD2Cells(al[k]).ToList();
                ck = ShuffleNumbers(3);
                for (int j = 0; j < TILESIZE; j++)
                    alp[j * GRIDSIZE * 2 + k] = tmp[j];
            }

            // Clues are removed from a copy, so board keeps the full solution.
            chiaveBoard = (int[,])board.Clone();
            inEliminato = 0;

            foreach (var cell in alp)
            {
                int row = cell.Item1;
                int col = cell.Item2;
                int backup = chiaveBoard[row, col];

                // Temporarily remove the number
                chiaveBoard[row, col] = 0;

                // Check if puzzle still has only one solution
                int[,] solutionCheck2 = (int[,])chiaveBoard.Clone();
                // Counting runs on a fresh copy so the trial grid is not altered.
                int numSolutions = CountSolutions(solutionCheck2, 0, 0, 0);
                // A count of 1 keeps the cell empty. A count of 0, or one above 1 meaning at least
                // two solutions, restores the cell.
                if (numSolutions == 1)
                {
                    inEliminato++;
                }
                else
                    chiaveBoard[row, col] = backup; // Restore if not unique

                // Checked after each attempt, so a maxRemovals of 0 or less still allows one
                // removal.
                if (inEliminato >= maxRemovals)
                {
                    break;
                }
            }
            // update the KeepMatrix, the one that maintains the original cells
            // so added/deleted cells by user can be colored differently in the display
            for (int r = 0; r < GRIDSIZE; r++)
                for (int c = 0; c < GRIDSIZE; c++) keepMatrix[r, c] = chiaveBoard[r, c] != 0;
        }

        /// <summary>
        /// Walks cells in row-major order and returns 0, 1, or a value above 1 meaning at least
        /// two. Once count passes 1, every further call returns at once. Preset cells are skipped,
        /// not checked against the rules.
        /// </summary>
        private int CountSolutions(int[,] g, int row, int col, int count)
        {
            if (count > 1) return count; // Stop if multiple solutions found

            // Row 6 is reached only when every cell holds a value. Past the last column the walk
            // wraps to the next row.
            if (row == GRIDSIZE) return count + 1; // A valid solution is found

            if (col == GRIDSIZE) return CountSolutions(g, row + 1, 0, count);

            if (g[row, col] != 0) return CountSolutions(g, row, col + 1, count);

            for (int num = 1; num <= 3; num++)
            {
                if (IsSafe(g, row, col, num))
                {
                    g[row, col] = num;
                    count = CountSolutions(g, row, col + 1, count); // Recursively find more solutions
                    // Resetting to 0 leaves g as it was passed in.
                    g[row, col] = 0; // Backtrack
                }
            }

            return count;
        }

        private void printGrid(int[,] grid)
        {
            for (int i = 0; i < GRIDSIZE; i++)
            {
                for (int j = 0; j < GRIDSIZE; j++)
                {
                    Console.Write(grid[i, j].ToString() + " ");
                }
                Console.WriteLine();
            }
        }
    }
}
