using UnityEngine;

public static class Utility {
	// one MainData for the whole run: scores, powers and quest stats survive scene loads
	private static MainData mainData;
	public static MainData MainData {
		get {
			if (mainData == null) {
				mainData = new MainData();
			}
			return mainData;
		}
	}

	// character code or portrait prefix -> name shown in the story
	public static string TranslateName(string name) {
		switch (name) {
			case "A": return "Alf";
			case "B": return "Bee";
			case "C": return "Z";
			case "D": return "Dea";
			case "ParrotD": return "Dea";
			case "AwakeBlunda": return "Blunda";
			case "CoolGuy": return "Cool Guy";
			case "Boss": return "Ur";
			default: return name;
		}
	}

	// index -1 (no space found) or past the end leaves the string as it is
	public static string ReplaceAt(string str, int index, char c) {
		if (str == null || index < 0 || index >= str.Length) {
			return str;
		}
		char[] chars = str.ToCharArray();
		chars[index] = c;
		return new string(chars);
	}

	public static Vector3 SmoothStep(Vector3 from, Vector3 to, float t) {
		return new Vector3(Mathf.SmoothStep(from.x, to.x, t), Mathf.SmoothStep(from.y, to.y, t), Mathf.SmoothStep(from.z, to.z, t));
	}
}
