/*
 * Holds the shared server base address, the session token and the spin price, and turns prize
 * codes or wheel slot indexes into the messages shown to the player. SpinWheel fills Token from
 * the command line and overwrites WHEEL_PRICE from the user-info reply. The panels read both when
 * they build request URLs and update balances.
 */
using UnityEngine;

public class Config
{
    public const string HOST = "https://api.luckywheel.example";
    /// <summary>
    /// Empty until SpinWheel.Start copies the first command-line argument into it. Every request
    /// URL appends it, unescaped, as the token query value.
    /// </summary>
    public static string Token = "";
    /// <summary>
    /// Starting value only. It is replaced by UserInfo.WheelPrice after a successful user-info
    /// reply, and subtracted from the shown silver when a paid spin succeeds.
    /// </summary>
    public static int WHEEL_PRICE = 300;

    /// <summary>
    /// Matches the codes from Constants. Any code not listed, including null, falls to the default
    /// and gets the same message as PRIZE_MISS.
    /// </summary>
    public static string GetResultFromPrizeName(string prizeName)
    {
        string result = "";
        switch(prizeName)
        {
            case Constants.PRIZE_VIP_12:
                result = "Bạn đã quay trúng VIP 1 năm";
            break;
            case Constants.PRIZE_ONE_MORE:
                result = "Bạn đã quay trúng thêm 1 lượt";
            break;
            case Constants.PRIZE_MISS:
                result = "Chúc bạn may mắn lần sau";
            break;
            case Constants.PRIZE_SHOP_2:
                result = "Bạn đã trúng quà combo shop 2. Hãy liên hệ chúng tôi để nhận giải.";
            break;
            case Constants.PRIZE_SHOP_1:
                result = "Bạn đã trúng quà combo shop 1. Hãy liên hệ chúng tôi để nhận giải.";
            break;
            case Constants.PRIZE_1000_SILVER:
                result = "Bạn đã quay trúng 1000 bạc";
            break;
            case Constants.PRIZE_5000_SILVER:
                result = "Bạn đã quay trúng 5000 bạc";
            break;
            case Constants.PRIZE_SPECIAL:
                result = "Bạn đã quay trúng IPhone XS Max";
            break;
            case Constants.PRIZE_VIP_1:
                result = "Bạn đã quay trúng VIP 1 tháng";
            break;
            case Constants.PRIZE_VIP_3:
                result = "Bạn đã quay trúng VIP 3 tháng";
            break;
            default:
                result = "Chúc bạn may mắn lần sau";
            break;
        }
        return result;
    }

    /// <summary>
    /// Indexes 0 to 9 follow the same prize order as the gifts array in HistoryItem. Any other
    /// index leaves the result as the empty string.
    /// </summary>
    public static string GetResultFromIndex(int index)
    {
        string result = "";
        switch (index)
        {
            case 0:
                result = "Bạn đã quay trúng VIP 1 năm";
                break;
            case 1:
                result = "Bạn đã quay trúng thêm 1 lượt";
                break;
            case 2:
                result = "Chúc bạn may mắn lần sau";
                break;
            case 3:
                result = "Bạn đã trúng quà combo shop 2. Hãy liên hệ chúng tôi để nhận giải.";
                break;
            case 4:
                result = "Bạn đã trúng quà combo shop 1. Hãy liên hệ chúng tôi để nhận giải.";
                break;
            case 5:
                result = "Bạn đã quay trúng 1000 bạc";
                break;
            case 6:
                result = "Bạn đã quay trúng 5000 bạc";
                break;
            case 7:
                result = "Bạn đã quay trúng IPhone XS Max";
                break;
            case 8:
                result = "Bạn đã quay trúng VIP 1 tháng";
                break;
            case 9:
                result = "Bạn đã quay trúng VIP 3 tháng";
                break;
        }
        return result;
    }
}
