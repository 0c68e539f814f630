/*
 * Holds one part entry: its category, object name and button sprite.
 */
using UnityEngine;

[System.Serializable]
public class AvailableParts {
	public string Category;
	public string GameObjectName;
	public Sprite ButtonImage;
}
