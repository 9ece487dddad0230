/*
 * While a Player-tagged collider stays inside this trigger, moves this Rigidbody2D toward it by a
 * fraction of the gap each step.
 */
using UnityEngine;

public class Chaser : MonoBehaviour {

    Vector2 differenceInPos;
    Rigidbody2D rb2d;

    public float moveSpeed = 1f;

	// Use this for initialization
	void Start () {
        rb2d = GetComponent<Rigidbody2D>();
       
	}

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            differenceInPos = collision.transform.position - transform.position;
            // The step is the gap times moveSpeed times deltaTime; for example, a gap of 4 units,
            // speed 1 and a 0.02 s step move it 0.08 units.
            rb2d.MovePosition((Vector2)transform.position + differenceInPos * moveSpeed * Time.deltaTime);
        }
    }
}
