/*
 * A locked gate opens when something enters its trigger while GameManager reports the level key.
 * Otherwise the gate jolts. Update brightens the light once the key is held.
 */
using DG.Tweening;
using UnityEngine;

public class GateTrigger : MonoBehaviour
{

    public GameObject GateObject;
    public bool isOpen;
    public SpriteRenderer Light, LockIcon;

	bool _setOpenPossible;

	public float YOffset = 10;

	void Awake()
	{
		Light.DOFade(0, .25f);
		LockIcon.DOFade(0.5f, .25f);

	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isOpen)
        {
			if (GameManager.gameManager.HaveEndLevelKey)
			{
				OpenGate();
			}
			else {
				ShakeGate();
			}

        }
    }

	void Update()
	{
		if (GameManager.gameManager.HaveEndLevelKey && !_setOpenPossible) {
			// Set once, so the brightening fade starts only a single time.
			_setOpenPossible = true;
			Light.DOFade(0.5f, 1f);

		}
	}

    void ShakeGate()
    {
        // Completing the running tween first makes the jump start from the gate's settled
        // position.
        GateObject.transform.DOKill(true);
        GateObject.transform.DOJump(GateObject.transform.position, .5f, 2, .25f);
    }

    public void OpenGate()
    {
        isOpen = true;
    
        LockIcon.DOFade(0, .25f);
        Light.DOFade(1, .25f);
        GateObject.transform.DOKill(true);
        // Raises the gate by YOffset over 2 s.
        GateObject.transform.DOMoveY(GateObject.transform.position.y + YOffset, 2).SetEase(Ease.InOutBounce);
    }

}
