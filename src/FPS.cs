using UnityEngine;

public class FPS : MonoBehaviour
{
    private GUIText fpsText;
	// Use this for initialization
	void Start ()
    {
        if (!Menu.showFPS)
        {
            gameObject.SetActive(false);
        }
        fpsText = GetComponent<GUIText>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	    fpsText.text = (1f / Time.deltaTime).ToString();
	}
}
