using UnityEngine;

/// <summary>
/// Local folders of the game.
/// </summary>
public class PathHelper
{
    /// <summary>
    /// Where downloaded assets are kept; ends with a separator, so file names append to it.
    /// </summary>
    public static string DataPath
    {
        get { return Application.persistentDataPath + "/assets/"; }
    }
}
