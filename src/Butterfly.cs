using UnityEngine;

public class Butterfly : MonoBehaviour {

	/*
	 * Butterflies behave differently depending on whether new cards are flipped next to them or not.
	 * If the cards are revealed in the middle of a ken burns sequence, they will go sit down and rest until something new happens.
	 * If the cards are flipped in the interactive games, the butterflies will be lifted up into the air and will keep flapping.
	 * */

	public MonoBehaviour flockControl;		//The flockbehaviour complex
	private Transform wingL;
	private Transform wingR;
	
	private Transform parent;

	public float flapLerp = 0;				//The position between open and closed wings
	private float[] flapDesync;				//Each wing flaps at a specific speed which changes over time
	
	private bool sitting = false;
	private float flyEnergy = 0;
	
	private Vector3 simpleGlowRot;
	public GameObject simpleGlow;			//Dull glow at the back to give the illusion of z depth
	
	/// <summary>
	/// Caches the wing transforms, starting energy, random size and glow state before Start
	/// subscribes to environment events.
	/// </summary>
	void Awake() {
		wingL = transform.Find("WingL");
		wingR = transform.Find("WingR");
		// Starting energy is seconds of flight; Update subtracts deltaTime, so a butterfly first
		// settles after 1 to 10 seconds.
		flyEnergy = Random.Range(1.0f, 10.0f);
		
		parent = transform.parent;

		flapDesync = new float[2];

		// Size varies per butterfly between 70% and 120% of the prefab scale.
		transform.localScale *= Random.Range(0.7f, 1.2f);

		if(MenuItems.isMobile) {
			simpleGlow.SetActive(true);
			simpleGlowRot = simpleGlow.transform.eulerAngles;
		} else {
			simpleGlow.SetActive(false);
		}
	}

	void Start() {
		// Subscribes in Start rather than Awake so the Environment has set ActiveEnvironment;
		// nothing here unsubscribes, so the handlers stay attached until the environment is
		// destroyed.
		Environment.ActiveEnvironment.OnCardFlip += env_OnCardFlip;
		Environment.ActiveEnvironment.OnPlaygroundSize += ActiveEnvironment_OnPlaygroundSize;
		Environment.ActiveEnvironment.OnCardCollect += ActiveEnvironment_OnCardCollect;
		Environment.ActiveEnvironment.OnDestroy += ActiveEnvironment_OnDestroy;
		Environment.ActiveEnvironment.OnDecorationToggle += ActiveEnvironment_OnDecorationToggle;

	}

	void ActiveEnvironment_OnDecorationToggle(bool b) {
		parent.gameObject.SetActive(b);
	}

	void ActiveEnvironment_OnDestroy ()
	{
		// Destroys the parent because the parent is the object that moves and carries
		// flockControl, not just this sprite.
		Destroy (parent.gameObject);
	}

	void ActiveEnvironment_OnCardCollect (Vector3 pos)
	{
		WakeUp();
	}

	void ActiveEnvironment_OnPlaygroundSize (Vector3 pos)
	{
		SetColor(Color.Lerp(ColorManager.Colors.MenuStripeA, Color.white, Random.Range(0f, 0.6f)));
		// A resize always gives at least 5 seconds of flight, instead of the usual 1.
		WakeUp(5f);
	}

	void SetColor(Color c) {
		// Each channel moves by up to ±0.15 and is clamped to 0..1, and each wing gets its own
		// offsets, so the two wings differ slightly.
		float variation = 0.15f;
		wingL.GetComponent<tk2dSprite>().color = new Color(Mathf.Clamp01(c.r + Random.Range(-variation, variation)),
		                                                   Mathf.Clamp01(c.g + Random.Range(-variation, variation)),
		                                                   Mathf.Clamp01(c.b + Random.Range(-variation, variation)));
		wingR.GetComponent<tk2dSprite>().color = new Color(Mathf.Clamp01(c.r + Random.Range(-variation, variation)),
		                                                   Mathf.Clamp01(c.g + Random.Range(-variation, variation)),
		                                                   Mathf.Clamp01(c.b + Random.Range(-variation, variation)));
	}

	void env_OnCardFlip(Vector3 pos) {
		// Only flips within 1.5 units of the butterfly's parent wake it.
		if(Vector3.Distance(pos, parent.position) < 1.5f) {
			WakeUp();
		}
	}

	void FixedUpdate() {
		for(int i = 0; i < flapDesync.Length; i++) {
			// Random walk clamped to -1..1; scaled by 0.3 in Update, it shifts each wing's phase
			// by at most 0.3 of a flap.
			flapDesync[i] = Mathf.Clamp(flapDesync[i] + Random.Range(-0.1f, 0.1f), -1f, 1f);
		}
	}

	void Update() {
		if(MenuItems.isMobile) {
			// Resetting world rotation each frame keeps the glow's orientation fixed while the
			// butterfly turns.
			simpleGlow.transform.eulerAngles = simpleGlowRot;
		}

		//Once out of energy, the butterfly settles down
		flyEnergy -= Time.deltaTime;
		if(flyEnergy < 0) {
			sitting = true;
		}

		if(sitting) {
			if(parent.position.y > 0) {
				parent.position += Vector3.down * Time.deltaTime;
			} else {
				// Flocking is disabled once landed so it cannot lift the butterfly again; WakeUp
				// turns it back on.
				flockControl.enabled = false;		//disable flock control when on the ground
				parent.position = new Vector3(parent.position.x, 0, parent.position.z);
				parent.eulerAngles = new Vector3(0, parent.eulerAngles.y, 0);
			}
		}
		
		else {
			// Rises at 1 unit per second up to height 1; the flock control handles motion above
			// that.
			if(parent.position.y < 1) {
				parent.position += Vector3.up * Time.deltaTime;
			}
		}

		//Wings flapping and flapping again
		flapLerp += Time.deltaTime * Mathf.Clamp01(parent.position.y * 10 + 0.1f) * Random.Range(8f, 16f);
		wingL.transform.localEulerAngles = new Vector3(0, Mathf.SmoothStep(10, -80, Mathf.PingPong(flapLerp + flapDesync[0] * 0.3f, 1)), 0);
		wingR.transform.localEulerAngles = new Vector3(0, Mathf.SmoothStep(-10, 80, Mathf.PingPong(flapLerp + flapDesync[1] * 0.3f, 1)), 0);
	}

	//Take off again with fresh energy
	void WakeUp(float minEnergy=1f) {
		sitting = false;
		flockControl.enabled = true;
		// New energy lies between minEnergy and 10 seconds.
		flyEnergy = Random.Range(minEnergy,10f);
	}
}
