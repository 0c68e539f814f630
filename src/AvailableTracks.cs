/// <summary>
/// A track scene; AvailableDefault 1 means open from the start, otherwise it costs UnlockCost.
/// </summary>
[System.Serializable]
public class AvailableTracks {
	public string SceneName;
	public int AvailableDefault;
	public int UnlockCost;
}
