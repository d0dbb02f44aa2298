// Stand-in for the FO_IAP side of the WeldaNoIAP billing layer (an outside store service, not rebuilt): the layer is ready at
// once and its recheck restores nothing; the inventory never loads or saves anything of its own.
using UnityEngine;

namespace FO_IAP
{
    public class WeldaNoUIAP_Layer
    {
        static readonly WeldaNoUIAP_Layer instance = new WeldaNoUIAP_Layer();

        WeldaNoUIAP_Layer() { }

        public static WeldaNoUIAP_Layer Instance { get { return instance; } }

        public bool IsInitialized() { return true; }

        /// <summary>No store is reachable, so the recheck finds nothing to restore.</summary>
        public void RecheckItems()
        {
            Debug.Log("WeldaNoIAP stand-in: recheck found nothing (no store).");
        }
    }

    public class WeldaNoIAPInventory
    {
        static readonly WeldaNoIAPInventory instance = new WeldaNoIAPInventory();

        WeldaNoIAPInventory() { }

        public static WeldaNoIAPInventory Instance { get { return instance; } }

        public bool IsLoading { get { return false; } }

        public bool IsSaving { get { return false; } }

        /// <summary>Writes PlayerPrefs, where the wallet is kept; done at once.</summary>
        public void Save() { PlayerPrefs.Save(); }
    }
}
