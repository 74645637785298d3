using UnityEngine;

/// <summary>
/// Sprites of an atlas, each under the atlas's resource folder by its name.
/// </summary>
public class AtlasMgr
{
    public Sprite LoadAtlasSprite(string atlasPath, string spriteName)
    {
        return MgrHelper.Res.Load<Sprite>(atlasPath + "/" + spriteName);
    }
}
