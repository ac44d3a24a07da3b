public class player
{
    public string ai(int x, int y, int closestRival, int nearestShell, int wounds, bool isDamaged, bool isFloor)
    {
        i++;

        // Every eleventh call fires and resets the counter; other calls choose by nearestShell
        // alone.
        if (i > 10)
        {
            i = 0;
            return "fire";
        }
        
        // Any nonzero value jumps; zero runs.
        if (nearestShell != 0)
            return "jump";
        else
            return "run";
    }

    private int i = 0;
};
