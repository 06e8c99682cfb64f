using UnityEngine;

/// <summary>
/// The knob of a slider row. Values run from 0 to Maximum-1; each change is stored through
/// MenuItems.WriteVar and shown through the row's SliderVal.
/// </summary>
public class Slider : MonoBehaviour {
	public MenuItemObject menuItemUpdate;
	public int Maximum;
	public string MenuVar;

	private int val;

	public int Value {
		get { return val; }
		set {
			val = Mathf.Clamp(value, 0, Maximum - 1);
			MenuItems.WriteVar(MenuVar, val);
			menuItemUpdate.SliderVal(val);
		}
	}
}
