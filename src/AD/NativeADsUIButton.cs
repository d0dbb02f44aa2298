/*
 * Fills UI Image and Text fields with the shared native ad's icon, headline, body and
 * call-to-action once that ad has loaded. Setup runs on request or from Start, optionally after
 * waitToSetup seconds. If no ad is there yet it fires onLoading and polls every checkInterval
 * seconds until one is. It then fills the fields, fires onShow and registers the objects with the
 * manager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using AD;

namespace AD{
public class NativeADsUIButton : MonoBehaviour
{
    public float checkInterval = 1;
    public Image image;
    public Text headlineTxt;
    public Text bodyTxt;
    public Text callToActionTxt;
    public UnityEvent onShow;
    public UnityEvent onLoading;
    public bool setupOnStart;
    bool waiting;

    public float waitToSetup;

    void Start(){
        if(setupOnStart){
            if(waitToSetup>0){
                Invoke("Setup",waitToSetup);
            }else{
                Setup();
            }

        }
    }

    public void Setup()
    {
        if (!NativeADsManager.Instance.IsLoaded())
        {
            onLoading.Invoke();
            KeepRechecking();
            return;
        }
        SetAssets();
    }

    void SetAssets() {
        onShow.Invoke();
        NativeADsManager manager = NativeADsManager.Instance;

        Texture2D icon = manager.GetIconTexture();
        if (image != null && icon != null)
        {
            // The sprite covers the whole texture with a centred pivot; without an icon the
            // existing sprite is kept.
            image.sprite = Sprite.Create(icon,new Rect(0, 0, icon.width, icon.height), Vector2.one * 0.5f);
            image.gameObject.AddComponent<BoxCollider2D>(); //required to capture event
        }


        // Text gets the manager's string unwrapped; it is null if the manager has no ad at this
        // point.
        string txt = manager.GetHeadlineText();
        if (headlineTxt != null)
        {
            headlineTxt.text = txt;
            headlineTxt.gameObject.AddComponent<BoxCollider2D>();
        }

        string body = manager.GetBodyText();
        if (bodyTxt != null)
        {
            bodyTxt.text = body;
            bodyTxt.gameObject.AddComponent<BoxCollider2D>();
        }

        string call = manager.GetCallToActionText();
        if (callToActionTxt != null)
        {
            callToActionTxt.text = call;
            callToActionTxt.gameObject.AddComponent<BoxCollider2D>();
        }

        // Missing fields are passed as null, and no image objects are given.
        manager.RegisterGameObjects(image != null ? image.gameObject : null, headlineTxt != null ? headlineTxt.gameObject : null,
            bodyTxt != null ? bodyTxt.gameObject : null, callToActionTxt != null ? callToActionTxt.gameObject : null, null);
    }

    public void KeepRechecking(){
        // Cancelling first keeps a second call from starting a second polling loop.
        CancelInvoke("Recheck");
        InvokeRepeating("Recheck",checkInterval,checkInterval);

    }

    /// <summary>
    /// Polling stops before the fields are filled, so assets are set once per Setup.
    /// </summary>
    void Recheck(){
        if(NativeADsManager.Instance.IsLoaded()){
            CancelInvoke("Recheck");
            SetAssets();
        }
    }

  

}
}
