/*
 * Cycles the renderer's normal map through texs, swapping to the next texture each time
 * updateInterval seconds have built up, and wrapping back to the first.
 */
using UnityEngine;

public class AnimatedNormalMap : MonoBehaviour{
    [SerializeField] float updateInterval = 0.3f;
    [SerializeField] Texture[] texs;

    float t;
    int i;
    int texsLength;
    int bumpMapId;
    Material mat;

    void Awake(){
        mat = GetComponent<Renderer>().material;
        texsLength = texs.Length;
        bumpMapId = Shader.PropertyToID("_BumpMap");
    }
	
	void Update(){
        t += Time.deltaTime;
        if(t < updateInterval){ return; }
        t = 0f;
        // With three textures the index runs 1, 2, 0, 1, so the first swap shows texs[1].
        if(i >= texsLength-1){ i = 0; }
        else{ i++; }
        mat.SetTexture(bumpMapId, texs[i]);
	}
}
