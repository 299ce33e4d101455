// Small replacement for the CryptoPlayerPrefs package: ints kept as "key=value" lines in prefs.txt
// in the working folder, so they survive a restart. Plain values: no caller needs the encryption.
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class CryptoPlayerPrefs
{
	const string file = "prefs.txt";

	static Dictionary<string, int> Read ()
	{
		return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
	}

	public static int GetInt (string key, int defaultValue)
	{
		return Read().TryGetValue(key, out int value) ? value : defaultValue;
	}

	public static void SetInt (string key, int value)
	{
		Dictionary<string, int> prefs = Read();
		prefs[key] = value;
		File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
	}
}
