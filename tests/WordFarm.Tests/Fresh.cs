// What every test starts from: the example's host on a fresh PlayerPrefs folder, data set A, and no logged errors.
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Fresh
{
	public static Host Host(bool start = true, string scene = null)
	{
		var dir = Path.Combine(Path.GetTempPath(), "wordfarm-test-" + Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		var host = new Host(dir);
		PlayerPrefs.SetString("DataSet", "A");
		PlayerPrefs.SetInt("DATA_SET_TEST", 2);
		Random.InitState(1);
		Debug.History.Clear();
		if (start) host.Start(scene);
		return host;
	}

	// Errors the game logged (Unity logs an exception in a message method or coroutine instead of throwing it).
	public static string[] Errors() => Debug.History.Where(l => l.StartsWith("Error")).ToArray();
}
