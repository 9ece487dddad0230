/*
 * On Start, passes skyColorSettings to the SkyBoxColor component on the main camera.
 */
using UnityEngine;

public class SetSkyColors : MonoBehaviour {


    public SkyColorSettings skyColorSettings;

	// Use this for initialization
	void Start () {
        Camera.main.GetComponent<SkyBoxColor>().LoadSkySettings(skyColorSettings);
        
    }
	
}
