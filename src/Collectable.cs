/*
 * Runs one pickup item. It is either a spinning currency coin or a collection root whose
 * Collectable descendants stay hidden until the player touches the root, then appear one at a
 * time. Setup runs once from Awake: it caches renderer and physics state, sorts descendant
 * Collectables by distance so the nearest gets ID 0, and marks them as members of this root. Each
 * member reports its pickup to the root, which counts a completed chain only when IDs arrive in
 * order. The pickup timer is shared by the flicker coroutine and by the public
 * PassedTimeSincePickup, ResetTimer and FreezeTime calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

	/// <summary>
	/// Setup also reads a SpriteRenderer from this same GameObject, so one must be present
	/// alongside these two components.
	/// </summary>
	[RequireComponent(typeof(Rigidbody2D))]
	[RequireComponent(typeof(CircleCollider2D))]
  public class Collectable : MonoBehaviour {
    /// <summary>
    /// Setup replaces the chosen type with Collection on any collection trigger. Of the shown code,
    /// only Currency gets a sprite, a graphic child and physical handling.
    /// </summary>
    public enum CollectableType { All, Purple, Yellow, Blue, Collection, Currency };
    public CollectableType type;

    [Header("Collection")]
    public bool IsCollectionTrigger = false;
    [HideInInspector]
    public int CollectableID = 0;
    [HideInInspector]
    public bool IsPartOfCollection = false;
    [HideInInspector]
    public Collectable CollectionRoot;
    [HideInInspector]
    public bool isFinalCollected = false;

    public bool IsChain = true; // if false it will not check for collection completion
	  public bool PlacedInStage = false;
	  public float IntervalBetweenSpawn = 0.025f;

    /// <summary>
    /// Base trigger radius. SetPhysical halves it to 2.5 for currency and cuts it to 1 for other
    /// types.
    /// </summary>
    private float collRadius = 5.0f;
    private bool targetReached = false; // Checks when it reaches the target
    private float LifeTimeBeforeReset = 5f;
    /// <summary>
    /// Counts members already shown by EnableNext. This is separate from nextChildInRange, which
    /// counts in-order pickups.
    /// </summary>
    private int childToEnable = 0; // Collection spawning
    private int nextChildInRange = 0;
    private GameObject thisObject;

    private Collectable tempCollectable;
    public bool isCollected = false; // To check inside the function for having been collected once
    private List<Collectable> collectableChildren; // list for spawning 
    private Transform[] children;
    private Vector3 startScale;
    private Vector3 startPos;
    private CircleCollider2D _coll;
    public Rigidbody2D rb2d;
    private SpriteRenderer sp;
    private Sequence collectSquence;
    private Sequence moveNextTargetSequence;
    private Vector3 endRot;
    // "Magnetic"
    private Transform target;
    private Color originalColor;
    private Color blendableColor;
    /// <summary>
    /// Restarted by Collect and advanced both by FlickerTime and by PassedTimeSincePickup.
    /// </summary>
    private float timeSincePickup = 0f;
    public GameObject childGraphic; // Child of the collectable
    public SpriteRenderer sp_child;
    private bool FinishedSetup = false;
    private bool isFlickerOn = false;
    private Vector3 targetPosition;
    private bool freezeTime;

  private void Awake() {
    Setup();
  }

    public void Setup() { 
      // Lets callers invoke Setup before Awake without building the graphic child or sorting
      // children twice.
      if (FinishedSetup) { return; }

      sp = GetComponent<SpriteRenderer>();
      originalColor = sp.color;
      blendableColor = sp.color;
      // The base sprite sits at order 10, so the graphic child created at order 100 draws above
      // it.
      sp.sortingLayerName = "GameAssets";
      sp.sortingOrder = 10;
      blendableColor.a = 0.25f;
      thisObject = sp.gameObject;
      SetupColliders();
      startScale = transform.localScale;
      startPos = transform.position;
      isCollected = false;
      collectableChildren = new List<Collectable>();
      FindCollectableChildren();
      if (collectableChildren.Count > 0) { SetAllCollectableChildren(); }
      // DisableCollection runs before type becomes Collection, and SetType afterwards sees
      // Collection, so a trigger gets no graphic child.
      if (IsCollectionTrigger) {
        DisableCollection();
        type = CollectableType.Collection;
      }

      SetType();
      if (childGraphic != null) { SetAnimation(); }
      // Apply physical state if outside the obstacle course
      if (type == CollectableType.Currency) {
        if (!PlacedInStage) { SetPhysical(true); }
      }
      FinishedSetup = true;
    }

    private void SetAnimation() {
      endRot = new Vector3(0, 0, 360f); 
      // Passing true completes and then kills earlier tweens, so repeated calls from
      // ResetCollectable do not stack spins.
      childGraphic.transform.DOKill(true);
      childGraphic.transform.rotation = Quaternion.identity;
      // The int overload of Random.Range excludes its maximum, so a full turn takes 3 to 9 seconds
      // and each scale half-cycle takes 1 to 3 seconds. A loop count of -1 repeats forever.
      childGraphic.transform.DOLocalRotate(endRot, Random.Range(3, 10), RotateMode.FastBeyond360)
      .SetEase(Ease.InOutBack)
      .SetLoops(-1);
      childGraphic.transform.DOScale(1.2f, Random.Range(1, 4))
      .SetEase(Ease.InOutBack)
      .SetLoops(-1, LoopType.Yoyo);
    }

  private void SetType() {
    switch (type) {
      case (CollectableType.Currency):
      sp.sprite = GameManager.gameManager.Collectable_Currency;
      CreateGraphicChild();
      break;
    }
  }

    private void CreateGraphicChild() {
      // The root's own sprite is disabled, so only this child is visible, and it is what
      // SetAnimation spins and scales.
      childGraphic = new GameObject();
      childGraphic.transform.parent = transform;
      childGraphic.transform.localPosition = Vector3.zero;
      sp_child = childGraphic.AddComponent<SpriteRenderer>();
      sp_child.sprite = sp.sprite;
      sp_child.material = sp.material;
      sp_child.sortingLayerName = "GameAssets";
      sp_child.sortingOrder = 100;
      sp.enabled = false;
    }

    public void SetupColliders() {
      if (_coll == null) { _coll = GetComponent<CircleCollider2D>(); }
      if (_coll == null) { _coll = gameObject.AddComponent<CircleCollider2D>(); }
      if (rb2d == null) { rb2d = GetComponent<Rigidbody2D>(); }
      if (rb2d == null) { rb2d = gameObject.AddComponent<Rigidbody2D>(); }
      _coll.radius = collRadius;
      // The body stays kinematic until SetPhysical(true) switches it to dynamic.
      rb2d.isKinematic = true;
      rb2d.simulated = true;
    }

    private void FindCollectableChildren() { // Finds all child components and sorts them
      // The result also contains this object's own Transform, which the check below skips.
      // Inactive descendants are left out by default.
      children = gameObject.GetComponentsInChildren<Transform>();
      for (int i = 0; i < children.Length; i++) {
        if (children[i] != transform) {
          tempCollectable = children[i].GetComponent<Collectable>();
          if (tempCollectable) {
            collectableChildren.Add(children[i].GetComponent<Collectable>());
          }
        }
      }
     
     SortChildren();
    }

    private void SortChildren() { // List with all children
      // Sorts by ascending distance from the root. List.Sort is not stable, so members at equal
      // distance may take either order.
      collectableChildren.Sort((Collectable a, Collectable b) => Vector2.Distance(transform.position, a.transform.position).CompareTo(Vector2.Distance(transform.position, b.transform.position)));
    }

    private void SetAllCollectableChildren() { // Set up id and parent for children
      IsCollectionTrigger = true;
      for (int i = 0; i < collectableChildren.Count; i++) {
        tempCollectable = collectableChildren[i];
        tempCollectable.IsPartOfCollection = true;
        tempCollectable.CollectableID = i;
        tempCollectable.CollectionRoot = this;
        // Members follow the root's IsChain setting, so one inspector flag controls whether the
        // whole group reports pickups.
        tempCollectable.IsChain = IsChain;
        tempCollectable.transform.DOKill(false); // Kill running tweens
      }
      nextChildInRange = 0;
    }

    /// <summary>
    /// Only Currency objects are actually activated or deactivated. Other types stay active and
    /// only gain or lose collider and simulation.
    /// </summary>
    public void EnableDisableCollectable(bool isOn) { // Deactivate/Recycle
      if (isOn) {
        _coll.enabled = true;
        rb2d.simulated = true;
        rb2d.angularVelocity = 0f;
        rb2d.velocity = Vector2.zero;
        rb2d.rotation = 0f;
        if (type == CollectableType.Currency) { gameObject.SetActive(true); }
      }
      else {
        rb2d.angularVelocity = 0f;
        rb2d.velocity = Vector2.zero;
        rb2d.rotation = 0f;
        _coll.enabled = false;
        rb2d.simulated = false;
        if (type == CollectableType.Currency) { gameObject.SetActive(false); }
      }
    }

    void OnTriggerEnter2D(Collider2D coll) { // Player contact with collider
      if (coll.CompareTag("Player")) {
        if (!coll.CompareTag("FX_Dust")) { CollectLogic(); }
      }
    }

    void OnCollisionEnter2D(Collision2D coll) { // Player contact with collider
      if (coll.gameObject.CompareTag("Player")) {
        if (!coll.gameObject.CompareTag("FX_Dust")) {
          // Switching the collider to a trigger lets the player pass through after the first
          // physical contact.
          _coll.isTrigger = true; CollectLogic();
        }
      }
    }

    private void CollectLogic() {
      if (childGraphic != null) { childGraphic.transform.DOKill(false); }
      // isCollected makes the trigger branch run only on the first touch until ResetCollectable
      // clears it.
      if (IsCollectionTrigger && !isCollected) {
        isCollected = true;
        Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.chainStart);
        EnableCollection();
        SpriteRenderer sp = GetComponent<SpriteRenderer>();
        if (sp) { sp.enabled = false; }
      } else if (!isCollected && (type == CollectableType.Currency)) {
        Singleton<Currency>.Instance.AddSoftCurrency(1);
        // _coll lives on this same object, so the target is this collectable's own transform.
        target = _coll.transform;
        Collect();
        GameManager.gameManager.fx_Manager.FX_Placement("FX_Pickup", transform.position);
        GameManager.gameManager.CollectedSoftCurrency(1);
      }
    }

    private void Collect() {
      Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.collectablePickup);
      Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.collectableEffect);
      isFlickerOn = false;
      // Stops any running MoveBackToStart or FlickerTime, so picking a coin up mid-flicker ends
      // its reset countdown.
      StopAllCoroutines();
      originalColor.a = 1f;
	    sp_child.color = originalColor;
      if (childGraphic != null)  {
        childGraphic.transform.DOComplete(false);
        childGraphic.transform.DOKill(false);
        childGraphic.transform.rotation = Quaternion.identity;
        childGraphic.transform.localRotation = Quaternion.identity;
      }
      isCollected = true;
      targetReached = false;
       
      // For currency this deactivates the whole GameObject.
      EnableDisableCollectable(false);
      
      if (IsPartOfCollection && IsChain) {
        // The root only counts this pickup if it is the next ID in sequence.
        CollectionRoot.Collection_ItemCollected(CollectableID);
      }
      timeSincePickup = 0f;
    }

    /// <summary>
    /// Tweens the body toward the target over 1 s and waits until it is within 2 units. The 1 s
    /// fallback ends the wait even if it never gets that close.
    /// </summary>
    private IEnumerator MoveToTarget() { // Magnetically move to target position
      targetReached = false;
      float t = 0; // Time spent
	    rb2d.DOMove(target.position, 1, false);
      while (!targetReached) {
        t += Time.deltaTime;
        if (Vector3.Distance(transform.position, target.position) < 2f) {
          targetReached = true;
        }
        if (!targetReached) {
          if (t > 1f) { // Fail safe, can't get stuck
            targetReached = true;
          }
        }
        yield return 0;
      } 
      if (childGraphic != null)  {
        childGraphic.transform.Rotate(Vector3.zero);
        childGraphic.transform.localRotation = Quaternion.identity;
      }
      yield break;
    }

    /// <summary>
    /// The body is thrown opposite to a tenth of the force plus a random spread. For example, force
    /// (20, 0) gives an x velocity of -2 plus a value between -5 and 5.
    /// </summary>
    private IEnumerator MoveBackToStart(Vector2 force) { // Try to reset itself into the start position
      targetReached = false;
      SetPhysical(true);
      rb2d.velocity = new Vector2(-force.x * 0.1f + Random.Range(-5f, 5f), -force.y * 0.1f + Random.Range(-5f, 5f));
      yield return new WaitForSeconds(0.5f);
      // FlickerTime runs as its own coroutine, so it keeps going after this one finishes.
      StartCoroutine(FlickerTime());
      yield return new WaitForSeconds(1f);
      yield break;
    }

    private IEnumerator FlickerTime() { // Timer for resetting, a little flashing
      // Clearing both flags lets the player catch the coin again while it flickers.
      isFinalCollected = false;
      isCollected = false;
      float tProgress = 0f;
      
      isFlickerOn = true;
      while (timeSincePickup < LifeTimeBeforeReset) {
        timeSincePickup += Time.deltaTime;
		    // At 2.5 s the ratio is 2 and sin(1 - 6) is about 0.96, so the sprite is near the
		    // 0.25-alpha colour. At 4 s, sin(1 - 15) is about -0.99, and Color.Lerp clamps that to
		    // the original colour.
		    tProgress = LifeTimeBeforeReset / (LifeTimeBeforeReset - timeSincePickup);
		    tProgress = Mathf.Sin(1f - tProgress*3);
        sp_child.color = Color.Lerp(originalColor, blendableColor, tProgress);
		
		    yield return 0;
      }
    
      yield return new WaitForSeconds(0.1f);
      // targetPosition holds the start position set by ReturnToStartPosition, and ResetCollectable
      // snaps the object there afterwards anyway.
      rb2d.DOMove(targetPosition, 1, false);
      yield return new WaitForSeconds(1f);
      ResetCollectable();
      yield break;
    }

    public void Collection_ItemCollected(int _id) { // Updates items collected in a row
      // With four members, IDs 0, 1, 2, 3 in that order raise the counter to 4 and complete the
      // chain. If 1 comes before 0, ID 1 is never counted, and the counter stops short until
      // ResetCollectable.
      if (_id == nextChildInRange) {
        nextChildInRange++;
        if (nextChildInRange == collectableChildren.Count) {
          GameManager.gameManager.activeFlightData.ChainCompleted++;
        }
      }
    }

    public void Disable() { // Recycle
      transform.localScale = startScale;
      rb2d.simulated = false;
      this.gameObject.SetActive(false);
      if (sp_child != null) { sp_child.gameObject.SetActive(false); }
    }

    private void DisableCollection() { // Set children inactive
      for (int i = 0; i < collectableChildren.Count; i++) {
        collectableChildren[i].Disable();
      }
      // Restarting at 0 makes the next EnableNext pass begin with the nearest member again.
      childToEnable = 0;
    }

    private void EnableCollection() { // Set logic in check, spawn children
      EnableNext();
    }

    private void SetSequence() { // Tween spawning children
      // Tweens the member's graphic from scale 2 down to its current scale in 0.05 s, then calls
      // EnableNext when done.
      if (collectableChildren[childToEnable].childGraphic != null) {
        collectSquence = DOTween.Sequence()
          .Append(collectableChildren[childToEnable].childGraphic.transform.DOScale(2f, 0.05f).From());
          collectSquence.OnComplete(EnableNext);
      }
    }

    private void EnableNext() { // Set correct logic
      if (childToEnable < collectableChildren.Count) {
        collectableChildren[childToEnable].thisObject.SetActive(true);
        if (collectableChildren[childToEnable].sp_child != null) { collectableChildren[childToEnable].sp_child.gameObject.SetActive(true); }
        if (collectableChildren[childToEnable].childGraphic != null) {
          collectableChildren[childToEnable].childGraphic.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        collectableChildren[childToEnable].SetupColliders();
        childToEnable++;
        // Invoke looks the method up by name, so renaming EnableNext breaks the chain of calls.
        // With ten members and the default 0.025 s interval, all of them appear within about a
        // quarter second.
        Invoke("EnableNext", IntervalBetweenSpawn);
    }
    }

    public void FreezeTime(bool on) {
      freezeTime = on;
    }

    public void ResetTimer() {
      timeSincePickup = 0f;
    }

    public bool PassedTimeSincePickup() {
      // Advances by one frame's delta on each call, so it measures real time only if called once
      // per frame.
      if (!freezeTime) { timeSincePickup += Time.deltaTime; }
      // A coin that is finally collected never reports expiry, however long the timer runs.
      if (!isFinalCollected) {
        if (timeSincePickup >= LifeTimeBeforeReset) { return true; }
      }

      return false;
    }

    public void Collected() {
      isFinalCollected = true;
      Disable();
    }

    public void ReturnToStartPosition(Vector2 force) { // Resets to start
      this.gameObject.SetActive(true);
      StopAllCoroutines();
      Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.collectableFlyAway);
      target = null;
      // Sets the point that FlickerTime tweens back to before ResetCollectable runs.
      targetPosition = startPos;
      StartCoroutine(MoveBackToStart(force));
    }

    public void ResetCollectable() { // Resets to start
      isCollected = false;
      isFinalCollected = false;
      SetPhysical(false);
      StopAllCoroutines();
      transform.position = startPos;
      transform.localScale = startScale;
      transform.localRotation = Quaternion.Euler(0, 0, 0);
      originalColor.a = 1f;
	    if (sp_child != null) { sp_child.color = originalColor; }
      timeSincePickup = 0f;
      if (childGraphic != null) { SetAnimation(); }
      EnableDisableCollectable(true);
      // Each member is reset first and then hidden again, and the in-order counter restarts for a
      // new attempt.
      if (IsCollectionTrigger) {
        for (int i = 0; i < collectableChildren.Count; i++) { collectableChildren[i].ResetCollectable(); }
        DisableCollection();
        nextChildInRange = 0;
      }
    }

    public void SetPhysical(bool isPhysical) {
      if (isPhysical) {
        // Physical mode moves the object to layer 0 with a smaller solid collider. Non-physical
        // mode uses layer 18 with the full-size trigger.
        this.gameObject.layer = 0;
        if (type == CollectableType.Currency) {
          // Currency gets radius 2.5 and gravity scale 0.5, which is the falling state also used
          // by uncollected coins outside the stage.
          _coll.radius = collRadius / 2;
          rb2d.gravityScale = 0.5f;
        } else {
          _coll.radius = collRadius/5;
        }
        _coll.enabled = true;
        _coll.isTrigger = false;
        rb2d.bodyType = RigidbodyType2D.Dynamic;
        rb2d.simulated = true;
        rb2d.isKinematic = false;
        rb2d.rotation = 0f;
        originalColor.a = 1f;
	      sp_child.color = originalColor;
      }
      else {
        this.gameObject.layer = 18;
        _coll.isTrigger = true;
        _coll.radius = collRadius;
        _coll.enabled = true;
        rb2d.bodyType = RigidbodyType2D.Kinematic;
        rb2d.isKinematic = true;
      }
    }

  }
