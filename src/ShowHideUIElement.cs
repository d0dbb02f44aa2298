/*
 * Fades a set of UI elements between startColor and endColor through a colour function chosen once
 * at setup. That function either tints CanvasRenderers or sets Graphic colours, and also Outline
 * effect colours when checkForOutlines is on. Show applies t 0, which is startColor, Hide applies
 * t 1, which is endColor, and SetFloat lets an animation set any value in between. Setup runs in
 * Awake or on the first Show or Hide, whichever comes first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

public class ShowHideUIElement : IUIShowHide
{
    public bool checkForOutlines;
    public bool showOnStart;
    public bool useCanvasRenderer;

    public Color startColor = new Color(0, 0, 0, 0);
    public Color endColor = Color.white;

    public Color outlineStartColor = new Color(0, 0, 0, 0);
    public Color outlineEndColor = Color.black;

    public Graphic[] graphics;
    public CanvasRenderer[] canvasRenderers;

    public UnityEvent onShow;
    public UnityEvent onHide;

    protected List<Outline> outlines;

    protected Action<float> setColorFunction;

    void Awake()
    {
        SetupFunction();
    }

    void Start()
    {
        if (showOnStart)
        {
            Show();
        }
    }

    /// <summary>
    /// Show and Hide also call SetupFunction, so they work before Awake has run, and this flag
    /// keeps the outline scan from repeating.
    /// </summary>
    protected bool setupDone;
    private void SetupFunction()
    {
        if (setupDone)
        {
            return;
        }
        setupDone = true;
        // The choice is fixed at setup, so changing useCanvasRenderer or checkForOutlines
        // afterwards has no effect on which function runs.
        if (useCanvasRenderer)
        {
            setColorFunction = SetCanvasRenderersColor;
        }
        else
        {
            setColorFunction = SetGraphicsColor;
            if (checkForOutlines)
            {
                CheckOutlines();
            }
        }
    }

    public override void Show()
    {
        SetupFunction();
        setColorFunction(0);
        onShow.Invoke();
    }

    public override void Hide()
    {
        SetupFunction();
        setColorFunction(1);
        onHide.Invoke();
    }

    /// <summary>
    /// Unlike Show and Hide, this calls setColorFunction without setup, so setup must already have
    /// run.
    /// </summary>
    public void SetFloat(float t)
    {
        setColorFunction(t);
    }

    #region Canvas Renderers
    private void SetCanvasRenderersColor(float t)
    {
        // Every renderer gets the same colour. With the default colours, t 0.5 gives (0.5, 0.5,
        // 0.5, 0.5).
        for (int g = 0; g < canvasRenderers.Length; g++)
        {
            canvasRenderers[g].SetColor(Color.Lerp(startColor, endColor, t));
        }
    }
    #endregion

    #region Graphics
    private void SetGraphicsColor(float t)
    {
        SetElementsColor(Color.Lerp(startColor, endColor, t));
        if (checkForOutlines)
        {
            // Outline colours fade on the same t as the graphics, from outlineStartColor to
            // outlineEndColor.
            SetOutlineColor(Color.Lerp(outlineStartColor, outlineEndColor, t));
        }
    }

    private void SetElementsColor(Color color)
    {
        for (int i = 0; i < graphics.Length; i++)
        {
            graphics[i].color = color;
        }
    }


    #endregion

    #region Outlines

    /// <summary>
    /// Collects only the Outline components found on the listed graphics. ShowOutlines,
    /// HideOutlines and SetOutlineColor work on this list.
    /// </summary>
    void CheckOutlines()
    {
        outlines = new List<Outline>();
        for (int i = 0; i < graphics.Length; i++)
        {
            Outline outline = graphics[i].GetComponent<Outline>();
            if (outline != null)
            {
                outlines.Add(outline);
            }
        }
    }

    public void ShowOutlines()
    {
        foreach (Outline outline in outlines)
        {
            outline.enabled = true;
        }
    }

    public void HideOutlines()
    {
        foreach (Outline outline in outlines)
        {
            outline.enabled = false;
        }
    }

    public void SetOutlineColor(Color color)
    {
        foreach (Outline outline in outlines)
        {
            outline.effectColor = color;
        }
    }
    #endregion
}
