using UnityEngine;

/// <summary>
/// Random player nicknames made from two syllables and an optional word. The name goes into the
/// saved game, which is joined with ',' and '@', so it holds neither and no surrounding spaces.
/// </summary>
public class NameGenerator
{
	static string[] FIRST = { "Ba", "Ti", "Lo", "Mi", "Ha", "Nu", "Ke", "Do", "Vy", "Qua" };
	static string[] SECOND = { "ng", "nh", "m", "n", "t", "c", "y", "o" };
	static string[] WORD = { "", "", " Pro", " Vip", " Boss", " 99" };
	
	public static string GenRandomName(){
		string name = FIRST[Random.Range(0, FIRST.Length)] + SECOND[Random.Range(0, SECOND.Length)];
		return name + FIRST[Random.Range(0, FIRST.Length)].ToLower() + WORD[Random.Range(0, WORD.Length)];
	}
}
