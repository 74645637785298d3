using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
	Text text;
	float deltaTime = 0.0f;

	// Use this for initialization	
	private void Awake ( )
	{
		text = GetComponent < Text > ( );
	}
	// Update is called once per frame	
	void Update ( )
	{
		if (text == null)
			return;

		// Moving average: each frame shifts the estimate 10% toward the latest frame time.
		deltaTime += ( Time.deltaTime - deltaTime ) * 0.1f;
		float fps = 1.0f / deltaTime;
		string text2 = string.Format ( "{0:0.} Fps", fps );

		text.text = text2;
	}
}
