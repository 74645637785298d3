/*
 * Declares what each protocol supplies: action name, outgoing payload, receive handler.
 */
using System.Security.Cryptography;
using UnityEngine;

public abstract class BaseProtocol
{
    public abstract string GetAction ();
    public abstract object GetPayLoad ();
    public abstract void Recv (string payload);
}
