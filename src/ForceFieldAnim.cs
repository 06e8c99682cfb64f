using UnityEngine;
using System.Collections;

public class ForceFieldAnim : MonoBehaviour
{
    /// <summary>
    /// Each texture axis is split into 32 steps; the integer Random.Range excludes its upper bound,
    /// so offsets run from 0 to 31/32.
    /// </summary>
    const int gridRatio = 32;

    Vector3 gridScale;
    float   angle;
    Vector2 offset;

    public Material space;
    public Material trail;
    public Shader   additiveShader;
    
    void Awake ()
    {
        gridScale = transform.localScale;
        if (MenuItems.isMobile)
        {
            trail.shader = additiveShader;
        }
    }
    
    /// <summary>
    /// Runs as a coroutine, so the loop continues for the object's lifetime without blocking
    /// frames.
    /// </summary>
    IEnumerator Start ()
    {
        while (true)
        {
            // Every 0.1 seconds the texture jumps to a random grid cell, e.g. 5 gives 5/32 =
            // 0.15625.
            renderer.sharedMaterial.mainTextureOffset = new Vector2 (Random.Range(0, gridRatio)/(float)gridRatio, Random.Range(0, gridRatio)/(float)gridRatio) + offset;
            yield return new WaitForSeconds (0.1f);
        }
    }
    
    void Update ()
    {
        angle += Time.deltaTime * 0.01f;
        space.mainTextureOffset += new Vector2 (1.0f, 0.0f) * Time.deltaTime * 0.2f;
        // Wrapping keeps the offset within 0 to 1.
        space.mainTextureOffset = new Vector2 (Mathf.Repeat (space.mainTextureOffset.x, 1.0f), Mathf.Repeat (space.mainTextureOffset.y, 1.0f));

        // The stripe colour is lightened 15% toward white, then darkened by a fresh random 20–50%
        // each frame, which produces a flicker.
        Color target = Color.Lerp(Color.Lerp(ColorManager.Colors.MenuStripeA, Color.white, 0.15f), Color.black, Random.Range(0.2f, 0.5f));
        renderer.sharedMaterial.SetColor("_TintColor", target);

        // The mobile trail uses the additive shader set in Awake, so it receives only a tint.
        if (MenuItems.isMobile)
        {
            trail.SetColor("_TintColor", Color.Lerp(target, Color.black, 0.6f));
        }
        else
        {
            trail.SetColor("_TintColor", Color.Lerp(target, Color.black, 0.8f));
            trail.SetColor("_GlowColor", Color.Lerp(ColorManager.Colors.MenuStripeA, Color.white, 0.3f));
        }
    }
}
