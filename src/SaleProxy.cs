/*
 * The proxy is registered under the name SaleProxy. Its constructor calls RegisterMessage and its
 * finalizer calls RemoveMessage. The register and remove hooks only defer to the base Proxy.
 */
using UnityEngine;
using PureMVC.Patterns;

public class SaleProxy : Proxy
{
    public new static string NAME = "SaleProxy";
    
    public SaleProxy() : base(NAME)
    {
        RegisterMessage();
    }
    
    ~SaleProxy()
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
