/*
 * Each frame while the parent flyer is in flight, casts two rays within FX_Distance along UpDown:
 * one straight and one tilted by 0.4 in x. On a hit, the dust object moves to the hit point, and
 * the offset from the parent to that point goes to the parent's top or bottom counter-force field.
 * The tilted ray wins when both hit. Emission starts 0.1 s after a hit and stops when neither ray
 * hits or flight ends. It also stops when the surface is tagged NoEffect.
 */
using UnityEngine;

  public class DustEffect : MonoBehaviour {

    enum CollType { Rock, Grass, Treetop, Obstacle };
    public GameObject ParticleObject;
    public GameObject ParticleObject_Grass;
    public GameObject ParticleObject_Rock;
    public GameObject ParticleObject_Treetops;
    public int UpDown = 1; // Up or down from player
    /// <summary>
    /// A mask of -1 sets every bit, so both rays test all layers.
    /// </summary>
    public LayerMask mask = -1; // everything
    public float FX_Distance = 6f;
    private GameObject activeFX;
    private ParticleSystem particle;
    private ParticleSystem particle_Grass;
    private ParticleSystem particle_Rock;
    private ParticleSystem particle_Treetops;
    public FlightControlled parentObject;
    private ParticleSystem.EmissionModule em;
    private ParticleSystem.EmissionModule em_Grass;
    private ParticleSystem.EmissionModule em_Rock;
    private ParticleSystem.EmissionModule em_Treetops;
    private CollType effectType;
    private bool isOn;

    /// <summary>
    /// Particle systems are cached in Awake. Start then takes their emission modules, which are
    /// handles that write through to each system when enabled is set.
    /// </summary>
    private void Awake() {
      particle = ParticleObject.GetComponent<ParticleSystem>();
      particle_Grass = ParticleObject_Grass.GetComponent<ParticleSystem>();
      particle_Rock = ParticleObject_Rock.GetComponent<ParticleSystem>();
      particle_Treetops = ParticleObject_Treetops.GetComponent<ParticleSystem>();
    }

    // Use this for initialization
    void Start() {
      em = particle.emission;
	  em_Grass = particle_Grass.emission;
      em_Rock = particle_Rock.emission;
      em_Treetops = particle_Treetops.emission;
      DisableEffect();
    }

  // Update is called once per frame
  void Update() {
      if (parentObject.flightState == FlightControlled.Flight_States.flight) {
        // With UpDown 1 the direction is (0.4, 1), about 22 degrees off vertical. Raycast does not
        // require a normalised direction.
        Vector2 cast = new Vector2(.4f, UpDown); // Slight angle
        Vector2 directCast = new Vector2(0f, UpDown);
        RaycastHit2D hit = Physics2D.Raycast(transform.position, cast, FX_Distance, mask);
        RaycastHit2D directHit = Physics2D.Raycast(transform.position, directCast, FX_Distance, mask);

        if (hit.collider != null || directHit.collider != null) {
          float angle = 0f;
          if (hit.collider != null) {
            angle = Vector2.Angle(hit.normal, cast);
            SetType(hit.collider);
            if (activeFX) { // Place effect where hit
              activeFX.transform.position = hit.point;
            }
            // A positive UpDown means this caster looks upward and feeds the top field. For
            // example, parent at (0, 0) and hit at (1, 3) give (1, 3).
            if (UpDown > 0) {
              parentObject.CounterForce_Top = hit.point - (Vector2)parentObject.transform.position;
            } else {
              parentObject.CounterForce_Bottom = hit.point - (Vector2)parentObject.transform.position;
            }
          } else {
            angle = Vector2.Angle(directHit.normal, directCast);
            SetType(directHit.collider);
            if (activeFX) { // Place effect where hit
              activeFX.transform.position = directHit.point;
            }
            if (UpDown > 0) {
              parentObject.CounterForce_Top = directHit.point - (Vector2)parentObject.transform.position;
            } else {
              parentObject.CounterForce_Bottom = directHit.point - (Vector2)parentObject.transform.position;
            }
          }

          // The 0.1 s delay leaves a short gap after a sloped surface is first detected before
          // dust appears.
          if (!isOn && activeFX) { // to ensure angled object has a gap before FX starts playing
            Invoke("EnableEffect", 0.1f);
          }
        } else {
          if (isOn) {
            DisableEffect();
          }
        }
    }  else {
        if (isOn) {
          DisableEffect();
        }
      }

    }

    /// <summary>
    /// NoEffect surfaces clear activeFX, so nothing is placed or started. Any other surface selects
    /// the plain ParticleObject as Obstacle, and this method never picks grass, rock or treetop.
    /// </summary>
    private void SetType(Collider2D coll) {
      if (coll.CompareTag("NoEffect")) {
        if (isOn) {
          DisableEffect();
        }
        activeFX = null;
      }
      else {
        effectType = CollType.Obstacle;
        activeFX = ParticleObject;
      }
    }

  /// <summary>
  /// Clearing all four emissions first means at most one of them runs at a time.
  /// </summary>
  private void EnableEffect() {
      DisableAll();
      isOn = true;
      if (effectType == CollType.Grass) {
        em_Grass.enabled = true;
      } else if (effectType == CollType.Rock) {
        em_Rock.enabled = true;
      } else if (effectType == CollType.Treetop) {
        em_Treetops.enabled = true;
      } else if (effectType == CollType.Obstacle) {
        em.enabled = true;
      }
  }

  private void DisableEffect() {
    isOn = false;
    DisableAll();
  }

  private void DisableAll() {
    em.enabled = false;
    em_Grass.enabled = false;
    em_Rock.enabled = false;
    em_Treetops.enabled = false;
  }
}
