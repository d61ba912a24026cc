// The data classes DataBuilder reads and writes (field numbers in DataBuilder.cs); Record is filled at run time only.
namespace Data
{
	public class Egg
	{
		public string answer;
		public string[] wrong;
		public string key;
	}

	public class GameData
	{
		public string dataString;
		public int dataInt;
		public string key;
	}

	public class Harvest
	{
		public string answer;
		public string wrong;
		public string key;
	}

	public class Level
	{
		public string mode;
		public string board;
		public string[] answers;
		public string[] specials;
		public string key;
		[System.NonSerialized]
		public Record record = new Record();
	}

	public class Mole
	{
		public string[] answer;
		public string wrong;
		public string key;
	}

	public class Pack
	{
		public string name;
		public string theme;
		public string reward;
		public int rewardCount;
		public Level[] levels;
		public string key;
	}

	public class Root
	{
		public GameData gameData;
		public Pack[] packs;
		public Theme[] themes;
		public Mole[] moles;
		public Egg[] eggs;
		public Harvest[] harvest;
	}

	public class Theme
	{
		public string name;
		public string key;
	}

	public class Record
	{
		public int point;
	}
}
