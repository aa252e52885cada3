/*
 * Sends the chosen exchange option to the server and shows the outcome on the error label. The
 * position of the selected toggle becomes the index query value. A SUCCESS reply carries new
 * silver and GPoint totals, which are pushed into UserInfoPanel before the panel closes itself.
 * Any other reply keeps the panel open with a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ExchangePanel : MonoBehaviour
{
    [SerializeField] private ToggleGroup toggleGroup;
    [SerializeField] private UserInfoPanel userInfoPanel;
    [SerializeField] private Text lblError;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        // Clears any message left from the previous visit each time the panel is shown.
        lblError.gameObject.SetActive(false);
    }

    public void OnBtnConfirmClicked()
    {
        lblError.gameObject.SetActive(false);
        Toggle[] toggles = toggleGroup.GetComponentsInChildren<Toggle>();
        // Stays 0 when no toggle is on, so the first option is sent. With three toggles and the
        // third one on, IndexOf gives 2.
        int exchangeIndex = 0;
        foreach (Toggle toggle in toggles)
        {
            if (toggle.isOn)
            {
                exchangeIndex = System.Array.IndexOf(toggles, toggle);
                break;
            }
        }
        string url = Config.HOST + "/api/Exchange?token=" + Config.Token + "&index=" + exchangeIndex;
        StartCoroutine(GetRequest(url));
    }

    IEnumerator GetRequest(string uri)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
        {
            yield return webRequest.SendWebRequest();

            // Only the last path segment is kept, so the log shows the endpoint name without the
            // query.
            string[] pages = uri.Split('/');
            int page = pages.Length - 1;

            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.Log(pages[page].Split('?')[0] + ": Error: " + webRequest.error);
                lblError.gameObject.SetActive(true);
                lblError.text = "Có lỗi xảy ra, vui lòng thử lại!";
            }
            else
            {
                // The reply is an envelope whose data field is itself a JSON string, so a second
                // deserialize yields ExchangeInfo.
                ApiResult apiResult = JsonConvert.DeserializeObject<ApiResult>(webRequest.downloadHandler.text);
                Debug.Log(webRequest.downloadHandler.text);
                switch (apiResult.errorCode)
                {
                    case "SUCCESS":
                        lblError.gameObject.SetActive(true);
                        lblError.text = "Đổi bạc thành công";
                        ExchangeInfo exchangeInfo = JsonConvert.DeserializeObject<ExchangeInfo>(apiResult.data);
                        // The server totals replace the local values in both the labels and
                        // UserInfoPanel.Info.
                        userInfoPanel.updateSilver(exchangeInfo.Silver);
                        userInfoPanel.updateGPoint(exchangeInfo.GPoint);
                        // Hiding the panel also hides the success label, and OnEnable clears it
                        // before the next visit.
                        this.gameObject.SetActive(false);
                        break;
                    case "NOT_ENOUGH_MONEY":
                        lblError.gameObject.SetActive(true);
                        lblError.text = "Bạn không đủ GPoint";
                        break;
                    default:
                        lblError.gameObject.SetActive(true);
                        lblError.text = "Có lỗi xảy ra, vui lòng thử lại!";
                        break;
                }
            }
        }
    }
}
