using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hangar's mission briefing: the chosen mission's briefing messages one by one, each with its
/// part of the mission's slide texture; after the last one the hangar goes on to the plane store.
/// </summary>
public class BriefingScreen : MonoBehaviour
{
    private static BriefingScreen instance;
    public static BriefingScreen Instance
    {
        get { return instance; }
    }

    /// <summary>The briefing panel; this object when empty.</summary>
    public GameObject panel;
    public Text titleTxt;
    public Text messageTxt;
    /// <summary>Shows the slide texture; may be empty.</summary>
    public Renderer slideRenderer;

    private Mission mission;
    private int slide;

    void Awake()
    {
        instance = this;
    }

    private GameObject Panel
    {
        get { return panel != null ? panel : gameObject; }
    }

    /// <summary>
    /// Shows the first briefing slide of the chosen mission (Player.SelectedMission, whose texts the
    /// mission list has localized).
    /// </summary>
    public void ShowSlides()
    {
        mission = Player.Instance.SelectedMission;
        slide = 0;
        if (titleTxt != null)
        {
            titleTxt.text = mission != null ? mission.missionName : string.Empty;
        }
        Panel.SetActive(true);
        ShowSlide();
    }

    /// <summary>
    /// The next button: the next slide, or after the last one the end of the briefing.
    /// </summary>
    public void NextSlide()
    {
        slide++;
        if (mission == null || mission.briefingMessages == null || slide >= mission.briefingMessages.Length)
        {
            Panel.SetActive(false);
            Hangar.Instance.FinishedBriefing();
            return;
        }
        ShowSlide();
    }

    private void ShowSlide()
    {
        if (mission == null || mission.briefingMessages == null || slide >= mission.briefingMessages.Length)
        {
            if (messageTxt != null)
            {
                messageTxt.text = mission != null ? mission.description : string.Empty;
            }
            return;
        }
        BriefingMessage msg = mission.briefingMessages[slide];
        if (messageTxt != null)
        {
            messageTxt.text = msg.msg;
        }
        if (slideRenderer != null && mission.briefingSlides != null)
        {
            Material mat = slideRenderer.material;
            mat.mainTexture = mission.briefingSlides;
            mat.mainTextureOffset = msg.textureOffset;
            mat.mainTextureScale = msg.textureTiling;
        }
    }
}
