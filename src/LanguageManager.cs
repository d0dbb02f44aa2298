using System;

/// <summary>
/// Knows which languages need characters that the game's bitmap fonts lack.
/// </summary>
public class LanguageManager {

	private static LanguageManager instance;

	public static LanguageManager Instance {
		get { return instance ?? (instance = new LanguageManager ()); }
	}

	static readonly string[] specialCharLangs = { "ru-RU", "ja-JP", "ko-KR", "zh-CN", "zh-TW", "ar-SA" };

	public bool DoesCurrLangUseSpecalChars () {
		return Array.IndexOf (specialCharLangs, StateKeeper.Instance.lang) >= 0;
	}
}
