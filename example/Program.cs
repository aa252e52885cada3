// The host's part, which the Unity engine plays for the game, and its start: it builds the objects
// of the scene with their serialized fields, joins the buttons to their handlers as the scene does
// and runs the frame loop. Each line of standard input names a button or toggle to click (a page
// button by its label; names parted by commas are clicked in the same frame, before any reply is in);
// frames then run until nothing is pending, and the screen is printed, ending in a line "--".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Program
{
    /// <summary>
    /// Builds every object and sets every field before PlayerLoop.Load, so the first OnEnable and
    /// Start calls already see their references; then each input line is clicked, run through
    /// frames and printed.
    /// </summary>
    static void Main()
    {
        GameObject canvas = new GameObject("Canvas");
        GameObject loadingPanel = Create("LoadingPanel", canvas);
        Label("Loading", loadingPanel, "Đang tải...");
        UserInfoPanel userInfoPanel = Create("UserInfoPanel", canvas).AddComponent<UserInfoPanel>();
        // Set takes field names and values in pairs; each name, lbSilver included, must match the
        // script's field as written. The wheel price label starts with a text holding a {0} slot.
        Set(userInfoPanel, "lblUsername", Label("Username", userInfoPanel.gameObject), "lblGP", Label("GP", userInfoPanel.gameObject),
            "lbSilver", Label("Silver", userInfoPanel.gameObject), "lblFreeSpin", Label("FreeSpin", userInfoPanel.gameObject),
            "lblWheelPrice", Label("WheelPrice", userInfoPanel.gameObject, "Giá quay: {0} bạc"));

        GameObject wheel = Create("Wheel", canvas);
        SpinWheel spinWheel = wheel.AddComponent<SpinWheel>();
        GameObject lights = Create("Lights", canvas);
        lights.AddComponent<RotateForever>();
        // These object names are what input lines type to press the buttons; all of their handlers
        // belong to the one SpinWheel.
        NewButton("Spin", canvas, spinWheel.OnBtnSpinClicked);
        Button btnHistory = NewButton("History", canvas, spinWheel.OnBtnHistoryClicked);
        NewButton("Leaderboard", canvas, spinWheel.OnBtnLeaderboardClicked);
        NewButton("Exchange", canvas, spinWheel.OnBtnExchangeClicked);
        NewButton("Tutorial", canvas, spinWheel.OnBtnTutorialClicked);
        NewButton("TopUp", canvas, spinWheel.OnBtnTopUpClicked);

        // Panels made inactive stay hidden at start: Click skips them, Print leaves them out, and
        // their OnEnable runs only once a handler activates them.
        ResultPanel resultPanel = Create("ResultPanel", canvas, false).AddComponent<ResultPanel>();
        Set(resultPanel, "lblMessage", Label("Message", resultPanel.gameObject));

        GameObject tutorialPanel = Create("TutorialPanel", canvas, false);
        Label("Tutorial", tutorialPanel, "Mỗi lượt quay dùng một lượt quay free, hết lượt free thì trừ bạc.");
        // Several panels own a button named Close; Click takes the last active match, so while one
        // panel is shown its own Close is the one pressed.
        NewButton("Close", tutorialPanel, spinWheel.OnBtnCloseTutorialClicked);

        HistoryPanel historyPanel = Create("HistoryPanel", canvas, false).AddComponent<HistoryPanel>();
        // Templates are made without a parent and so stay outside the scene: frames never run on
        // them, and only copies placed under the canvas take part.
        GameObject historyItem = new GameObject("HistoryItem");
        Set(historyItem.AddComponent<HistoryItem>(), "lblResult", Label("Result", historyItem), "lblDate", Label("Date", historyItem));
        GameObject buttonPage = new GameObject("PageButton");
        buttonPage.AddComponent<Button>();
        buttonPage.AddComponent<BtnPaging>();
        // A page button can be pressed by typing its label text, since Click also matches the
        // first Text in a button's subtree.
        Label("Page", buttonPage, "1");
        GameObject contentView = Create("Content", historyPanel.gameObject);
        GameObject pageScrollView = Create("PageScrollView", historyPanel.gameObject);
        GameObject pageContentView = Create("PageContent", pageScrollView);
        pageContentView.AddComponent<HorizontalLayoutGroup>();
        pageContentView.AddComponent<ContentSizeFitter>();
        pageScrollView.AddComponent<ScrollRect>().content = (RectTransform)pageContentView.transform;
        Set(historyPanel, "contentView", contentView.transform, "historyItemPrefab", historyItem,
            "pageContentView", pageContentView.transform, "buttonPagePrefab", buttonPage);
        NewButton("Close", historyPanel.gameObject, spinWheel.OnBtnCloseHistoryClicked);

        LeaderboardPanel leaderboardPanel = Create("LeaderboardPanel", canvas, false).AddComponent<LeaderboardPanel>();
        GameObject leaderboardItem = new GameObject("LeaderboardItem");
        Set(leaderboardItem.AddComponent<LeaderboardItem>(), "imgRank", Create("RankImage", leaderboardItem).AddComponent<Image>(),
            "lblRank", Label("Rank", leaderboardItem), "lblName", Label("Name", leaderboardItem),
            "sprites", new[] { new Sprite { name = "Rank1" }, new Sprite { name = "Rank2" }, new Sprite { name = "Rank3" } });
        Set(leaderboardPanel, "contentView", Create("Content", leaderboardPanel.gameObject).transform, "leaderboardItemPrefab", leaderboardItem);
        NewButton("Close", leaderboardPanel.gameObject, spinWheel.OnBtnCloseLeaderboardClicked);

        ExchangePanel exchangePanel = Create("ExchangePanel", canvas, false).AddComponent<ExchangePanel>();
        ToggleGroup toggleGroup = Create("Options", exchangePanel.gameObject).AddComponent<ToggleGroup>();
        string[] options = { "10 GP → 1.000 bạc", "50 GP → 6.000 bạc", "100 GP → 13.000 bạc" };
        for (int i = 0; i < options.Length; i++)
        {
            // Each toggle can be pressed by its name, Option1 to Option3, or by its exact offer
            // text; joining the group makes a click switch the other two off.
            Toggle toggle = Create("Option" + (i + 1), toggleGroup.gameObject).AddComponent<Toggle>();
            toggle.group = toggleGroup;
            Label("Amount", toggle.gameObject, options[i]);
        }
        Set(exchangePanel, "toggleGroup", toggleGroup, "userInfoPanel", userInfoPanel, "lblError", Label("Error", exchangePanel.gameObject));
        NewButton("Confirm", exchangePanel.gameObject, exchangePanel.OnBtnConfirmClicked);
        NewButton("Close", exchangePanel.gameObject, spinWheel.OnBtnCloseExchangeClicked);

        // The prize list has ten entries, as many as the results 1 to 10 of the server's spin. The
        // second curve leaves its start with slope 2 rather than 0: at time 0.5 the first
        // evaluates to 0.5 and the second to 0.75.
        Set(spinWheel, "resultPanel", resultPanel, "tutorialPanel", tutorialPanel, "leaderboardPanel", leaderboardPanel,
            "historyPanel", historyPanel, "userInfoPanel", userInfoPanel, "exchangePanel", exchangePanel, "btnHistory", btnHistory,
            "topupUri", "https://luckywheel.example/napbac", "loadingPanel", loadingPanel,
            "prize", new List<string> { "VIP 1 năm", "Thêm 1 lượt", "Chúc may mắn lần sau", "IPhone XS Max", "Combo shop 1",
                "1000 bạc", "5000 bạc", "Combo shop 2", "VIP 1 tháng", "VIP 3 tháng" },
            "animationCurves", new List<AnimationCurve> { new AnimationCurve(new Keyframe(0, 0, 0, 0), new Keyframe(1, 1, 0, 0)),
                new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 1, 0, 0)) });

        // Load sends OnEnable down the active part of the canvas; Run then keeps running frames
        // until every coroutine started there has finished, before the first screen prints.
        PlayerLoop.Load(canvas);
        PlayerLoop.Run();
        Print(canvas, wheel, lights);
        string line;
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            // All clicks of one line land before the next Run, so a coroutine started by the first
            // click has only reached its first yield when the next click comes.
            foreach (string name in line.Split(','))
                Click(canvas, name.Trim());
            PlayerLoop.Run();
            Print(canvas, wheel, lights);
        }
    }

    // The last active button or toggle with that name or label: the one drawn on top.
    static void Click(GameObject canvas, string name)
    {
        // Components come in depth-first order with each parent before its children, so among
        // siblings the one added last wins. A button without a Text below it is found only by its
        // object name.
        MonoBehaviour target = canvas.GetComponentsInChildren<MonoBehaviour>().LastOrDefault(b => (b is Button || b is Toggle)
            && b.gameObject.activeInHierarchy && (b.gameObject.name == name || b.gameObject.GetComponentInChildren<Text>()?.text == name));
        if (target is Button button)
            button.Click();
        else if (target is Toggle toggle)
            toggle.Click();
        else
            Console.WriteLine("No button or toggle: " + name);
    }

    static void Print(GameObject canvas, GameObject wheel, GameObject lights)
    {
        // Only active objects print, in tree order; a Text prints even when empty, as its name and
        // a colon, and an Image prints only when it has a sprite.
        foreach (Transform part in canvas.GetComponentsInChildren<Transform>().Where(t => t.gameObject.activeInHierarchy))
        {
            Text text = part.GetComponent<Text>();
            Image image = part.GetComponent<Image>();
            if (text != null)
                Console.WriteLine(part.gameObject.name + ": " + text.text);
            if (image != null && image.sprite != null)
                Console.WriteLine(part.gameObject.name + ": " + image.sprite.name);
        }
        // At most one decimal is shown, so a stored 359.96 prints as 360.
        Console.WriteLine("Wheel: " + wheel.transform.eulerAngles.z.ToString("0.#"));
        Console.WriteLine("Lights: " + lights.transform.eulerAngles.z.ToString("0.#"));
        Console.WriteLine("--");
    }

    /// <summary>
    /// The object gets its active state while still outside the scene, and SetParent calls no
    /// OnEnable, so what is built here first gets OnEnable from PlayerLoop.Load or a later
    /// SetActive.
    /// </summary>
    static GameObject Create(string name, GameObject parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(active);
        gameObject.transform.SetParent(parent.transform);
        return gameObject;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Create(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button NewButton(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Create(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // Sets serialized fields by name, as the scene's data does: a name, then its value.
    static void Set(object target, params object[] fields)
    {
        // An odd argument count throws on the last name, and a name without a matching field
        // leaves GetField null so SetValue throws. Private fields declared in a base class are not
        // found.
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, fields[i + 1]);
    }
}
