using UnityEngine;

public class ApplyShader : MonoBehaviour {
	
	// Use this for initialization
	Material[] thisMaterial;
	string[] shaders;
	void Start () {
		// Shared materials are changed, so every renderer using these materials is affected.
		thisMaterial = GetComponent<Renderer>().sharedMaterials;
		shaders = new string[thisMaterial.Length];
		for (int i = 0; i < thisMaterial.Length; i++) {
			shaders[i] = thisMaterial[i].shader.name;
		}
		// Each material gets its shader again by name, looked up from the shaders loaded at
		// runtime.
		for (int i = 0; i < thisMaterial.Length; i++) {
			thisMaterial[i].shader = Shader.Find( shaders[i] );
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
