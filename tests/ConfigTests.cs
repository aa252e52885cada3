/*
 * Checks Config's two prize lookups. The lookup by name maps each prize constant to its message,
 * and an unknown name or null falls back to the miss message. The lookup by wheel index must agree
 * with the name lookup at every position of HistoryItem's private gifts array.
 */
using System.Reflection;
using Xunit;

public class ConfigTests
{
    [Theory]
    [InlineData(Constants.PRIZE_1000_SILVER, "Bạn đã quay trúng 1000 bạc")]
    [InlineData(Constants.PRIZE_5000_SILVER, "Bạn đã quay trúng 5000 bạc")]
    [InlineData(Constants.PRIZE_SHOP_1, "Bạn đã trúng quà combo shop 1. Hãy liên hệ chúng tôi để nhận giải.")]
    [InlineData(Constants.PRIZE_SHOP_2, "Bạn đã trúng quà combo shop 2. Hãy liên hệ chúng tôi để nhận giải.")]
    [InlineData(Constants.PRIZE_VIP_1, "Bạn đã quay trúng VIP 1 tháng")]
    [InlineData(Constants.PRIZE_VIP_3, "Bạn đã quay trúng VIP 3 tháng")]
    [InlineData(Constants.PRIZE_VIP_12, "Bạn đã quay trúng VIP 1 năm")]
    [InlineData(Constants.PRIZE_ONE_MORE, "Bạn đã quay trúng thêm 1 lượt")]
    [InlineData(Constants.PRIZE_MISS, "Chúc bạn may mắn lần sau")]
    [InlineData(Constants.PRIZE_SPECIAL, "Bạn đã quay trúng IPhone XS Max")]
    [InlineData("PRIZE_11", "Chúc bạn may mắn lần sau")]
    [InlineData(null, "Chúc bạn may mắn lần sau")]
    public void PrizeNameGivesItsMessage(string prizeName, string message)
    {
        Assert.Equal(message, Config.GetResultFromPrizeName(prizeName));
    }

    [Fact]
    public void IndexFollowsHistoryItemOrder()
    {
        // The gifts field is private, so reflection reads it from a fresh HistoryItem, and the
        // index lookup is checked against that array rather than against a copied list.
        string[] gifts = (string[])typeof(HistoryItem).GetField("gifts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(new HistoryItem());
        for (int i = 0; i < gifts.Length; i++)
            Assert.Equal(Config.GetResultFromPrizeName(gifts[i]), Config.GetResultFromIndex(i));
        // Indexes outside the array give an empty string, not the miss message.
        Assert.Equal("", Config.GetResultFromIndex(-1));
        Assert.Equal("", Config.GetResultFromIndex(10));
    }
}
