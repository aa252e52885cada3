// Stand-in for the game's web API (Config.HOST), which can't be had here. The members, the wheel
// price and the exchange options are read at start from members.json beside it; state then lives in
// memory. `dotnet run --project stubs/Server` serves on http://127.0.0.1:5080; the setting PORT
// (such as --PORT 5081) changes the port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public class Member
{
    public string Token;
    public long MemberId;
    public string MemberName;
    public byte VipLevel;
    public DateTime VipExpireDate;
    public long Silver;
    public int WheelFree;
    public long GPoint;
    public long Spent;
    public List<object> History = new List<object>();
}

public class ExchangeOption
{
    public long GPoint;
    public long Silver;
}

public class Data
{
    public int WheelPrice;
    public List<ExchangeOption> Exchanges;
    public List<Member> Members;
}

public class Program
{
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
    private static readonly Random random = new Random();
    private static Data data;

    static void Main(string[] args)
    {
        data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "members.json")), options);
        WebApplication app = WebApplication.Create(args);
        app.MapGet("/api/UserInfo", (HttpRequest request) => Reply(request, m => ("SUCCESS", new { m.MemberId, m.MemberName, m.VipLevel, m.VipExpireDate, m.Silver, m.WheelFree, m.GPoint, data.WheelPrice })));
        app.MapGet("/api/wheel", (HttpRequest request) => Reply(request, Spin));
        app.MapGet("/api/WheelHistory", (HttpRequest request) => Reply(request, m =>
        {
            int itemPerPage = int.Parse(request.Query["itemPerPage"]);
            return ("SUCCESS", m.History.Skip((int.Parse(request.Query["page"]) - 1) * itemPerPage).Take(itemPerPage));
        }));
        app.MapGet("/api/WheelLeaderboard", (HttpRequest request) => Reply(request, m => ("SUCCESS",
            data.Members.OrderByDescending(x => x.Spent).Select((x, i) => new { Rank = i + 1, x.MemberId, x.MemberName, x.Spent }))));
        app.MapGet("/api/Exchange", (HttpRequest request) => Reply(request, m => Exchange(m, data.Exchanges[int.Parse(request.Query["index"])])));
        app.Run("http://127.0.0.1:" + (app.Configuration["PORT"] ?? "5080"));
    }

    // Every reply is {"errorCode": ..., "data": "<JSON text>"}; an unknown token gets INVALID_TOKEN.
    private static IResult Reply(HttpRequest request, Func<Member, (string, object)> handle)
    {
        lock (data)
        {
            Member member = data.Members.Find(m => m.Token == request.Query["token"]);
            (string errorCode, object value) = member == null ? ("INVALID_TOKEN", null) : handle(member);
            string json = value == null ? null : JsonSerializer.Serialize(value, options);
            return Results.Text(JsonSerializer.Serialize(new { errorCode, data = json }), "application/json");
        }
    }

    // A free spin first, else the price; PRIZE_01 and PRIZE_02 add silver, PRIZE_08 a free spin.
    private static (string, object) Spin(Member member)
    {
        if (member.WheelFree > 0)
            member.WheelFree--;
        else if (member.Silver < data.WheelPrice)
            return ("NOT_ENOUGH_MONEY", null);
        else
        {
            member.Silver -= data.WheelPrice;
            member.Spent += data.WheelPrice;
        }
        int result = random.Next(1, 11);
        string prize = "PRIZE_" + result.ToString("00");
        if (result == 1)
            member.Silver += 1000;
        else if (result == 2)
            member.Silver += 5000;
        else if (result == 8)
            member.WheelFree++;
        member.History.Insert(0, new { Id = member.History.Count + 1, CreateDate = DateTime.Now, Result = result, PrizeName = prize });
        return ("SUCCESS", new { member.Silver, member.VipLevel, member.WheelFree, Result = result, ResultStr = prize });
    }

    private static (string, object) Exchange(Member member, ExchangeOption option)
    {
        if (member.GPoint < option.GPoint)
            return ("NOT_ENOUGH_MONEY", null);
        member.GPoint -= option.GPoint;
        member.Silver += option.Silver;
        return ("SUCCESS", new { member.GPoint, member.Silver });
    }
}
