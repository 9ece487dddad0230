/*
 * Forces a full garbage collection on every frame whose count is a multiple of 60.
 */
using UnityEngine;
using System;

public class GCManager : MonoBehaviour {

    // Update is called once per frame
    void Update () {
        if (Time.frameCount % 60 == 0) {
            System.GC.Collect();
        }
    }


}
