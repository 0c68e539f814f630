/// <summary>
/// What MyGameData writes to the save file (and what a cloud save holds).
/// </summary>
[System.Serializable]
public class PlayerData {
	public int coins;
	public int notes;
	public int pmade;
	public OptionList[] Options = new OptionList[0];
	public MyCarInfo[] ListOfCars = new MyCarInfo[0];
	public string CurrentLevel;
}
