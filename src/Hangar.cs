/*
 * Drives the hangar scene as a single shared component: it moves through a private state value
 * from briefing to plane store, weapon store, an optional no-ammo confirmation and a takeoff
 * animation, then loads the next scene. Start builds one HangarSlot per airplane info, grants the
 * free airplane's slot if it is not yet owned, and lays out the touch buttons. Most actions read
 * or write slotIndex, the shared position in slots, and forward the work to AirplaneStore,
 * WeaponsStore or the selected slot. Back, and the Escape key that calls it, only leave the scene
 * while in the briefing state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.Events;
using UnityEngine.UI;

public class Hangar : MonoBehaviour {
	private static Hangar instance;
	public static Hangar Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Only BRIEFING (Back), AMMO and CONFIRM (TakeOff hides the weapon store) and TAKEOFF (a click
	/// skips the animation) are read; the other values are only assigned.
	/// </summary>
	private enum states
	{
		BRIEFING,	//PlanIntel
		FRONTVIEW,	//Selecting plane
		STORE,		//Buying plane and shit
		AMMO,		//Selecting AMMO
		TAKEOFF,	//Taking off to mission
		CONFIRM		//Confirmation screen
	}

	private states state;
	public HangarSlot[] slots;
	/// <summary>
	/// Index into slots, set by FirstShow, ShowSlot, SetSlot, PlaneBrought and PlaneRented without
	/// a range check, so callers must pass 0 to slots.Length-1.
	/// </summary>
	private int slotIndex;
	public int SlotIndex
	{
		get{ return slotIndex; }
	}

	/*Hangar Nnavigation */
	public MouseOrbitImproved orbitControll;
	public CamLookAt camLook;
	public FollowTargetLerp followTgt;

	public Transform upperCamPos;
	public Transform lookCamPos;
	public GameObject elevator;
	public GameObject planeSpot;
	public FadeInOut fade;

	//Button navigation
	public TouchButton upBtn;
	private TouchButton takeOffBtn;
	private TouchButton backBtn;
	private TouchButton storeBtn;
	private TouchButton armsBtn;

	[Header("TakeOff Button")]
	public Rect takeOffBtnPos;
	private Rect takeOffBtnRct;
	public Texture takeOffTex;
	public Texture takeOffOn;

	[Header("Back Button")]
	public Rect backBtnPos;
	private Rect backBtnRct;
	public Texture backTex;
	public Texture backTexOn;

	[Header("Store Button")]
	public Rect storeBtnPos;
	private Rect storeBtnRct;
	public Texture storeTex;
	public Texture storeTexOn;

	[Header("Arms Button")]
	public Rect armsBtnPos;
	private Rect armsBtnRct;
	public Texture armsTex;
	public Texture armsTexOn;

	//Confirm Buttons
	[Header("Confirm Take Off")]
	public Rect confirmProp;
	private Rect confirmRct;

	private Rect confTakeRct;
	private Rect confStrRct;
	private Rect confMsgRct;
	public GUIStyle confMsgStl;

	public Texture bgConfirm;

	public Material hangarMat;
	public AudioClip snd_error;

	public float fontProp;

	public GameObject confirmCanvas;

	public UnityEvent onLoad;

	// Use this for initialization
	void Awake () {

		if(instance!=null){
			Destroy(gameObject);
		}
		
		instance=this;
	}

	void Start() {

		state=states.BRIEFING;

		AirplaneInfo[] infos=PlaneManager.Instance.airplanesInfos; 
		// Slot a is bound to the airplane at index a via GetID(a), so slot index and airplane
		// index are the same number throughout this class.
		slots=new HangarSlot[infos.Length];

		for(int a=0;a<slots.Length;a++) {
			slots[a]=new HangarSlot();
			slots[a].AirplaneId=PlaneManager.Instance.GetID(a);
			slots[a].id=a;

			// AirplaneId must be assigned before Start, because the slot's ownership lookup is
			// keyed on it.
			slots[a].Start();
		}

		SetupButtons();

		//Show Plan Intel
		ShowBriefing();

		//update and show plane store
		Player pl=Player.Instance;
		int airpId=pl.AirplaneID;
		int sltId=pl.SlotIndex;

		// If the free airplane's slot is not owned, PlaneBrought marks it owned and saves it, so
		// that plane is available from the first visit.
		int fa=StateKeeper.Instance.freeAirplane;
		if(!slots[fa].IsOccupied) {
			slots[fa].PlaneBrought(fa);
		}

		AirplaneStore.Instance.InstantiatePlane(sltId);
		confirmCanvas.SetActive(false);

		// The font scales with screen width and is truncated, e.g. fontProp 0.03 at 1280 pixels
		// gives 38.
		confMsgStl.fontSize=(int)(fontProp*Screen.width);
		ConnectionChecker.Instance.RepeatCheck();
	}

	// Update is called once per frame
	void Update () {

		// StopCoroutine with a string only stops coroutines started with the string overload,
		// which ConfirmTakeOff uses; a click during takeoff skips the rest of the animation.
		if(state==states.TAKEOFF && Input.GetMouseButtonDown(0)) {
			StopCoroutine("TakeOffAnim");
			LeaveToMission();
		}


		if(Input.GetKeyUp(KeyCode.Escape)) {
			Back();
		}
	}

	void FirstShow(int sltId) {
		slotIndex=sltId;
		AirplaneStore.Instance.SelectedPlane(slotIndex);  
	}

	void ShowSlot(int sltId) {
		slots[slotIndex].OnLeft();
		slotIndex=sltId;	
	}

	public void SetSlot(int sltId) {
		slotIndex=sltId;
	}

	/// <summary>
	/// Wraps around: with 5 slots, moving forward from slot 4 lands on slot 0.
	/// </summary>
	void NextSlot() {
		if(slotIndex+1<slots.Length)
			ShowSlot(slotIndex+1);
		else ShowSlot(0);
	}

	/// <summary>
	/// Wraps the other way: with 5 slots, moving back from slot 0 lands on slot 4.
	/// </summary>
	void PreviewSlot() {
		if(slotIndex-1>=0)
			ShowSlot(slotIndex-1);
		else ShowSlot(slots.Length-1);
	}

	/// <summary>
	/// Outside BRIEFING this only plays the cancel sound and keeps the current screen.
	/// </summary>
	public void Back() {
		switch(state) {
			case states.BRIEFING:
				LeaveToMap();
				break;
		}
	
		AudioHolder.Instance.Cancel();
	}

	public void SelectedSlot(int id) {
		state=states.FRONTVIEW;
		FirstShow(id);
	}

	public void ShowStore() {
		slots[slotIndex].OnLeft();
		state=states.STORE;
		AirplaneStore.Instance.ShowStore();

		AudioHolder.Instance.Click();
	}

	/// <summary>
	/// Weapons lazily starts the slot before its array is handed to the store; for an airplane
	/// WeldaNoIAP reports as owned, the store is then set to full ammo.
	/// </summary>
	public void ShowWeaponStore() {
        confirmCanvas.SetActive(false);
		state=states.AMMO;
		WeaponsStore.Instance.ShowStore(slots[slotIndex].Weapons);
        Airplane a = PlaneManager.Instance.GetAirplaneCompByIndex(slots[slotIndex].AirplaneIndex);
        if (WeldaNoIAP.HasAirplane(a))
        {            
			WeaponsStore.Instance.SetIAPFullAmmo();
		}
	}

	/// <summary>
	/// Binds the current slot to the airplane at the same index, keeping slot and airplane indices
	/// aligned.
	/// </summary>
	public void SelectAirplane() {
		slots[slotIndex].SetID(slotIndex);
		ShowWeaponStore();
	}

	public void BackFromWeaponStore() {
		ShowStore();
		AirplaneStore.Instance.ShowStatus();
	}

	public void BackFromPlaneStore() {
		ShowBriefing();
	}
	
	public void FinishedBriefing() {
		orbitControll.ResetTransform();
		orbitControll.gameObject.SetActive(true);
		ShowStore();
	}

	public void ShowBriefing() {
		state=states.BRIEFING;
		orbitControll.gameObject.SetActive(false);
		BriefingScreen.Instance.ShowSlides();
	}

	public void ShowHangar() {
		state=states.FRONTVIEW;
	}

	/// <summary>
	/// Copies the amounts into the slot and writes them to PlayerPrefs right away.
	/// </summary>
	public void AddAmmo(CAmmoContainer[] ammo) {
		slots[slotIndex].AddAmmo(ammo);
		slots[slotIndex].SaveAmmo();
	}

	/// <summary>
	/// PlaneBrought saves ownership to PlayerPrefs; PlaneRented below only marks the slot occupied
	/// in memory.
	/// </summary>
	public void PlaneBrought(int planeIndx) {
		slotIndex=planeIndx;
		slots[slotIndex].PlaneBrought(planeIndx);
	}
    
    public void PlaneRented(int planeIndx)
    {
        slotIndex = planeIndx;
        slots[slotIndex].PlaneRented(planeIndx);
    }

	/// <summary>
	/// Unknown indices return false. Owned-by-purchase airplanes are decided only by WeldaNoIAP;
	/// all others count as owned when any occupied slot holds that airplane index.
	/// </summary>
	public bool AlreadyHave(int planeIndx) {
        Airplane ai = PlaneManager.Instance.GetAirplaneCompByIndex(planeIndx);
        if (ai == null) {
			Debug.Log("Airplane with index: ["+planeIndx+"] Dont exist.");			
			return false;
        }

        //Is IAP
		if (ai.isIAP)
        {
			return WeldaNoIAP.HasAirplane(ai);
		}

		for(int a=0;a<slots.Length;a++) {
			if(slots[a].AirplaneIndex==planeIndx && slots[a].IsOccupied)
				return true;
		}
		return false;
	}

	/// <summary>
	/// An empty slot only logs. With a total ammo of zero, the confirmation canvas opens and waits
	/// for ConfirmTakeOff or ConfirmTakeOffWithoutAmmo; any ammo goes straight to takeoff.
	/// </summary>
	public void TakeOff() {
		if(slots[slotIndex].IsOccupied) {
			if(state==states.AMMO || state==states.CONFIRM) {
				WeaponsStore.Instance.Hide(false);
			}
			if(slots[slotIndex].TotalAmmo()==0) {
				state=states.CONFIRM;
				confirmCanvas.SetActive(true);
			}	else {			
				ConfirmTakeOff();
			}
		} else {
			Debug.Log("Not Occupied");
		}
		
		AudioHolder.Instance.Click();
	}

	/// <summary>
	/// The slot hands its weapons to WeaponManager before the animation starts, so the loadout is
	/// set even if a click skips the animation.
	/// </summary>
	public void ConfirmTakeOff() {
        confirmCanvas.SetActive(false);
		AirplaneStore.Instance.HidePlayerMoney();
		WeaponsStore.Instance.Hide(false);
		state=states.TAKEOFF;
		slots[slotIndex].TakeOff();
		StartCoroutine("TakeOffAnim");
	}

	public void ConfirmTakeOffWithoutAmmo() {
		ConfirmTakeOff();
		GameEventsManager.Instance.WentToMissionWithoutAmmo();
	}

	/// <summary>
	/// Waits for the elevator animation to stop, then switches from the orbit camera to the look-at
	/// camera and leaves at 85% of the takeoff clip, e.g. after 3.4 s for a 4 s clip.
	/// </summary>
	IEnumerator TakeOffAnim() {
		while(elevator.GetComponent<Animation>().isPlaying){
			yield return 0;
		}
		
		planeSpot.GetComponent<Animation>().Play("takeoff");
		
		orbitControll.enabled=false;
		camLook.enabled=true;
		
		yield return new WaitForSeconds(planeSpot.GetComponent<Animation>()["takeoff"].length*0.85f);
		LeaveToMission();
	}

	/// <summary>
	/// The enabled check lets this run once even though both the coroutine and a click in Update
	/// can reach it. The slot's airplane ID and index are saved on Player before the scene change,
	/// so the next scene can read them.
	/// </summary>
	void LeaveToMission() {
	    if(!enabled) return;
		Player.Instance.AirplaneID=slots[slotIndex].AirplaneId;
		Player.Instance.SlotIndex=slotIndex;
		Player.Instance.Save();          
		enabled=false;
        // In landing mode, the takeoff scene is chosen per airplane; otherwise the fixed loading
        // scene is shown.
        if (StateKeeper.Instance.landing) {
            //Level2 land 
            Airplane ai = PlaneManager.Instance.GetAirplaneCompByID(Player.Instance.AirplaneID);
            string scene = LandingManager.GetTakeOffSceneForAirplane(ai);
            LoadingScreen.Instance.LoadSceneLockTime(scene);

        } else {            
            LoadingScreen.Instance.LoadSceneInstantShow("LoadingScreen");
        }
	}

	/// <summary>
	/// Listeners on onLoad run before the mission screen starts loading.
	/// </summary>
	void LeaveToMap() {
	    Player.Instance.Save();
		enabled=false;
		onLoad.Invoke();
		LoadingScreen.Instance.LoadSceneLockTime("MissionScreen");
	}

	/// <summary>
	/// Proportional rects become pixel rects, and each button is made square from its height. The
	/// takeoff button is pinned to the right edge, e.g. a height of 100 on a 1280-pixel screen
	/// gives x = 1180.
	/// </summary>
	void SetupButtons() {
		takeOffBtnRct=RectUtility.PropToRect(takeOffBtnPos);
		takeOffBtnRct.width=takeOffBtnRct.height;
		takeOffBtnRct.x=Screen.width-takeOffBtnRct.width;

		backBtnRct=RectUtility.PropToRect(backBtnPos);
		backBtnRct.width=backBtnRct.height;

		storeBtnRct=RectUtility.PropToRect(storeBtnPos);
		storeBtnRct.width=storeBtnRct.height;

		armsBtnRct=RectUtility.PropToRect(armsBtnPos);
		armsBtnRct.width=armsBtnRct.height;

		backBtn=new TouchButton(backBtnRct,backTex,backTexOn);
		takeOffBtn=new TouchButton(takeOffBtnRct,takeOffTex,takeOffOn);
		storeBtn=new TouchButton(storeBtnRct,storeTex,null);
		armsBtn=new TouchButton(armsBtnRct,armsTex,null);

		backBtn.onExit=Back;
		takeOffBtn.onExit=TakeOff;
		storeBtn.onExit=ShowStore;
		armsBtn.onExit=ShowWeaponStore;

		// The confirm buttons sit halfway down the confirm panel, 20% in from its left and right
		// edges, and the message fills a proportional region of the panel.
		confirmRct=RectUtility.PropToRect(confirmProp);
		confTakeRct=new Rect(takeOffBtnRct);
		confTakeRct.x=confirmRct.x+0.2f*confirmRct.width;
		confTakeRct.y=confirmRct.y+confirmRct.height*0.5f;

		confStrRct=new Rect(storeBtnRct);
		confStrRct.x=confirmRct.x+confirmRct.width-0.2f*confirmRct.width-confStrRct.width;
		confStrRct.y=confirmRct.y+confirmRct.height*0.5f;
		
		confMsgRct=RectUtility.PropToRect(new Rect(20,10,60,40),confirmRct);
	}
}
