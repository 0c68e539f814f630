/// <summary>
/// One engine tuning category (e.g. "PerformanceUpgradeTurbo") and its stages, set in PrepCar.
/// </summary>
[System.Serializable]
public class AvailableTuning {
	public string TuningCategory;
	public string TuningCategoryDescription;
	public TuningPartsDetails[] Parts;
}
