/*
 * Builds and drives the horizontal airplane picker in the store, one tinted button per entry in
 * PlaneManager's airplane list. Setup creates a button per plane, adds padlock, owned and
 * forbidden marks from PlaneManager and Hangar checks, and leaves the layout hidden. A button
 * press goes through Selected, which grows the chosen button, shrinks the old one and reports the
 * index to AirplaneStore. Show and Hide slide and fade the whole strip, and the Add mark methods
 * and Reset change it after it has been built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AirplaneMenuSelection : MonoBehaviour {

	/// <summary>
	/// Singleton reference set in Awake; a second copy destroys its own GameObject so the first one
	/// stays the instance.
	/// </summary>
	protected static AirplaneMenuSelection instance;
	public static AirplaneMenuSelection Instance { get { return instance; } }

	public UIToolkit airplaneIcons;
	public UIToolkit textToolkit;
	public UIToolkit hangarIcons;

	public Rect horizontalLayoutPos;
	public float buttonHeightProp;
	public float animationTime;

    public Color firstGenCol;
    public Color secondGenCol;
    public Color thirdGenCol;
    public Color forbiddenColor;

    public int animYAmnt;
	public int animXAmnt;
	public int bracketAnimAmnt;

	/// <summary>
	/// Index into buttons of the selected plane, or -1 when nothing is selected yet.
	/// </summary>
	int selectedIndex;
	List<UIButton> buttons;
	List<UITextInstance> namesList;
	UIScrollableHorizontalLayout horizontalLayout;
	Vector3 startPos;
	Vector3 leftBracketStartPos;
	Vector3 rightBracketStartPos;
	/// <summary>
	/// While true, Update re-lays out the strip every frame so it follows the scale tween of the
	/// selected button.
	/// </summary>
	bool updateLayout;
	/// <summary>
	/// Side of each square button in pixels, from buttonHeightProp times screen height, e.g. 0.2 *
	/// 1080 = 216.
	/// </summary>
	float btnDimension;

	public bool debug;

	void Awake(){
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
	}

	IEnumerator Start(){
		// Defers Setup by one frame.
		yield return 0;
		Setup ();
	}

	void Setup(){

		selectedIndex = -1;
		buttons = new List<UIButton> ();
		namesList = new List<UITextInstance> ();

		var airplanesInfos = PlaneManager.Instance.airplanesInfos;
		var planeManager = PlaneManager.Instance;

		btnDimension = buttonHeightProp * Screen.height;

		Rect horizLayoutRect = RectUtility.PropToRect (horizontalLayoutPos);
		horizontalLayout = new UIScrollableHorizontalLayout (10);
		horizontalLayout.beginUpdates ();
		horizontalLayout.edgeInsets = new UIEdgeInsets ((int)(horizLayoutRect.height * 0.5f));
		horizontalLayout.setSize (horizLayoutRect.width, horizLayoutRect.height);
		horizontalLayout.position = new Vector3 (horizLayoutRect.x, -horizLayoutRect.y, 0f);
		horizontalLayout.alignMode = UIAbstractContainer.UIContainerAlignMode.CENTER;
		horizontalLayout.verticalAlignMode = UIAbstractContainer.UIContainerVerticalAlignMode.CENTER;
		horizontalLayout.allowTouchBeganWhenMovedOver = false;

		UIText text = new UIText (textToolkit, "Arimo", "Arimo_0.png");
		text.wrapMode = UITextLineWrapMode.WRAP;
		// Text wraps at 90% of the button width, e.g. 216 - 21.6 = 194.4 pixels.
		text.lineWrapWidth = btnDimension - btnDimension * 0.1f;
		text.alignMode = UITextAlignMode.CENTER;


		UITextInstance titleText = null;



		UISprite leftBracket = airplaneIcons.addSprite ("alphabg.png", 0, 0);
		leftBracket.setSize (0.01f, 0.01f);
		leftBracket.zIndex = 15f;
		horizontalLayout.addChild (leftBracket);

		UISprite rightBracket = airplaneIcons.addSprite ("alphabg.png", 0, 0);
		rightBracket.setSize (0.01f, 0.01f);
		rightBracket.zIndex = 15f;
		horizontalLayout.addChild (rightBracket);

		for (int i = 0; i < airplanesInfos.Length; ++i) {

			AirplaneInfo info = airplanesInfos [i];

			if (string.IsNullOrEmpty(info.storeTextureName)) {
				Debug.Log (info.pName);
			}

			// userData holds the plane's index, which BtnAction reads back to call Selected.
			UIButton btn = UIButton.create (airplaneIcons, info.storeTextureName, info.storeTextureName, 0, 0);
			btn.beginUpdates ();
			btn.centerize ();
			btn.setSize (btnDimension, btnDimension);
			btn.userData = i;

			bool checkRequisites = planeManager.CheckRequisites (i);
			bool checkMissions = planeManager.CheckMissionsRequirement (i);
			var cost = planeManager.GetAirplaneCompByIndex (i);
			bool costsCoins = cost.costCoins;

			float lockAlpha = 0.185f;

			// A title instance is created for every plane, even locked ones, so namesList stays
			// one to one with buttons.
			titleText = text.addTextInstance (string.Empty, 0f, 0f, btnDimension * 0.005f);
			// Planes whose requisites pass get their name over the button; the others keep an
			// empty title and get a padlock sprite instead.
			if (checkRequisites) {
				titleText.text = info.pName;
				titleText.parentUIObject = btn;
				titleText.positionFromTop (0.1f, 0.02f);
				btn.onTouchUpInside += BtnAction;
			} else {

				UISprite locked = hangarIcons.addSprite ("CADEADO.png", 0, 0, -10);
				locked.setSize (btnDimension, btnDimension);
				locked.parentUIObject = btn;
				locked.positionCenter ();

				// Locked planes still take the normal selection handler, so they can be selected
				// too.
				btn.onTouchUpInside += BtnAction;

				if (!checkMissions) {
					locked.color = new Color (1f, 1f, 1f, lockAlpha);
				}
			}

			// The generation colour tints both the button and its title; a generation outside
			// these three leaves the default colours.
			switch (info.generation) {
			case Airplane.Generation.FIRST:
                    btn.color = firstGenCol;
                    titleText.color = firstGenCol;
				break;
			case Airplane.Generation.SECOND:
                    btn.color = secondGenCol;
                    titleText.color = secondGenCol;
				break;
			case Airplane.Generation.THIRD:
                    btn.color = thirdGenCol;
                    titleText.color = thirdGenCol;
				break;
			}


			// Owned planes get a corner mark at a quarter of the button size, coins when the plane
			// costs coins and a checkmark otherwise.
			if (Hangar.Instance.AlreadyHave (i)) {
				UISprite markSprite;
				if (costsCoins) {
					markSprite = hangarIcons.addSprite ("coins.png", 0, 0, -10);
				} else {
					markSprite = hangarIcons.addSprite ("checkmark.png", 0, 0, -10);
				}
				float markDimesion = btnDimension * 0.25f;
				markSprite.setSize (markDimesion, markDimesion);
				markSprite.parentUIObject = btn;
				markSprite.positionFromBottomRight (0.05f, 0.05f);

				if (!checkMissions) {
					markSprite.color = new Color (1f, 1f, 1f, lockAlpha);
				}
			}

			// Planes that fail the mission requirement fade to 0.185 alpha, with the title at 0.3,
			// and get a half-size forbidden sprite.
			if (!checkMissions) {
				var alpha = btn.color;
				btn.color = new Color (alpha.r, alpha.g, alpha.b, lockAlpha);
				alpha = titleText.color;
				titleText.color = new Color (alpha.r, alpha.g, alpha.b, 0.3f);

				UISprite forbidden = hangarIcons.addSprite ("Forbidden.png", 0, 0, -12);
				forbidden.setSize (btnDimension * 0.5f, btnDimension * 0.5f);
				forbidden.parentUIObject = btn;
				forbidden.positionFromCenter (0.05f, 0f);
				forbidden.color = forbiddenColor;
			}

			btn.touchDownSound = AudioHolder.Instance.click;
			btn.endUpdates ();
			buttons.Add (btn);
			horizontalLayout.addChild (btn);
			namesList.Add (titleText);
		}

		// A trailing spacer one button wide and four buttons tall ends the row.
		horizontalLayout.addChild (new UISpacer ((int)btnDimension, (int)btnDimension * 4));

		horizontalLayout.endUpdates ();

		horizontalLayout.endUpdates ();

		// startPos is the built position that Show returns to; the strip is then moved sideways by
		// animXAmnt until Show runs.
		startPos = horizontalLayout.position;
		horizontalLayout.position = new Vector3 (startPos.x + animXAmnt, startPos.y, startPos.z);

		horizontalLayout.hidden = true;

		for (int i = 0; i < namesList.Count; i++) {
			namesList [i].hidden = true;
		}

		// Replaces the Inspector value with 80% of screen height, e.g. 864 pixels on a 1080
		// screen, as the vertical slide distance.
		animYAmnt = (int)(0.8f * Screen.height);
	}

	void Update(){

		if (updateLayout) {
			horizontalLayout.transformChanged ();
		}
	}

	/// <summary>
	/// Grows the selected button to 1.5 times its size, then after animationTime does one last
	/// layout pass and ends the per-frame updates.
	/// </summary>
	IEnumerator BtnAnim(){
		UIButton tmpBtn = buttons [selectedIndex];

		tmpBtn.scaleTo (animationTime, new Vector3 (1.5f, 1.5f, 1.5f), Easing.Linear.easeIn);
		yield return new WaitForSeconds (animationTime);


		horizontalLayout.transformChanged ();
		updateLayout = false;
	}

	void BtnAction(UIButton btn){

		Selected ((int)btn.userData);
	}

	void LockedBtnAction(UIButton btn){

		AirplaneStore.Instance.PlaneUnavailable ((int)btn.userData);
	}

	/// <summary>
	/// Selected the specified index, not pixel idx.
	/// </summary>
	/// <param name="indx">Index of airplane.</param>
	public void Selected(int indx){

		// Picking the already selected index skips the animation but still tells the store.
		if (selectedIndex != indx) {
			if (selectedIndex != -1) {
				buttons[selectedIndex].scaleTo (animationTime, new Vector3(1f, 1f, 1f), Easing.Linear.easeIn);
			}

			selectedIndex = indx;
			// Stops any running grow animation before starting one for the new index.
			this.StopCoroutine ("BtnAnim");
			this.StartCoroutine ("BtnAnim");

			updateLayout = true;
		}

		AirplaneStore.Instance.SelectedPlane (selectedIndex);
	}


	public void Show(){
		// Cancels a pending Hiding so a hide started earlier cannot hide the strip again after
		// this show.
		this.StopCoroutine ("Hiding");
		horizontalLayout.hidden = false;
		Vector3 startingAnimPos = new Vector3 (startPos.x, startPos.y, startPos.z);
		startingAnimPos.y -= animYAmnt;
		// Slides up by animYAmnt to startPos while fading in, both over half a second.
		horizontalLayout.positionFromTo (0.5f, startingAnimPos, startPos, Easing.Sinusoidal.easeOut);
		horizontalLayout.alphaFromTo (0.5f, 0f, 1f, Easing.Linear.easeIn);
		for (int i = 0; i < namesList.Count; i++) {
			namesList [i].hidden = false;
		}
	}

	public void Hide(){

		horizontalLayout.hidden = true;
		Vector3 finalAnimPos = new Vector3 (startPos.x, startPos.y, startPos.z);
		finalAnimPos.y -= animYAmnt;
		horizontalLayout.positionFromTo (0.5f, startPos, finalAnimPos, Easing.Sinusoidal.easeOut);
		horizontalLayout.alphaFromTo (0.5f, 1f, 0f, Easing.Linear.easeIn);

		this.StartCoroutine ("Hiding");
	}

	/// <summary>
	/// Sets the strip hidden again after animationTime; Show stops it by name.
	/// </summary>
	IEnumerator Hiding(){
		yield return new WaitForSeconds (animationTime);
		horizontalLayout.hidden = true;
	}

	/// <summary>
	/// Adds the checkmark.
	/// </summary>
	/// <param name="index">Index of airplane.</param>
	public void AddCheckmark(int index){

		UISprite markSprite = hangarIcons.addSprite ("checkmark.png", 0, 0, -10);
		// The mark is 1.5 times the size Setup uses, e.g. 216 * 0.25 * 1.5 = 81 pixels.
		float markDimesion = btnDimension * 0.25f * 1.5f;
		markSprite.setSize (markDimesion, markDimesion);
		markSprite.parentUIObject = buttons [index];
		markSprite.positionFromBottomRight (0.05f, 0.05f);
	}

	public void AddCoinMark(int index){

		UISprite markSprite = hangarIcons.addSprite ("coins.png", 0, 0, -10);
		float markDimesion = btnDimension * 0.25f * 1.5f;
		markSprite.setSize (markDimesion, markDimesion);
		markSprite.parentUIObject = buttons [index];
		markSprite.positionFromBottomRight (0.05f, 0.05f);
	}

	public void CenterLayoutOnSelectd(){

		// Scrolls by one button width per index, e.g. index 3 at 216 pixels gives -648.
		horizontalLayout.scrollTo(-(int)(selectedIndex * btnDimension), true);
	}

	public void Reset(){
		// Empties the layout and the button list so Setup can rebuild every button from the
		// current plane data.
		horizontalLayout.Clear ();
		buttons.Clear ();
		Setup ();
	}

}
