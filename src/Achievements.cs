using System.Collections.Generic;

// TEMPORARY compile placeholder, replaced by the real achievements (issue 6).
public static class Achievements {
	public static List<PlayerStats.Achievement> achievements = new List<PlayerStats.Achievement>();
	public static void Init() { }
	public static string GetB(string name) { return name; }
}
