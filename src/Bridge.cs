/// <summary>
/// Immutable pair of integers, From and To, that GameInfo.SaveGame writes as one bridge line.
/// </summary>
public class Bridge {
    public readonly int From;
    public readonly int To;

    public Bridge(int argFrom, int argTo) {
        From = argFrom;
        To = argTo;
    }
}
