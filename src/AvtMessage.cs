/*
 * Serializable record for one message, holding its text, tag, icon, audio clip, duration and
 * priority and warning flags, plus a played flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//avt kombat specific
[Serializable]
public class AvtMessage
{
	public enum Icon {AWACS, PILOT, BOEING, SOLDIER, CAPTAIN, CIVIL, HELI_PILOT}

	public string tag;
	public string msg;
	public AvtMessage.Icon icon;
	public AudioClip audio;
	public float duration;
	public bool priorityMsg;
	public bool warningMsg;

	/// <summary>
	/// Starts false on each new instance and is reached through Played.
	/// </summary>
	bool played = false;


	public bool Played {
		get {
			return played;
		}
		set {
			played = value;
		}
	}

	public void CreateText(UIText uiText, Rect textRct){
	}
}
