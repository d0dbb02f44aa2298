/*
 * Declares a PathFollower subclass that adds no members or behaviour of its own.
 */
using UnityEngine;

public class Boing : PathFollower {
}
