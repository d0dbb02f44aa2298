using UnityEngine;

/// <summary>
/// Rects given in percent of the screen (or of another rect) turned into pixels.
/// </summary>
public static class RectUtility {

	public static Rect PropToRect (Rect prop) {
		return PropToRect (prop, new Rect (0, 0, Screen.width, Screen.height));
	}

	public static Rect PropToRect (Rect prop, Rect area) {
		return new Rect (area.x + prop.x * area.width / 100f, area.y + prop.y * area.height / 100f,
			prop.width * area.width / 100f, prop.height * area.height / 100f);
	}
}
