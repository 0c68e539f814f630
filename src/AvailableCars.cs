/// <summary>
/// The body parts a car can be fitted with, set in the garage scene.
/// </summary>
[System.Serializable]
public class AvailableCars {
	public string GameObjectName;
	public AvailableParts[] Parts;
}
