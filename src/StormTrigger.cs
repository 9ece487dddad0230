/*
 * Once per instance, when an object tagged Player enters its 2D trigger, raises the shared thunder
 * storm if SetOn is true and lowers it otherwise.
 */
using UnityEngine;

public class StormTrigger : MonoBehaviour { 

    public bool UseCustomLightSettings = false;
    private bool _isTriggered = false;
    public bool SetOn = true;


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            if(_isTriggered == false)
            {
                _isTriggered = true;

                if(SetOn)
                {
                    // Only the raising path touches ignoreLighting, and only to set it true;
                    // nothing here sets it back.
                    if (UseCustomLightSettings)
                        GameManager.gameManager.thunderStorm.ignoreLighting = true;

                    GameManager.gameManager.thunderStorm.IncreaseStorm(true);
                }
                else
                {
                    GameManager.gameManager.thunderStorm.DecreaseStorm(true);
                }
            }
        }
    }
}
