using UnityEngine;
using System.Collections;

public class CardAnim : MonoBehaviour {
	
	public Deck deck;
	public AudioSource flipSound;
	
	public Vector3 OrigPos {
		get {
			return basePos;
		}
	}
	
	/// <summary>
	/// Exactly 0 restores the shared default material, 1 hides the shadow, and values in between
	/// make a per-renderer material instance with a scaled _Fade.
	/// </summary>
	private float ShadowFade {
		set {
			if(Mathf.Approximately(value, 0)) {
				if(shadowRend.sharedMaterial != defaultShadowMat) Destroy(shadowRend.sharedMaterial);
				shadowRend.sharedMaterial = defaultShadowMat;
				shadowRend.enabled = true;
			} else if(Mathf.Approximately(value, 1)){
				shadowRend.enabled = false;
			} else {
				// Maps 0..1 onto shadowOffset..1, so a mid-air shadow fades from its default
				// strength.
				shadowRend.material.SetFloat("_Fade", Mathf.Lerp(shadowOffset, 1, value));
				shadowRend.enabled = true;
			}
		}
	}

	private float moveAnimProgress = 0;		//Controls movement animation to deck once a card is taken
	private float straightenProgress = 0;	//Controls how straight a card becomes after selected in powerup or powerdown
	private Vector3 basePos;				//Base position of this card, relative to the playground
	private Vector3 baseRot;				//Base rotation of this card, rotated towards playground center
	private Vector3 targetBasePos;			//The position the card will be added to the deck at
	private Vector3 targetBaseRot;
	private Vector3 flipRotOffset;			//The rotation the card has aquired by flipping around
	private Vector3 offPos;					//Weird offset so that two cards on top of each other don't share the exact same normal, which creates shadow artifacts

	private float rotOffset;				//Card is no longer forced towards center and keeps rotated after flipping
	private MegaBend bend;
	private MegaModifyObject megamodify;	//Modifies the mesh for flipping bend animation

	private Renderer shadowRend;
	private Material defaultShadowMat;
	private float shadowOffset;				//Default fade value for shadow

	/// <summary>
	/// Static and shared by all cards, so each flip raises the next card a little higher, up to 10
	/// steps.
	/// </summary>
	private static int flipYoff = 0;		//Number of stacked flipped cards, used as y offset (creates visual effect of stacking misaligned sheets of paper)
	private bool flipped = false;			//Card is showing its front
	/// <summary>
	/// Static and toggled on every flip, so consecutive flips turn in opposite directions.
	/// </summary>
	private static bool flipDirection = false;//Cards rotate in separating directions in terms of global orientation
	private float baseYrot;					//Starting yaw rotation at time of flipping
	private float targetYrot;				//Final yaw rotation after flipping
	private float targetYrotFlip;			//Final rotation around y axis, either 180 or -180
	private float baseBendRot;				//The 45 degree deflection applied in MegaBend gizmorot, which is the "bend normal" of sorts
	private float bendRot0;					//How much different will the bend x normal be during the flip, towards 0rad
	private float bendRot1;					//towards PIrad

	// Use this for initialization
	void Awake () {
		shadowRend = transform.Find("Shadow").renderer;
		defaultShadowMat = shadowRend.sharedMaterial;
		shadowOffset = defaultShadowMat.GetFloat("_Fade");
	}

	void Start() {
		// Taken in Start, after the card has been placed on the playground.
		basePos = transform.position;
		baseRot = transform.eulerAngles;
	}

    public void UpdateMesh(int cardId)
    {
        var page = GetComponent<MegaMeshPage>();
        page.cardID = cardId;
		page.optimize = true;
		page.Rebuild();
		
		megamodify = GetComponent<MegaModifyObject>();
		megamodify.enabled = true;
		bend = GetComponent<MegaBend>();
		bend.MeshChanged();
    }
	
	public void Update () {
		if(moveAnimProgress > 0) {
			// Takes 0.5 seconds; the sine term adds an arc up to 1 unit high at the midpoint.
			moveAnimProgress = Mathf.Clamp01(moveAnimProgress - Time.deltaTime * 2f);
			transform.position = Vector3.Lerp(basePos, targetBasePos, Mathf.SmoothStep(1, 0, moveAnimProgress)) + Mathf.Sin(moveAnimProgress * Mathf.PI) * 1f * Vector3.up;
			// Clamp01 makes progress reach exactly 0, so this runs once on arrival, sets the new
			// base and tells the deck.
			if(moveAnimProgress == 0) {
				basePos = targetBasePos;
			
				if(deck != null) {
					deck.CardAdded();
				}
			}
		}

		if(straightenProgress > 0) {
			straightenProgress = Mathf.Clamp01(straightenProgress - Time.deltaTime * 3f);
			// Lerps rotOffset towards 0 by the remaining progress each frame, so it shrinks faster
			// than linearly over about a third of a second.
			rotOffset = Mathf.Lerp(0, rotOffset, straightenProgress);
		}

		// Order matters: base facing, then yaw offset, then the flip rotation in the card's local
		// frame.
		transform.rotation = Quaternion.Euler(baseRot) * Quaternion.Euler(new Vector3(0,rotOffset,0)) * Quaternion.Euler(flipRotOffset);
	}
	
	public void MoveTo(Vector3 pos) {
	   	flipSound.Play();
		targetBasePos = pos;
		moveAnimProgress = 1;
		
		if(flipped) {
			// A flipped card leaving the playground frees one step of the shared stacking height.
			flipYoff = flipYoff - 1;
		}
	}

	public void Straighten() {
		straightenProgress = 1;
	}

	public bool IsFlipped {
		get {
			// Also true while a flip is running, since the collider is off until it finishes.
			return flipped || !collider.enabled;
		}
	}
	
	public void Flip() {
		StartCoroutine(FlipAnim());
	}
	
	IEnumerator FlipAnim() {
		megamodify.Enabled = true;
		flipSound.Play();
		// Progress runs from 0 to 1 when flipping face up and from 1 back to 0 when flipping back.
		float progress = flipped ? 1 : 0;
		// Disabling the collider blocks clicks during the flip and makes IsFlipped report true.
		collider.enabled = false;
		// Jump height is 2 to 6 units but stays at least 1 unit below the camera.
		float height = Mathf.Min(Random.Range(2f,6f), GameManager.CameraY - 1);
		flipDirection = !flipDirection;
		if(!flipped) {
			targetYrot = (Random.Range(0,30f)) * (flipDirection? 1f : -1f);		//Randomize the rotation which cards rotate with
		} else {
			baseYrot = (Random.Range(0,5f)) * (flipDirection? -1f : 1f);		//Try not to rotate so much if the card is flipping back
		}

		targetYrotFlip = (Random.Range(0,2) == 0 ? -180 : 180);					//Randomize flip direction around y axis
		// Picks 45, 135, 225 or 315 degrees.
		baseBendRot = Random.Range(0,4) * 90 + 45;								//Random 45 deg offset, workaround for MegaBend limit issues
		bendRot0 = Random.Range(-20f, 20f);	//Randomize offset towards center
		bendRot1 = Random.Range(-20f, 20f);	//Randomize offset towards end

		flipYoff += !flipped ? 1 : -1;											//When flipping, move down depending on how many cards are flipped
		// Clamped to 0..10, so the stacking lift is at most 10 × 0.02 × 0.06 = 0.012 units.
		flipYoff = Mathf.Clamp(flipYoff,0,10);									//No stacking too high pls

		//Initial final pos offset
		Vector3 newOffPos = ((new Vector3(Random.Range(-1f,1f),(!flipped ? (flipYoff*0.02f) : 0), Random.Range(-1f, 1f)))) * 0.06f;
		//Pos offset at last frame
		Vector3 oldOffPos = offPos;
		do {
			// FlipSpeed scales speed; at 1 a flip takes one second.
			progress = Mathf.Clamp01(progress + Time.deltaTime * (flipped ? -1f : 1f) * MenuItems.FlipSpeed);		//progress+ whilst flipping towards front...
			float relProgress = flipped ? 1 - progress : progress;													//This is used for relative progress when flipping back
			float newY = Mathf.Sin(progress * Mathf.PI) * height;													//Calculate sinusoidal height
			
			// The shadow vanishes entirely from 8 units up; capped heights stay below 6.
			ShadowFade = Mathf.Clamp01(newY/8);																		//Cards closer to the ground have stronger shadows
			
			if(relProgress <= 0.5f) {	//At 50% progress, reverse the direction of the deflection
				bend.gizmoPos = new Vector3(Mathf.Lerp(1.2f, -0.2f, Mathf.Pow(Mathf.Clamp01(relProgress*3), 0.1f)), 0, 0);	//In the first half, lerp towards 0, then towards PI, because there's no point flipping and closing behind ourselves.
			}
																								
			else {
				bend.gizmoPos = new Vector3(Mathf.Lerp(-0.2f, 1.2f, Mathf.Pow(Mathf.Clamp01(relProgress-0.5f), 1)), 0, 0);		//linear speed for the other side, allows for overbending
			}
																																	//Apply baseBendRot to y local axis, +random offset for x target normal
			bend.gizmoRot = new Vector3(0, baseBendRot + Mathf.Lerp(bendRot0, bendRot1, relProgress), 0);							//y, but unchanged later on

			//Bend angle depends on current flip progress:
			//from 0 to 10, animate from 0 to -130
			//from 20 until 60, animate from -130 to 130
			//from 90 until 100, animate from 130 to 0
			//Basically, lazily do time-based lerping with Lerps within Lerps
			bend.angle = Mathf.Lerp(Mathf.Lerp(0, -130, progress/0.1f), Mathf.Lerp(130, 0, (progress-0.9f)/0.1f), Mathf.Clamp01((progress-0.2f)/0.4f));


			Vector3 pos = new Vector3(0,newY + (flipped ? 0 : 0.01f),0);								//adding 0.01 on y removes *most* of the shadow artifacts
																										//Flip rot offset lerps sinusoidally towards center, then smoothstep towards final yaw rotation
			flipRotOffset = new Vector3(Mathf.Sin(Mathf.Pow(progress, 1) * Mathf.PI * 0.5f) * -180, Mathf.SmoothStep(0, targetYrotFlip, progress), 0);
			rotOffset = Mathf.SmoothStep(baseYrot, targetYrot, progress);												//Cards turn towards center, then stop spinning
			offPos = Vector3.Lerp(oldOffPos, newOffPos, relProgress);																//Lerp offsets towards final stack results relative to current flip progress
			transform.position = basePos + pos + offPos;																//New position = baseposition + spin jump + offset
				
		    yield return new WaitForEndOfFrame();
		} while((progress < 1 && !flipped) || (progress > 0 && flipped));
		
		flipped = !flipped;
		collider.enabled = true;
		megamodify.Enabled = false;
	} 
}
