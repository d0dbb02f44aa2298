/*
 * Component that hands back its inspector-assigned array of plane containers unchanged.
 */
using UnityEngine;

public class AirplanePack : MonoBehaviour {
    public PlaneContainer[] specialMiFreeAirplanes;    
    public PlaneContainer[] getAirplanes()
    {
        return specialMiFreeAirplanes;      
    }
}
