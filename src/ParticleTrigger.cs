/*
 * Each time the player enters its trigger, hides the assigned sprite and emits a 100-particle
 * burst from this object's particle system.
 */
using UnityEngine;

public class ParticleTrigger : MonoBehaviour {

    ParticleSystem ps;
    public SpriteRenderer sp;

	// Use this for initialization
	void Start () {
        ps = GetComponent<ParticleSystem>();
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            sp.enabled = false;
            ps.Emit(100);

        }
    }
}
