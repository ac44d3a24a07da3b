public class player
{
    public string ai(int x, int x2, int x3, int x4, int x5, bool d1, bool d2)
    {
        // Counter persists across calls; fires on the 11th call, then every 11th after.
        i++;

        if (i > 10)
        {
            i = 0;
            return "fire";
        }
        
        if (x4 != 0) 
            return "jump";
        else
            return "run";
    }

    private int i = 0;
};
