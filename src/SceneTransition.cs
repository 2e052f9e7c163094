using UnityEngine;

/// <summary>
/// Draws a full-screen texture whose alpha rises or falls to fade the scene out or in.
/// </summary>
public class SceneTransition : MonoBehaviour 
{	
	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.6f; //bigger = faster
	private int drawDepth = -1000;
	private float alpha = 1.0f;
	private int fadeDir = -1; //-1 == fade in, 1 == fade out
	
	void Start ()
	{
		fadeOutTexture = Resources.Load<Texture2D>("fadeOutColor");
	}
	
	void OnGUI ()
	{
		// Alpha moves once a frame, in the repaint pass, and is clamped to 0 to 1, so once a fade
		// ends the texture stays fully clear or fully covering.
		if(Event.current.type == EventType.Repaint) alpha += fadeDir * fadeSpeed * Time.deltaTime;
		alpha = Mathf.Clamp01(alpha);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), fadeOutTexture);
	}
	
	/// <summary>
	/// Returns the fade speed; at the default 0.6 a full fade takes about 1.7 seconds, so callers
	/// must not treat it as a duration.
	/// </summary>
	public float BeginFade (int direction )
	{
		fadeDir = direction;
		return fadeSpeed;
	}
	
	void OnLevelWasLoaded ()
	{
		BeginFade(-1);
	}
}
