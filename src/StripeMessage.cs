using UnityEngine;
using System.Collections;

/// <summary>
/// A message stripe shown over the game, such as the result of a game.
/// </summary>
public class StripeMessage : MonoBehaviour {
	private static StripeMessage thisobj;

	public tk2dTextMesh textMesh;

	void Awake() {
		thisobj = this;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the text; a duration above 0 hides it again after that many seconds.
	/// </summary>
	public static void Show(string text, float duration = 0f) {
		thisobj.gameObject.SetActive(true);
		thisobj.textMesh.text = text;
		thisobj.textMesh.color = ColorManager.Colors.MenuStripeH;
		if (duration > 0f) {
			thisobj.StartCoroutine(thisobj.HideLater(text, duration));
		}
	}

	IEnumerator HideLater(string text, float duration) {
		yield return new WaitForSeconds(duration);
		if (textMesh.text == text) {
			Hide();
		}
	}

	public static bool Shown {
		get { return thisobj.gameObject.activeSelf; }
	}

	public static string Text {
		get { return thisobj.textMesh.text; }
	}

	public static void Hide() {
		thisobj.gameObject.SetActive(false);
	}
}
