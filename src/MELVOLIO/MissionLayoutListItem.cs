/*
 * Fills one mission entry in a list from the mission info carried in ItemData.customData, showing
 * the name, the reward, the type and a thumbnail cut from the mission material's texture. It then
 * picks one state for the entry: locked, available, available for rental or rented. The choice
 * rests on prerequisites, coin cost, campaign ownership and rental status, and the matching
 * handler is stored in onSelectedAction, which OnClick runs. Setup must therefore run before
 * OnClick. When the entry is unfocused, the locked and rental handlers pass the tap to the base
 * OnClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MELVOLIO;
using UnityEngine.Events;

namespace MELVOLIO{
public class MissionLayoutListItem : LayoutListItem {

	protected MInfo minfo;
	protected Mission mission;
	protected System.Action onSelectedAction;
    protected bool skippedRequisite;

	public Text progressTxt;
	public Text typeTxt;
	public Text rewardTxt;
	public Image badgeImg;
	public Image lockedImg;
	public Sprite[] badgeSprites;
    public GameObject newMissionLabel;

    public UnityEvent onSetupRental;
    public UnityEvent onSetupRented;


	/// <summary>
	/// The base setup runs first, then the mission fields and the click handler are filled from the
	/// same data.
	/// </summary>
	public override void	Setup(int index, ItemData data, System.Action<int> callback){
		base.Setup(index, data, callback);
		
		SetCustomData(data);
	}
	
	private void	SetCustomData(ItemData data){
		// customData must hold an MInfo, since a direct cast throws InvalidCastException for any
		// other type.
		minfo = (MInfo) data.customData;
		mission = minfo.mission;
        // Strings are localized before missionName and TypeText are read, so the labels show the
        // localized text.
        mission.LocalizeStrings();
		title.text = mission.missionName;
		// Free flight, survival and landing missions show an empty reward line. The format "00,0"
		// has three digit places with grouping, so under a comma group separator 1500 shows as
		// "1,500" and 5 shows as "005".
		if(mission.type != MissionType.FREEFLIGHT &&
            mission.type != MissionType.SURVIVAL &&
            mission.type != MissionType.LANDING){
			rewardTxt.text = Localization.GlobalStr("MAP_REWARD") + ": $" + mission.reward.ToString("00,0");
		} else {
			rewardTxt.text = string.Empty;
		}
		typeTxt.text = Localization.GlobalStr("MAP_TYPE") + ": " + mission.TypeText;
        icon.sprite = GetSpriteFromMaterial(mission.thumbnail);


        SetButtonAction();
	}

	public override void OnClick(){
		// onSelectedAction is only assigned inside SetButtonAction, so a click before Setup
		// invokes a null delegate and throws NullReferenceException.
		onSelectedAction();
	}
	
    /// <summary>
    /// A failed requisite check locks the entry before cost is looked at. For coin missions, owning
    /// the campaign makes the entry available with no rental step, and otherwise the rental status
    /// chooses between rented and rentable.
    /// </summary>
    private void SetButtonAction() {

        bool passesReq = checkPassesRequisites();
        if (passesReq) {
            // not locked
            if (mission.costCoins) {
                if (WeldaNoIAP.HasCampaign(minfo.campaign)) {
                    SetupAvailable();
                    return;
                }
               
                if (MissionRental.Instance.IsMissionRented(mission)) {
                    SetupRented();
                } else {
                    SetupAvailableForRental();
                }
            } else {
                SetupAvailable();
            }
        } else {
            // is locked
            SetupLocked();
        }
    }

	/// <summary>
	/// The sprite's pivot is its centre, and its rectangle is the part of the texture that the
	/// material's offset and scale select.
	/// </summary>
	private Sprite GetSpriteFromMaterial(Material mat){
		Texture2D texture = mat.mainTexture as Texture2D;
		Rect rct = CalcRectFromMaterial(mat);
		Sprite spr = Sprite.Create(texture, rct, Vector2.one * 0.5f);
		return spr;
	}
	
	/// <summary>
	/// Offset and scale are fractions of the texture, turned into pixels here. For example, a
	/// 512x256 texture with offset (0.5, 0) and scale (0.5, 1) gives x 256, y 0, width 256 and
	/// height 256.
	/// </summary>
	private Rect CalcRectFromMaterial(Material mat){
		Rect res = new Rect();
		Texture mt = mat.mainTexture;
		Vector2 offset = mat.mainTextureOffset;
		Vector2 scale = mat.mainTextureScale;
		
		res.x = mt.width * offset.x;
		res.y = mt.height * offset.y;
		res.width = mt.width * scale.x;
		res.height = mt.height * scale.y;
		
		return res;
	}

	/// <summary>
	/// freeLocked and commingSoon lock the entry even when the cheat flag is on. After them the
	/// cheat flag unlocks, and so does an empty prerequisite list. Otherwise every prerequisite
	/// must be either skipped or completed.
	/// </summary>
	private bool checkPassesRequisites(){
        if (minfo.freeLocked) {
            return false;
        }

        if (minfo.commingSoon) {
            return false;
        }
        
        if (StateKeeper.Instance.CheatMissions) {
			return true;
		}
		
		if(minfo.mission.PreRequisite.Count == 0){
			return true;
		}
        bool res = true;

        // The loop does not stop at the first failure, so skippedRequisite becomes true if any
        // prerequisite was skipped, even after res is already false.
        for (int i = 0; i < mission.PreRequisite.Count; i++) {
            bool mSkip = Player.Instance.IsMissionSkipped(mission.PreRequisite[i]);
            bool mComp = Player.Instance.IsMissionCompleted(mission.PreRequisite[i]);

            res = res && (mSkip || mComp);

            skippedRequisite = skippedRequisite || mSkip;
        }

        return res;
	}

	/// <summary>
	/// Passes only when the average rank over the prerequisites is exactly 4: ranks 4, 4, 4 average
	/// 4 and pass, while 4, 4, 3 average about 3.67 and fail.
	/// </summary>
	private bool CheckExtraMission(){
		
		float sum = 0;
		Player p = Player.Instance;
		for (int i = 0; i < mission.PreRequisite.Count; i++) {
			float rank = p.MissionRank(mission.PreRequisite[i]);
			sum += rank;
		}
		float scoreRatio = sum / (float) mission.PreRequisite.Count;
		Debug.Log("Score ratio: " + scoreRatio);
		return scoreRatio == 4;
	}

	/// <summary>
	/// The difficulty text set here is replaced by the completion text when the mission is
	/// completed. The "new" label only appears on entries that are not completed.
	/// </summary>
	private void SetupAvailable(){
		progressTxt.text = mission.GetDifficult();
		lockedImg.enabled = false;
		
		onSelectedAction = AvailableAction;

		if (Player.Instance.IsMissionCompleted(mission.missionID)) {
            SetupCompletedMission();
		} else if (mission.newMission) {
            newMissionLabel.SetActive(true);
        }
		// An extra mission whose prerequisites lack full rank stays unlocked, but a tap shows a
		// message instead of selecting it.
		if (mission.extraMission && !CheckExtraMission()) {
			onSelectedAction = ShowExtraMissionMessage;
		}
	}

    private void SetupAvailableForRental(){
        // A completed rental mission is shown as plainly available, with no price and no rental
        // event.
        if (Player.Instance.IsMissionCompleted(mission.missionID)) {
            SetupAvailable();
            return;
        }
        onSetupRental.Invoke();
        progressTxt.text = Localization.GlobalStr("RENT") + ":  " + mission.coinsPrice;
        lockedImg.enabled = false;
        // A tap now attempts the rental instead of selecting the mission.
        onSelectedAction = TryRent;
    }

    private void SetupRented() {
        // The available setup runs before the event, so listeners can change the visuals it has
        // just set.
        SetupAvailable();

        onSetupRented.Invoke();
    }

    private void TryRent() {
        // Like a locked entry, a tap on an unfocused entry only focuses it: renting needs a second tap.
        if (!IsFocused) { base.OnClick(); return; }
        // A successful rental continues straight into the normal selection, and a failed one opens
        // the not-enough-coins prompt.
        if (MissionRental.Instance.TryRentAirplane(mission)) {
            AvailableAction();
        } else {
            CoinsManagerHolder.CoinsManager.NotEnoughCoins();
        }
    }

	/// <summary>
	/// MissionRank returns -1 when there is no badge to show. Any other value indexes badgeSprites,
	/// so rank 4 needs at least five sprites in the array.
	/// </summary>
	private void SetupCompletedMission(){
		int badge = Player.Instance.MissionRank(mission.missionID);
        if (badge != -1) {
            badgeImg.enabled = true;
            badgeImg.sprite = badgeSprites[badge];
        }
		// Free flight missions show their best time instead of the generic completed text.
		if (mission.type == MissionType.FREEFLIGHT) {
			float bestTime = Player.Instance.GetMissionTime(mission.missionID);
			string bestTimeStr = Localization.GlobalStr("MAP_BESTIME");
			bestTimeStr += " " + Timer.FormatFloatTime(bestTime);
			progressTxt.text = bestTimeStr;
		} else {
			progressTxt.text = Localization.GlobalStr("MAP_MISS_COMP");
		}
	}

	private void AvailableAction(){
		base.OnClick();
	}

	/// <summary>
	/// The tap handler and the lock icon are set first, then the progress text. The coming-soon
	/// text and the lock text are both replaced by FREE_AVAIL1 when freeLocked is set.
	/// </summary>
	private void SetupLocked(){
		lockedImg.enabled = true;
		onSelectedAction = LockedAction;
        if (minfo.commingSoon) {
            progressTxt.text = Localization.GlobalStr("MAP_COMING_SOON");
        } else {
		    progressTxt.text = Localization.GlobalStr("MAP_MISS_LOCK");
		}
        if (mission.newMission) {
            newMissionLabel.SetActive(true);
        }


        if (!minfo.freeLocked) {
            return;
        }

        progressTxt.text = Localization.GlobalStr("FREE_AVAIL1");
    }


	private void LockedAction(){
		
		// A focused locked entry refuses the tap with a sound and a blinking lock. Coming-soon
		// entries also open a message window that names the mission.
		if(IsFocused){
			
			AudioHolder.Instance.Denied();
			// The coroutine is started by its name string, so renaming BlinkLock means changing
			// this string as well.
			StartCoroutine("BlinkLock");
			if (minfo.commingSoon) {
                string title = Localization.GlobalStr("MAP_COMING_SOON");
                string desc = Localization.GlobalStr("MAP_MIS_SOON");
                desc = string.Format(desc, mission.missionName);
                WindowMessage.Instance.Show(title, desc);
			} 
		} else {
			base.OnClick();
		}
	}

	private void ShowExtraMissionMessage(){
		string preReq = Localization.GlobalStr("FREE_EXTRAMSG");
		string title = Localization.GlobalStr("FREE_ULK_MIS");
		WindowMessage.Instance.Show(title, preReq);
	}

	/// <summary>
	/// Red, white and red each hold for 0.1 seconds, about 0.3 seconds in all, and the lock ends
	/// white.
	/// </summary>
	private IEnumerator BlinkLock(){
		for (int cont = 0; cont < 3; cont++) {
			if (cont % 2 == 0) {
				lockedImg.color = Color.red;
			} else {
				lockedImg.color = Color.white;
			}
				
			yield return new WaitForSeconds(0.1f);
		}
		lockedImg.color = Color.white;
	}

}
}
