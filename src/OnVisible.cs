/*
 * Disables this component while its renderer is off-screen, re-enabling when visible.
 */
using UnityEngine;

public class OnVisible : MonoBehaviour
{

    void OnBecameInvisible()
    {
        enabled = false;
    }
    void OnBecameVisible()
    {
        enabled = true;
    }
}
