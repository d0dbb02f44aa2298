/*
 * Inspector-set int and float arrays, with getters for the first value or the first three floats
 * as a vector; any missing data reads as zero.
 */
using UnityEngine;

//saves integers or floats, use as a container
public class VarHolder : MonoBehaviour {
	public int[] intVal;
	public float[] floatVal;

	public int getSingleInt(){
		if(intVal == null || intVal.Length == 0){
			return 0;
		}
		return intVal [0];
	}

	public float getSingleFloat(){
		if(floatVal == null || floatVal.Length == 0){
			return 0;
		}
		return floatVal [0];
	}

	public Vector3 getFloatAsVector3(){
		if(floatVal == null || floatVal.Length == 0){
			return Vector3.zero;
		}
		// Missing components become 0; e.g. {2, 5} gives (2, 5, 0).
		if(floatVal.Length < 3){
			if(floatVal.Length == 1){
				return new Vector3(floatVal [0], 0, 0);
			}else if(floatVal.Length == 2){
				return new Vector3(floatVal [0], floatVal[1], 0);
			}
			return Vector3.zero;
		}

		return new Vector3(floatVal [0], floatVal[1], floatVal[2]);
	}
}
