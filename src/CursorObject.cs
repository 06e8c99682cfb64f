/*
 * Moves a cursor sprite to the mouse position on the HUD camera each frame and tints it with the
 * theme highlight colour. It also sets the static CursorMoved flag, which Card reads so that hover
 * events fire only when the pointer moved.
 */
using UnityEngine;

public class CursorObject : MonoBehaviour {
	public Camera HUDcam;
	public static bool CursorMoved;
	private Vector3 lastCursorPos;
	private float sizeLerp;
	private Vector3 origSize;

	private bool touch;
	private bool Touch {
		get {
			return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player;
		}
	}

	private tk2dSprite sprite;

	void Awake() {
		touch = Touch;
		origSize = transform.localScale;
		//Since sizeLerp is always inited as 0, cursor is auto-hidden at start.
		sizeLerp = 0;
		sprite = GetComponentInChildren<tk2dSprite>();
	}

	void Update () {
		// On touch platforms the cursor grows while a finger is down and shrinks otherwise, taking
		// 0.5 s each way, and SmoothStep eases the scale.
		if(touch) {
			if(Input.touchCount == 0) {
				sizeLerp -= Time.deltaTime * 2;
			} else {
				sizeLerp += Time.deltaTime * 2;
			}
			sizeLerp = Mathf.Clamp01(sizeLerp);
		} else {
			sizeLerp = 1; //Always show cursor on desktop version
		}
		sprite.color = ColorManager.Colors.MenuStripeH;
		transform.localScale = origSize * Mathf.SmoothStep(0f,1f,sizeLerp);
		
		if(Input.mousePosition != lastCursorPos) {
			CursorMoved = true;
		} else {
			CursorMoved = false;
		}
		
		lastCursorPos = Input.mousePosition;
		transform.position = HUDcam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,1f));
	}
}
