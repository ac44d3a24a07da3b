// Contestants for the tests: the test assembly copied as players/brokenAi.dll holds a type of that
// name whose ai takes the wrong arguments; bot plays in rounds that need more contestants.
public class brokenAi
{
    public string ai() { return "run"; }
}

public class bot
{
    int calls = 0;
    public string ai(int x, int y, int closestRival, int nearestShell, int wounds, bool isDamaged, bool isFloor)
    {
        calls++;
        return calls % 7 == 0 ? "fire" : calls % 50 == 0 ? "jump" : "run";
    }
}
