using UnityEngine;
using System.IO;
using System.Xml.Serialization;

public class MyGameData : MonoBehaviour {

	public static MyGameData control;

	public int coins;
	public int notes;
	public int pmade;
	public int adtype;
	public OptionList[] Options;
	public MyCarInfo[] ListOfCars;
	//Bytes of a save from the cloud, in the same format as the file
	public byte[] ExtData;
	private string currentLevel;

	void Awake() {

		// The first instance is kept as control across scene loads; later duplicates destroy themselves.
		// Callers read the save before calling Load, so it is read at once.
		if (!control) {
			control = this;
			DontDestroyOnLoad(gameObject);
			Load();
		} else {
			Destroy(gameObject);
		}

	}

	private string SavePath() {
		return Application.persistentDataPath + "/playerInfo.xml";
	}

	//Read the save file; a new player starts with what the scene set
	public void Load() {
		if (File.Exists(SavePath())) {
			using (FileStream file = File.OpenRead(SavePath())) {
				Apply((PlayerData)new XmlSerializer(typeof(PlayerData)).Deserialize(file));
			}
		}
	}

	public void Save() {
		PlayerData data = new PlayerData();
		data.coins = coins;
		data.notes = notes;
		data.pmade = pmade;
		data.Options = Options;
		data.ListOfCars = ListOfCars;
		data.CurrentLevel = currentLevel;
		using (FileStream file = File.Create(SavePath())) {
			new XmlSerializer(typeof(PlayerData)).Serialize(file, data);
		}
	}

	//Take the save held in ExtData as the current data (Save writes it to the file)
	public void SaveFromCloud() {
		using (MemoryStream stream = new MemoryStream(ExtData)) {
			Apply((PlayerData)new XmlSerializer(typeof(PlayerData)).Deserialize(stream));
		}
	}

	//Kept so the level is stored in save files
	public void SetCurrentLevel(string name) {
		currentLevel = name;
	}

	private void Apply(PlayerData data) {
		coins = data.coins;
		notes = data.notes;
		pmade = data.pmade;
		Options = data.Options;
		ListOfCars = data.ListOfCars;
	}
}
