/*
 * Serializable pairing of an airplane with an integer array of requisites.
 */
using UnityEngine;

[System.Serializable]
public class AirplaneContainer {
    public Airplane airplane;
    public int[] requisites;
}
