// Plain stand-in for the platform store that sells the full version. It answers unpaid: nothing
// here buys or grants the product; only a test's own call (SetPaidForTest) can make it paid.
using System.Collections;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

public static class PlatformStore
{
	static bool paid;

	public static bool IsPurchased(string productId) { return paid; }

	/// <summary>Asks the store to buy; the request finishes after the store's answer arrives.</summary>
	public static StoreRequest Purchase(string productId) { return new StoreRequest(paid); }

	internal static void SetPaidForTest(bool value) { paid = value; }
}

/// <summary>A purchase under way; yield it from a coroutine, then read Purchased.</summary>
public class StoreRequest : IEnumerator
{
	int frames = 30;
	public bool Purchased { get; private set; }
	readonly bool answer;

	internal StoreRequest(bool answer) { this.answer = answer; }

	public object Current { get { return null; } }
	public bool MoveNext() {
		if (--frames > 0) return true;
		Purchased = answer;
		return false;
	}
	public void Reset() { }
}
