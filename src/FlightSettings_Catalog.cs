/*
 * An empty asset type that can be created from the asset menu but holds no data or behavior.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PIP Games/Flightsettings_Cataloge")]
public class FlightSettings_Catalog : ScriptableObject
{

}
