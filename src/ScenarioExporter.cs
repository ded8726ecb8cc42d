/*
 * On Awake, serializes the assigned scenario collection as indented JSON and overwrites the file
 * at path.
 */
using UnityEngine;
using System.IO;

public class ScenarioExporter : MonoBehaviour {
	public ScenarioCollection collection;
	public string path = "Assets/test.txt";

	void Awake () {
		string json = JsonUtility.ToJson(this.collection, true);
		StreamWriter sw = new StreamWriter(this.path, false);
		sw.WriteLine(json);
		sw.Close();
	}
}
