/*
 * Runs a bubble pad through a touch-driven state machine in which every change goes through
 * SwitchState, which starts DOTween scale, fade and move tweens and toggles
 * ObjectToEnableOnTrigger. A player touch on the ground sends the pad toward _target, and that
 * move's completion puts it in Air. Entering Air starts keepActive, which after UpTime seconds
 * sends the pad back to startPos and then to Ground. A touch while in Air collects it instead, and
 * nothing leaves Collected.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class GP_GroundBubble : MonoBehaviour {
	public enum States {
		Ground,
		GroundToAir,
		Air,
		AirToGround,
		Collected
	}

	public States _currentState;
	private Vector3 startPos;
	public float UpPosition = 25f;
	public float UpTime = 1f;
	public float UpScale = 1.5f;
	public float TransferUpScale = 0.5f;
	public float TimeToUp = 1f;
	private Coroutine _keepactive;
	[SerializeField]
	private Vector3 startScale;
	private SpriteRenderer sp;
	public bool IsLethal;
	public bool IsReward;
    public GameObject _target;
	public GameObject ObjectToEnableOnTrigger;

	// Use this for initialization
	void Start () {
		// Captured once; AirToGround and Collected move back to this position.
		startPos = transform.position;
        startScale = transform.localScale;
		sp = this.GetComponent <SpriteRenderer>();
	}
	private void SwitchState(States _newState) {
		// Repeated requests for the current state return early, so running tweens are not
		// restarted.
		if (_newState == _currentState)
			return;
		
		switch (_newState) {
			case States.Ground:
			
				if(ObjectToEnableOnTrigger != null)
					ObjectToEnableOnTrigger.SetActive(false);
				
				// DOScale with a float scales all axes uniformly, e.g. a start scale of (2,1,1)
				// tweens to (2,2,2).
				transform.DOScale(startScale.x, .25f);
				sp.DOFade (.75f, .15f);
				break;
			case States.GroundToAir:
			
				if(ObjectToEnableOnTrigger != null)
					ObjectToEnableOnTrigger.SetActive(false);
				

				transform.DOScale(startScale.x * TransferUpScale, .25f);
				sp.DOFade(.5f, .15f);
				// Until this completes the state stays GroundToAir, which the trigger ignores.
				transform.DOMove(_target.transform.position, TimeToUp).SetEase(Ease.OutBack).OnComplete(()=> {
							SwitchState(States.Air);
				});
				break;
			case States.Air:
                if(ObjectToEnableOnTrigger != null)
                    ObjectToEnableOnTrigger.SetActive(true);
				transform.DOScale(startScale.x * UpScale, .1f).SetEase(Ease.InOutBounce);
				sp.DOFade(1f, .15f);
				// Stopping any earlier timer first means only one runs at a time.
				if(_keepactive != null)
					StopCoroutine(_keepactive);
				_keepactive = StartCoroutine(keepActive());
				break;
			case States.AirToGround:
				if(ObjectToEnableOnTrigger != null)
					ObjectToEnableOnTrigger.SetActive(false);
				transform.DOScale(startScale.x, .25f);
				sp.DOFade(.5f, .15f);
				transform.DOMove(startPos, .25f).SetEase(Ease.OutBounce).OnComplete(()=> {
					SwitchState(States.Ground);
					
				});
				
				break;
			case States.Collected:
							if(ObjectToEnableOnTrigger != null)
					ObjectToEnableOnTrigger.SetActive(false);

				transform.DOScale(startScale.x * .5f, .15f);

				sp.DOFade(0f, 1f);

				// No OnComplete here, so the pad stays in Collected.
				transform.DOMove(startPos, .25f).SetEase(Ease.OutBounce) ;


				if(IsReward)
				{
				
							
				}
				
				

				break;
			default:
				break;
		}

		// Set after the tweens start; their OnComplete callbacks run later and see this state.
		_currentState = _newState;
	}


	private void OnTriggerEnter2D(Collider2D collision) {
		if (collision.CompareTag("Player") ) {


			if(_currentState == States.Ground)
				SwitchState(States.GroundToAir);


			else if(_currentState == States.Air){
				SwitchState(States.Collected);
				
			}
		}
	}

	private IEnumerator keepActive(){
		float _t = 0f;
		while(_t < UpTime) {
			_t += Time.deltaTime;
			yield return null;
		}

                 
		// If the pad was collected meanwhile, it stays collected.
		if(_currentState == States.Air)      
			SwitchState(States.AirToGround);     
	}
}
