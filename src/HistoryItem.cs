/*
 * Shows one history row: the prize message looked up from the row's prize code, and the time of
 * the spin.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HistoryItem : MonoBehaviour
{
    [SerializeField] private Text lblResult;
    [SerializeField] private Text lblDate;
    private string[] gifts = { Constants.PRIZE_VIP_12, Constants.PRIZE_ONE_MORE, Constants.PRIZE_MISS, Constants.PRIZE_SHOP_2,
                                Constants.PRIZE_SHOP_1, Constants.PRIZE_1000_SILVER, Constants.PRIZE_5000_SILVER, Constants.PRIZE_SPECIAL,
                                Constants.PRIZE_VIP_1, Constants.PRIZE_VIP_3 };

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void fillHistoryInfo(HistoryInfo info)
    {
        lblResult.text = Config.GetResultFromPrizeName(info.PrizeName);
        // Written month first with a 24-hour clock, using the DateTime exactly as it was parsed,
        // with no zone conversion.
        lblDate.text = info.CreateDate.ToString("MM/dd/yyyy HH:mm:ss");
    }
}
