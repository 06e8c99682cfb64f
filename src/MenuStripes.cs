/*
 * Draws a column of alternately colored, mirrored stripes behind the menu. The stripes wiggle
 * sideways, scroll toward a target offset and slide off-screen when hidden. Init spawns them and
 * seeds a base and a current color map. Color changes go through fades that update the current
 * map, and ResetStripeColors fades each stripe back to its base color. Update drives the hide
 * blend, the background alpha, the main camera, the motion blur components and each stripe's
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuStripes : MonoBehaviour {
    /// <summary>
    /// Setting starts a new scroll: the current smoothed yoffset becomes the start and the value
    /// becomes the end. Update then eases between them over one third of a second.
    /// </summary>
    public float targetyoff {
        get { return yoff_new; }
        set {
            yoff_old = yoffset;
            yoff_new = value;
            yoff_lerp = 0f;
        }
    }

    public int StripeNum {
        get { return stripes.Length; }
    }

    public float yoffset { get; private set; }

    public Camera mainCam;
    public GameObject hudMotionBlur,sceneMotionBlur;

    /// <summary>
    /// Extra background alpha that Update drains at 5 per second, so a value of 1 lasts 0.2 s. When
    /// it runs out, bgColor goes back to white.
    /// </summary>
    public static float extraBGa;
    public static Color bgColor;
    private static MenuStripes thisobj;

    public float base_yoff;
    public int stripenum;
    public bool hideStripes;
    private float hideLerp;
    private float animVal;
    private float extraAnimSpeed;
    public Renderer background;

    public GameObject stripe_prefab;
    private float yoff_lerp;
    private float yoff_old, yoff_new;
    private Transform[] stripes;
    private Dictionary<Transform, Color> currentStripeColor;
    private Dictionary<Transform, Color> baseStripeColor;
    private bool checkMotionBlur;
    private float checkTime;
    private int checkFrames;

    public Transform GetStripe(int index) {
        // Maps a menu index to a stripe using the target offset, wrapped into the array. Example
        // with 6 stripes, target 0 and index 1: Repeat(-1, 6) = 5, so stripes[5]. The modulo folds
        // a value that rounds up to 6 back to 0.
        return stripes[Mathf.RoundToInt(Mathf.Repeat(-yoff_new - index, StripeNum)) % StripeNum];
    }

    public static void UpdateStripeColors() {
        if (thisobj == null || thisobj.baseStripeColor == null) return;
        int c = 0;
        Dictionary<Transform, Color> newBaseColor = new Dictionary<Transform, Color>();
        foreach (KeyValuePair<Transform, Color> baseColor in thisobj.baseStripeColor) {
            newBaseColor.Add(baseColor.Key, (c++ & 1) == 0 ? ColorManager.Colors.MenuStripe0 : ColorManager.Colors.MenuStripe1);
        }
        thisobj.baseStripeColor = newBaseColor;
        thisobj.ResetStripeColors();
    }

    public void ResetStripeColors() {
        // Mismatches are collected first because starting a fade writes into currentStripeColor,
        // which would otherwise change the dictionary while it is being enumerated.
        List<Transform> colorWrong = new List<Transform>();
        foreach (KeyValuePair<Transform, Color> stripeColor in currentStripeColor) {
            if (stripeColor.Value != baseStripeColor[stripeColor.Key]) colorWrong.Add(stripeColor.Key);
        }
        foreach (Transform wrongStripe in colorWrong) {
            SetStripeColor(wrongStripe, baseStripeColor[wrongStripe]);
        }
    }

    public void ResetStripeHighlights() {
        foreach (KeyValuePair<Transform, Color> stripeColor in currentStripeColor) {
            SetStripeHighlight(stripeColor.Key, false);
        }
    }

    public void SetStripeColor(Transform stripe, Color color) {
        StartCoroutine(FadeStripeColor(stripe, color, 0.5f));
    }

    public void SetStripeHighlight(Transform stripe, bool highlight) {
        GameObject go = stripe.Find("HighLight").gameObject;
        Color sc = ColorManager.Colors.MenuStripeH;
        go.SetActive(highlight);
        foreach (MeshRenderer rend in go.GetComponentsInChildren<MeshRenderer>()) {
            // Writes the shared material, so every renderer using it gets the highlight color at
            // 0.9 alpha.
            rend.sharedMaterial.color = new Color(sc.r, sc.g, sc.b, 0.9f);
        }
    }

    private IEnumerator FadeStripeColor(Transform stripe, Color color, float time) {
        Color oldColor = currentStripeColor[stripe];
        currentStripeColor[stripe] = color;
        tk2dSprite[] sprites = stripe.GetComponentsInChildren<tk2dSprite>();
        // l steps by deltaTime over the duration. With 0.5 s at 60 fps that is about 0.033 per
        // frame, or roughly 30 frames; the loop after it snaps to the exact color.
        for (float l = 0f; l < 1f; l += Time.deltaTime / time) {
            Color newColor = Color.Lerp(oldColor, color, l);
            foreach (tk2dSprite sprite in sprites) {
                sprite.color = newColor;
            }
            yield return new WaitForEndOfFrame();
        }
        foreach (tk2dSprite sprite in sprites) {
            sprite.color = color;
        }
    }

    void Awake() {
        thisobj = this;
        checkMotionBlur = PlayerPrefs.GetInt("CHECK MOTION BLUR", 1) == 1;
    }

    // Use this for initialization
    private void Start() {
        Init(stripenum);
    }

    private void Init(int stripenum) {
        // Rounds the count up to the next even number above the input: 4 becomes 6 and 5 becomes
        // 6. An even count keeps the color alternation and mirroring unbroken where the last
        // stripe wraps next to the first.
        stripenum++;
        if ((stripenum & 1) == 1) stripenum++;
        // Initialize stripe list
        stripes = new Transform[stripenum];
        currentStripeColor = new Dictionary<Transform, Color>();
        baseStripeColor = new Dictionary<Transform, Color>();
        for (int i = 0; i < stripenum; i++) {
            // Spawn Stripe
            GameObject stripe = (GameObject)Instantiate(stripe_prefab);
            stripe.transform.parent = transform;
            // Odd stripes are flipped on x, and Update multiplies their sideways motion by the
            // scale sign.
            stripe.transform.localScale = new Vector3(stripe.transform.localScale.x * ((i & 1) == 0 ? 1f : -1f),
                                                      stripe.transform.localScale.y,
                                                      stripe.transform.localScale.z);
            stripes[i] = stripe.transform;
            Color color = (i & 1) == 0 ? ColorManager.Colors.MenuStripe0 : ColorManager.Colors.MenuStripe1;
            currentStripeColor.Add(stripe.transform, color);
            baseStripeColor.Add(stripe.transform, color);
            SetStripeColor(stripe.transform, color);
        }
    }

    void Update() {
        // Skips the first 5 rendered frames, then averages over 2 s. For example, 50 frames in 2.0
        // s is 25 fps, below 28, so motion blur is turned off. The pref is cleared either way, so
        // the check runs once.
        if (MenuItems.MotionBlur && checkMotionBlur && Time.renderedFrameCount > 5) {
            checkTime += Time.deltaTime;
            checkFrames++;
            if (checkTime >= 2f) {
                PlayerPrefs.SetInt("CHECK MOTION BLUR", 0);
                checkMotionBlur = false;
                if (checkFrames / checkTime < 28f) {
                    MenuItems.WriteVar("MOTION_BLUR", 0);
                }
            }
        }

        hideLerp += Time.deltaTime * (hideStripes ? 1f : -1f);
        hideLerp = Mathf.Clamp01(hideLerp);
        extraBGa -= Time.deltaTime * 5f;
        if (extraBGa < 0f) {
            extraBGa = 0f;
            bgColor = Color.white;
        }

        // The background fades out during the first fifth of the hide blend. For example, hideLerp
        // 0.1 gives 1 - 0.5 = 0.5, plus any flash alpha. The main camera is off while this stays
        // at 1 or more.
        float bgAlpha = 1f - Mathf.Clamp01(hideLerp * 5f) + extraBGa;
        if (bgAlpha <= 0f) {
            background.gameObject.SetActive(false);
        }
        else {
            background.gameObject.SetActive(true);
            background.sharedMaterial.color = new Color(bgColor.r, bgColor.g, bgColor.b, bgAlpha);
        }
        mainCam.enabled = bgAlpha < 1f;

        SetMotionBlurEffect(false, !mainCam.enabled && MenuItems.MotionBlur);
        SetMotionBlurEffect(true, mainCam.enabled && MenuItems.MotionBlur);

        // Near full hide the extra speed jumps to 1, and it drains over 2 s once the stripes are
        // shown. SmoothStep turns it into a wiggle speed from 10 down to 2.
        if (hideLerp > 0.9f) {
            extraAnimSpeed = 1f;
            // HACK: Reset the scroll view manually even in slowmo
            if (targetyoff != 0f) targetyoff = 0f;
        }
        if (hideLerp < 0.1f) {
            extraAnimSpeed -= Time.deltaTime / 2f;
        }
        extraAnimSpeed = Mathf.Clamp01(extraAnimSpeed);
        yoff_lerp += Time.deltaTime * 3f;
        yoffset = Mathf.SmoothStep(yoff_old, yoff_new, Mathf.Clamp01(yoff_lerp));
        animVal += Time.deltaTime * Mathf.SmoothStep(2f, 10f, extraAnimSpeed);
        transform.position = new Vector3(0f, yoffset, 0f);
        int c = 0;
        foreach (Transform stripe in stripes) {
            // x eases from the wiggle range 0..1.2 out to 30 as the stripes hide. y wraps each
            // stripe within the column: with 6 stripes and yoffset 0, stripe 0 sits at base_yoff
            // and stripe 5 at base_yoff + 1.
            stripe.transform.localPosition = new Vector3(Mathf.SmoothStep(Mathf.Repeat(animVal, 1.2f), 30f, hideLerp) * Mathf.Sign(stripe.transform.localScale.x), -Mathf.Repeat(yoffset + c + 1f, stripes.Length) + base_yoff + 1f, 0f);
            c++;
        }
    }

    private void SetMotionBlurEffect(bool scene, bool enabled) {
        GameObject go = scene ? sceneMotionBlur : hudMotionBlur;
        AmplifyMotionEffect amem = go.GetComponent<AmplifyMotionEffect>();
        AmplifyMotionCamera amc = go.GetComponent<AmplifyMotionCamera>();
        AmplifyMotionPostProcess ampp = go.GetComponent<AmplifyMotionPostProcess>();
        if (enabled) {
            if (amem == null) { // Enable the motion blur
                amem = go.AddComponent<AmplifyMotionEffect>();
                amem.MaxVelocity = 50f;
                amem.QualitySteps = 3;
                amem.MotionScale = 5f;
            }
        }
        else {
            if (amem != null) Destroy(amem);
            if (amc != null) Destroy(amc);
            if (ampp != null) Destroy(ampp);
        }
    }
}
