/*
 * Holds inspector values only: an int badge, an int array mids and a player ID.
 */
using UnityEngine;

public class TestExtraMission : MonoBehaviour
{
    public int badge;
    public int[] mids; 
    public int playerID;
}
