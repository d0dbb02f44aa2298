/*
 * Singleton that briefly whitens the ambient light and fog. Flash sets flashTime to 1, and Update
 * lowers it by speed per second while blending both colors from white back toward the values read
 * at Start, restoring them exactly once flashTime reaches zero.
 */
using UnityEngine;

public class FlashFogAmbLight : MonoBehaviour {
	
	private static FlashFogAmbLight instance;
	public float speed;
	
	private Color origAmbLight;
	private Color origFog;
	private float flashTime;
	private bool flash;
	
	public static FlashFogAmbLight Instance{ 
		get{ return instance; }
	}
	
	void Awake(){
		if(instance != null){
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	

	void Start () {
		origFog = RenderSettings.fogColor;
		origAmbLight = RenderSettings.ambientLight;
	}

	void Update () {
		if(flash){
			
			if(flashTime > 0){
				// With speed 2 the flash fades out in half a second.
				flashTime -= speed * Time.deltaTime;
				RenderSettings.ambientLight = Color.Lerp(origAmbLight, Color.white, flashTime);
				RenderSettings.fogColor = Color.Lerp(origFog, Color.white, flashTime);
			}else{
				RenderSettings.ambientLight = origAmbLight;
				RenderSettings.fogColor = origFog;
				flash = false;
			}

		}
	}
	
	public void Flash(){
		flashTime = 1;
		flash = true;
	}
}
