using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Ranking mode's scores, kept by the ranking server at serverURL (set by the host, e.g.
/// "http://127.0.0.1:PORT/"). POST serverURL/rank with form fields nickname, stage and score
/// stores a score; GET serverURL/rank?stage=N answers that stage's scores best first, one
/// "nickname,score" a line.
/// </summary>
public class RankManager : MonoBehaviour
{
    public string serverURL = "";
    public int ChangeNicknameCost = 100;

    /// <summary>The board's rows are made from RankRow (Text children 0 place, 1 nickname, 2 score) under RankContent.</summary>
    public Transform RankContent;
    public GameObject RankRow;

    string RankURL
    {
        get
        {
            return serverURL.TrimEnd('/') + "/rank";
        }
    }

    /// <summary>
    /// Posts the score of the stage just played under the player's rank nickname.
    /// </summary>
    public void checkScoreStart(int score)
    {
        StartCoroutine(postScore(InsNonGameData.Ins.aUserRankNickname, InsCommon.Ins.aSelectedStageIndex, score));
    }

    IEnumerator postScore(string nickname, int stage, int score)
    {
        WWWForm form = new WWWForm();
        form.AddField("nickname", nickname);
        form.AddField("stage", stage.ToString());
        form.AddField("score", score.ToString());
        UnityWebRequest www = UnityWebRequest.Post(RankURL, form);
        yield return www.Send();
        if (www.isError)
        {
            Debug.Log("Rank post failed : " + www.error);
        }
    }

    /// <summary>
    /// Opens the RankTap panel and fills it with the stage's board.
    /// </summary>
    public void getAllRankInformAndOpenRankTap(int stage)
    {
        if (GameObject.Find("RankTap") != null)
        {
            GameObject.Find("RankTap").transform.GetChild(0).gameObject.SetActive(true);
        }
        StartCoroutine(getAllRankInform(stage));
    }

    IEnumerator getAllRankInform(int stage)
    {
        UnityWebRequest www = UnityWebRequest.Get(RankURL + "?stage=" + stage);
        yield return www.Send();

        foreach (Transform row in RankContent)
        {
            Destroy(row.gameObject);
        }
        if (www.isError)
        {
            Debug.Log("Rank board failed : " + www.error);
            yield break;
        }

        int place = 0;
        foreach (string line in www.downloadHandler.text.Split('\n'))
        {
            // The nickname may hold commas; the score follows the last one.
            int comma = line.LastIndexOf(',');
            if (comma < 0)
            {
                continue;
            }
            place++;
            GameObject row = Instantiate(RankRow, RankContent);
            row.transform.GetChild(0).GetComponent<Text>().text = place.ToString();
            row.transform.GetChild(1).GetComponent<Text>().text = line.Substring(0, comma);
            row.transform.GetChild(2).GetComponent<Text>().text = line.Substring(comma + 1).Trim();
        }
    }
}
