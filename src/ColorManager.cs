/*
 * Picks a random theme colour from baseColors at startup, skipping recently used ones saved
 * through MenuItems. It then derives the menu stripe and disabled shades from that colour, and
 * other classes read them through the static Colors.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorManager : MonoBehaviour {
	public static ColorManager Colors;
	
	//Lazy package for all colors
	public Color MenuStripe0;
	public Color MenuStripe1;
	public Color MenuStripeA;
	public Color MenuStripeH;
	public Color InactiveColor;
	public Color DisabledColor;
	public Color[] baseColors;

	private List<int> lastColors;

	void Awake () {
		Colors = this;

		LoadLastColors();
		Randomize();
	}

	void LoadLastColors() {
		lastColors = new List<int>();
		for(int i = 0; i < baseColors.Length/2; i++) {
			lastColors.Add(MenuItems.ReadVar("LAST_COLOR"+i,-1));
		}
	}

	void SaveLastColors() {
		for(int i = 0; i < lastColors.Count; i++) {
			MenuItems.WriteVar("LAST_COLOR"+i, lastColors[i]);
		}
	}

	public void Randomize() {
		int index = -1;
		// lastColors holds baseColors.Length/2 past picks, with -1 where none was saved. The
		// oldest drops out after each pick, so with 8 colours the last 4 are never repeated.
		do { //Avoid the last X colors
			index = Random.Range(0,baseColors.Length);
		} while(lastColors.Contains(index));
		lastColors.RemoveAt(0);
		lastColors.Add(index);
		SaveLastColors();

		Color c = baseColors[index];
		MenuStripe0 = Color.Lerp(c, Color.white, 0.6f);
		MenuStripe1 = Color.Lerp(c, Color.white, 0.8f);
		MenuStripeA = Color.Lerp(c, Color.white, 0.1f);
		MenuStripeH = Color.Lerp(c, Color.black, 0.2f);
		DisabledColor = Color.Lerp(c, Color.white, 0.9f);
		
		MenuStripes.UpdateStripeColors();
	}
}
