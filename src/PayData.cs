using System.Collections.Generic;

// The slot machine's pay table as the client needs it: the number of symbols (TileType SILVER to
// BONUS), the per-line bets that betIndex picks, and the 50 lines, each the row (0 top to 2 bottom)
// it takes on each of the 5 reels. The server judges the wins and names the winning lines by
// index; the client only draws them.
public static class PayData
{
    public static int totalSymbols = 12;

    public static int[] betting = { 100, 500, 1000, 5000, 10000 };

    public static int[,] line = buildLines(50);

    // The three straight rows first, then the other paths that move at most one row between
    // neighbouring reels, the calmest first.
    static int[,] buildLines(int count)
    {
        List<int[]> paths = new List<int[]> { new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 } };
        for (int moves = 1; paths.Count < count; moves++)
        {
            for (int code = 0; code < 243 && paths.Count < count; code++)
            {
                int[] path = new int[5];
                int n = code, changes = 0;
                bool smooth = true;
                for (int j = 0; j < 5; j++, n /= 3)
                {
                    path[j] = n % 3;
                    if (j > 0)
                    {
                        int step = System.Math.Abs(path[j] - path[j - 1]);
                        smooth &= step <= 1;
                        changes += step;
                    }
                }
                if (smooth && changes == moves)
                    paths.Add(path);
            }
        }
        int[,] lines = new int[count, 5];
        for (int i = 0; i < count; i++)
            for (int j = 0; j < 5; j++)
                lines[i, j] = paths[i][j];
        return lines;
    }
}
