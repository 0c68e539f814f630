/// <summary>
/// A bought body part; InUse is 1 for the one fitted in its category.
/// </summary>
[System.Serializable]
public class PartList {
	public string Category;
	public string GameObjectName;
	public int InUse;
}
