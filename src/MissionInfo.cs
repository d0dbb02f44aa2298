using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mission marker on the globe. On the globe screen a tap on it opens its dialog (name and
/// description) whose choose button starts the mission; in the menu it only shows focus and turns
/// the globe toward itself.
/// </summary>
public class MissionInfo : MonoBehaviour
{
    public Mission mission;

    /// <summary>The dialog shown on a tap; may be empty.</summary>
    public GameObject dialog;
    public Text nameTxt;
    public Text descriptionTxt;

    /// <summary>Shown while the marker is locked; may be empty.</summary>
    public GameObject lockedMark;

    /// <summary>Shown while the marker is focused in the menu; may be empty.</summary>
    public GameObject focusMark;

    /// <summary>Touch radius around the marker, as a share of the screen height.</summary>
    public float touchRadiusProp = 0.06f;

    private MInfo info;
    private RotateDragSphere earth;
    private Transform lookAt;
    private bool menuMode;
    private bool locked;
    private bool showingDialog;
    private bool buttonsActive = true;

    public bool Locked { get { return locked; } }

    public bool ShowingDialog { get { return showingDialog; } }

    public bool IsShowingDialog { get { return showingDialog; } }

    /// <summary>
    /// Called by MInfoContainer.SetupMI with this marker's entry.
    /// </summary>
    public void Setup(MInfo info, RotateDragSphere earth, Transform lookAt, bool menuMode)
    {
        this.info = info;
        this.earth = earth;
        this.lookAt = lookAt;
        this.menuMode = menuMode;
        if (info != null && info.mission != null)
        {
            mission = info.mission;
        }
        locked = CheckLocked();
        if (lockedMark != null)
        {
            lockedMark.SetActive(locked);
        }
        if (focusMark != null)
        {
            focusMark.SetActive(false);
        }
        HideDialog();
    }

    /// <summary>
    /// Locked like the menu's list entries: free-locked and coming-soon always, otherwise until
    /// every prerequisite is completed or skipped (the mission cheat skips that check).
    /// </summary>
    private bool CheckLocked()
    {
        if (info != null && (info.freeLocked || info.commingSoon))
        {
            return true;
        }
        if (mission == null)
        {
            return true;
        }
        if (StateKeeper.Instance.CheatMissions)
        {
            return false;
        }
        for (int i = 0; i < mission.PreRequisite.Count; i++)
        {
            int id = mission.PreRequisite[i];
            if (!Player.Instance.IsMissionCompleted(id) && !Player.Instance.IsMissionSkipped(id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A touch that ends within the radius of the marker on screen opens its dialog (globe mode,
    /// unlocked, buttons active).
    /// </summary>
    public void CheckTouch(Touch touch)
    {
        if (menuMode || !buttonsActive || !gameObject.activeInHierarchy)
        {
            return;
        }
        if (touch.phase != TouchPhase.Ended)
        {
            return;
        }
        Camera c = Camera.main;
        if (c == null)
        {
            return;
        }
        Vector3 scr = c.WorldToScreenPoint(transform.position);
        if (scr.z <= 0f)
        {
            return;
        }
        float radius = touchRadiusProp * Screen.height;
        if ((new Vector2(scr.x, scr.y) - touch.position).sqrMagnitude > radius * radius)
        {
            return;
        }
        if (locked)
        {
            AudioHolder.Instance.Denied();
            return;
        }
        if (!showingDialog)
        {
            ShowDialog();
        }
    }

    /// <summary>
    /// Hides the other markers' dialogs, fills this one and turns the globe toward the marker.
    /// </summary>
    public void ShowDialog()
    {
        if (SelectMission.Instance != null)
        {
            SelectMission.Instance.HideAll();
        }
        if (mission != null)
        {
            if (nameTxt != null)
            {
                nameTxt.text = mission.missionName;
            }
            if (descriptionTxt != null)
            {
                descriptionTxt.text = mission.description;
            }
        }
        if (dialog != null)
        {
            dialog.SetActive(true);
        }
        showingDialog = true;
        CenterGlobe();
    }

    public void HideDialog()
    {
        if (dialog != null)
        {
            dialog.SetActive(false);
        }
        showingDialog = false;
    }

    /// <summary>
    /// The dialog's choose button: starts this mission through the globe selector.
    /// </summary>
    public void Choose()
    {
        if (!buttonsActive || locked || mission == null || SelectMission.Instance == null)
        {
            return;
        }
        // As the list's entry: a coin mission of a campaign not bought is played only rented, and
        // choosing it rents it (too few coins: the coins panel says so).
        if (NeedsRent() && !MissionRental.Instance.TryRentAirplane(mission))
        {
            CoinsManagerHolder.CoinsManager.NotEnoughCoins();
            return;
        }
        HideDialog();
        SelectMission.Instance.ChooseLevel(mission);
    }

    private bool NeedsRent()
    {
        if (!mission.costCoins || MissionRental.Instance.IsMissionRented(mission) || Player.Instance.IsMissionCompleted(mission.missionID))
        {
            return false;
        }
        Campaign campaign = info != null ? info.campaign : null;
        if (campaign == null && SelectMission.Instance.campaignSelector != null)
        {
            campaign = System.Array.Find(SelectMission.Instance.campaignSelector.campaigns, c => c.missions.Contains(mission));
        }
        return !WeldaNoIAP.HasCampaign(campaign);
    }

    public void ActivateButtons()
    {
        buttonsActive = true;
    }

    public void DeactivateButtons()
    {
        buttonsActive = false;
    }

    /// <summary>
    /// Menu focus: shows the focus mark and turns the globe toward the marker.
    /// </summary>
    public void OnFocus(bool isOn)
    {
        if (focusMark != null)
        {
            focusMark.SetActive(isOn);
        }
        if (isOn)
        {
            CenterGlobe();
        }
    }

    private void CenterGlobe()
    {
        if (earth != null)
        {
            earth.CenterPosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f), transform);
        }
    }

    void LateUpdate()
    {
        // The marker faces the look-at point (the camera side) while the globe turns.
        if (lookAt != null)
        {
            transform.LookAt(lookAt);
        }
    }
}
