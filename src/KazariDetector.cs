/*
 * Model component that switches the gender-specific decoration objects on or off and assigns the
 * character's main and shared textures to its renderers. It keeps its own references to both
 * textures until unloadKazariTextures drops them.
 */
using UnityEngine;

public class KazariDetector : MonoBehaviour {
	
	public GameObject[] femaleKazariList;
	public GameObject[] maleKazariList;
	
	public GameObject[] mainMaterialHolderList;
	public GameObject[] commonMaterialHolderList;
	
	private Texture mainTexture;
	private Texture commonTexture;
	
	public void setKazari(int gender){
		// Any gender other than 0 gets the female set.
		if(gender == 0){
			foreach(GameObject go in femaleKazariList){
				go.SetActiveRecursively(false);
			}
			foreach(GameObject go in maleKazariList){
				go.SetActiveRecursively(true);
			}
		}else{
			foreach(GameObject go in femaleKazariList){
				go.SetActiveRecursively(true);
			}
			foreach(GameObject go in maleKazariList){
				go.SetActiveRecursively(false);
			}
		}	
	}
	
	public void setMainTexture(Texture texture){
		mainTexture = texture;
		
		foreach(GameObject go in mainMaterialHolderList){
			// The name check is on this component's own object, not on go; a matching model whose
			// renderer has several materials gets the main texture in slot 1, and all others get
			// it in the first material.
			if(gameObject.name.Contains("Model_19") && go.renderer.materials.Length > 1){
				go.renderer.materials[1].mainTexture = texture;
			}else{
				go.renderer.material.mainTexture = texture;
			}
		}
	}
	
	public void setCommonTexture(Texture texture){
		commonTexture = texture;

		foreach(GameObject go in commonMaterialHolderList){
			go.renderer.material.mainTexture = texture;
		}
	}
	
	public void unloadKazariTextures(){
		// Only this component's references are dropped before UnloadUnusedAssets; the renderers'
		// materials still point at the textures.
		if(mainTexture != null){
			mainTexture = null;
		}
		
		if(commonTexture != null){
			commonTexture = null;
		}
		
		Resources.UnloadUnusedAssets();
	}
}
