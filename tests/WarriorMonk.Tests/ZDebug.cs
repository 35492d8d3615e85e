using System.IO;
using UnityEngine;
public static class ZDebug {
	public static void Dump(string name) {
		using (var w = File.AppendText("/tmp/exc.txt")) {
			w.WriteLine("=== " + name + " " + Host.Exceptions.Count);
			foreach (var e in Host.Exceptions) w.WriteLine(e.ToString().Substring(0, System.Math.Min(1500, e.ToString().Length)));
		}
	}
}
