/*
 * Generates games with Tatami and checks them against the rules restated here. Every one of the 12
 * tiles must cover three cells in a straight line and hold 1, 2 and 3, each row and column must
 * hold each digit twice, and no two neighbours may be equal. Solutions searches cells in row-major
 * order by backtracking and stops at two fillings, so a single result shows the kept clues are
 * unique. Cells supplies the 36 coordinates that both checks walk.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tatami.Tests
{
    /// <summary>The rules of the puzzle that new games, digits, hints and the solution rest on.</summary>
    public class PuzzleTests
    {
        [Fact]
        public void NewBoardTilesTheGridAndFillsItByTheRules()
        {
            for (int n = 0; n < 20; n++)
            {
                // The layout's random numbers are seeded from the clock's milliseconds.
                System.Threading.Thread.Sleep(7);
                var puzzle = new Tatami();
                Assert.True(puzzle.NewBoard());
                int[,] ids = puzzle.TileIdentities, board = puzzle.Board;
                for (int id = 1; id <= 12; id++)
                {
                    var cells = Cells().Where(c => ids[c.row, c.col] == id).ToList();
                    Assert.Equal(3, cells.Count);
                    // The span must be 2 and not merely the same row, e.g. columns 3, 4, 5 give 5
                    // - 3 = 2, while columns 0, 1, 3 are rejected.
                    bool across = cells.All(c => c.row == cells[0].row) && cells.Max(c => c.col) - cells.Min(c => c.col) == 2;
                    bool down = cells.All(c => c.col == cells[0].col) && cells.Max(c => c.row) - cells.Min(c => c.row) == 2;
                    // A bent or scattered tile expects '?', which no orientation matches, so the
                    // test fails there.
                    Assert.Equal(across ? 'h' : down ? 'v' : '?', puzzle.TileOrientation[id - 1]);
                    Assert.Equal(new[] { 1, 2, 3 }, cells.Select(c => board[c.row, c.col]).OrderBy(v => v));
                }
                Assert.True(FollowsTheRules(board));
            }
        }

        [Theory]
        [InlineData(28)]
        [InlineData(36)]
        public void KeptCluesLeaveExactlyOneSolution(int maxRemovals)
        {
            for (int n = 0; n < 5; n++)
            {
                var puzzle = new Tatami();
                puzzle.NewBoard();
                puzzle.MakePuzzlePlayable(maxRemovals);
                var clues = new int[6, 6];
                foreach (var (row, col) in Cells().Where(c => puzzle.KeepMatrix[c.row, c.col]))
                    clues[row, col] = puzzle.Board[row, col];
                // At least one cell must have been emptied, and no more than maxRemovals.
                Assert.InRange(Cells().Count(c => clues[c.row, c.col] == 0), 1, maxRemovals);

                var solutions = new List<int[,]>();
                Solutions(puzzle.TileIdentities, clues, 0, solutions);
                Assert.Single(solutions);
                // Besides being unique, the one filling must be the board the clues came from.
                Assert.Equal(puzzle.Board, solutions[0]);
            }
        }

        /// <summary>Each row and column holds each digit twice, and no two neighbours are equal.</summary>
        static bool FollowsTheRules(int[,] board)
        {
            for (int i = 0; i < 6; i++)
                for (int digit = 1; digit <= 3; digit++)
                    if (Enumerable.Range(0, 6).Count(j => board[i, j] == digit) != 2 || Enumerable.Range(0, 6).Count(j => board[j, i] == digit) != 2)
                        return false;
            // Comparing each cell only with the cell below and the cell to the right visits every
            // adjacent pair once; the last row and column skip the step past the edge.
            return Cells().All(c => (c.row == 5 || board[c.row, c.col] != board[c.row + 1, c.col]) && (c.col == 5 || board[c.row, c.col] != board[c.row, c.col + 1]));
        }

        /// <summary>Every filling of the empty cells by the rules, found by trying all digits; stops at two.</summary>
        static void Solutions(int[,] tiles, int[,] board, int cell, List<int[,]> found)
        {
            // Two fillings already disprove uniqueness, so the search need go no further.
            if (found.Count > 1) return;
            if (cell == 36)
            {
                // Tiles are checked only on a full board, because the pruning below looks at
                // neighbours and counts alone.
                if (FollowsTheRules(board) && Cells().GroupBy(c => tiles[c.row, c.col]).All(t => t.Select(c => board[c.row, c.col]).Distinct().Count() == 3))
                    found.Add((int[,])board.Clone());
                return;
            }
            // For example, cell 14 gives row 2, column 2.
            int row = cell / 6, col = cell % 6;
            if (board[row, col] != 0)
            {
                Solutions(tiles, board, cell + 1, found);
                return;
            }
            for (int digit = 1; digit <= 3; digit++)
            {
                // Prune by the neighbours above and to the left, and by the row and column counts.
                if ((row > 0 && board[row - 1, col] == digit) || (col > 0 && board[row, col - 1] == digit)) continue;
                if (Enumerable.Range(0, 6).Count(j => board[row, j] == digit) == 2 || Enumerable.Range(0, 6).Count(j => board[j, col] == digit) == 2) continue;
                board[row, col] = digit;
                Solutions(tiles, board, cell + 1, found);
                // Resetting to 0 leaves the board as the caller passed it for the next digit; clue
                // cells are never written.
                board[row, col] = 0;
            }
        }

        static IEnumerable<(int row, int col)> Cells() => Enumerable.Range(0, 36).Select(i => (i / 6, i % 6));
    }
}
