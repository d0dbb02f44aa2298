/*
 * Component pairing an airplane with an integer requisites array, set in the inspector.
 */
using UnityEngine;

public class PlaneContainer : MonoBehaviour {
    public Airplane airplane;
    public int[] requisites;
}
