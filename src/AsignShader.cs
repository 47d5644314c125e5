using UnityEngine;

public class AsignShader : MonoBehaviour {
	
	// Use this for initialization
	Material[] thisMaterials;
	string[] shaders;
	void Start () {
		// Shared materials are changed, so every renderer using these materials is affected.
		thisMaterials = GetComponent<Renderer>().sharedMaterials;
		shaders = new string[thisMaterials.Length];
		for (int i = 0; i < thisMaterials.Length; i++) {
			shaders[i] = thisMaterials[i].shader.name;
		}
		// Each material gets its shader again by name, looked up from the shaders loaded at
		// runtime.
		for (int i = 0; i < thisMaterials.Length; i++) {
			thisMaterials[i].shader = Shader.Find( shaders[i] );
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
