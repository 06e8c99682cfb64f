/*
 * One menu entry, set up by Init from a MenuItemData whose action selects its behaviour. A Slider
 * shows a scaled value, a Switch toggles a stored 0/1 variable, a Type field takes keyboard text,
 * an Update item refreshes its label every frame, and a Disable item is tinted. Stored values go
 * through MenuItems.ReadVar/WriteVar and ReadStr/WriteStr. Init must run before the first Update,
 * because Update reads itemData. FadeIn, Disappear and UpdateText start coroutines that animate
 * position or text alpha.
 */
using UnityEngine;
using System.Collections;

public class MenuItemObject : MonoBehaviour
{
    /// <summary>
    /// Distance the item slides in local x when it fades in or disappears.
    /// </summary>
    const float FADEDIST = 20.0f;

    public MenuItemData itemData { get; private set; }

    public float FadeDir;

    int sliderStart = 0;
    int sliderMul = 1;
    string switchVar = null;
    bool switchStatus = false;

    Slider slider = null;
    tk2dTextMesh textMesh;
    tk2dTextMesh helpIcon;
    tk2dSprite helpIconCircle;
    Transform helpIconT;

    bool typing = false;
    string typeString = null;
    string stringVar = null;
    
    /// <summary>
    /// Shared by all items. It mirrors whichever item last set typingActive.
    /// </summary>
    public static bool TypingActive = false;

    bool helpIconVisible = false;
    float helpIconLerp = 0.0f;

    string DisplayText {
        set {
            textMesh.text = value;
        }
    }

    bool typingActive {
        get {
            return typing;
        }
        set {
            // Writes both flags at once, so other code can tell through the static flag that some
            // field is taking keyboard input.
            typing = TypingActive = value;
        }
    }

    /// <summary>
    /// iOS, Android, BB, WP8
    /// </summary>
    static bool MobileInput {
        get {
            return (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.BlackBerryPlayer);
        }
    }

    public void Clicked() {

        if (switchVar != null) {
            // Persists the switch as 1 or 0 right away. The confirm sound plays at pitch 1.1 when
            // turning on and 0.9 when turning off.
            switchStatus = !switchStatus;
            MenuItems.WriteVar(switchVar, switchStatus ? 1 : 0);
            SoundEffect.PlayMenuConfirm(switchStatus ? 1.1f : 0.9f);

            GenerateSwitchText();
        }

        if (itemData.action == MenuItemActions.Type) {
            // A click toggles typing. When typing ends, the label shows the trimmed text without
            // the cursor.
            typingActive = !typingActive;


            if (!typingActive) {
                DisplayText = itemData.name + ": " + typeString.Trim();
            }
        }
    }

    void Awake() {
        textMesh = transform.Find("TextMesh").GetComponent<tk2dTextMesh>();
        helpIconT = transform.Find("HelpIcon");
        if (helpIconT) {
            helpIcon = helpIconT.GetComponent<tk2dTextMesh>();
            helpIconCircle = helpIconT.GetComponentInChildren<tk2dSprite>();
        }
    }

	void Update() {
	    if (itemData.action == MenuItemActions.Update) {
            DisplayText = itemData.name;
	    }

        if (helpIconT != null) {
            helpIconT.transform.position = new Vector3(MenuItems.helpIconX, helpIconT.transform.position.y, helpIconT.transform.position.z);

            // Fades at 2 per second, so a full fade takes half a second. The text alpha tops out
            // at 0.5 and the circle's at 0.75.
            helpIconLerp += Time.deltaTime * 2.0f * (helpIconVisible ? 1.0f : -1.0f);
            helpIconLerp = Mathf.Clamp01(helpIconLerp);

            Color col = ColorManager.Colors.MenuStripeA;
            helpIcon.color = new Color(col.r, col.g, col.b, helpIconLerp * 0.5f);
            helpIconCircle.color = new Color(1.0f, 1.0f, 1.0f, helpIconLerp * 0.75f);
        }

        //TYPING:
        if (typingActive) {
            foreach (char oneChar in Input.inputString) {
                if (oneChar == '\b') {
                    // Backspace removes the last character. Mathf.Max keeps an empty string empty.
                    typeString = typeString.Substring(0, Mathf.Max(0, typeString.Length - 1));
                }
                else if ((oneChar == '\n') || (oneChar == '\r')) {
                    // Enter or Return ends typing, and break ignores any characters typed after it
                    // in the same frame.
                    typingActive = false;
                    typeString.Trim();
                    break;
                }
                else if (typeString.Length < 16){
                    typeString += oneChar;
                }
            }

            // The trimmed text is saved every frame while typing, not only when typing ends.
            MenuItems.WriteStr(stringVar, typeString.Trim());

            if (typingActive) {
                // Mathf.Repeat over 0.5 s alternates between the two cursor markups every 0.25 s,
                // which makes the cursor blink.
                DisplayText = itemData.name + ": " + typeString + (((typingActive && Mathf.Repeat(Time.time, 0.5f) > 0.25f)) ? "^cFFF8|" : "^cFFF0|");
            }
            else {
                DisplayText = itemData.name + ": " + typeString.Trim();
            }
        }
	}

    void GenerateSwitchText() {
        GetComponentInChildren<tk2dTextMesh>().text = itemData.name + ": " + (switchStatus ? "On" : "Off");
    }

    public void Init(MenuItemData itemData) {
        this.itemData = itemData;

        if (itemData.action == MenuItemActions.Disable) {
            DisplayText = "^cFFF5" + itemData.name;
        }
        else {
            DisplayText = itemData.name;
        }

        if (itemData.action == MenuItemActions.Slider) {
            // The parameter has the form "var;max;default;start;mul". The displayed number is
            // start + value × mul, so start 5, mul 10 and value 3 show 35.
            string[] split = itemData.actionParam.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries);
            string menuVar = split[0];
            int maximum = int.Parse(split[1]);
            int defVal = int.Parse(split[2]);
            sliderStart = int.Parse(split[3]);
            sliderMul = int.Parse(split[4]);

            slider = GetComponentInChildren<Slider>();
            slider.menuItemUpdate = this;
            slider.Maximum = maximum;
            slider.MenuVar = menuVar;
            slider.Value = MenuItems.ReadVar(menuVar, defVal);

            transform.Find("Slider/Path").GetComponent<tk2dSprite>().color = ColorManager.Colors.MenuStripeA;
        }

        if (itemData.action == MenuItemActions.Switch) {

            // The parameter has the form "var;default". The switch is on only when the stored
            // value is exactly 1.
            string[] split = itemData.actionParam.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            switchVar = split[0];
            int defVal = int.Parse(split[1]);

            switchStatus = (MenuItems.ReadVar(switchVar, defVal) == 1);

            GenerateSwitchText();
        }

        if (itemData.action == MenuItemActions.Type) {

            // The parameter has the form "var;default text". The stored text is used when present.
            string[] split = itemData.actionParam.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            stringVar = split[0];
            typeString = MenuItems.ReadStr(stringVar, split[1]);

            DisplayText = itemData.name + ": " + typeString;
        }

        // The help icon appears only for items whose record exists as a key in HelpText.menuHelp.
        if (itemData.itemHelpRecord != null && HelpText.menuHelp.ContainsKey(itemData.itemHelpRecord)) {
            helpIconVisible = true;
        }
        else {
            helpIconVisible = false;
        }
    }

    public void ChangeSliderVal(int off) {
        // Works only on Slider items. Any other item has no slider.
        slider.Value = slider.Value + off;
    }

    public void SliderVal(int val) {
        DisplayText = itemData.name + ": " + (sliderStart + (val * sliderMul));
    }

    public void FadeIn() {

        // Mathf.Sign returns 1 for 0, so a FadeDir of 0 or below gives +FADEDIST. The item jumps
        // back by off and then slides forward to where it was.
        Vector3 off = Vector3.right * FADEDIST * Mathf.Sign(-FadeDir);
        transform.localPosition -= off;
        StartCoroutine(Move(off));
    }

    IEnumerator Move(Vector3 off, bool autoDestroy = false) {
        Vector3 origPos = transform.localPosition;
   
        // l advances at 2 per second, so the slide takes about half a second. The final assignment
        // lands exactly on the target despite frame steps.
        for (float l = 0.0f; l < 1.0f; l += Time.deltaTime * 2.0f) {
            transform.localPosition = Vector3.Lerp(origPos, origPos + off, Mathf.SmoothStep(0.0f, 1.0f, l));
            yield return new WaitForEndOfFrame();
        }

        transform.localPosition = origPos + off;

        if (autoDestroy) {
            Destroy(gameObject);
        }
    }

    public void Disappear() {
        helpIconVisible = false;
        // Slides onward in the same direction as FadeIn, so an item leaves on the side opposite to
        // where it came in, and is then destroyed.
        StartCoroutine(Move(Vector3.right * FADEDIST * Mathf.Sign(-FadeDir), true));
    }

    public void UpdateText() {
        StartCoroutine(UpdateTextAnim());
    }

    IEnumerator UpdateTextAnim() {

        // Fades out in about a quarter second, swaps the label to itemData.name, fades back in,
        // and ends fully white.
        for (float f = 1.0f; f > 0.0f; f -= Time.deltaTime * 4.0f) {
            textMesh.color = new Color(1.0f, 1.0f, 1.0f, f);
            yield return new WaitForEndOfFrame();
        }

        DisplayText = itemData.name;

        for (float f = 0.0f; f < 1.0f; f += Time.deltaTime * 4.0f) {
            textMesh.color = new Color(1.0f, 1.0f, 1.0f, f);
            yield return new WaitForEndOfFrame();
        }

        textMesh.color = Color.white;
    }

}

public class MenuItemData {
    public string name;
    public MenuItemActions action;
    public string actionParam;
    /// <summary>
    /// Carries data for a menu entry. itemHelpRecord is the key looked up in HelpText.menuHelp, and
    /// actionParam holds the semicolon-separated settings that Init parses.
    /// </summary>
    public string itemDictionary;
    public string itemHelpRecord;
    public bool fullOnly;
}
