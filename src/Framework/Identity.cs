// Unique ids for the game's objects.
public static class sIdentity
{
    private static ulong gIdentity = 0;

    // a new id on each read
    public static ulong identity
    {
        get { return ++gIdentity; }
    }
}

public interface IIdentity
{
    ulong identity { get; }
}

public interface IDisposable
{
    void Dispose();
}

public class Identity : IIdentity
{
    private readonly ulong vIdentity = sIdentity.identity;

    public ulong identity
    {
        get { return vIdentity; }
    }
}
