/*
 * Shows the leaderboard on demand. Display activates the panel and requests the list, and each
 * entry in the reply becomes a row under contentView. Hide clears the rows and deactivates the
 * panel, so the next Display starts from an empty list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.UI;
using System;

public class LeaderboardPanel : MonoBehaviour
{
    [SerializeField] private RectTransform contentView;
    [SerializeField] private GameObject leaderboardItemPrefab;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Display(Action<string> onFinish)
    {
        this.gameObject.SetActive(true);
        string url = Config.HOST + "/api/WheelLeaderboard?token=" + Config.Token;
        StartCoroutine(GetRequest(url));
    }

    public void Hide()
    {
        // StartCoroutine runs the coroutine up to its first yield straight away, so the destroys
        // are queued before the panel is deactivated.
        StartCoroutine(DestroyChildObjects());
        this.gameObject.SetActive(false);
    }

    IEnumerator DestroyChildObjects()
    {
        foreach (Transform child in contentView.transform)
        {
            if (child != null && child.gameObject)
            {
                Destroy(child.gameObject);
            }
        }
        yield return null;
    }

    IEnumerator GetRequest(string uri)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
        {
            yield return webRequest.SendWebRequest();
            // Only an HTTP error skips parsing. A null envelope, or any code other than SUCCESS,
            // adds no rows.
            ApiResult apiResult = webRequest.isHttpError ? null : JsonConvert.DeserializeObject<ApiResult>(webRequest.downloadHandler.text);
            if (apiResult != null && apiResult.errorCode == "SUCCESS")
            {
                LeaderboardInfo[] leaderboardInfos = JsonConvert.DeserializeObject<LeaderboardInfo[]>(apiResult.data);
                // Rank comes from position in the reply, so the server's order decides it: the
                // first entry is rank 1.
                int rank = 1;
                foreach (LeaderboardInfo item in leaderboardInfos)
                {
                    item.Rank = rank;
                    InitPrefab(item);
                    rank++;
                }
            }
        }
    }

    private void InitPrefab(LeaderboardInfo item)
    {
        GameObject go = Instantiate(leaderboardItemPrefab, contentView.transform);
        go.transform.SetParent(contentView.transform);
        go.GetComponent<LeaderboardItem>().fillLeaderboard(item);
    }
}
