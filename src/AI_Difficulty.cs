using UnityEngine;

/// <summary>
/// How well a computer player remembers cards.
/// </summary>
public class AI_Config {
	/// <summary>The menu's level, 1 to 100.</summary>
	public int aiSkillLevel;
	/// <summary>Chance that a remembered card is forgotten when the computer's turn begins.</summary>
	public float forgetChance;
	/// <summary>Seconds the computer waits before each flip.</summary>
	public float thinkTime;
}

public static class AI_Difficulty {
	/// <summary>
	/// Skill 0..1 comes from the menu's 0..100 slider, so skill 0.49 is the level 50 that the menu
	/// shows as "CPU 50". Level 1 forgets nearly everything, level 100 nothing.
	/// </summary>
	public static AI_Config GenAI_config(float skill, int cardsInPair) {
		AI_Config config = new AI_Config();
		config.aiSkillLevel = Mathf.Clamp(Mathf.RoundToInt(skill * 100f) + 1, 1, 100);
		config.forgetChance = 0.95f * (100 - config.aiSkillLevel) / 99f;
		// Larger sets take a little longer to recall.
		config.thinkTime = 0.4f + 0.05f * cardsInPair;
		return config;
	}
}
