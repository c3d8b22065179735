using UnityEngine;

public class CS_GUITexture : MonoBehaviour {
	
	// Throw away referenced asset Textures when the scene is changed
	// To use, attach this to all GUITextures
	void OnDestroy(){
		GetComponent<GUITexture>().texture = null;
	}
}
