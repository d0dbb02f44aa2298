/*
 * Shows queued avatar messages one after another through a single DisplayMessage coroutine:
 * portrait, text and an optional voice clip. Play enqueues messages. A non-priority message is
 * dropped while anything is still queued, and a priority message first clears everything unless a
 * priority message is already showing. StopAll cancels the coroutine, the audio and the queue and
 * fires onHide, so callers can restart from a known state. The first instance becomes the static
 * Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AvatarPlayback : MonoBehaviour {

	static AvatarPlayback instance;
	public static AvatarPlayback Instance {
		get {
			return instance;
		}
	}

	//Create UIToolkits
	UIToolkit uiGameplay;
	UIToolkit uiToolkitText;

	Queue<AvtMessage> messages;
	AvtMessage displayingMsg;
	/// <summary>
	/// True from the moment DisplayMessage starts until its queue drains or StopAll runs; Play
	/// reads it so that it never starts a second coroutine.
	/// </summary>
	bool displaying;

	public Rect imgPropRct;
	public float txtSpace;
	public float txtXSize;

	Rect imgRect;
	Rect textRct;

	AudioSource audios;
	int fontSize;

	List<UISprite> avtIcons;

	public Sprite[] avtSprites;

	public Image avatarImg;

	UIText uiText;
	public Text text;

	public GameObject canvas;

	/// <summary>
	/// onShow is invoked once per message inside DisplayMessage; onHide fires after each message
	/// and also from StopAll.
	/// </summary>
	public UnityEngine.Events.UnityEvent onShow;
	public UnityEngine.Events.UnityEvent onHide;

	// Use this for initialization
	void Awake () {
		// A second instance destroys its own object and leaves the static reference as it is.
		if (instance != null) {
			Destroy (gameObject);
			return;
		}

		instance = this;

		messages = new Queue<AvtMessage> ();
		audios = GetComponent<AudioSource> ();
		CalcRect ();

		uiGameplay = UIManager.Instance.uiGameplay;
		uiToolkitText = UIManager.Instance.uiText;
	}
	
	public void CreateMessage(AvtMessage msg) {
	}

	/// <summary>
	/// Makes the image rect square (width forced to height) and puts the text rect to its right at
	/// image x + image width + txtSpace times image x. For example, image x 20 and height 100 with
	/// txtSpace 0.5 and txtXSize 3 give text x 130 and width 300.
	/// </summary>
	void CalcRect() {
		imgRect = RectUtility.PropToRect(imgPropRct);
		imgRect.width = imgRect.height;
		textRct = new Rect ();
		textRct.x = imgRect.x + imgRect.width + txtSpace*imgRect.x;
		textRct.y = imgRect.y;
		textRct.width = txtXSize*imgRect.width;
		textRct.height = imgRect.height;

		float yRatio = Screen.height/800f;
	}

	public void Play(AvtMessage message) {
		if (enabled == false)
			return;

		// The message already on screen has been dequeued and does not count, so a normal message
		// gets through only when the queue is empty.
		if (messages.Count > 0 && !message.priorityMsg)
			return;

		// A priority message cuts off a normal one; if a priority message is already showing, the
		// new one queues behind it instead.
		if (message.priorityMsg) {
			if (displayingMsg == null || !displayingMsg.priorityMsg) {
				
				StopAll ();
			}
		}

		message.Played = true;
		messages.Enqueue (message);

		// Started by name so that StopAll can stop it with StopCoroutine(string).
		if(!displaying)
			StartCoroutine ("DisplayMessage");
	}

	public void PriorityPlay(AvtMessage message) {
		if (enabled == false)
			return;

		
		// Clears everything unconditionally before Play, so even a priority message on screen is
		// cut off.
		StopAll ();	
		
		Play (message);
	}

	IEnumerator DisplayMessage() {
		displaying = true;

		float animTime = 0.8f;

		// Each message waits half of animTime before its clip, then its duration, then a full
		// animTime before onHide. For example, duration 3 gives 0.4 + 3 + 0.8 = 4.2 seconds.
		while (messages.Count > 0) {
			
			onShow.Invoke();
			
			displayingMsg = messages.Dequeue ();

			displayingMsg.Played = true;

			avatarImg.sprite = CurrentAvatarSprite ();
			text.text = displayingMsg.msg;

			yield return new WaitForSeconds (animTime * 0.5f);


			if (displayingMsg.audio != null) {
				audios.clip = displayingMsg.audio;
				audios.Play ();
			}

			if (displayingMsg.warningMsg) {
				HUD.Instance.Warning ();
			}

			yield return new WaitForSeconds (displayingMsg.duration);

			yield return new WaitForSeconds (animTime *0.5f);


			yield return new WaitForSeconds (animTime*0.5f);
			onHide.Invoke();
		}

		displaying = false;

		yield return 0;
	}

	UISprite CurrentAvatarIcon() {
		if (displayingMsg == null)
			return null;

		switch (displayingMsg.icon) {
		case AvtMessage.Icon.AWACS:
			return avtIcons[0];
		case AvtMessage.Icon.PILOT:
			return avtIcons[1];
		case AvtMessage.Icon.BOEING:
			return avtIcons[2];
		case AvtMessage.Icon.SOLDIER:
			return avtIcons[3];
		case AvtMessage.Icon.CAPTAIN:
			return avtIcons[4];
		case AvtMessage.Icon.CIVIL:
			return avtIcons[5];
		case AvtMessage.Icon.HELI_PILOT:
			return avtIcons[6];
		default:
			return null;
		}
	}

	/// <summary>
	/// Maps the icon to a fixed slot, so avtSprites must hold at least seven entries in the order
	/// AWACS, PILOT, BOEING, SOLDIER, CAPTAIN, CIVIL, HELI_PILOT; any other icon gives null.
	/// </summary>
	Sprite CurrentAvatarSprite() {
		if (displayingMsg == null)
			return null;

		switch (displayingMsg.icon) {
		case AvtMessage.Icon.AWACS:
			return avtSprites[0];
		case AvtMessage.Icon.PILOT:
			return avtSprites[1];
		case AvtMessage.Icon.BOEING:
			return avtSprites[2];
		case AvtMessage.Icon.SOLDIER:
			return avtSprites[3];
		case AvtMessage.Icon.CAPTAIN:
			return avtSprites[4];
		case AvtMessage.Icon.CIVIL:
			return avtSprites[5];
		case AvtMessage.Icon.HELI_PILOT:
			return avtSprites[6];
		default:
			return null;
		}
	}

	public void Disable() {
		StopAll ();	
		
		enabled = false;
	}

	/// <summary>
	/// Fires onHide even when nothing was showing, and resets displaying so that the next Play
	/// starts a fresh coroutine.
	/// </summary>
	public void StopAll() {
		StopCoroutine ("DisplayMessage");

		if (GetComponent<AudioSource> () != null)
			GetComponent<AudioSource> ().Stop ();
		
		messages.Clear ();

		displaying = false;

		onHide.Invoke();
	}

	/// <summary>
	/// Only hides the canvas; it does not stop the coroutine or the audio.
	/// </summary>
	public void OnPause() {
		canvas.SetActive (false);
	}

	public void OnResume() {
		canvas.SetActive (true);
	}

}
