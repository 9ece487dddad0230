/*
 * Serializable character save record holding a name, which starts empty.
 */
using UnityEngine;
namespace Velsavio.PersistantDataSingleton{
[System.Serializable]
public class CharacterSave {
    public string name;
    public CharacterSave(){
        name = string.Empty;
    }
}

}
