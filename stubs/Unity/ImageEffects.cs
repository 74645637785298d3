// Stand-in for the engine's standard assets (UnityStandardAssets.ImageEffects): the blur effect
// as a component that can be switched on and off; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Blur : MonoBehaviour
	{
	}
}
