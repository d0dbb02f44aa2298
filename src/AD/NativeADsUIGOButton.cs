/*
 * Shows a native ad in world space through SpriteRenderer and TextMesh fields, wrapping text to
 * fixed character widths and picking a landscape image for the main picture. Setup hides the
 * object when WeldaNoIAP.HasNoADS reports true, unless ignoreNoAdsIAP is set. Otherwise it uses
 * the shared NativeADsManager or adds a private one fed with the shared manager's AdInfo. Until
 * that manager has an ad it fires onLoading and polls every checkInterval seconds. SetAssets then
 * fills the fields, registers the objects with the manager and fires onContentChanged.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using AD;

namespace AD{
public class NativeADsUIGOButton : MonoBehaviour
{
    public float checkInterval = 1;
    public SpriteRenderer image;
    public SpriteRenderer adChoiceIcon;
    public SpriteRenderer[] images;
    public TextMesh headlineTxt;
    public TextMesh bodyTxt;
    public TextMesh callToActionTxt;
    public UnityEvent onShow;
    public UnityEvent onLoading;
    public UnityEvent onContentChanged;
    public bool setupOnStart;
    public bool ignoreNoAdsIAP;
    bool waiting;
    public float waitToSetup;


    /// <summary>
    /// When true, Environment.NewLine sequences in the headline and body become spaces before
    /// wrapping.
    /// </summary>
    public bool removeLineBreaks = true;
    public bool useSingletonManager;
    public bool runTests;
    [TextArea]
    public string testBodyText;
    [TextArea]
    public string testHeadlineText;

    /// <summary>
    /// Image scaling reference: a texture baseRes pixels high is scaled to baseScale, and other
    /// heights scale inversely (see SetImageTextures).
    /// </summary>
    public float baseRes = 256;
    public float baseScale = 60;
    /// <summary>
    /// Maximum line lengths in characters passed to WrapString, the first for headline and
    /// call-to-action, the second for the body.
    /// </summary>
    public int wrappingCharCount = 32;
    public int wrappingBodyCharCount = 60;

    NativeADsManager _manager;
    /// <summary>
    /// Objects handed to RegisterGameObjects as the ad's images; null when there were no textures
    /// or no renderers.
    /// </summary>
    List<GameObject> _imageObjects;

    void Start(){
        if(setupOnStart){
            if(waitToSetup>0){
                Invoke("Setup",waitToSetup);
            }else{
                Setup();
            }

        }
    }

    /// <summary>
    /// Same no-ads check as Setup, but this also re-activates the object when ads are allowed.
    /// </summary>
    public void ActivateIfCan(){
        if(!ignoreNoAdsIAP && WeldaNoIAP.HasNoADS()){
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
    }

    void TestText(){
        onShow.Invoke();
        bodyTxt.text = WrapString(testBodyText,wrappingBodyCharCount);;
        headlineTxt.text = WrapString(testHeadlineText,wrappingCharCount);
        onContentChanged.Invoke();
    }

    /// <summary>
    /// A private manager component is added only once, but Setup and Load run on every call; Load
    /// keeps an ad that is already stored.
    /// </summary>
    void SetupManager(){
        if(useSingletonManager){
            _manager = NativeADsManager.Instance;
        }else{
            // A private manager reuses the singleton's AdInfo; Setup waits until the singleton has it.
            if(_manager == null) _manager = gameObject.AddComponent<NativeADsManager>(); 
            _manager.Setup(NativeADsManager.Instance.AdInfo);
            _manager.Load();

        }

    }

    public void Setup()
    {

        if (!ignoreNoAdsIAP &&WeldaNoIAP.HasNoADS()){
            gameObject.SetActive(false);
            return;
        }

        // Invoke reschedules the whole method, so the no-ads check is repeated on each retry.
        if (!useSingletonManager && NativeADsManager.Instance.AdInfo == null){
            Invoke("Setup", checkInterval);
            return;
        }
        SetupManager();
        // From here on _manager is set, which Recheck and SetAssets rely on.
        if (!_manager.IsLoaded()){
            onLoading.Invoke();
            KeepRechecking();
            return;
        }
        
        SetAssets();
    }

    void SetAssets() {
        onShow.Invoke();

        Texture2D icon = _manager.GetIconTexture();
        if (image != null && icon != null)
        {
            image.sprite = Sprite.Create(icon,new Rect(0, 0, icon.width, icon.height), Vector2.one * 0.5f);
            image.gameObject.AddComponent<BoxCollider2D>(); //required to capture event
        }

        Texture2D adChoice = _manager.GetAdChoicesLogoTexture();

        if (adChoiceIcon != null && adChoice != null)
        {
            adChoiceIcon.sprite = Sprite.Create(adChoice,new Rect(0, 0, adChoice.width, adChoice.height), Vector2.one * 0.5f);
        }

        string txt = WrapString(_manager.GetHeadlineText(), wrappingCharCount, removeLineBreaks);
        
        if (headlineTxt != null)
        {
            headlineTxt.text = txt;
            headlineTxt.gameObject.AddComponent<BoxCollider2D>();
        }

        string body = WrapString(_manager.GetBodyText(), wrappingBodyCharCount, removeLineBreaks);
        if (bodyTxt != null)
        {
            bodyTxt.text = body;
            bodyTxt.gameObject.AddComponent<BoxCollider2D>();
        }

        // The call-to-action is wrapped with its line breaks kept, whatever removeLineBreaks says.
        string call = WrapString(_manager.GetCallToActionText(), wrappingCharCount);
        if (callToActionTxt != null)
        {
            callToActionTxt.text = call;
            callToActionTxt.gameObject.AddComponent<BoxCollider2D>();
        }

        // When the ad has no images, the icon alone becomes the image list, so the main picture
        // still shows something; with neither, SetImageTextures sets _imageObjects to null.
        List<Texture2D> textures = _manager.GetImageTextures();

        if (textures == null || textures.Count==0)
        {
            if(icon != null)
            {
                textures = new List<Texture2D>();
                textures.Add(icon);
            }
        }

        SetImageTextures(textures);                
        // A null slot or _imageObjects is not registered.
        _manager.RegisterGameObjects(
            image != null ? image.gameObject : null,
            headlineTxt != null ? headlineTxt.gameObject : null,
            bodyTxt != null ? bodyTxt.gameObject : null,
            callToActionTxt != null ? callToActionTxt.gameObject : null, 
            _imageObjects);
        onContentChanged.Invoke();
    }
    

    /// <summary>
    /// Only images[0] is filled, with the first texture that is not taller than it is wide;
    /// portrait textures are skipped, and if all of them are portrait _imageObjects stays an empty
    /// list, not null.
    /// </summary>
    void SetImageTextures(List<Texture2D> textures)
    {
        if (textures == null || 
        textures.Count == 0 || 
        images == null || 
        images.Length == 0)
        {
            _imageObjects = null;
            return;
        }

        _imageObjects = new List<GameObject>();
        
        int i;
        for (i = 0; i < textures.Count; i++)
        {
            if(textures[i].width < textures[i].height){
                continue;
            }
            images[0].sprite = Sprite.Create(
                textures[i],
                new Rect(0, 0, 
                textures[i].width, 
                textures[i].height), 
                Vector2.one * 0.5f);
            // Example: with baseScale 60 and baseRes 256, a 512-pixel-high texture gives 60 * 0.5
            // = 30, applied on every axis from the height.
            float scaleX = baseScale*(baseRes / textures[i].width);
            float scaleY = baseScale*(baseRes / textures[i].height);
            images[0].transform.localScale = Vector3.one*scaleY;
            images[0].gameObject.AddComponent<BoxCollider2D>();
            // The renderer is activated here, so it can stay hidden until a usable image arrives.
            images[0].gameObject.SetActive(true);
            _imageObjects.Add(images[0].gameObject);            
            break;
        }
    }

    public void KeepRechecking(){
        CancelInvoke("Recheck");
        InvokeRepeating("Recheck",checkInterval,checkInterval);

    }

    void Recheck(){
        if(_manager.IsLoaded()){
            CancelInvoke("Recheck");
            SetAssets();
        }
    }





   /// <summary>
   /// Greedy word wrap on single spaces: a word joins the current line while line length + 1 + word
   /// length stays within charCount, otherwise the line ends with Environment.NewLine. Example with
   /// charCount 7 and "one two three": "one two" is exactly 7, adding "three" would make 13, so the
   /// result is "one two", a newline, then "three". A word longer than charCount stays whole on its
   /// own line, and null or empty input gives an empty string.
   /// </summary>
   string WrapString(string text, int charCount, bool removeLineBreaks = false)
   {
       if (string.IsNullOrEmpty(text))
       {
           return string.Empty;
       } 

       string paragraphs = string.Empty;
       string currentParagraph = string.Empty;
    

        if(removeLineBreaks){
            text = text.Replace(System.Environment.NewLine," ");
        }
        
        string[] words = text.Split(new char[]{ ' '});
        for (int i = 0; i < words.Length; i++)
        {
           // The empty check lets the first word of each line through without a break, even if it
           // alone exceeds charCount.
           if (currentParagraph != string.Empty && currentParagraph.Length + 1 + words[i].Length > charCount) 
           {
             paragraphs += currentParagraph + System.Environment.NewLine;
             currentParagraph = words[i];
           }
           else currentParagraph += (currentParagraph == string.Empty ? "" : " ") + words[i];
        }
        if(currentParagraph!=string.Empty){
            if(paragraphs==string.Empty){
                paragraphs = currentParagraph;
            }else{
                paragraphs+=currentParagraph;
            }
        }
        return paragraphs;
   }

}
}
