/*
 * Data shapes for the server replies. ApiResult is the common envelope, and its data holds a
 * second JSON string that callers deserialize into one of the other types.
 */
using UnityEngine;

public class ApiResult
{
    public string errorCode;
    public string data;
}

public class UserInfo
{
    public long MemberId;
    public string MemberName;
    public byte VipLevel;
    public System.DateTime VipExpireDate;
    public long Silver;
    public int WheelFree;
    public long GPoint;
    public int WheelPrice;
}

public class WheelResult
{
    public long Silver;
    public int VipLevel;
    public int WheelFree;
    public int Result;
    public string ResultStr;
}

public class HistoryInfo
{
    public long Id;
    public System.DateTime CreateDate;
    public int Result;
    public string PrizeName;
}

public class LeaderboardInfo
{
    /// <summary>
    /// Any value from the reply is overwritten by LeaderboardPanel with the entry's position.
    /// </summary>
    public int Rank;
    public long MemberId;
    public string MemberName;
    public long Spent;
}

public class ExchangeInfo
{
    public long GPoint;
    public long Silver;
}
