/*
 * Receives the Kongregate user data string and, once that has arrived, forwards stat submissions
 * to the page through Application.ExternalCall.
 */
using UnityEngine;

public class Kongregate : MonoBehaviour {
    /// <summary>
    /// Static, so Submit works without an instance but drops every value until the API callback has
    /// run.
    /// </summary>
    private static bool isKongregateReady = false;
    private int userId;
    private string username;
    private string gameAuthToken;

	void Start () {
	
	}

    void OnKongregateAPILoaded(string userInfoString) {
        isKongregateReady = true;

        // Expects "id|name|token". int.Parse throws on a non-numeric id, and fewer than three
        // fields throws on indexing.
        string[] tokens = userInfoString.Split("|"[0]);
        userId = int.Parse(tokens[0]);
        username = tokens[1];
        gameAuthToken = tokens[2];
    }

    public static void Submit(string stat, float val) {
        if(isKongregateReady)
            Application.ExternalCall("kongregate.stats.submit", stat, (int) val);
    }
}
