/*
 * Shows the player's name and balances and keeps the last UserInfo as Info. SpinWheel and
 * ExchangePanel change balances through the update methods, and each of those changes Info and its
 * label together.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UserInfoPanel : MonoBehaviour
{
    [SerializeField] private Text lblUsername;
    [SerializeField] private Text lblGP;
    [SerializeField] private Text lbSilver;
    [SerializeField] private Text lblFreeSpin;
    [SerializeField] private Text lblWheelPrice;

    public UserInfo Info { get; private set; }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void fillUserInfo(UserInfo userInfo)
    {
        this.Info = userInfo;
        lblUsername.text = "User: " + userInfo.MemberName;
        // N0 groups the digits and shows no decimals; under an English culture, 12345 is shown as
        // 12,345.
        lblGP.text = "GP: " + userInfo.GPoint.ToString("N0");
        lbSilver.text = "Bạc: " + userInfo.Silver.ToString("N0");
        lblFreeSpin.text = "Lượt quay free: " + userInfo.WheelFree.ToString("N0");
        // The label's own text serves as the format template, with a {0} slot. After the first
        // call the slot is replaced, so later calls leave the shown price unchanged.
        lblWheelPrice.text = string.Format(lblWheelPrice.text, userInfo.WheelPrice);
    }

    public void updateSilver(long silver)
    {
        // Info is set only by fillUserInfo; before that call it is null, and these updates throw.
        this.Info.Silver = silver;
        lbSilver.text = "Bạc: " + silver.ToString("N0");
    }

    public void updateFreespin(int freespin)
    {
        this.Info.WheelFree = freespin;
        lblFreeSpin.text = "Lượt quay free: " + freespin.ToString("N0");
    }

    public void updateGPoint(long gpoint)
    {
        this.Info.GPoint = gpoint;
        lblGP.text = "GP: " + gpoint.ToString("N0");
    }
}
