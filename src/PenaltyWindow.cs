/*
 * Shows a score penalty as a short animation: it reveals the current score, then the penalty and
 * the reduced score, and after showAnimTime calls Hide. Show activates the object, restarts a
 * running animation and fires onShow. Hide stops the animation and fires onHide, but does not
 * deactivate the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class PenaltyWindow : MonoBehaviour 
{
	public Text currentScoreTxt;
	public Text penaltyTxt;

	public bool hideOnStart;

	private bool _showing;

	public UnityEvent onShow;
	public UnityEvent onHide;

	protected int _currentScore;
	protected int _penalty;

	public float showAnimTime = 3;

	void Start ()
	{
		if (hideOnStart)
			gameObject.SetActive (false);
	}

	public void Show (int currentScore, int penalty)
	{
		_currentScore = currentScore;
		_penalty = penalty;

		Show ();
	}

	public void Show ()
	{
		gameObject.SetActive (true);
		// Stopping a running animation first keeps two copies from updating the texts at once.
		if (_showing)
			StopCoroutine ("ShowAnim");

		_showing = true;
		onShow.Invoke ();
		StartCoroutine ("ShowAnim");

	}

	public void Hide ()
	{
		StopCoroutine ("ShowAnim");
		_showing = false;
		onHide.Invoke ();

	}

	IEnumerator ShowAnim ()
	{
		int scoreAfterPenalty = _currentScore - _penalty;        
		// Clamps at zero, so a score of 50 with a penalty of 80 shows $0.00.
		scoreAfterPenalty = scoreAfterPenalty < 0 ? 0 : scoreAfterPenalty;

		currentScoreTxt.gameObject.SetActive (false);
		penaltyTxt.gameObject.SetActive (false);

		yield return new WaitForSeconds (0.5f);

		// N2 formats with two decimals and group separators for the current culture; for example,
		// 1234 can show as 1,234.00.
		currentScoreTxt.text = "$" + _currentScore.ToString ("N2");
		currentScoreTxt.gameObject.SetActive (true);
		
		yield return new WaitForSeconds (0.5f);

		penaltyTxt.gameObject.SetActive (true);
		penaltyTxt.text = "- $" + _penalty.ToString ("N2");
		currentScoreTxt.text = "$" + scoreAfterPenalty.ToString ("N2");
		
		// Texts stay visible for about one second plus showAnimTime after Show before the window
		// hides them.
		yield return new WaitForSeconds (showAnimTime);

		currentScoreTxt.gameObject.SetActive (false);
		penaltyTxt.gameObject.SetActive (false);        
		
		Hide ();        
	}

}
