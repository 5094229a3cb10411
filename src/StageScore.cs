/// <summary>
/// One stage's best result: percent reached (0..1), coins, crowns (0..3), and whether it was cleared.
/// </summary>
[System.Serializable]
public class StageScore
{
    public float Percent;
    public int Coin;
    public int Crown;
    public bool Clear;
}
