/*
 * Draws the player's flight HUD: a damage gauge, altitude and speed readouts, a target life bar, a
 * remaining-kills counter, a blinking missile-warning panel and one timed message slot. Start
 * builds the sprites and text and starts the readout coroutine, so it must run before Reset,
 * Disable, HideAllButMoveStats or PlayerDamaged. The message slot is shared by TargetDestroyed,
 * Warning and ConstantWarning through showMessage, constant and currentSprite. An ordinary message
 * is dropped while the slot is busy, and the constant warning pre-empts whatever holds it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

	public class HUD : MonoBehaviour
	{
		private static HUD instance;
		public static HUD Instance
		{
			get
			{
				return instance;
			}
		}
		
		/// <summary>
		/// The first HUD to wake becomes the instance, and any later copy destroys its own
		/// GameObject.
		/// </summary>
		private void Awake()
		{
			if (instance != null)
			{
				Destroy(gameObject);
				return;
			}
			
			instance = this;
		}
		
		//properties
		public Rect lifeProp;
		public Rect targetDestBottomProp;
		
		//globals
		private Rect lifePos;
		private Rect bgPos;
		
		private float bgHgt,bgY;
		/// <summary>
		/// Player life in the 0..1 range, read in Start and in PlayerDamaged; FixedUpdate blinks
		/// the gauge once it is at or below 0.35.
		/// </summary>
		private float planeNormLife;
		/// <summary>
		/// Seconds left until the gauge background next toggles visibility.
		/// </summary>
		private float lifeBlinker;

		public float msgDuration;
		public float targetDestY;
					
		private bool lifeShow = true;

		private Color bgColor;
		public Color tgtStarttLifeCol;
		public Color tgtEndLifeCol;
		public Color hudStatsCol;

		//components
		private UIToolkit gameplayIcons;
		private UITextInstance lifeText,tgtName,altitude, speed,tgtDestTxt;
		private UIText uiText;
		private UISprite bgSprite,planeSprite,targetDestroyed, warning, missileWarning,leftSquare,rightSquare;
		private UIPair warningPair,tgtDestPair;
		private UIAbsoluteLayout tgtLifePos;
		/// <summary>
		/// showMessage is true while the message slot is in use; constant marks that the looping
		/// warning holds it.
		/// </summary>
		private bool showMessage, constant, tgtLifeShow;
		
		private GameObject player;
		private AirplaneMotion plane;
		private MoverController mover;
		public GameObject missileWarningPanel, targetLifeBar, remainingEnemiesObj;
		public Text remainingEnemiesTxt;
		public Image targetLifeBarImg;
		public Text targetLifeBarName;
		public ShowHideUIElement warningElmnt, tgtDestElmnt;
		private ShowHideUIElement currentSprite;
		
		void Start()
		{
			player = GameObject.FindWithTag("Player");

			if (player == null)
				return;

			// The Player tag may sit on a child object; in that case AirplaneMotion is read from
			// its parent.
			if (player.transform.parent != null)
				player = player.transform.parent.gameObject;
			
			plane = player.GetComponent<AirplaneMotion>();
			
			planeNormLife = plane.LifeNormalized;

			// The gauge is made square and centred horizontally; with Screen.width 1280 and a
			// height of 100, x becomes 640 - 50 = 590.
			lifePos = RectUtility.PropToRect(lifeProp);
			lifePos.width = lifePos.height;
			lifePos.x = Screen.width*0.5f - lifePos.width*0.5f;

			// The background is inset from the icon: x moves by 1% of itself, width shrinks 8%, y
			// drops 1% of screen height, and height shrinks 5% (100 becomes 95).
			bgPos = new Rect(lifePos);
			bgPos.x += bgPos.x*0.01f;
			bgPos.width -= bgPos.width*0.08f;
			bgPos.y += 0.01f*Screen.height;
			bgPos.height -= bgPos.height*0.05f;
			bgHgt = bgPos.height;
			bgY = bgPos.y;

			gameplayIcons = UIManager.Instance.uiGameplay;
			bgSprite = gameplayIcons.addSprite("DamageIconBG.png",(int)bgPos.x,(int) bgPos.y);
			// The gauge starts at zero height, so it is empty at full life; PlayerDamaged grows
			// it.
			bgSprite.setSize(bgPos.width, 0);
			bgSprite.zIndex = 20;
			
			//plane life
			planeSprite = gameplayIcons.addSprite("life_icon.png",(int)lifePos.x,(int) lifePos.y);
			planeSprite.setSize(lifePos.width, lifePos.height);
			planeSprite.zIndex = 20;
			
			//amounts text
			uiText = new UIText( UIManager.Instance.uiText,"Arimo", "Arimo_0.png");
			lifeText = uiText.addTextInstance("100%",0,0, lifePos.height*0.01f);
			lifeText.alignMode = UITextAlignMode.Center;
			lifeText.parentUIObject = planeSprite;
			lifeText.positionCenter();
			lifeText.zIndex = -10;
			
			//missile warning
			missileWarning = gameplayIcons.addSprite("warningtemp.png", 0,0);
			missileWarning.setSize(targetDestBottomProp.width, targetDestBottomProp.height);
			missileWarning.positionFromBottom(0.1f);
			missileWarning.hidden = true;
			
			//tablero squad
			rightSquare = gameplayIcons.addSprite("HUD-RECTANGLES.png",0,0);
			// Scale follows screen height, so on a 720-pixel screen each axis is 0.936.
			rightSquare.scale = Screen.height* 0.0013f*Vector3.one;
			rightSquare.positionFromCenter(0,0.2f);
			
			leftSquare = gameplayIcons.addSprite("HUD-RECTANGLES.png",0,0);
			leftSquare.scale = Screen.height*0.0013f*Vector3.one;
			leftSquare.positionFromCenter(0,-0.2f);
			
			//altitude speed
			altitude = uiText.addTextInstance("0.0f",0,0, lifePos.height*0.0085f);
			altitude.alignMode = UITextAlignMode.Right;
			altitude.positionFromCenter(0,0.2f);
			
			speed = uiText.addTextInstance("0.0f",0,0, lifePos.height*0.0085f);
			speed.alignMode = UITextAlignMode.Left;
			speed.positionFromCenter(0,-0.2f);
			
			mover = MoverController.Instance;
			StartCoroutine("UpdateText");


			if (remainingEnemiesObj != null)
				remainingEnemiesObj.SetActive(false);

			// The remaining-enemies check runs 0.2 s after Start rather than in the same frame.
			Invoke("CheckUpdateRemainingTarget", 0.2f);
		}

		/// <summary>
		/// Stops every message coroutine but keeps a constant warning alive by restarting its loop.
		/// showMessage = constant leaves the slot reserved only by that warning. It also re-shows
		/// the HUD and the target bar if one was created.
		/// </summary>
		public void Reset()
		{
			enabled = true;
			StopCoroutine("ShowMessage");
			StopCoroutine("ShowBlinkingMessage");
			StopCoroutine("UpdateText");
			StopCoroutine("ShowConstantWarning");
			if (showMessage && !constant)
				currentSprite.Hide();
			showMessage = constant;

			StartCoroutine("UpdateText");
			if (constant)
				StartCoroutine("ShowConstantWarning");

			HideMissileWarning();
			bgSprite.hidden = false;
			planeSprite.hidden = false;
			lifeText.hidden = false;
			altitude.hidden = false;
			speed.hidden = false;
			leftSquare.hidden = false;
			rightSquare.hidden = false;
			if (tgtLifeShow)
				targetLifeBar.SetActive(true);

			CheckUpdateRemainingTarget();
		}
		#region target life bar
		public void CreateTgtLifeBar(string targetName)
		{
			targetLifeBar.SetActive(true);
			targetLifeBarName.text = targetName;
			tgtLifeShow = true;
		}
		
		public void DefendTargetHit(float normLife)
		{
			targetLifeBarImg.fillAmount = normLife;
		}
		
		public void HideTgtLifebar()
		{
			if (tgtLifeShow)
			{
				targetLifeBar.SetActive(false);
				tgtLifeShow = false;
			}
		}
		#endregion
		
		/// <summary>
		/// Time.deltaTime inside FixedUpdate gives the fixed step, so the background toggles every
		/// 0.25 s of game time while life is low.
		/// </summary>
		void FixedUpdate()
		{
			if (player == null || GameController.Instance.IsPaused)
				return;
			
			if (planeNormLife > 0.35f)
				return;
			
			if (lifeBlinker <= 0)
			{
				lifeBlinker = 0.25f;
				lifeShow = !lifeShow;
					
				bgSprite.hidden = lifeShow;
			}
			lifeBlinker -= Time.deltaTime;
		}
		
		IEnumerator UpdateText()
		{
			while(true)
			{
				altitude.text = "Alt: " + mover.AltitudeFt + " Ft";
				speed.text = mover.SpeedKnots +" kts";
			
				yield return new WaitForSeconds(0.15f);
			}
		}
		
		/// <summary>
		/// Life is clamped to 0..1, tints the gauge from red at 0 to yellow at 1, and fills the
		/// background by the lost share. At life 0.25 with height 95, the background is 95 - 23.75
		/// = 71.25 tall and the text reads 25%.
		/// </summary>
		public void PlayerDamaged()
		{
			planeNormLife = plane.LifeNormalized;
			planeNormLife = planeNormLife >1?1:planeNormLife;
			planeNormLife =planeNormLife<0?0:planeNormLife;
			
			bgColor = Color.Lerp(Color.red,  Color.yellow, planeNormLife);
			bgSprite.color = bgColor;
			
			bgSprite.setSize(bgPos.width, bgPos.height-(bgPos.height*planeNormLife));

			lifeText.text = (int)(planeNormLife*100) + "%";
		}
		
		/// <summary>
		/// Hides the whole HUD, including a constant warning's sprite, but keeps the constant flag.
		/// showMessage stays true in that case, so new messages are refused until
		/// StopConstantWarning or Reset.
		/// </summary>
		public void Disable()
		{
			enabled = false;
			StopCoroutine("ShowMessage");
			StopCoroutine("ShowBlinkingMessage");
			StopCoroutine("ShowConstantWarning");
			if (showMessage)
				currentSprite.Hide();
			showMessage = constant;

			HideMissileWarning();
			bgSprite.hidden = true;
			planeSprite.hidden = true;
			lifeText.hidden = true;
			altitude.hidden = true;
			speed.hidden = true;
			leftSquare.hidden = true;
			rightSquare.hidden = true;
			if (tgtLifeShow)
				targetLifeBar.SetActive(false);
		}
		
		/// <summary>
		/// Altitude and speed text and the two squares stay visible, and a running constant warning
		/// is left alone.
		/// </summary>
		public void HideAllButMoveStats()
		{
			StopCoroutine("ShowMessage");
			StopCoroutine("ShowBlinkingMessage");
			if (showMessage && !constant)
				currentSprite.Hide();
			showMessage = constant;

			bgSprite.hidden = true;
			planeSprite.hidden = true;
			lifeText.hidden = true;
			if (tgtLifeShow)
				targetLifeBar.SetActive(false);
		}
		
		/// <summary>
		/// The kill counter is refreshed even when the message is dropped because the slot is busy.
		/// </summary>
		public void TargetDestroyed()
		{
			UpdateRemainingTarget();
			if (showMessage) return;
			
			showMessage = true;
			
			currentSprite = tgtDestElmnt;
			StartCoroutine("ShowMessage");
		}
		
		public void Warning()
		{
			if (showMessage) return;

				showMessage = true;
				
			currentSprite = warningElmnt;
			StartCoroutine("ShowBlinkingMessage");
		}
		
		/// <summary>
		/// Refused while the HUD is disabled or a constant warning already runs; otherwise it ends
		/// any ordinary message and takes the slot.
		/// </summary>
		public void ConstantWarning()
		{
			if (constant || !enabled) return;
				
				StopCoroutine("ShowMessage");
				StopCoroutine("ShowBlinkingMessage");
				if (showMessage)
					currentSprite.Hide();

				showMessage = true;
				constant = true;

			currentSprite = warningElmnt;
			StartCoroutine("ShowConstantWarning");
		}
		
		/// <summary>
		/// Frees the slot so ordinary messages can show again.
		/// </summary>
		public void StopConstantWarning()
		{
			if(!constant) return;

			StopCoroutine("ShowConstantWarning");
			currentSprite.Hide();
			constant = false;
			showMessage = false;
		}

		/// <summary>
		/// The counter is shown only in campaign mode, outside landing scenes and outside the
		/// tutorial.
		/// </summary>
		void CheckUpdateRemainingTarget()
		{
			if (remainingEnemiesObj == null)
				return;

			bool show =	StateKeeper.Instance.GameMode == StateKeeper.gameMode.CAMPAIGN;
			show = show && !LandingManager.IsLandingScene();
			show = show && !StateKeeper.Instance.isOnTutorial;
			if (show)
			{
				remainingEnemiesObj.SetActive(true);
				UpdateRemainingTarget();
			}
			else
			{
				remainingEnemiesObj.SetActive(false);
			}
		}

		/// <summary>
		/// Updates only when the counter object is active and a current mission exists.
		/// </summary>
		void UpdateRemainingTarget()
		{
			if (remainingEnemiesObj == null || !remainingEnemiesObj.activeInHierarchy)
				return;
			
			if (MissionManager.Instance == null)
				return;
			
			Mission m = MissionManager.Instance.CurrentMission;
			if (m == null)
				return;
			
			remainingEnemiesTxt.text = m.KillsBalanceSpaced;
		}

		public void TargetHit()
		{
		}
		
		public void MissileMissed()
		{

		}
		
		public void NoAmmo()
		{
		}
		
		/// <summary>
		/// Four cycles of 0.5 s on and 0.5 s off take 4 s, after which the slot is released.
		/// </summary>
		IEnumerator ShowBlinkingMessage()
		{
			float animDur = 0.5f;
			
			currentSprite.Show();
			
			for(int i = 0; i < 4; i++)
			{
				currentSprite.Show();
				yield return new WaitForSeconds(animDur);
				currentSprite.Hide();
				yield return new WaitForSeconds(animDur);
			}
			
			currentSprite.Hide();
			showMessage = false;
		}
		
		
		public void ShowMissileWarning()
		{
			StartCoroutine("ShowingMissileWarning");
		}
		
		/// <summary>
		/// Stopping the toggle loop could leave the panel on, so it is forced off.
		/// </summary>
		public void HideMissileWarning()
		{
			StopCoroutine("ShowingMissileWarning");			
			missileWarningPanel.SetActive(false);
		}
		
		/// <summary>
		/// Flips the panel every 0.25 s until HideMissileWarning stops it.
		/// </summary>
		IEnumerator ShowingMissileWarning()
		{
			while (true)
			{
				missileWarningPanel.SetActive(!missileWarningPanel.activeSelf);
				yield return new WaitForSeconds(0.25f);
			}
		}
		
		/// <summary>
		/// Loops until StopConstantWarning, Reset, Disable or ConstantWarning's own callers stop
		/// it, with the same 0.5 s rhythm as the blinking message.
		/// </summary>
		IEnumerator ShowConstantWarning()
		{
			float animDur = 0.5f;
			
			while(true)
			{
				currentSprite.Show();
				yield return new WaitForSeconds(animDur);
				currentSprite.Hide();
				yield return new WaitForSeconds(animDur);
			}
		}
		
		/// <summary>
		/// Holds the sprite for msgDuration, then waits 0.5 s more before freeing the slot, so
		/// back-to-back messages get a gap.
		/// </summary>
		IEnumerator ShowMessage()
		{
			float animDur = 0.5f;
			
				currentSprite.Show();
				yield return new WaitForSeconds(msgDuration);
				currentSprite.Hide();
				
				yield return new WaitForSeconds(animDur);
				showMessage = false;
		}
}
