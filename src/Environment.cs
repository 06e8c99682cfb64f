using UnityEngine;
using System.Collections;

public class Environment : MonoBehaviour {
	/*
	 * Shared environment that raises game events for the environment specific effects to react to
	 * */

	private static Environment thisobj;

    public delegate void BoolEvent(bool b);
	public delegate void Vec3Event(Vector3 pos);
	public delegate void VoidEvent();
	public event Vec3Event OnCardFlip;
	public event Vec3Event OnCardCollect;
	public event Vec3Event OnPlaygroundSize;
	public event VoidEvent OnDestroy;
	public event BoolEvent OnDecorationToggle;

	public static float GetDeckYoff {
		get {
			return thisobj.deckYoffset;
		}
	}

	public static Environment ActiveEnvironment {
		get {
			return thisobj	;
		}
	}
	//Vertical offset from the center of the playground when using this environment
	public float deckYoffset;
	public bool NeedsGlow11;

    private static Vector3 lastSize;

	void Awake() {
		thisobj = this;
		// Copies DeckHold0 to DeckHold1 to DeckHold3 only if it exists, so DeckPos ignores missing
		// ids.
		var dh = transform.Find("DeckHold0");
		if(dh) {
			//Copy the deck holder for the other players
			for(int i = 1; i < 4; i++) {
				var newDh = (GameObject)Instantiate(dh.gameObject);
				newDh.transform.parent = transform;
				newDh.name = "DeckHold" + i;
			}
		}
	}

	IEnumerator Start() {
		//Wait for new environment to be completely set up, then toggle the darn decorations
		int i = 0;
		// Waits five frames before the first toggle so decorations have subscribed.
		while(i < 5) {
			yield return new WaitForEndOfFrame();
			i++;
		}

		ToggleDecorations();
	}

	public static void ToggleDecorations() {
		if(thisobj == null) {
			return;
		}
		
		if(thisobj.OnDecorationToggle != null) {
			thisobj.OnDecorationToggle(MenuItems.Decorations);
		}
	}

	IEnumerator UpdateGlow() {
		// Waits until a main camera exists; the glow is set only on non-mobile builds.
		while(Camera.main == null) {
			yield return new WaitForEndOfFrame();
		}

		if(!MenuItems.isMobile) {
			Camera.main.GetComponent<Glow11.Glow11>().enabled = thisobj.NeedsGlow11;
		}
	}

    public static void PlaygroundSize() {
        // Replays the last size, for example to refresh colours after Randomize.
        PlaygroundSize(lastSize);
    }

    public static void PlaygroundSize(Vector3 size) {
        if (thisobj.OnPlaygroundSize != null) {
            thisobj.OnPlaygroundSize(size);
        }

		// Also restarts the glow update on every resize.
		thisobj.StartCoroutine(thisobj.UpdateGlow());

        // Stored after the event, so handlers still see the previous value in lastSize.
        lastSize = size;        
	}

    public static void DeckPos(int id, Vector3 pos) {
        var t = thisobj.transform.Find("DeckHold" + id);
        if (t) { 
            //Slightly shift the decks down so there's no z-fighting when cards are taken from the deck
            t.position = pos - new Vector3(0f, t.localScale.y + 0.01f, 0f);
        }
    }

    public static void CardFlip(Vector3 pos) {
        if (thisobj.OnCardFlip != null)
        {
            thisobj.OnCardFlip(pos);
        }
    }

    public static void CardCollect(Vector3 pos) {
        if (thisobj.OnCardCollect != null)
        {
            thisobj.OnCardCollect(pos);
        }
    }

	/// <summary>
	/// Raises OnDestroy before destroying, so listeners can remove their own objects.
	/// </summary>
	public static void DestroyEnvironment() {
		if(thisobj != null) {
			if(thisobj.OnDestroy != null) {
				thisobj.OnDestroy();
			}
			Destroy(thisobj.gameObject);
		}
	}
}
