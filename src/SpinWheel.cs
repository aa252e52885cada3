/*
 * Drives the main screen. Start reads the session token from the command line and requests the
 * user's info. The spin button asks the server for a spin; a SUCCESS reply first charges a free
 * spin or the price locally. It then turns the wheel to the slot of the returned prize, and when
 * the wheel stops it shows the message along with the server's silver and free-spin totals. The
 * spinning flag blocks new spins from the click until the wheel stops, and the other buttons open
 * and close the other panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SpinWheel : MonoBehaviour
{
    [SerializeField] private ResultPanel resultPanel;
    [SerializeField] private GameObject tutorialPanel;
    [SerializeField] private LeaderboardPanel leaderboardPanel;
    [SerializeField] private HistoryPanel historyPanel;
    [SerializeField] private UserInfoPanel userInfoPanel;
    [SerializeField] private ExchangePanel exchangePanel;
    [SerializeField] private Button btnHistory;
    [SerializeField] private string topupUri;
    /// <summary>
    /// Only its count is read, to size each wheel slot.
    /// </summary>
    [SerializeField] private List<string> prize;
    /// <summary>
    /// One curve is picked at random for each spin. It maps the elapsed fraction 0..1 to the
    /// fraction of the total turn; the final angle is set exactly after the loop, so a curve that
    /// does not end at 1 makes the wheel jump at the end.
    /// </summary>
    [SerializeField] private List<AnimationCurve> animationCurves;
    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private int animationCurve = 0;
    /// <summary>
    /// Slot order on the wheel: a prize's position here, times anglePerItem, is where the wheel
    /// stops for it.
    /// </summary>
    private readonly string[] gifts = { Constants.PRIZE_VIP_12, Constants.PRIZE_ONE_MORE, Constants.PRIZE_MISS, Constants.PRIZE_SPECIAL,
                                Constants.PRIZE_SHOP_1, Constants.PRIZE_1000_SILVER, Constants.PRIZE_5000_SILVER, Constants.PRIZE_SHOP_2,
                                Constants.PRIZE_VIP_1, Constants.PRIZE_VIP_3 };
    bool spinning;
    float anglePerItem;
    int randomTime;
    int itemNumber;

    void Start()
    {
        Screen.SetResolution(700, 600, false);
        string[] args = Environment.GetCommandLineArgs();
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // Only the first argument after the program path is used as the token.
            if (args.Length >= 2)
                Config.Token = args[1];
            // Application.Quit does not return early, so the rest of Start still runs.
            if (string.IsNullOrWhiteSpace(Config.Token))
                Application.Quit();
        }
        else
            Application.Quit();
        spinning = false;
        // Integer division: 10 slots give 36 degrees, and 7 slots give 51 rather than 51.43. An
        // empty list throws DivideByZeroException.
        anglePerItem = 360 / prize.Count;
        GetUserInfo();
    }

    private void GetUserInfo()
    {
        string url = Config.HOST + "/api/UserInfo?token=" + Config.Token;
        StartCoroutine(GetRequest(url));
    }

    IEnumerator GetRequest(string uri)
    {
        // Logs only the part before the query, so the token is left out.
        Debug.Log(uri.Split('?')[0]);
        using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
        {
            yield return webRequest.SendWebRequest();

            string[] pages = uri.Split('/');
            int page = pages.Length - 1;
            // The spin button waits from its click until this reply is in.
            if (pages[page].Contains("wheel?token="))
                spinning = false;

            if (webRequest.isNetworkError || webRequest.isHttpError)
            {
                Debug.Log(pages[page].Split('?')[0] + ": Error: " + webRequest.error);
            }
            else
            {
                Debug.Log(webRequest.downloadHandler.text);
                if (pages[page].Contains("wheel?token="))
                {
                    // Uses Unity's JsonUtility rather than the Newtonsoft parser the panels use.
                    // It maps the public fields of the model classes.
                    ApiResult apiResult = JsonUtility.FromJson<ApiResult>(webRequest.downloadHandler.text);
                    switch (apiResult.errorCode)
                    {
                        case "SUCCESS":
                            WheelResult wheelResult = JsonUtility.FromJson<WheelResult>(apiResult.data);
                            // This local charge is what shows while the wheel turns. SpinTheWheel
                            // overwrites both totals with the server values once the wheel stops.
                            if (userInfoPanel.Info.WheelFree <= 0)
                                userInfoPanel.updateSilver(userInfoPanel.Info.Silver -= Config.WHEEL_PRICE);
                            else
                                userInfoPanel.updateFreespin(userInfoPanel.Info.WheelFree -= 1);
                            // OnSpin runs only because spinning was reset above; without that
                            // reset it would return at its first check.
                            OnSpin(Array.IndexOf(gifts, wheelResult.ResultStr), wheelResult);
                            break;
                        case "NOT_ENOUGH_MONEY":
                            resultPanel.gameObject.SetActive(true);
                            resultPanel.fillResult("Không đủ bạc để quay");
                            break;
                        default:
                            resultPanel.gameObject.SetActive(true);
                            resultPanel.fillResult("Có lỗi xảy ra");
                            break;
                    }
                }
                else if (pages[page].Contains("UserInfo?token="))
                {
                    ApiResult apiResult = JsonUtility.FromJson<ApiResult>(webRequest.downloadHandler.text);
                    switch (apiResult.errorCode)
                    {
                        case "SUCCESS":
                            loadingPanel.SetActive(false);
                            UserInfo userInfo = JsonUtility.FromJson<UserInfo>(apiResult.data);
                            userInfoPanel.fillUserInfo(userInfo);
                            // Later paid spins subtract this server price locally.
                            Config.WHEEL_PRICE = userInfo.WheelPrice;
                            break;
                        default:
                            // Any failed user-info code exits the program. A network or HTTP error
                            // is only logged, which leaves the loading panel up.
                            Application.Quit();
                            break;
                    }
                }
            }
        }
    }

    void Update()
    {

    }

    private void OnSpin(int prizeIndex, WheelResult result)
    {
        if (spinning) return;
        // The integer overload excludes the maximum, so this yields 3 or 4. The value is used both
        // as the number of full turns and as the duration in seconds.
        randomTime = UnityEngine.Random.Range(3, 5);
        itemNumber = prizeIndex;
        // Example: 3 turns, slot 5 and 36 degrees per slot give 1080 + 180 = 1260 degrees.
        float maxAngle = 360 * randomTime + itemNumber * anglePerItem;

        StartCoroutine(SpinTheWheel(randomTime, maxAngle, Config.GetResultFromPrizeName(result.ResultStr), result));
    }

    public void OnBtnTopUpClicked()
    {
        Application.OpenURL(topupUri);
    }

    IEnumerator SpinTheWheel(float time, float maxAngle, string strResult, WheelResult result)
    {
        spinning = true;
        // Stops the history button from taking clicks while the wheel turns.
        btnHistory.enabled = false;
        resultPanel.gameObject.SetActive(false);
        float timer = 0.0f;
        float startAngle = this.transform.eulerAngles.z;
        // Turns the target into a distance from the current angle, so the wheel ends at the same
        // absolute slot whatever angle earlier spins left. Starting at 180 with a target of 1260,
        // it travels 1080.
        maxAngle = maxAngle - startAngle;

        int animationCurveNumber = UnityEngine.Random.Range(0, animationCurves.Count);
        while (timer < time)
        {
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            this.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
            timer += Time.deltaTime;
            yield return 0;
        }
        // Sets the exact final angle, since the last frame can stop short of the full time.
        this.transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
        spinning = false;
        resultPanel.gameObject.SetActive(true);
        resultPanel.fillResult(strResult);
        userInfoPanel.updateSilver(result.Silver);
        userInfoPanel.updateFreespin(result.WheelFree);
        btnHistory.enabled = true;
    }

    public void OnBtnSpinClicked()
    {
        if (spinning)
            return;
        // Set before the request so that repeated clicks send only one request. GetRequest clears
        // it when the reply arrives.
        spinning = true;
        string url = Config.HOST + "/api/wheel?token=" + Config.Token;
        StartCoroutine(GetRequest(url));
    }

    public void OnBtnHistoryClicked()
    {
        historyPanel.gameObject.SetActive(true);
    }

    public void OnBtnLeaderboardClicked()
    {
        Action<string> action = (str) => {
            resultPanel.fillResult(str);
        };
        leaderboardPanel.Display(action);
    }

    public void OnBtnExchangeClicked()
    {
        exchangePanel.gameObject.SetActive(true);
    }

    public void OnBtnTutorialClicked()
    {
        tutorialPanel.SetActive(true);
    }

    public void OnBtnCloseTutorialClicked()
    {
        tutorialPanel.SetActive(false);
    }

    public void OnBtnCloseLeaderboardClicked()
    {
        leaderboardPanel.Hide();
    }

    public void OnBtnCloseHistoryClicked()
    {
        historyPanel.gameObject.SetActive(false);
    }

    public void OnBtnCloseExchangeClicked()
    {
        exchangePanel.gameObject.SetActive(false);
    }
}
