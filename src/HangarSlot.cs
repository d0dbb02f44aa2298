/*
 * Holds one hangar bay's airplane ownership and ammo for the current player, kept in PlayerPrefs
 * under keys built from airplane ID, player ID and slot id. Start loads ownership lazily and, for
 * an owned airplane, clones the weapon list, applies the airplane's ammo limits and loads the
 * amounts; the Weapons getter calls Start first. PlaneBrought and PlaneRented fill the slot, ammo
 * comes in through AddAmmo and LoadAmmo, and it goes out through SaveAmmo and TakeOff to
 * WeaponManager.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HangarSlot {
	public delegate void Callback();


	public Hangar hangar;

	public Transform camPos;
	public Transform lookAt;

	public Transform planeSpot;
	public GameObject gate;
	public GameObject lights;

	public int id;
	private int playerId;

	public int ID
	{
		get{ return id;}
	}

	public int PlayerId
	{
		get{ return playerId;}
	}

	private bool isOccupied;

	public bool IsOccupied
	{
		get{ return isOccupied;}
	}

	private int airplaneId;

	public int AirplaneId
	{
		get{ return airplaneId; }
		set { airplaneId=value; }
	}

	private int airplaneIndex;
	public int AirplaneIndex
	{
		get{ return airplaneIndex; }
	}

	public Renderer roofImage;
	public Renderer gateImage;

	[HideInInspector]
	public Rect gateBtnProp;
	private Rect gateBtnRct;

	private GameObject instantiated;
	private GameObject reflection;

	public CAmmoContainer[] weapons;
	public CAmmoContainer[] Weapons
	{
		get{
			Start();
			return weapons;
		}
	}

	private Airplane plane;

	protected bool started=false;

	/// <summary>
	/// started is only set on the owned path, so an unowned slot runs Load again on every call.
	/// </summary>
	public void Start () {

		if(started) return;

		playerId=Player.Instance.Id;
		isOccupied=Load();

		if(airplaneId<0 || !isOccupied) {
			isOccupied=false;
			return;
		}
		
		weapons=WeaponManager.WeaponsClone;
		LoadPlane();

		started=true;
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Z)) {
			LastMissionAmmo();
		}
	}

	//return if success
	bool Load() {
        Airplane ai = PlaneManager.Instance.GetAirplaneCompByID(airplaneId);
        bool isAdded = false;
		bool isRented = false;
		if (ai.isIAP) isAdded = WeldaNoIAP.HasAirplane(ai);
		
		if(ai.costCoins) isRented = AirplaneRental.Instance.IsAirplaneRented(ai);

		//Check if was buyed
		int isOwned=PlayerPrefs.GetInt("pID_hangar"+airplaneId+"player"+playerId,-1);
		if(isOwned==-1 && !isAdded && !isRented) {
			return false;
        }

        airplaneIndex=PlaneManager.Instance.CheckIDExists(airplaneId);
		
		return true;
	}

	void Save () {
		PlayerPrefs.SetInt("pID_hangar"+airplaneId+"player"+playerId,airplaneId);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Deletes ownership for the given id, which may differ from this slot's airplaneId; the ammo
	/// keys stay.
	/// </summary>
	public void LostPlane(int id) {
		PlayerPrefs.DeleteKey("pID_hangar"+id+"player"+playerId);
		
		isOccupied=false;
        PlayerPrefs.Save();
	}

	public void OnArrived() {
		Debug.Log("TODO Fix this");
	}

	public void TakeOff() {
		WeaponManager.Instance.LoadAmmo(weapons);
	}

	/// <summary>
	/// Slerps the spot toward yaw 180 until it is within 0.2 degrees, then crossfades to takeoff.
	/// It fades out at 25% of the clip and calls back at 85%, e.g. at 1 s and 3.4 s for a 4 s clip.
	/// </summary>
	IEnumerator TakingOff(Callback call) {
		float angle=this.planeSpot.rotation.eulerAngles.y;
		while(angle<179.8f || angle>180.2f) {
			planeSpot.rotation=Quaternion.Slerp(planeSpot.rotation,Quaternion.Euler(Vector3.up*180),2*Time.deltaTime);
			yield return 0;
			angle=this.planeSpot.rotation.eulerAngles.y;
		}
		
		planeSpot.GetComponent<Animation>().CrossFade("takeoff",1.5f);
		
		yield return new WaitForSeconds(planeSpot.GetComponent<Animation>()["takeoff"].length*0.25f);
		
		Camera.main.GetComponent<FadeInOut>().fadeOut();
		
		reflection.SetActive(false);
		
		yield return new WaitForSeconds(planeSpot.GetComponent<Animation>()["takeoff"].length*0.6f);
		
		
		call();
	}

	IEnumerator Arrived() {
		gate.GetComponent<Animation>().Play("open");
		yield return new WaitForSeconds(gate.GetComponent<Animation>()["open"].length*0.5f);
		LightsOn();
	}

	public void OnLeft() {
		if(isOccupied) {
		}
	}

	/// <summary>
	/// An existing non-empty weapons array is kept, so its amounts survive re-binding; ownership is
	/// then persisted.
	/// </summary>
	public void PlaneBrought(int planeIndx) {
		playerId=Player.Instance.Id;
		airplaneIndex=planeIndx;
        airplaneId = PlaneManager.Instance.GetID(airplaneIndex);
		if(weapons==null ||weapons.Length==0)
			weapons=WeaponManager.WeaponsClone;

		LoadPlane();
		isOccupied=true;
		Save();
	}
    
    /// <summary>
    /// Ownership is not written to PlayerPrefs, so Load later sees this airplane only through
    /// AirplaneRental.
    /// </summary>
    public void PlaneRented(int planeIndx)
    {
        playerId = Player.Instance.Id;
        airplaneIndex = planeIndx;
        airplaneId = PlaneManager.Instance.GetID(airplaneIndex);
        if (weapons == null || weapons.Length == 0)
            weapons = WeaponManager.WeaponsClone;

        LoadPlane();
        isOccupied = true;
    }

	public void SetID(int planeIndx) {
		airplaneIndex=planeIndx;
		airplaneId=PlaneManager.Instance.GetID(planeIndx);
	}

	void LoadPlane() {
        plane = PlaneManager.Instance.GetAirplaneCompByIndex(airplaneIndex);

		if(plane==null) {
			Debug.Log("Null Airplane in Hangar Slot");
			return;
		}

		SetAmmoLimit();
		LoadAmmo();
	}

	/// <summary>
	/// Limits are matched to weapons by position, e.g. limits {200, 4} set maxAmount 200 and 4. A
	/// length mismatch changes nothing.
	/// </summary>
	void SetAmmoLimit() {
		if(plane.ammoLimit==null || plane.ammoLimit.Length==0) {
			Debug.Log("NO plane ammo limit");
			return;
		}

		if(plane.ammoLimit.Length!=weapons.Length) {
			Debug.Log("Incompatible length of ammolimit: "+plane.ammoLimit.Length+" and weapons: "+weapons.Length);
			return;
		}

		for(int a=0;a<weapons.Length;a++) {
			weapons[a].maxAmount=plane.ammoLimit[a];
		}
	}

	/// <summary>
	/// Copies only amount, by position, so ammo must have at least weapons.Length entries;
	/// maxAmount is not checked.
	/// </summary>
	public void AddAmmo(CAmmoContainer[] ammo) {
		string msg=string.Empty;
		for(int a=0;a<weapons.Length;a++) {
			weapons[a].amount=ammo[a].amount;
			msg+="sltammo nme: "+weapons[a].aName+" rcvdammo nme: "+ammo[a].aName+" amnt: "+weapons[a].amount+"\n";
		}
	}

	public void LastMissionAmmo() {
		AddAmmo(WeaponManager.Weapons);
		SaveAmmo();
	}

	/// <summary>
	/// Only the slot the player last flew, with a current mission, uses the mission result: a
	/// failed mission that is not free flight clears ammo in memory, and anything else copies
	/// WeaponManager.Weapons and saves. Other slots read PlayerPrefs with a default of 0, e.g.
	/// "pid1hid2aid5amnt".
	/// </summary>
	public void LoadAmmo() {
		if(Player.Instance.SlotIndex==id && Player.Instance.currentMission!=null) {
            if(!Player.Instance.currentMission.success && !Player.Instance.currentMission.freeFlight) {
                ClearAmmo();
				Debug.Log("Clear Ammo");
      return;
            } else {
                LastMissionAmmo();
                Debug.Log("Last Mission Ammo");
                return;
            }
		}
		
		foreach(CAmmoContainer cac in weapons) {
			cac.amount=PlayerPrefs.GetInt("pid"+playerId+"hid"+id+"aid"+cac.id+"amnt",0);
		}
	}

	/// <summary>
	/// Writes the keys LoadAmmo reads, but does not call PlayerPrefs.Save itself.
	/// </summary>
	public void SaveAmmo() {
		foreach(CAmmoContainer cac in weapons) {
			PlayerPrefs.SetInt("pid"+playerId+"hid"+id+"aid"+cac.id+"amnt",cac.amount);
		}
	}

	public void ClearAmmo() {
		foreach(CAmmoContainer cac in weapons) {
			cac.amount=0;
		}
	}

	/// <summary>
	/// Hangar.TakeOff uses a total of zero to ask for confirmation.
	/// </summary>
	public int TotalAmmo() {
		int sum=0;
		for(int a=0;a<weapons.Length;a++) {
			sum+=weapons[a].amount;
		}
	
		return sum;
	}
		
	public void LightsOn() {
		lights.SetActive(true);
	}
		
	public void LightsOff() {
		lights.SetActive(false);
	}

	//in view
	public void Selected() {
		hangar.SelectedSlot(id);
	}
}
