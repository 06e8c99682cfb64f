/*
 * Checks the engine's frame, lifecycle, coroutine, hierarchy and utility behaviour that the game
 * scripts depend on, with frames stepped by hand through Host. Each test runs inside Fresh, so the
 * static log and every engine static start empty. Components write each callback into the log with
 * its frame number. Each test then compares that sequence with the order the engine should
 * produce.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The engine stand-in's rules that the scripts rely on, through Host as the example drives it.</summary>
public class EngineTests
{
	/// <summary>
	/// Shared by every component class here; entries stay in call order, whether written through
	/// Mark or added directly.
	/// </summary>
	static readonly List<string> log = new List<string>();

	/// <summary>
	/// Appends the frame count, so "Start First b 1" means Start ran during frame 1.
	/// </summary>
	static void Mark(string what) { log.Add(what + " " + Time.frameCount); }

	class First : MonoBehaviour
	{
		public Transform inside, outside;
		public int number;
		void Awake() { Mark("Awake " + GetType().Name + " " + name); }
		void Start() { Mark("Start " + GetType().Name + " " + name); }
	}

	/// <summary>
	/// Derives from First, so lookups for First also match Second components.
	/// </summary>
	class Second : First { }

	class Runner : MonoBehaviour
	{
		public int ticks;

		/// <summary>
		/// Adds one per resumed frame until its object stops running coroutines.
		/// </summary>
		public IEnumerator Tick() { while (true) { ticks++; yield return null; } }

		public IEnumerator Steps() {
			Mark("begin");
			yield return null;
			Mark("null");
			// Resumed in frame 2 after the null yield, the two end-of-frame waits put the next
			// mark in frame 3.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			Mark("end of frame");
			float start = Time.time;
			yield return new WaitForSeconds(0.5f);
			// Elapsed time in sixtieths of a second, so the half-second wait gives 30.
			log.Add("seconds " + Mathf.RoundToInt((Time.time - start) * 60f));
			// Yielding a bare enumerator runs it to its end before Steps continues; yielding the
			// Coroutine from StartCoroutine waits in the same way.
			yield return Inner("nested");
			yield return StartCoroutine(Inner("started"));
			log.Add("done");
		}

		IEnumerator Inner(string what) {
			yield return null;
			yield return new WaitForSeconds(0.1f);
			log.Add(what);
		}
	}

	[Fact]
	public void AwakesComeBeforeStartsAndDestroyWaitsForTheEndOfTheFrame() => Fresh.Run(() => {
		// Objects made between BeginScene and EndScene wake as scene objects at frame 0, and none
		// wakes before EndScene. On each object, components wake in the order their types are
		// listed, and objects wake in creation order.
		Host.BeginScene();
		GameObject a = new GameObject("a", typeof(Second), typeof(First));
		GameObject b = new GameObject("b", typeof(First));
		Assert.Empty(log);
		Host.EndScene();
		Host.Frame();
		// Added after the scene loaded, so Awake runs at once in frame 1 and Start waits for the
		// next Frame, in frame 2.
		b.AddComponent<Second>();
		Host.Frame();
		Assert.Equal(new[] { "Awake Second a 0", "Awake First a 0", "Awake First b 0", "Start Second a 1", "Start First a 1", "Start First b 1", "Awake Second b 1", "Start Second b 2" }, log);
		First bFirst = b.GetComponent<First>();
		Object.Destroy(b);
		// Destroy is deferred, so until the frame ends the object still compares non-null.
		Assert.True(b != null);
		Host.Frame();
		Assert.True(b == null);
		Assert.False((bool)bFirst);
		// Only a's Second and First remain, because b's components went with b.
		Assert.Equal(2, Object.FindObjectsOfType<First>().Length);
		Assert.True(a);
	});

	[Fact]
	public void CoroutinesWaitAsUnityAndStopWithTheirObject() => Fresh.Run(() => {
		Host.BeginScene();
		Runner a = new GameObject("a", typeof(Runner)).GetComponent<Runner>();
		Runner b = new GameObject("b", typeof(Runner)).GetComponent<Runner>();
		Host.EndScene();
		Host.Frame();
		a.StartCoroutine(a.Steps());
		a.StartCoroutine(a.Tick());
		// a and b start Tick in the same frame, so their counts stay equal until one of them
		// stops.
		b.StartCoroutine(b.Tick());
		Host.Frames(70);
		Assert.Equal(new[] { "begin 1", "null 2", "end of frame 3", "seconds 30", "nested", "started", "done" }, log);
		// Deactivating stops a's coroutines for good, and reactivation does not resume them, so
		// a.ticks stays put.
		a.gameObject.SetActive(false);
		// The destruction waits for the end of the next frame, so b's Tick runs once more and ends
		// at ticks + 1.
		Object.Destroy(b.gameObject);
		int ticks = a.ticks;
		Host.Frames(3);
		a.gameObject.SetActive(true);
		Host.Frames(3);
		Assert.Equal(ticks, a.ticks);
		Assert.Equal(ticks + 1, b.ticks);
	});

	[Fact]
	public void InstantiateClonesTheHierarchyAndWakesOnlyActiveObjects() => Fresh.Run(() => {
		Host.BeginScene();
		GameObject prefabs = new GameObject("Prefabs");
		// The prefab sits under an inactive parent, so neither it nor its children wake with the
		// scene, and the log stays empty.
		prefabs.SetActive(false);
		GameObject outside = new GameObject("Outside");
		GameObject prefab = new GameObject("P", typeof(First), typeof(MeshRenderer));
		prefab.transform.parent = prefabs.transform;
		GameObject child = new GameObject("C");
		child.transform.parent = prefab.transform;
		GameObject hidden = new GameObject("D", typeof(First));
		hidden.transform.parent = child.transform;
		// D is inactive itself, so even in an active clone it stays asleep and only
		// GetComponentsInChildren(true) finds it.
		hidden.SetActive(false);
		First f = prefab.GetComponent<First>();
		f.inside = child.transform;
		f.outside = outside.transform;
		f.number = 7;
		prefab.renderer.sharedMaterial = new Material(Shader.Find("S"));
		Host.EndScene();
		Host.Frame();
		Assert.Empty(log);

		// Instantiate copies the whole hierarchy with no parent and names the copy with "(Clone)".
		// References into the copied hierarchy are remapped, so inside points at the clone's C.
		// References outside it and plain fields are kept.
		GameObject clone = (GameObject)Object.Instantiate(prefab);
		First c = clone.GetComponent<First>();
		Assert.Equal("P(Clone)", clone.name);
		Assert.Null(clone.transform.parent);
		Assert.Same(clone.transform.Find("C"), c.inside);
		Assert.Same(outside.transform, c.outside);
		Assert.Equal(7, c.number);
		Assert.Equal(new[] { "Awake First P(Clone) 1" }, log);
		Assert.Single(clone.GetComponentsInChildren<First>());
		Assert.Equal(2, clone.GetComponentsInChildren<First>(true).Length);

		// The first read of material makes a private copy; later reads and sharedMaterial return
		// that same copy, and the prefab keeps its original.
		Material own = clone.renderer.material;
		Assert.NotSame(prefab.renderer.sharedMaterial, own);
		Assert.Same(own, clone.renderer.material);
		Assert.Same(own, clone.renderer.sharedMaterial);

		outside.transform.position = new Vector3(10f, 0f, 0f);
		outside.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		outside.transform.localScale = new Vector3(2f, 2f, 2f);
		clone.transform.position = new Vector3(1f, 2f, 3f);
		// Reparenting keeps the world position: under a parent at x 10, turned 90° and scaled 2,
		// the clone still sits at (1, 2, 3).
		clone.transform.parent = outside.transform;
		Assert.True(Vector3.Distance(new Vector3(1f, 2f, 3f), clone.transform.position) < 1e-4f);
		Assert.Same(clone.transform.Find("C/D"), outside.transform.Find("P(Clone)/C/D"));
		Assert.NotNull(outside.transform.Find("P(Clone)/C/D"));
	});

	[Fact]
	public void PlayerPrefsMathfAndRandomKeepUnitysRules() {
		Fresh.Run(() => {
			// Written in one start and read back in another on the same files; the string checks
			// that tab, newline and backslash survive storage.
			PlayerPrefs.SetInt("N", 5);
			PlayerPrefs.SetString("S", "a\tb\nc\\");
		});
		Fresh.Restart(() => {
			Assert.Equal(5, PlayerPrefs.GetInt("N"));
			Assert.Equal("a\tb\nc\\", PlayerPrefs.GetString("S"));
			// Sign of zero is 1, and RoundToInt rounds halves to the even integer: 2.5 to 2, 3.5
			// to 4 and -2.5 to -2.
			Assert.Equal(1f, Mathf.Sign(0f));
			Assert.Equal(-1f, Mathf.Sign(-0.5f));
			Assert.Equal(new[] { 2, 4, -2 }, new[] { Mathf.RoundToInt(2.5f), Mathf.RoundToInt(3.5f), Mathf.RoundToInt(-2.5f) });
			HashSet<int> seen = new HashSet<int>();
			// The int Range excludes its maximum, so 200 draws from [0, 3) should hit exactly 0, 1
			// and 2.
			for (int i = 0; i < 200; i++) seen.Add(Random.Range(0, 3));
			Assert.Equal(new HashSet<int> { 0, 1, 2 }, seen);
			// Setting the same seed again replays the same values.
			Random.seed = 42;
			float x = Random.value;
			int n = Random.Range(0, 1000);
			Random.seed = 42;
			Assert.Equal(x, Random.value);
			Assert.Equal(n, Random.Range(0, 1000));
		});
	}
}
