/*
 * Chooses between two quality levels. A choice saved in PlayerPrefs is applied at Start. If none
 * is saved, StartSample measures the frame rate over 128 frames and averages it, saves low below
 * 25 FPS and high otherwise, then applies the matching quality level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DetectQuality : MonoBehaviour {

	private enum QualityNum{
		HIGH = 0,
		LOW,
		UNKNWOUN
	}
	
	private Rect rct;
	private float[] sampledFrames;
	private const int MAX_SAMPLES = 128;
	private QualityNum qual;
	private const int HIGH_Q_INDX = 8;
	private const int LOW_Q_INDX = 7;
	
	private string label = string.Empty;
	
	private float lowFPSlimit = 25;

	void Start () {
		rct = new Rect(10, 100, 100, 50);
		
		// Saved 0 maps to LOW and 1 maps to HIGH; a missing key reads as -1 and leaves the quality
		// unknown, which CheckRightQuality ignores.
		switch(PlayerPrefs.GetInt("Quality", -1)){
			case -1:
				qual = QualityNum.UNKNWOUN;
				break;
			case 0:
				qual = QualityNum.LOW;
				break;
			case 1:
				qual = QualityNum.HIGH;
				break;
		}

		CheckRightQuality();
	}
	
	void CheckRightQuality(){
		switch(qual){
			case QualityNum.HIGH:
				// The level is only changed when it differs from the current one.
				if(QualitySettings.GetQualityLevel() != HIGH_Q_INDX){
					QualitySettings.SetQualityLevel(HIGH_Q_INDX);
				}
				break;
			case QualityNum.LOW:
				if(QualitySettings.GetQualityLevel() != LOW_Q_INDX){
					QualitySettings.SetQualityLevel(LOW_Q_INDX);
				}
				break;
		}
	}
	
	public void StartSample(){
		// Sampling only runs while no choice is saved; once SetQuality stores one, later starts
		// skip it.
		if(qual == QualityNum.UNKNWOUN)StartCoroutine("CalcFPS");
	}
	
	IEnumerator CalcFPS(){
		
		sampledFrames = new float[MAX_SAMPLES];
		
		float count = 0;
		for(int n=0; n<MAX_SAMPLES; n++){
			// Each sample waits one frame and then records 1/deltaTime, so a 0.04 s frame records
			// 25.
			yield return 0;
			count = 1/Time.deltaTime;
			sampledFrames[n] = count;
			label = "FPS: "+count;
		}
		
		SetQuality( CalcMediumFPS() );
	}
	
	void SetQuality(float currentFPS){
		if(currentFPS < lowFPSlimit){
			qual = QualityNum.LOW;
			PlayerPrefs.SetInt("Quality", 0);
		}else{
			qual = QualityNum.HIGH;
			PlayerPrefs.SetInt("Quality", 1);
		}
		
		CheckRightQuality();
	}
	
	float CalcMediumFPS(){
		float value = 0;
		for(int n=0; n<sampledFrames.Length; n++){
			value += sampledFrames[n];
		}
		// This is the plain mean of the per-frame rates, not the frame count divided by the total
		// time.
		return (value / sampledFrames.Length);
	}
}
