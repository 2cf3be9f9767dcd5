// The register of entities that talk to each other (ProtocolPool.IProtocol).
public class ProtocolPool : SingletonObject<ProtocolPool>
{
    /// <summary>
    /// An entity taking part in the register; the value from getIdentity is its key.
    /// </summary>
    public interface IProtocol
    {
        ulong getIdentity();
        void connect();
        void unbind();
        void disconnect();
    }

    // a link between two protocols, pooled
    public class ProtocolBind : ClassObjectPool.ClassObject
    {
    }

    private sg.Map<ulong, IProtocol> vProtocols = new sg.Map<ulong, IProtocol>();

    //-------------------------------------------------------------------
    public void connect(IProtocol _protocol)
    {
        // The protocol is stored before its connect hook runs.
        vProtocols.push(_protocol.getIdentity(), _protocol);
        _protocol.connect();
    }

    //-------------------------------------------------------------------
    public void disconnect(IProtocol _protocol)
    {
        // The disconnect hook runs only when remove reports success, so a protocol that is not
        // registered is not told.
        if (vProtocols.remove(_protocol.getIdentity()))
        {
            _protocol.disconnect();
        }
    }

    //-------------------------------------------------------------------
    public void unbind(IProtocol _protocol)
    {
        // The register is left as it is; only the protocol's own unbind runs.
        _protocol.unbind();
    }
}
