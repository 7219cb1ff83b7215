// what each player (index 0/1) knows about one card cell
public class KnownInfo {
	public int[] sense = { -1, -1 };	// -1 = hints not read
	public bool[] safe = new bool[2];
	public bool[] fruit = new bool[2];
	public bool[] skull = new bool[2];
	public bool[] star = new bool[2];
	public bool[] deathRisk = new bool[2];
	public bool[] restrictAllow = new bool[2];
	public bool[] sugar = new bool[2];
}
