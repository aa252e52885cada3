/*
 * Prize codes as the server sends them in WheelResult.ResultStr and HistoryInfo.PrizeName. Config
 * maps them to messages, and SpinWheel maps them to wheel slots through the order of its gifts
 * array.
 */
using UnityEngine;

public class Constants
{
    public const string PRIZE_1000_SILVER = "PRIZE_01";
    public const string PRIZE_5000_SILVER = "PRIZE_02";
    public const string PRIZE_SHOP_1 = "PRIZE_03";
    public const string PRIZE_SHOP_2 = "PRIZE_04";
    public const string PRIZE_VIP_1 = "PRIZE_05";
    public const string PRIZE_VIP_3 = "PRIZE_06";
    public const string PRIZE_VIP_12 = "PRIZE_07";
    public const string PRIZE_ONE_MORE = "PRIZE_08";
    public const string PRIZE_MISS = "PRIZE_09";
    public const string PRIZE_SPECIAL = "PRIZE_10";

}
