/*
 * Scrolls a texture on this object's material by adding vel times frame time to a running offset
 * and applying it every frame.
 */
using UnityEngine;

public class AnimationUV : MonoBehaviour{
    public string texturePropertyName;
    public Vector2 vel;

    Material mat;
    Vector2 offset;

    void Start(){
        mat = GetComponent<Renderer>().material;
    }

    void Update(){
        offset += (vel * Time.deltaTime);
        mat.SetTextureOffset(texturePropertyName, offset);
    }
}
