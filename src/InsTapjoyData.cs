/// <summary>
/// Which one-time analytics events were already sent. The step arrays are indexed by stage,
/// stage + 100 and stage + 200. Saved by SaveAndLoadData.
/// </summary>
public class InsTapjoyData
{
    public static InsTapjoyData Ins = new InsTapjoyData();

    public bool[] DidIFirstPlayStep0 = new bool[300];
    public bool[] DidIFirstPlayStep1 = new bool[300];
    public bool[] DidIFirstPlayStep2 = new bool[300];
    public bool[] DidIFirstClearStep1 = new bool[300];
    public bool[] DidISendPlayCharacterData = new bool[100];
    public bool[][] SendThemeStep1PointPassList = new bool[100][];

    public InsTapjoyData()
    {
        for (int i = 0; i < SendThemeStep1PointPassList.Length; i++)
        {
            SendThemeStep1PointPassList[i] = new bool[20];
        }
    }
}
