/*
 * Adds wind and cloud effects to the Environment on the same object. Card flips and collects
 * briefly enable a repel or attract object two units above the card, and playground resizes retint
 * the stone and clouds and refill the particles. Each frame the clouds pulse and drift. Start
 * subscribes to the events, so only events raised after it have an effect.
 */
using UnityEngine;
using System.Collections;

public class FANT_Environment : MonoBehaviour {
    /*
     * FANTASY specific environment effects, mostly wind 
     */ 

    public Transform windRepel;
    public Transform windAttract;
    public Transform particles;
    public ParticleSystem partSys;
    public Material stone;
    public Material clouds;
    public Transform cloudsT;

    private Vector3 cloudsSize;

	// Use this for initialization
	void Start () {
        var env = GetComponent<Environment>();
        env.OnCardFlip += CardFlipped;
        env.OnCardCollect += CardCollected;
		env.OnPlaygroundSize += env_OnPlaygroundSize;
		env.OnDecorationToggle += env_OnDecorationToggle;

		cloudsSize = cloudsT.localScale;
	}

	void env_OnDecorationToggle (bool b)
	{
		particles.gameObject.SetActive(b);
	}

	void env_OnPlaygroundSize (Vector3 pos)
	{
		Color c = ColorManager.Colors.MenuStripeA;
        stone.color = Color.Lerp(c, Color.white, 0.85f);

        clouds.SetColor("_TintColor", new Color(c.r, c.g, c.b, 0.45f));

        // The particle box is sized from the playground, and Update keeps it centred under the
        // camera and raised by half its height.
        particles.transform.localScale = new Vector3(pos.x * 1.2f, pos.y * 0.8f, pos.y * 1.2f);

		partSys.Clear();
		partSys.Emit(200);
		partSys.Play();
	}

    float angle = 0;
	void Update () {
		if(Camera.main == null) {
			return;
		}

        // angle grows by 0.2 per second. The cloud scale wobbles by up to 50 on each axis, and the
        // texture offset drifts in a slowly turning direction, wrapped into 0 to 1.
        angle += Time.deltaTime / 5f;

        cloudsT.localScale = new Vector3(cloudsSize.x + Mathf.Sin(angle * 2) * 50, cloudsSize.y + Mathf.Cos(-angle * 3) * 50, 1);

        Vector3 campos = Camera.main.transform.position;


        particles.position = new Vector3(campos.x, particles.localScale.y/2f, campos.z);

		partSys.startColor = Color.Lerp(ColorManager.Colors.MenuStripeA, Color.white, 0.4f);
		
        Vector2 offset = clouds.mainTextureOffset;
        offset += new Vector2(Mathf.Sin(angle), Mathf.Cos(angle)) * Time.deltaTime / 2f;
        offset = new Vector2(Mathf.Repeat(offset.x, 1), Mathf.Repeat(offset.y, 1));
        clouds.mainTextureOffset = offset;
	}

    void CardFlipped(Vector3 pos)
    {
        windRepel.transform.position = pos + Vector3.up * 2f;
        windRepel.gameObject.SetActive(true);
        StartCoroutine(DeactivateWindRepel());
    }

    void CardCollected(Vector3 pos)
    {
        windAttract.transform.position = pos + Vector3.up * 2f;
        windAttract.gameObject.SetActive(true);
        StartCoroutine(DeactivateWindAttract());
    }

    /// <summary>
    /// Each wind object stays active for 0.25 s. A new event re-enables it, but a coroutine still
    /// running from an earlier event can switch it off early.
    /// </summary>
    IEnumerator DeactivateWindRepel()
    {
        yield return new WaitForSeconds(0.25f);
        windRepel.gameObject.SetActive(false);
    }

    IEnumerator DeactivateWindAttract()
    {
        yield return new WaitForSeconds(0.25f);
        windAttract.gameObject.SetActive(false);
    }

}
