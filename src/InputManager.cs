/*
 * Polls Unity input once per frame and stores it in per-key arrays. Other code reads these through
 * static accessors that go to the single instance registered in Awake. keyPress holds the held
 * state, and keyPressed is true only on the frame a key goes from up to down. A click on the close
 * icon is latched by an event and injected as Back for one Update. Update also slides the close
 * icon according to whether players 0 and 2 are shown.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
	/// <summary>
	/// TERM is not a key. Its value equals the number of keys before it and sizes the arrays.
	/// </summary>
	public enum InputKeys {
        Up, 
        Right,
        Down,
        Left,
        Action,
        Back,
        Help,
  		TERM
  	};
	
	public enum InputAxes{
  		Horizontal,
  		Vertical,
  		TERM
  	};

    public Transform closeIcon;
    /// <summary>
    /// Starts at 1, so the icon begins shifted fully right, and slides in once player 0 is shown.
    /// </summary>
    private float closeIconShowLerp = 1.0f;
    private float closeIconLowerLerp = 0.0f;

    /// <summary>
    /// Set in Awake. The static accessors throw if called before any InputManager has woken.
    /// </summary>
    static private InputManager thisobj;
    private bool[] keyPress;
    private bool[] keyPressed;
	public static int  activePlayerIndex;
    private float[] axisValues;
    private bool quitIconPressed;

    private void Awake() {
        thisobj = this;
    	
        keyPress = new bool[(int) InputKeys.TERM];
        keyPressed = new bool[(int) InputKeys.TERM];
        axisValues = new float[(int)InputAxes.TERM];

        TriggerEventSource quitTrig = closeIcon.GetComponentInChildren<TriggerEventSource>();
        // The event handler only sets a flag. The flag is read and cleared in the next Update, so
        // a click counts as Back for exactly one frame.
        quitTrig.TriggerMouseDown += new TriggerNoColliderEvent(InputManager_TriggerMouseDown);
    }

    void InputManager_TriggerMouseDown(object sender, int id) {
        quitIconPressed = true;
    }

    public static bool KeyPressed(InputKeys key) {
        return thisobj.keyPressed[(int) key];
    }

    public static bool KeyPress(InputKeys key)
    {
        return thisobj.keyPress[(int) key];
    }
    public static float GetAxis(InputAxes axis) {
        return thisobj.axisValues[(int) axis];
    }

    void Update() {
        bool[] keyPressPrevious = new bool[keyPress.Length];
        // Takes a snapshot of last frame's held state before overwriting it. The edge check below
        // needs it.
        keyPress.CopyTo(keyPressPrevious, 0);

        axisValues[(int) InputAxes.Horizontal] = Input.GetAxis("Horizontal");
        axisValues[(int) InputAxes.Vertical] = Input.GetAxis("Vertical");


        // Each lerp moves at one unit per second, taking one second to go fully across. It moves
        // toward 0 while player 0 is shown and toward 1 while player 2 is shown.
        closeIconShowLerp += Time.deltaTime * (PlayerInfo.players[0].Show ? -1.0f : 1.0f);
        closeIconLowerLerp += Time.deltaTime * (PlayerInfo.players[2].Show ? 1.0f : -1.0f);
        closeIconShowLerp = Mathf.Clamp01(closeIconShowLerp);
        closeIconLowerLerp = Mathf.Clamp01(closeIconLowerLerp);

        // Subtracting the parent's world position turns the target position into a local offset.
        // SmoothStep adds up to +2 on x at showLerp 1 and up to -1.7 on y at lowerLerp 1.
        closeIcon.transform.localPosition = new Vector3(
            MenuItems.quitIconPos.x - 0.25f + Mathf.SmoothStep(0.0f, 2.0f, closeIconShowLerp) - closeIcon.parent.position.x,
            MenuItems.quitIconPos.y + 0.25f - closeIcon.parent.position.y + Mathf.SmoothStep(0.0f, -1.7f, closeIconLowerLerp),
            0.0f);

        // Any non-zero axis value counts as pressed, so analogue drift of either sign registers as
        // a direction.
        keyPress[(int)InputKeys.Left] = Input.GetAxis("Horizontal") < 0.0f;
        keyPress[(int)InputKeys.Right] = Input.GetAxis("Horizontal") > 0.0f;
        keyPress[(int)InputKeys.Up] = Input.GetAxis("Vertical") > 0.0f;
        keyPress[(int)InputKeys.Down] = Input.GetAxis("Vertical") < 0.0f;
      
        keyPress[(int) InputKeys.Action] = Input.GetButton("Action");
        keyPress[(int) InputKeys.Back] = (Input.GetButton("Back") || quitIconPressed);
        keyPress[(int)InputKeys.Help] = Input.GetButton("Help");


        for (int i = 0; i < keyPress.Length; i++) {
            // The flag is true only on a rising edge. A key held for several frames reports
            // keyPressed on its first frame only.
            if (keyPress[i] && !keyPressPrevious[i])
                keyPressed[i] = true;
            else
                keyPressed[i] = false;
        }

        // Cleared after use, so a single click on the icon does not keep Back held.
        quitIconPressed = false;
    }
}
