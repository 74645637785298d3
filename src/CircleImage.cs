using UnityEngine.UI;

/// <summary>
/// An image drawn inside a circle, for avatars.
/// </summary>
public class CircleImage : Image
{
}
