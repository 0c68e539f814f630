/// <summary>
/// One saved option, keyed by category and car name: a colour, wheel, tyre or upgrade in Option1,
/// a suspension setting or stage count in Option2.
/// </summary>
[System.Serializable]
public class OptionList {
	public string Category;
	public string GameObjectName;
	public string Option1;
	public float Option2;
}
