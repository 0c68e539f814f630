/*
 * Holds one tuning stage: number, price, description, button sprite and increase percent.
 */
using UnityEngine;

[System.Serializable]
public class TuningPartsDetails {
	public int UpgradeStage;
	public int Price;
	public string Description;
	public Sprite ButtonImage;
	public float IncreasePercent;
}
