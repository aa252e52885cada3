/*
 * Pages through the player's spin history from the server. Opening the panel creates one page
 * button and requests page 1. Each reply for the current page replaces the rows, and a full page
 * adds a button for the next page, so buttons grow one at a time as the player moves forward.
 * Clicking a button resets every highlight, highlights its own, and requests its page if it
 * differs from currentPage. Closing the panel destroys all buttons and rows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.UI;

public class HistoryPanel : MonoBehaviour
{
    [SerializeField] private RectTransform contentView;
    [SerializeField] private GameObject historyItemPrefab;
    [SerializeField] private RectTransform pageContentView;
    [SerializeField] private GameObject buttonPagePrefab;
    /// <summary>
    /// Counts from 1. It is used both as the page number in the request and as the label text of
    /// each page button.
    /// </summary>
    private int currentPage = 1;
    private int itemPerPage = 10;
    /// <summary>
    /// Page buttons in creation order, so the count equals the highest page reached. Each button is
    /// read back through its BtnPaging component.
    /// </summary>
    private List<GameObject> pages = new List<GameObject>();
    private List<GameObject> historyItems = new List<GameObject>();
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
        // Reset on every opening because OnDisable destroyed the old buttons, so the history
        // always reopens on page 1.
        currentPage = 1;
        GameObject go = Instantiate(buttonPagePrefab, pageContentView.transform);
        go.SetActive(true);
        go.transform.SetParent(pageContentView.transform);
        go.GetComponentInChildren<Text>().text = currentPage.ToString();
        go.GetComponent<Button>().onClick.AddListener(() => {
            foreach(GameObject btnGO in pages)
            {
                btnGO.GetComponent<BtnPaging>().SetDefault();
            }
            // The page number is read back from the button's own label, so the label must stay a
            // plain integer or int.Parse throws.
            int newPage = int.Parse(go.GetComponentInChildren<Text>().text);
            // Clicking the page already shown skips the request but still restores its highlight
            // after the reset above.
            if (newPage != this.currentPage)
            {
                this.currentPage = newPage;
                string url = Config.HOST + "/api/WheelHistory?token=" + Config.Token + "&page=" + this.currentPage + "&itemPerPage=" + this.itemPerPage;
                StartCoroutine(GetRequest(url));
            }
            go.GetComponent<BtnPaging>().SetHighlight();
        });
        go.GetComponent<BtnPaging>().SetHighlight();
        pages.Add(go);
        string firstUrl = Config.HOST + "/api/WheelHistory?token=" + Config.Token + "&page=" + this.currentPage + "&itemPerPage=" + this.itemPerPage;
        StartCoroutine(GetRequest(firstUrl));
    }

    void OnDisable()
    {
        foreach (GameObject page in pages)
            Destroy(page);
        // Clearing matters because the next-page test compares currentPage with pages.Count; a
        // stale count would stop new buttons from appearing.
        pages.Clear();
        foreach (GameObject item in historyItems)
            Destroy(item);
        historyItems.Clear();
    }

    IEnumerator GetRequest(string uri)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
        {
            yield return webRequest.SendWebRequest();

            // This local array of URL segments hides the field of the same name, so the button
            // list is reached as this.pages below.
            string[] pages = uri.Split('/');
            int page = pages.Length - 1;

            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.Log(pages[page].Split('?')[0] + ": Error: " + webRequest.error);
            }
            else
            {
                Debug.Log(pages[page].Split('?')[0] + ":\nReceived: " + webRequest.downloadHandler.text);
                // Drops replies for a page the player has since left. After a click on page 2 and
                // then page 3, the page-2 reply no longer matches and is ignored, so only the
                // latest page is drawn.
                if (pages[page] == "WheelHistory?token=" + Config.Token + "&page=" + currentPage + "&itemPerPage=" + itemPerPage)
                {
                    ApiResult apiResult = JsonConvert.DeserializeObject<ApiResult>(webRequest.downloadHandler.text);
                    // The data field is itself a JSON string that holds the row array.
                    HistoryInfo[] wheelHistories = JsonConvert.DeserializeObject<HistoryInfo[]>(apiResult.data);
                    foreach (GameObject item in historyItems)
                        Destroy(item);
                    // The old rows are already destroyed above, so an empty or null page leaves
                    // the list blank and adds no button.
                    if (wheelHistories != null && wheelHistories.Length > 0)
                    {
                        // A full page while on the last known page adds a button for the next
                        // page.
                        if (wheelHistories.Length == itemPerPage && currentPage >= this.pages.Count)
                        {
                            // Example: with 10 rows per page, a 10-row reply on page 1 while one
                            // button exists adds a button labelled 2. A 7-row reply adds none, and
                            // this is how the last page shows up.
                            GameObject go = Instantiate(buttonPagePrefab, pageContentView.transform);
                            go.SetActive(true);
                            go.transform.SetParent(pageContentView.transform);
                            Text text = go.GetComponentInChildren<Text>();
                            text.text = (currentPage + 1).ToString();
                            // Same behaviour as the page-1 handler in OnEnable, except that the
                            // highlight is set before the request.
                            go.GetComponent<Button>().onClick.AddListener(() => {
                                foreach (GameObject btnGO in this.pages)
                                {
                                    btnGO.GetComponent<BtnPaging>().SetDefault();
                                }
                                go.GetComponent<BtnPaging>().SetHighlight();
                                int newPage = int.Parse(go.GetComponentInChildren<Text>().text);
                                if (newPage != this.currentPage)
                                {
                                    this.currentPage = newPage;
                                    string url = Config.HOST + "/api/WheelHistory?token=" + Config.Token + "&page=" + this.currentPage + "&itemPerPage=" + this.itemPerPage;
                                    StartCoroutine(GetRequest(url));
                                }
                            });
                            this.pages.Add(go);
                            // update page scroll view
                            Canvas.ForceUpdateCanvases();
                            // The layout is rebuilt at once so that the content width includes the
                            // new button before the view is scrolled.
                            pageContentView.gameObject.GetComponentInParent<ScrollRect>().content.GetComponent<HorizontalLayoutGroup>().CalculateLayoutInputHorizontal();
                            pageContentView.gameObject.GetComponentInParent<ScrollRect>().content.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
                            // 1 is the right end, which keeps the newest page button in view.
                            pageContentView.gameObject.GetComponentInParent<ScrollRect>().horizontalNormalizedPosition = 1.0f;
                        }
                        
                        foreach (HistoryInfo info in wheelHistories)
                        {
                            GameObject go = Instantiate(historyItemPrefab, contentView.transform);
                            go.SetActive(true);
                            go.transform.SetParent(contentView.transform);
                            go.GetComponent<HistoryItem>().fillHistoryInfo(info);
                            historyItems.Add(go);
                        }
                    }
                }
            }
        }
    }
}
