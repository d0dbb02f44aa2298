/*
 * Shows floating score pop-ups and accumulates totals. Scored always adds to the mission total
 * and, while enabled, queues the amount. The first score after an idle period starts the Animating
 * coroutine, which fades the text in. For each queued score it adds the amount to a running sum,
 * shows the sum with a combo multiplier and plays a scale bounce. After the queue empties it waits
 * comboInterval before fading out, and scores that arrive during that wait extend the same combo.
 * The highest multiplier reached is kept for MaxMultiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    static ScoreManager instance;
    public Color textColor;
    public float comboInterval;
    public float textScale;
    public float animDuration;
    public float appearDuration;
    public float messageDuration;
    public Rect positionPerc;
    public Vector3 startAnimScale;
    public Vector3 targetScale;
    Queue<int> waitingToAdd;
    bool showing;
    float lastHit;
    UIText uiText;
    UITextInstance text;
    Vector3 startScale;

    int multiplier;

    int totalScored;
    int totalMissionScored;
    int maxMultiplier;

    public static ScoreManager Instance => instance;
    public int TotalMissionScore => totalMissionScored;
    public int MaxMultiplier => maxMultiplier;

    void Awake()
    {
        // A second ScoreManager destroys its own game object and leaves the first one as the
        // instance.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }


    void Start()
    {
        uiText = new UIText(UIManager.Instance.uiText, "Arimo", "Arimo_0.png");
        text = uiText.addTextInstance(" ", 0, 0, this.textScale * Screen.height * 0.1f, -10);
        text.positionFromCenter(positionPerc.x, positionPerc.y);
        text.color = textColor;
        startScale = text.scale;
        waitingToAdd = new Queue<int>();
        multiplier = 0;
    }

    void FixedUpdate()
    {
        text.textScale = this.textScale * Screen.height * 0.1f;
        text.positionFromCenter(positionPerc.y, positionPerc.x);
    }

    public void Scored(int score)
    {
        totalMissionScored += score;

        // The mission total keeps counting after Disable, but nothing further is queued or shown.
        if (!enabled)
            return;

        waitingToAdd.Enqueue(score);
        if (!showing)
        {
            multiplier = 0;
            StartCoroutine("Animating");
        }
    }


    IEnumerator Animating()
    {
        if (!showing)
        {
            text.text = string.Empty;
            showing = true;
            AppearAnim();
            yield return new WaitForSeconds(appearDuration);
        }
        while (waitingToAdd.Count > 0)
        {
            DequeueScoreText();
            text.scaleFromTo(animDuration, startScale, targetScale, Easing.Elastic.easeIn);
            multiplier++;
            yield return new WaitForSeconds(animDuration);

            if (waitingToAdd.Count == 0)
            {
                yield return new WaitForSeconds(comboInterval);
            }
        }
        text.alphaFromTo(appearDuration, 1, 0, Easing.Circular.easeIn);
        // The multiplier equals the number of scores shown in this combo. Three scores in a row
        // show no suffix, then 2X, then 3X, and leave the multiplier at 3 for this comparison.
        maxMultiplier = multiplier > maxMultiplier ? multiplier : maxMultiplier;
        multiplier = 0;
        totalScored = 0;
        showing = false;
    }

    void AppearAnim()
    {
        text.hidden = false;
        text.alphaFromTo(appearDuration, 0, 1, Easing.Circular.easeIn);
    }


    void DequeueScoreText()
    {
        totalScored += waitingToAdd.Dequeue();
        // The text shows the running sum, not the latest score: queuing 5 and then 10 displays 5
        // and then 15 with 2X, formatted with two decimals by the current culture.
        string txt = "+ $" + totalScored.ToString("N2");

        if (multiplier > 0)
            txt += " " + (multiplier + 1) + "X";

        text.text = txt;
    }

    void ResetValues()
    {

    }

    public void Disable()
    {
        enabled = false;
        // Stopping the coroutine mid-combo leaves showing set, but later Scored calls return
        // before using it because enabled is false.
        StopCoroutine("Animating");
        text.hidden = true;
    }

}
