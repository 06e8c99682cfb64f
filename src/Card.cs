/*
 * Represents one card: it stores its id and grid position, hands flipping and moving to the
 * CardAnim on the same object, and fades a tinted highlight child in and out. Game code raises
 * clicks through OnMouseButtonUp and listens for hovers, which fire only on frames where the
 * cursor moved. InitId must run after Awake, because it uses the CardAnim found there.
 */
using UnityEngine;

public class Card : MonoBehaviour {
    public int CardId { get; private set; }
	public bool Taken;
	public int Xpos;
	public int Ypos;
	
	public bool Highlight;
	public bool PowerUp;
	public bool PowerDown;
	public bool Hint;
	
	private CardAnim Anim;
	private Transform highlight;
	private float highlightLerp = 0f;
	
	public event CardEvent OnCardClick;
	public event CardEvent OnCardHover;

	public bool Flipped {
		get {
			return Anim.IsFlipped;
		}
	}

	public Vector3 OrigPos {
		get {
			return Anim.OrigPos;
		}
	}

	private void Awake()
	{
		Anim = GetComponent<CardAnim>();
		highlight = transform.Find("Highlight");
	}

	/// <summary>
	/// These remember which special mode was set last, so the highlight keeps that colour while it
	/// fades out after the flag is cleared. If several flags are set at once, the later checks win,
	/// so Hint beats PowerDown and PowerDown beats PowerUp.
	/// </summary>
	bool lastPowerUp;
	bool lastPowerDown;
	bool lastHint;
	void Update() {
		bool whiteHighlight = Highlight || PowerUp || PowerDown || Hint;
		Color highlightColor = Color.red;
		if(PowerUp) {
			lastPowerUp = true;
			lastPowerDown = false;
			lastHint = false;
		}
		if(PowerDown) {
			lastPowerDown = true;
			lastPowerUp = false;
			lastHint = false;
		}
		if(Hint) {
			lastPowerDown = false;
			lastPowerUp = false;
			lastHint = true;
		}
		if( Highlight && !PowerUp && !PowerDown && !Hint) {
			lastPowerUp = lastPowerDown = lastHint = false;
		}
		if(lastPowerUp && !Highlight) {
			highlightColor = new Color(1, 0.5f, 0);
		}
		if(lastPowerUp && Highlight) {
			highlightColor = new Color(0.25f,0.25f,0.25f);
		}
		if(lastPowerDown && !Highlight) {
			highlightColor = new Color(0,0.2f,1);
		}
		if(lastPowerDown && Highlight) {
			highlightColor = new Color(1,0.2f,1);
		}
		if(lastHint && !Highlight) {
			highlightColor = new Color(0,0.8f,0);
		}
		if(lastHint && Highlight) {
			highlightColor = new Color(0f,0.8f,0.3f);
		}
		
		// A flipped card loses its highlight at once. Otherwise the highlight fades at 5 per
		// second, so a full fade takes 0.2 s. For example, 0.1 s after Highlight is set the lerp
		// is 0.5 and the tint alpha is 0.125.
		if(Flipped) {
			highlightLerp = 0;
		}
		highlightLerp += Time.deltaTime * (whiteHighlight && !Flipped ? 5 : -5);
		highlightLerp = Mathf.Clamp01(highlightLerp);
		
		if(highlightLerp == 0) {		//Don't render completely invisible highlights
			highlight.gameObject.SetActive(false);
		}
		else {
			highlight.gameObject.SetActive(true);
			highlight.renderer.material.SetColor("_TintColor", new Color(highlightColor.r, highlightColor.g, highlightColor.b, highlightLerp * 0.25f));
		}
	}

	public void OnMouseButtonUp() {
		if(OnCardClick != null) {
			OnCardClick(this);
		}
	}

	void OnMouseOver() {
		if(CursorObject.CursorMoved) {
			if(OnCardHover != null) {
				OnCardHover(this);
			}
		}
	}

	public void InitId(int id, int Xpos, int Ypos) {
        Anim.UpdateMesh(id);
		renderer.sharedMaterials = new Material[2] { CardMaterials.cardmat, CardMaterials.cardmat };
        CardId = id;
		this.Xpos = Xpos;
		this.Ypos = Ypos;
	}

	public void Flip() {
		Anim.Flip();
	}

	public void AddToDeck(Deck deck) {
		Anim.deck = deck;
		Anim.MoveTo(deck.AddCard(this));
	}

	public void MoveTo(Vector3 target) {
		Anim.MoveTo(target);
	}
}
