using UnityEngine;

/// <summary>
/// An avatar the player can pick (ModifyUserAvatarView), by its id.
/// </summary>
[System.Serializable]
public class AvatarCfgVo
{
	[SerializeField] public int id;
}
