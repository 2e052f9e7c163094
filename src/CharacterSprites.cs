/*
 * Picks one of ten character sprite sheets at random. Each frame it compares this object's yaw
 * with camera 0's yaw to set the left/right flip and the Animator's front flag. After the Animator
 * has set a frame, LateUpdate swaps in the frame with the same suffix from the chosen sheet.
 */
using UnityEngine;

public class CharacterSprites : MonoBehaviour 
{
	public Transform cameraManager;
	public Transform childSprite;
	private CameraManager cMan;
	private bool facingLeft = false;
	private bool wasFacingLeft = false;
	private string spriteSheetName;
	private Sprite[] frames = new Sprite[0];
	private Animator anim;

	void Start ()
	{
		spriteSheetName = "char_00" + Random.Range(0, 10);
		childSprite = transform.GetChild(0);
		cMan = cameraManager.GetComponent<CameraManager>();
		frames = Resources.LoadAll<Sprite>("Characters/" + spriteSheetName);
		anim = GetComponentInChildren<Animator>();
		anim.SetBool("walk", false);
	}

	void Update ()
	{
		// DeltaAngle gives the signed shortest difference in -180..180. Object yaw 10 and camera
		// yaw 120 give 110, which means facing left and front.
		float cameraAngle = Mathf.DeltaAngle (transform.rotation.eulerAngles.y, cMan.cameras[0].rotation.eulerAngles.y);
		
		if(cameraAngle > 0)
		{
			facingLeft = true;
		}
		else
		{
			facingLeft = false;
		}

		if(cameraAngle > 90 || cameraAngle < -90)
		{
			anim.SetBool("front", true);
		}
		else
		{
			anim.SetBool("front", false);
		}
	}

	void LateUpdate ()
	{
		CheckFlip();
		SpriteRenderer spr = GetComponentInChildren<SpriteRenderer>();
		
		string frameName = spr.sprite.name;
		
		// Drops the first 8 characters of the animated frame's name and appends the rest to the
		// sheet name; when no sheet frame matches, the Animator's frame stays.
		Sprite matchingFrame = System.Array.Find<Sprite>(frames, item => 
		                                        item.name == spriteSheetName + (frameName.Remove(0, 8)));
		
		if(matchingFrame) spr.sprite = matchingFrame;
	}
	
	void CheckFlip ()
	{
		// The child's x scale is flipped only when facing changes, so each turn flips it once.
		if (facingLeft != wasFacingLeft)
		{
			wasFacingLeft = facingLeft;
			childSprite.localScale = new Vector3(-childSprite.localScale.x, childSprite.localScale.y
			                                          , childSprite.localScale.z);
		}
	}
}
