/// <summary>
/// One row of the high score table; a struct, so the rows exist as soon as the array does.
/// </summary>
[System.Serializable]
public struct HighScoreEntry {
	public string name;
	public int score;
}
