/// <summary>
/// One stage of a run: from StartDistance (metres) on, the player gets these settings.
/// </summary>
[System.Serializable]
public class DifficultyLevel
{
	[System.Serializable]
	public class PlayerSettings
	{
		public float MaxSpeed = 20f;
	}

	public string LevelName = string.Empty;
	public float StartDistance;
	public PlayerSettings playerSettings = new PlayerSettings();
}
