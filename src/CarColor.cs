/*
 * Gives a car model a random one of four textures; Awake gathers them into an array, and Enemy
 * calls SelectColor each time it picks this model.
 */
using UnityEngine;

public class CarColor : MonoBehaviour
{
    public Texture color0;
    public Texture color1;
    public Texture color2;
    public Texture color3;

    private Texture[] textureArray;
	
    void Awake()
    {
        textureArray = new Texture[] {color0, color1, color2, color3};
    }
    public void SelectColor()
    {
        // The integer overload of Random.Range excludes its upper bound, so index is 0 to 3.
        int index = Random.Range(0, 4);
        Texture colorTexture = textureArray[index];

        renderer.material.SetTexture("_MainTex", colorTexture);
    }
}
