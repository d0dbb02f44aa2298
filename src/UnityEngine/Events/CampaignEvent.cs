/*
 * Serializable UnityEvent with a Campaign argument, so it can be set up in the inspector.
 */
using UnityEngine;

namespace UnityEngine.Events {
    [System.Serializable]
    public class CampaignEvent : UnityEvent<Campaign> { }
}
