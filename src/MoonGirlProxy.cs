/// <summary>
/// Proxy registered under NAME. It calls RegisterMessage when constructed and RemoveMessage from
/// its finalizer, and its OnRegister and OnRemove defer to the base Proxy.
/// </summary>
public class MoonGirlProxy : Proxy
{
    public static string NAME = "MoonGirlProxy";
    public MoonGirlProxy() : base(NAME)
    {
        RegisterMessage();
    }


    ~MoonGirlProxy()
    {
        RemoveMessage();
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    private void RegisterMessage()
    {

    }

    private void RemoveMessage()
    {

    }
}
