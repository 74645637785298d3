/*
 * Shapes for a bag item rename call: the item id with a nested payload holding the new name, and a
 * boolean reply.
 */
using UnityEngine;

[System.Serializable]
public class RenameReq
{
    public string name { get; set; }
}

[System.Serializable]
public class RenameRes
{
    public bool result { get; set; }
}

[System.Serializable]
public class BagItemRenameReq
{
    public int id { get; set; }
    public RenameReq data { get; set; }
}
