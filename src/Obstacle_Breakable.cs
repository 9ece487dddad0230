/*
 * Obstacle that breaks on a call to Break: it hides its graphic, disables every 2D collider on its
 * object so nothing hits it again, and bursts 100 particles. The colliders are gathered in Start,
 * so Break must come after Start.
 */
using UnityEngine;

public class Obstacle_Breakable : MonoBehaviour
{
    public GameObject Graphic;
    public ParticleSystem BreakEffect;
    private Collider2D[] colliders;

    void Start()
    {
        colliders = GetComponents<Collider2D>();
    }

    public void Break()
    {
        Graphic.SetActive(false);

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
        BreakEffect.Emit(100);
    }
}
