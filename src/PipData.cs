/*
 * A town pilot's record: its name (shown in the building dialogs) and its town data, the object
 * the pilot walks to when it leaves a building. Character holds one; the selected pilot's record
 * is kept in PersistantData.selectedPip.
 */
using UnityEngine;

[System.Serializable]
public class PipData
{
    public string name;
    public TownData pipTownData;

    [System.Serializable]
    public class TownData
    {
        public GameObject targetObject;
    }
}
