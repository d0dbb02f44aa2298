/*
 * A MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class GamePadButtoms : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
