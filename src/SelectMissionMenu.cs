/*
 * Mission picker driven by a horizontal UI list. CampaignSelected rebuilds only when the campaign
 * changes: it replaces the MInfoContainer on the globe, makes one ItemData per MInfo, sets up the
 * layout with SelectedIndex as callback and toggles the rental UI. It then shows the menu and
 * moves the list to the last played mission. Choosing records the mission, reports an event and
 * loads HangarScreen through LoadingScreen. TryUnlockAll buys the campaign and rebuilds the list,
 * and lockedWaiting blocks Escape while a purchase is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using MELVOLIO;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class SelectMissionMenu : MonoBehaviour {

    public UIListHorizontalLayout layout;

    public RotateDragSphere earth;
    public Transform lookAt;
    
    private Campaign currentCampaign;
    private MInfoContainer currentContainer;

    public UnityEvent onShow;
    public UnityEvent onHide;
    public UnityEvent onLoading;
    public UnityEvent onBack;
    public UnityEvent onShowRental;
    public UnityEvent onHideRental;


    protected bool lockedWaiting;
    public GameObject lockedWaitingPanel;


    private int lastFocusedIndex;




    public void CampaignSelected(Campaign camp) {
        // ReloadAllMissionButtons clears currentCampaign to force this rebuild for the same
        // campaign.
        if (camp != currentCampaign) {
            ClearLastCampaign();
            currentContainer = InstantiateMI(camp.infoContainerPrefab);
            List<ItemData> itemsData = CreateBtnItemsData(currentContainer, camp);
            layout.Setup(itemsData, SelectedIndex);
            // The rental UI shows only for a campaign that has rental missions and is not owned.
            if (camp.hasRentalMissions && !WeldaNoIAP.HasCampaign(camp)) {
                onShowRental.Invoke();
            } else {
                onHideRental.Invoke();
            }
        }
        currentCampaign = camp;
        Player.Instance.CurrentCampaignID = camp.campaign_name;
        Show();

        layout.Show(LastMissionIndex());
    }



    public void Show() {
        currentContainer.SetAllActive(true);
        onShow.Invoke();
    }

    public void Hide() {
        currentContainer.SetAllActive(false);
        onHide.Invoke();
        layout.Hide();
    }

    private MInfoContainer InstantiateMI(GameObject pref) {
        GameObject mc = Instantiate(pref) as GameObject;
        Transform mcTf = mc.transform;
        // Parenting to the globe's child object makes the entries turn with the globe.
        mcTf.parent = earth.childObj.transform;
        mcTf.localPosition = Vector3.zero;
        mcTf.localRotation = Quaternion.identity;
        MInfoContainer mInfoCont = mc.GetComponent<MInfoContainer>();
        mInfoCont.SetupMI(earth, this.lookAt, true);
        return mInfoCont;
    }

    private void ClearLastCampaign() {
        // A Unity object tests false when it is null or destroyed, so the first selection skips
        // the destroy step.
        if (currentContainer) {
            currentContainer.Clear();
            Destroy(currentContainer.gameObject);
        }
        layout.Clear();
    }

    /// <summary>
    /// Each ItemData carries its MInfo as customData, which the list items cast back. Setting the
    /// campaign on each MInfo lets an item check whether that campaign is owned.
    /// </summary>
    private List<ItemData> CreateBtnItemsData(MInfoContainer mc, Campaign camp) {
        List<ItemData> newData = new List<ItemData>();

        foreach (MInfo navBtn in mc.missionInfos) {
            ItemData newBtn = new ItemData();

            navBtn.campaign = camp;
            newBtn.customData = navBtn;

            newData.Add(newBtn);
        }
        return newData;
    } 

    /// <summary>
    /// Returns the position of the last played mission in the container, or 0 when it is not found,
    /// for example with -1 for no last mission.
    /// </summary>
    private int LastMissionIndex() {
       
        Vector3 inScrnCenter = Vector3.zero;
        inScrnCenter.x = Screen.width * 0.5f;
        inScrnCenter.y = Screen.height * 0.5f;
        int lastId = Player.Instance.LastMissionIdByGameMode(StateKeeper.Instance.GameMode);


        int index = 0;
        MInfo[] minfos = currentContainer.missionInfos;
        for (int i = 0; i < minfos.Length; i++) {
            if (minfos[i].mission.missionID == lastId) {
                index = i;
                break;
            }
        }

        return index;
    }

    // from UILayout callback
    public void SelectedIndex(int index) {
        List<Mission> missions = currentCampaign.GetMissionsList();
        if (index < 0 || index >= missions.Count) {
            Debug.LogError("Invalid Index");
            return; 
        }

        ChooseLevel(missions[index]);
    }

    public void FocusedOnIndex(int index) {
        MissionInfo[] minfos = currentContainer.GetInfos();
        if (index < 0 || index >= minfos.Length) {
            return;
        }

        // lastFocusedIndex starts at 0. Moving focus from 2 to 3 unfocuses entry 2 first, and a
        // stale index past the end is skipped.
        if (lastFocusedIndex >= 0 &&  lastFocusedIndex < minfos.Length) {
            minfos[lastFocusedIndex].OnFocus(false);
        }
        minfos[index].OnFocus(true);
        lastFocusedIndex = index;
    }

    public void ChooseLevel(Mission mission) {
        Player.Instance.SetNextMission(mission);

        layout.Hide();
        onLoading.Invoke();
        // Disabling the component stops Update, so Escape cannot back out while the scene loads.
        enabled = false;
        GameEventsManager.Instance.ChoosedMission(mission.GetMissionNameInEnglish());
        LoadingScreen.Instance.LoadSceneLockTime("HangarScreen");
    }

    public void ShowLoading() {
        layout.Hide();
        onLoading.Invoke();
    }

    public void Back() {
        Hide();
        onBack.Invoke();
    }
    IEnumerator WaitToChoose() {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadSceneAsync("HangarScreen");
    }


    public void TryUnlockAll() {
        // Only IAP campaigns are bought here. The waiting panel stays up until the success or
        // failure callback runs, and success rebuilds the list so the entries show the new
        // ownership.
        if (currentCampaign.isIAP) {
            LockPanel(true);
            WeldaNoIAP.Instance.TryBuyItem(currentCampaign.IAP_StoreID, 
                () => { 
                    LockPanel(false);
                    Debug.Log("Bought Campaign");
                    ReloadAllMissionButtons();
                },
                () => { 
                    LockPanel(false);
                }
            );
        }
    }

    public void LockPanel(bool doLock) {
        lockedWaiting = doLock;
        lockedWaitingPanel.SetActive(doLock);
    }

    /// <summary>
    /// Sets the same flag as LockPanel, but hides this object's Canvas instead of showing the
    /// waiting panel.
    /// </summary>
    public void Lock(bool doLock) {
        lockedWaiting = doLock;
        Canvas c = GetComponent<Canvas>();
        if (c != null) {
            c.enabled = !doLock;
        }
    }

    public void ReloadAllMissionButtons() {
        Campaign prev = currentCampaign;
        currentCampaign = null;
        CampaignSelected(prev);
    }

    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            // Escape is ignored while a purchase or lock is pending.
            if (!lockedWaiting) {
                Back();
            }
        }
    }

}
