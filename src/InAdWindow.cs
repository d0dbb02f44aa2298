/*
 * Shows an in-house promotion as an OnGUI overlay: a tinted full-screen background, a framed area,
 * a picture that opens a store page when tapped, and a close button. Start lays out the rectangles
 * from the screen size and disables the component until Show enables it. Each Show displays the
 * current picture from promos, starts a fade-in and blocks both buttons for 0.45 seconds. Close
 * runs the callback passed to Show and advances to the next picture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InAdWindow : MonoBehaviour
{
    /// <summary>
    /// Static, so the rotation through promos is shared by every window; it wraps to 0 after the
    /// last picture.
    /// </summary>
    private static int picIndex = 0;

    //URLs
    public string siteURL;
    public string playstoreURL;
    public string amazonURL;
    public string itunesURL;
    public string facebookURL;

    //Images
    public Texture areaImage;
    public Texture centerImage;
    public Texture background;
    public Texture[] promos;

    //Sizes
    public float closeBtnProp;
    public float storeBtnProp;
    public float textPropSize;
    public float heigthProp;
    public string msg;

    //Drawables
    public GUIStyle textstyle;

    public Rect txtProp;
    public Rect centerImgProp;
    protected Rect area;
    protected Rect centerImgRct;
    protected Rect btnRct;
    protected Rect txtRct;
    protected Rect bgRct;
    public TouchButton btnStore;
    public TouchButton btnClose;
    public float transitionSpeed;
    public Color bgColor;

    private bool waitingBtn;

    public bool isAmazonBuild;


    private static bool showSelfAd;
    private static GoogleMobileAds.Api.InterstitialAd interstitial;
    private string andAdUnitBanner = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    private string andAdUnitInters = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";

    private string iosAdUnitBanner = "YOUR_IOS_BANNER_AD_UNIT_ID";
    private string iosAdUnitInters = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

    private ChooseController.Callback callback;

    public Color gColor = Color.white;

    private float speed = 1f;

    // Use this for initialization
    void Start()
    {
        SetPosition();
        // A disabled component gets no Update or OnGUI calls, so nothing is drawn until Show.
        enabled = false;
    }
    void SetPosition()
    {
        // background
        bgRct = new Rect(0, 0, Screen.width, Screen.height);
        // AD area
        area = new Rect();
        // Example: on a 1000-pixel-wide screen the area is 850 wide and 850 * heigthProp high, and
        // it starts at x 75, so it is centred both ways.
        float scale = Screen.width * 0.85f; // scale of img on screen
        area.width = scale;
        area.height = scale * heigthProp;
        area.x = Screen.width * 0.5f - scale * 0.5f;
        area.y = Screen.height * 0.5f - area.height * 0.5f;
        // center image
        centerImgRct = new Rect();
        // The rect from PropToRect is treated as relative to the area, so the area's position is
        // added.
        centerImgRct = RectUtility.PropToRect(centerImgProp, area);
        centerImgRct.x += area.x;
        centerImgRct.y += area.y;

        //top close button
        float btnSize = closeBtnProp * 0.01f * Screen.width;
        // closeBtnProp is a percentage of screen width: 10 gives a 100-pixel button on a
        // 1000-pixel-wide screen.
        Rect btnclose = new Rect();
        btnclose.height = btnclose.width = btnSize;
        float margemRight = 0.02f * area.height;

        // The button's centre sits 2% of the area height in from the area's right edge, and its
        // top rises above the area's top by 20% of its size.
        btnclose.x = area.x + area.width - margemRight - btnclose.width * 0.5f;
        btnclose.y = area.y - btnclose.width * 0.2f;
        btnClose.SetRectAndArea(btnclose);
        //onClose event
        btnClose.onExit = Close;

        //CENTER BUTTON
        btnStore.SetRectAndArea(centerImgRct);
        btnStore.onExit = OpenStoreURL;

        ////SET TEXTSTYLE
        //font size percent to Screen.height
        int fontSize = (int)(textPropSize * Screen.height);
        textstyle.fontSize = fontSize;
    }

    public void Show(ChooseController.Callback callback)
    {
        this.callback = callback;

        ShowSelfAd();


    }

    private void ShowSelfAd()
    {
        // promos needs at least one entry, since picIndex indexes it directly.
        centerImage = promos[picIndex];
        enabled = true;
        speed = transitionSpeed;
        gColor.a = 0;
        btnStore.texture = btnStore.onNormal = btnStore.onPressed = centerImage;
        //desabilita btn close
        waitingBtn = true;
        StartCoroutine("WaitingBtn");
    }

    IEnumerator WaitingBtn()
    {
        yield return new WaitForSeconds(0.45f);
         waitingBtn = false;
    }

    void Close()
    {
        // Taps in the 0.45 seconds after Show are ignored.
        if (waitingBtn)
            return;

        enabled = false;
        if (callback != null)
        {
            callback();
        }
        picIndex++;
        if (picIndex >= promos.Length)
        {
            picIndex = 0;
        }

        speed = -transitionSpeed;
        gColor.a = 1f;
    }

    void Update()
    {
        // The fade stops once alpha leaves the 0 to 1 range; after Show it rises by
        // transitionSpeed per second, so transitionSpeed 2 reaches full opacity in about half a
        // second.
        if (gColor.a > 1 || gColor.a < 0)
        {
            return;
        }
        gColor.a += speed * Time.deltaTime;
    }

    void OpenStoreURL()
    {
        if (waitingBtn)
            return;

        string url = siteURL;
        if (isAmazonBuild)
        {
            url = amazonURL;
        }
        else
        {
            url = playstoreURL;
        }
        Application.OpenURL(url);
    }

    void OnGUI()
    {

        // A depth of -100 draws this GUI in front of OnGUI code with a higher depth.
        GUI.depth = -100;
        GUI.color = bgColor;
        //DRAW BACKGROUND
        GUI.DrawTexture(bgRct, background);
        GUI.color = gColor;
        //DRAW AREA
        GUI.DrawTexture(area, areaImage);
        btnClose.CheckAndDrawOnGUI();
        btnStore.CheckAndDrawOnGUI();
        GUI.DrawTexture(btnClose.rect, btnClose.texture);
        // The colour is reset so GUI drawn later is not tinted.
        GUI.color = Color.white;
    }
}
