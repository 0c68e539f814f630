/// <summary>
/// A bought car and its body parts. A fresh one (no name) stands for "not found", and callers
/// still walk its Parts, so they start empty rather than null.
/// </summary>
[System.Serializable]
public class MyCarInfo {
	public string GameObjectName;
	public PartList[] Parts = new PartList[0];
}
