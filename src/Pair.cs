/*
 * Serializable generic holder of two public values of independent types.
 */
using UnityEngine;
using System;

[Serializable]
public class Pair<T1, T2>{
	public T1 first;
	public T2 second;
}
