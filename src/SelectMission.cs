/*
 * Scene singleton for a globe-based mission picker. CampaignSelected instantiates the campaign's
 * MInfoContainer under parent, shows its MissionInfo entries and turns earth to centre the last
 * played mission. Update passes each touch to every entry and backs out on Escape, but both are
 * ignored while loading or while an ad is shown. ChooseLevel stores the mission in Player, hides
 * the picker and loads HangarScreen after one second. ShowNext and ShowPrevious move minfoIndex
 * over the unlocked entries.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


public class SelectMission : MonoBehaviour {
	
	private static SelectMission instance;
	public static SelectMission Instance{
		get {return instance;}
	}
	
	public MInfoSelector mInfoSelector;
	public RotateDragSphere earth;
	
	private MissionInfo[] mInfos;
	
	public List<int> freeVersionMissisons;
	public List<GameObject> toDeactivate;
	
	public GameObject canvas;
	public Rect backBtnProp;
	public GUIStyle backStyle;
	public Rect textProp;
	public float textSizeProp;
	public GUIStyle textStyle;
	
	private Rect backBtnRct;
	
	private Rect textRct;
	
	private bool loading;
	private bool showingAd;
	
	public Camera[] cameras;
	public float fovConstant;
	
	private string loadingStr;
	
	public Transform parent;
    public Transform lookAt;
    protected MInfoContainer currentContainer;
    protected Campaign currentCampaign;

    public CampaignSelector campaignSelector;
    public UnityEngine.Events.UnityEvent onShow;
    public UnityEngine.Events.UnityEvent onHide;
    public UnityEngine.Events.UnityEvent onBack;
    private int minfoIndex;

    void Awake(){
		// A duplicate destroys its object and leaves instance as it is.
		if(instance != null){
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		CreateButtons ();
		SetCamerasFov ();
	}

	public void CampaignSelected(Campaign campaign){
        // The previous container is destroyed only when a different campaign is chosen.
        if (currentContainer != null && campaign != currentCampaign) {
            ClearLastCampaign();
        }
		Player.Instance.CurrentCampaignID = campaign.campaign_name;
        currentContainer = InstantiateMI(campaign.infoContainerPrefab);
        Show(currentContainer.GetInfos());
	}

    private void ClearLastCampaign() {
        currentContainer.Clear();
        Destroy(currentContainer.gameObject);
        currentContainer = null;
    }

    private MInfoContainer InstantiateMI(GameObject pref) {
        // The copy is created at parent, then given zero local position and identity local
        // rotation, so it sits exactly on parent.
        GameObject mc = Instantiate(pref, parent.position, parent.rotation) as GameObject;
        Transform mcTf = mc.transform;
        mcTf.parent = parent;
        mcTf.localPosition = Vector3.zero;
        mcTf.localRotation = Quaternion.identity;
        MInfoContainer mInfoCont = mc.GetComponent<MInfoContainer>();
        mInfoCont.SetupMI(earth, this.lookAt, false);
        return mInfoCont;
    }


	private void Show(MissionInfo[] minfos){
        mInfos = minfos;
        // The globe is turned to the last mission before the entries are activated and shown.
        PositionOnLastMission();
        gameObject.SetActive(true);
        Show();
	}

    public void Show() {
        EnableAll();
        onShow.Invoke();
    }
    public void Hide() {
        HideAndDisableAll();
        onHide.Invoke();
    }
    public void Back() {
        Hide();
        onBack.Invoke();
    }

	private void PositionOnLastMission(){
		
		Vector3 inScrnCenter = Vector3.zero;
		inScrnCenter.x = Screen.width * 0.5f;
		inScrnCenter.y = Screen.height * 0.5f;
		int lastId = Player.Instance.LastMissionIdByGameMode(StateKeeper.Instance.GameMode);

        // for first campaign
        if (lastId == -1) {
            earth.CenterPosition(inScrnCenter, mInfos[0].transform);
            return;
        }

        for (int i = 0; i < mInfos.Length; i++) {
            if (mInfos[i].mission.missionID == lastId) {
                earth.CenterPosition(inScrnCenter, mInfos[i].transform);
                minfoIndex = i;
                break;
            }
        }
		
	}

	private void CreateButtons(){
		
		
		textRct = RectUtility.PropToRect(textProp);
		// Font size scales with screen width: a factor of 0.05 on a 1080-pixel-wide screen gives
		// 54.
		textStyle.fontSize = (int) (textSizeProp * Screen.width);
		
	
		loadingStr = Localization.GlobalStr("ING_LOADING");
		
	}
	
	private void SetCamerasFov(){
		// Field of view is a constant divided by the aspect ratio. With 100 on a 1920x1080 screen,
		// the ratio is about 1.78 and the fov about 56.3, and narrower screens get a wider fov.
		float ratio = (float) Screen.width / (float) Screen.height;
		float fov = fovConstant / ratio;
		for (int index = 0; index < cameras.Length; index++) {
			cameras[index].fov = fov;
		}
	}
	

	// Update is called once per frame
	void Update () {
		
		// Touch and Escape are both ignored while loading or while an ad is shown.
		if(loading || showingAd){
			return;
		}
		if(Input.touchCount > 0 && mInfos != null){
			foreach (Touch touch in Input.touches) {
				foreach (MissionInfo minfo in mInfos) {
					minfo.CheckTouch(touch);
				}
			}
		}
		if (Input.GetKeyUp(KeyCode.Escape)) {
			Back();
		}
	}
	
	public void ChooseLevel(Mission mission){
		DeactivateOnLoad();

        Player.Instance.SetNextMission(mission);
        // Started by name, so the coroutine name must match WaitToChoose.
        StartCoroutine("WaitToChoose");
	}
	
	private IEnumerator WaitToChoose(){
		yield return new WaitForSeconds(1.0f);
        Application.LoadLevel("HangarScreen");
	}
	
	public void DeactivateOnLoad(){
		
		// Setting loading makes Update ignore input and makes OnGUI draw the loading label.
		loading = true;
		if (mInfos != null) {
			for (int i = 0; i < mInfos.Length; i++) {
				mInfos[i].gameObject.SetActive (false);
			}
		}
		foreach (GameObject go in toDeactivate) {
			go.SetActive(false);
		}
	}

	public void HideAll(){
		if(mInfos == null){
			return;
		}
		for (int i = 0; i < mInfos.Length; i++) {
			// Unlike HideAndDisableAll, this closes the open dialogs but leaves the entries
			// active.
			if (mInfos[i].ShowingDialog) {
				mInfos[i].HideDialog();
			}
		}
	}
	

    public void HideAndDisableAll() {
        if (mInfos == null) {
            return;
        }
        for (int i = 0; i < mInfos.Length; i++) {
            if (mInfos[i].ShowingDialog) {
                mInfos[i].HideDialog();
            }
            mInfos[i].gameObject.SetActive(false);
        }
    }
    public void EnableAll() {
        if (mInfos == null) {
            return;
        }
        for (int i = 0; i < mInfos.Length; i++) {
            mInfos[i].gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// ShowAd and BackFromAd loop over mInfos with no null check, so a campaign must have been
	/// shown first. BackFromAd undoes each step taken here once the ad message calls back.
	/// </summary>
	public void ShowAd(string title){
		HideAll();
		
		for (int i = 0; i < mInfos.Length; i++) {
			mInfos[i].DeactivateButtons();
		}
		showingAd = true;
		canvas.SetActive(false);
		AdMessage.Instance.Show(BackFromAd, title);
	}
	
	public void BackFromAd(){
		showingAd = false;
		for (int i = 0; i < mInfos.Length; i++) {
			mInfos[i].ActivateButtons();
		}
		canvas.SetActive(true);
	}

	void OnGUI(){
		if(showingAd){
			return;
		}
		if(loading){
			GUI.Label (textRct, loadingStr, textStyle);
			return;
		}
		
	}
	
	public void BackToCampaignSelector(){
		if(loading){
            return;
        }
        HideAll();
        campaignSelector.BackToCampaign();
	}
	
	private IEnumerator LoadingTitle(){
		// Keeping this object across the load lets the coroutine continue. It waits one frame at a
		// time until TitleScreen.Instance exists, shows the title screen, then destroys itself.
		DontDestroyOnLoad(gameObject);
        Application.LoadLevel(StateKeeper.Instance.TitleScreenName);
		while (TitleScreen.Instance == null) {
			yield return 0;
		}
		TitleScreen.Instance.Show();
		Destroy(gameObject);
	}

    /// <summary>
    /// Skips locked entries and wraps around; does nothing if every entry is locked.
    /// </summary>
    public void ShowNext() {
        // This guard ends the recursion below. For example, with four entries, index 3 and entry 0
        // locked, the index wraps to 0, finds it locked and recurses on to 1.
        if (!System.Array.Exists(mInfos, m => !m.Locked)) return;
        minfoIndex++;
        if (minfoIndex >= mInfos.Length) {
            minfoIndex = 0;
        }
        if (mInfos[minfoIndex].Locked) {
            ShowNext();
        } else {
            if (!mInfos[minfoIndex].IsShowingDialog) {
                mInfos[minfoIndex].ShowDialog();
            }
        }
    }

    public void ShowPrevious() {
        // Same guard as in ShowNext, but the index moves backward and wraps from 0 to the last
        // entry.
        if (!System.Array.Exists(mInfos, m => !m.Locked)) return;
        minfoIndex--;
        if (minfoIndex < 0) {
            minfoIndex = mInfos.Length - 1;
        }
        if (mInfos[minfoIndex].Locked) {
            ShowPrevious();
        } else {
            if (!mInfos[minfoIndex].IsShowingDialog) {
                mInfos[minfoIndex].ShowDialog();
            }
        }
    }

}
