// Each test starts from a new process's state: no objects, time 0, and a data folder of its own.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Fresh {
	public static string Start() {
		Engine.Reset();
		Engine.Log = TextWriter.Null;
		string dir = Path.Combine(Path.GetTempPath(), "ta-tests", Path.GetRandomFileName(), "App", "Data");
		Directory.CreateDirectory(dir);
		Engine.DataPath = dir;
		Random.seed = 1;
		return dir;
	}

	// Starts the program on a scene, feeds it the commands and returns what it printed.
	public static string Play(string scene, string commands) {
		Start();
		StringWriter output = new StringWriter();
		Engine.Log = output;
		Program.Start(scene);
		Program.Run(new StringReader(commands), output);
		return output.ToString();
	}
}
