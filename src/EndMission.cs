using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene singleton for the end of a mission: records the result on the Player (rank, money, time),
/// shows it in the score window, then, after a success, the content it unlocked, and leaves the
/// mission scene.
/// </summary>
public class EndMission : MonoBehaviour
{
    static EndMission instance;

    public static EndMission Instance { get { return instance; } }

    public ScoreWindow scoreWindow;

    /// <summary>Optional: time, kills, best combo and rank, one a line.</summary>
    public Text detailsTxt;
    /// <summary>Optional: the rank badge, from badgeSprites by rank.</summary>
    public Image badgeImg;
    public Sprite[] badgeSprites;

    bool ended;
    bool success;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Runs once a mission: the money is the score of the enemies shot down plus, after a success,
    /// the mission's reward.
    /// </summary>
    public void MissionEnded()
    {
        if (ended)
        {
            return;
        }
        ended = true;

        ScoreManager scoreManager = ScoreManager.Instance;
        if (scoreManager != null)
        {
            scoreManager.Disable();
        }

        MissionManager manager = MissionManager.Instance;
        Mission mission = manager != null ? manager.CurrentMission : null;
        MissionResult result = Player.Instance.CurrentMission;
        success = result != null && result.success;

        float time = manager != null ? Time.time - manager.StartTime : 0f;
        int score = scoreManager != null ? scoreManager.TotalMissionScore : 0;
        int money = score + (success && mission != null ? mission.reward : 0);
        int rank = success ? GetRank(mission, result, time) : 0;

        if (result != null)
        {
            Player.Instance.AddMissionResult(rank, money, time);
            // What is left of the ammo taken on board, for the hangar slot to read back.
            GameController.Instance.SetPlayerAmmo();
        }

        ShowDetails(mission, time, rank, scoreManager != null ? scoreManager.MaxMultiplier : 0);

        string title = success ? Localization.GlobalStr("MAP_MISS_COMP") : Localization.GlobalStr("ING_MISS_FAILED");
        scoreWindow.Show(title, Localization.GlobalStr("MAP_REWARD") + ":", "$" + money.ToString("N2"), Continue);
    }

    /// <summary>
    /// 1 for the completion, plus 1 each for keeping the airplane, finishing within the mission's
    /// top time (when it has one) and shooting down every enemy: 4 is the top rank.
    /// </summary>
    static int GetRank(Mission mission, MissionResult result, float time)
    {
        int rank = 1;
        if (!result.lostAirplane)
        {
            rank++;
        }
        if (mission == null || mission.topTime <= 0 || time <= mission.topTime)
        {
            rank++;
        }
        if (mission == null || mission.KillsProp >= 1f)
        {
            rank++;
        }
        return rank;
    }

    void ShowDetails(Mission mission, float time, int rank, int maxCombo)
    {
        if (detailsTxt != null)
        {
            string details = "Time: " + Timer.FormatFloatTime(time);
            if (mission != null)
            {
                details += "\nKills: " + mission.KillsBalanceSpaced;
            }
            details += "\nBest combo: " + maxCombo + "X";
            if (success)
            {
                details += "\nRank: " + rank;
            }
            detailsTxt.text = details;
        }

        if (badgeImg != null)
        {
            bool hasBadge = success && rank < badgeSprites.Length;
            badgeImg.enabled = hasBadge;
            if (hasBadge)
            {
                badgeImg.sprite = badgeSprites[rank];
            }
        }
    }

    /// <summary>
    /// After the score window: a success shows the airplanes and missions it unlocked first.
    /// </summary>
    void Continue()
    {
        if (success && NewContentController.Instance.ContentUnlocked())
        {
            NewContentController.Instance.ShowNewContent(Leave);
        }
        else
        {
            Leave();
        }
    }

    /// <summary>
    /// A success goes on as GameController decides (the landing scene or the mission screen); a
    /// failure goes back to the mission screen.
    /// </summary>
    void Leave()
    {
        GameController controller = GameController.Instance;
        if (controller == null)
        {
            return;
        }
        if (success)
        {
            controller.FinishedMissionEndedStats();
        }
        else
        {
            controller.GoToMissionScreen();
        }
    }
}
