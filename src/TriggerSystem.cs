/*
 * Fans one activation out to everything beneath this object. Triggered calls every TriggerChild
 * first and then every UniversalTrigger found under this object, including any on the object
 * itself.
 */
using UnityEngine;

public class TriggerSystem : MonoBehaviour {

    public GameObject Child;
    public GameObject Graphic;

    private TriggerChild[] Childlist;
    private UniversalTrigger[] TriggerList;

    public void Triggered()
    {
        for (int i = 0; i < Childlist.Length; i++)
        {
            Childlist[i].Triggered();
        }

        for (int i = 0; i < TriggerList.Length; i++)
        {
            TriggerList[i].Triggered();
        }
    }

    private void Start()
    {
        Childlist = GetComponentsInChildren<TriggerChild>();
        TriggerList = GetComponentsInChildren<UniversalTrigger>();
    }
}
