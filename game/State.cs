/// <summary>
/// Plain data holder: max and current time, mName, m; INFINATE is -1.
/// </summary>
public class State
{
    public static int INFINATE = -1;

    public int mMaxTime;
    public int mCurrentTime;
    public int mName;
    public int m;
}
