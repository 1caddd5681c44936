/// <summary>
/// Holds one level button's normal, clicked and rollover textures, with its x, y and size.
/// </summary>
[System.Serializable]
public class LevelButton
{
    public UnityEngine.Texture normal;
    public UnityEngine.Texture clicked;
    public UnityEngine.Texture rollover;
    public int x;
    public int y;
    public int size;
	public LevelButton()
	{
		x = 0;
		y = 0;
		size = 200;
	}
}
