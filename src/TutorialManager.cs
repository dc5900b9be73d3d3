using UnityEngine;

public static class TutorialManager
{
	private const string FTUE_COMPLETED = "FtureCompleted";

	//returns true when the player has completed the tutorial, false otherwise
	public static bool IsTutorialCompleted()
	{
		return PlayerPrefs.GetInt(FTUE_COMPLETED, 0) > 0;
	}

	//Used to flag that the tutorial has been completed
	public static void CompleteTutorial()
	{
        PlayerPrefs.SetInt(FTUE_COMPLETED, 1);
	}
}
