/// <summary>
/// Keeps the player's choices across scene loads.
/// </summary>
public class GameManager
{
    public static GameManager instance = new GameManager();
    // 1 = on
    public int sound = 1;
    public int vehicleSelected;
    public int level_Selected;
    public int Win;
}
