using UnityEngine;

/// <summary>
/// A set of radio messages used in turn (OnTriggerMissile's warnings). CreateMessages fills each
/// message's text from its tag through the current mission, as AvatarSequenceMessage does, and
/// registers it with AvatarPlayback; NextMessage hands them out in turn, starting again after the
/// last.
/// </summary>
[System.Serializable]
public class MessageGroup {

	public AvtMessage[] messages;

	int index;

	public void CreateMessages() {
		index = 0;
		if (messages == null)
			return;

		for (int i = 0; i < messages.Length; i++) {
			AvtMessage message = messages[i];
			if (!string.IsNullOrEmpty(message.tag) && MissionManager.Instance != null && MissionManager.Instance.currentMission != null) {
				message.msg = MissionManager.Instance.currentMission.GetLocalizedMsg(message.tag);
			}
			AvatarPlayback.Instance.CreateMessage(message);
		}
	}

	public AvtMessage NextMessage() {
		if (messages == null || messages.Length == 0)
			return null;

		if (index >= messages.Length)
			index = 0;
		return messages[index++];
	}
}
