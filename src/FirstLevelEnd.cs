/*
 * Ends the first level once the player has stayed inside this trigger for TimeBeforeTriggered
 * seconds without leaving. It then sets the character's flight state to finished and saves that
 * the first run is done.
 */
using UnityEngine;

public class FirstLevelEnd : MonoBehaviour
{
    public float TimeBeforeTriggered = 2;
    float _t;
    bool _playerIsInTrigger;
    bool _exitTriggered;
    public ParticleSystem _ps;
    private ParticleSystem.EmissionModule _psEmission;

    private void Awake()
    {
        if (_ps != null)
        {
            _psEmission = _ps.emission;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _t = 0;
            _playerIsInTrigger = true;
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (_playerIsInTrigger && collision.CompareTag("Player") && !_exitTriggered)
        {
            _t += Time.deltaTime;
            // Leaving the trigger resets the timer, so the time must be spent in one continuous
            // stay; _exitTriggered makes the finish happen once.
            if(_t >= TimeBeforeTriggered)
            {
                GameManager.gameManager.localCharacter.SetFlightState(FlightControlled.Flight_States.flightFinished);
                _exitTriggered = true;
                SaveFirstRun();
            }
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _t = 0;
            _playerIsInTrigger = false;
        }
    }

    void SaveFirstRun()
    {
        PersistantData.isFirstPlay = false;
        // Writes false under the FirstTimeRun tag of the save path, alongside clearing the
        // in-memory first-play flag.
        string filepath = SaveLoad.GetPath() + "?tag=FirstTimeRun";
        ES2.Save(false, filepath);
    }
}
