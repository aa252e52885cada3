/*
 * Draws one leaderboard row. Ranks 1 to 3 show a sprite chosen by rank; every other rank shows its
 * number as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardItem : MonoBehaviour
{
    [SerializeField] private Image imgRank;
    [SerializeField] private Text lblRank;
    [SerializeField] private Text lblName;
    [SerializeField] private Sprite[] sprites;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void fillLeaderboard(LeaderboardInfo leaderboardInfo)
    {
        if (leaderboardInfo.Rank == 1 || leaderboardInfo.Rank == 2 || leaderboardInfo.Rank == 3)
        {
            imgRank.gameObject.SetActive(true);
            lblRank.gameObject.SetActive(false);
            // Rank 1 uses sprites[0] and rank 3 uses sprites[2], so the array needs at least three
            // entries.
            imgRank.sprite = sprites[leaderboardInfo.Rank - 1];
            // Resizes the image to the chosen sprite's own pixel size.
            imgRank.SetNativeSize();
        }
        else
        {
            imgRank.gameObject.SetActive(false);
            lblRank.gameObject.SetActive(true);
            lblRank.text = leaderboardInfo.Rank.ToString();
        }
        lblName.text = leaderboardInfo.MemberName;
    }
}
