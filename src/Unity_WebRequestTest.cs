using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Unity_WebRequestTest : MonoBehaviour {

    public InputField NameText;
    public InputField CommentText;
    public Text ContentArea;

    public string TargetURL;
    public int Port;

    public string Keyname;

    public void submitContent()
    {
        // The coroutine is started by its name as a string, so renaming submitdata would break
        // this call.
        StartCoroutine("submitdata");
    }
    IEnumerator submitdata()
    {
        //www 폼 생성
        WWWForm dataform = new WWWForm();
        dataform.AddField("name", NameText.textComponent.text);
        dataform.AddField("comment", CommentText.textComponent.text);

        Debug.Log(NameText.textComponent.text);
        Debug.Log(CommentText.textComponent.text);

        // 서버로 데이터 확인을 위한 로그
        UnityWebRequest www = UnityWebRequest.Post(TargetURL + ":" + Port + "/", dataform);
        // The request goes to TargetURL + ":" + Port + "/". With Port 3000, ":3000/" is appended,
        // so TargetURL must not already end in a port or a slash.
        AsyncOperation ao = www.Send();
        // This loop yields one frame per pass. The code after it runs once the request is done,
        // and clears the fields only when the post succeeded.
        while (!ao.isDone)
        {
            if (www.isError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Post Going...");
            }
            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Post Success...");
            // 서버로 데이터 확인을 위한 로그
            NameText.text = string.Empty;
            CommentText.text = string.Empty;
        }
        www.Dispose();
    }
    
    public void getdatafromDB()
    {
        StartCoroutine(getdata());
    }
    IEnumerator getdata() //DB에서 데이터를 얻어오는 함수
    {
        //get 방식으로 연결
        UnityWebRequest www = UnityWebRequest.Get(TargetURL + ":" + Port + "/" + "all?name=" + Keyname);
        // This uses the same host and port as submitdata, with "all?name=" followed by Keyname.
        AsyncOperation ao = www.Send();
        while (!ao.isDone)
        {
            if (www.isError)
            {
                Debug.Log(www.error);
            }
            else
            {
                Debug.Log("Post Going...");
            }
            yield return null;
        }
        // The raw response body is shown as received; a failed request is logged instead.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            ContentArea.text = www.downloadHandler.text;

            Debug.Log(www.downloadHandler.text);
        }
        www.Dispose();

        yield return null;
    }
}
