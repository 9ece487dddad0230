/*
 * When a Player-tagged collider enters the trigger, DOTween rotates PillarToFall's local z to
 * RotateAmount over FallTime with the chosen easing. OnEnable stands the pillar upright again each
 * time this object is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class Trigger_FallingPillar : MonoBehaviour {

    public GameObject PillarToFall;
	public Ease easing;
    public float FallTime = 3f;
    public float RotateAmount = -35;

	void OnEnable() {
		PillarToFall.transform.localRotation = Quaternion.identity;
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
			PillarToFall.transform.DOLocalRotate(new Vector3(0 ,0 , RotateAmount), FallTime).SetEase(easing);
        	}
    }

}
