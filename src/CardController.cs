/*
 * Drives one card in the player's hand through a small state machine. Init places it at a spawn
 * point, and Activate starts a delay after which it joins the hand. A finger press lifts it to a
 * pickup spot, and an upward swipe past pickupLockDistanceY lets it follow the finger. Release
 * over the drop area plays it, while release elsewhere sends it back. The input handlers and
 * tweens only change target fields (positionDest, rotationDest, rotationMoving), and LateUpdate
 * eases the transform toward them every frame; PlayIt runs the same pick-and-drop path with no
 * finger.
 */
using System;
using System.Collections;
using DG.Tweening;
using Lean.Touch;
using UnityEngine;

/// <summary>COntroller for the card in the hand</summary>
public class CardController : MonoBehaviour
{
    /// <summary>
    /// Lifecycle of the card: spawnDelay becomes hand after Activate's delay; hand or
    /// returningToHand becomes picked on finger down; picked becomes moving after the upward swipe,
    /// and moving falls back to picked below the moving plane border; release gives discard over
    /// the drop area, otherwise returningToHand, which becomes hand once the card is close enough.
    /// </summary>
    public enum State
    {
        spawnDelay,
        hand,
        picked,
        moving,
        returningToHand,
        discard,
    }

    public Card card { get; private set; }
    /// <summary>
    /// Only this class sets it; LateUpdate, the finger handlers and the coroutines all branch on
    /// it.
    /// </summary>
    public State state { get; private set; }

    /// <summary>Card type</summary>
    public Card.Type type;
    /// <summary>How smoothly this object moves to its target position.</summary>
    [Tooltip("How smoothly this object moves to its target position")]
    public float Dampening = 8f;
    /// <summary>How smoothly this object rotates to its target position.</summary>
    [Tooltip("How smoothly this object rotates to its target position")]
    public float angularDampening = 2f;
    /// <summary>How smoothly this object moves (card pickup).</summary>
    [Tooltip("How smoothly this object moves (card pickup)")]
    public float pickupDampening = 12f;
    /// <summary>How smoothly this object moves (card move mode).</summary>
    [Tooltip("How smoothly this object moves (card move mode)")]
    public float movingDampening = 15f;

    /// <summary>Card layer in the hand</summary>
    public string handLayerName;
    /// <summary>Card layer in the pickup</summary>
    public string pickedLayerName;
    /// <summary>distance between touch point and a card</summary>
    [Tooltip("distance between touch point and a card")]
    public Vector3 moveOffset;
    /// <summary>Minimal vertical swipe distance to start moving (world units)</summary>
    [Tooltip("Minimal vertical swipe distance to start moving (world units)")]
    public float pickupLockDistanceY;
    /// <summary>Card position offset on pickup (in fan direction</summary>
    [Tooltip("Card position offset on pickup (in fan direction")]
    public float pickupOffset;
    /// <summary>Movement tilt max angle</summary>
    [Tooltip("Movement tilt max angle")]
    public float movingTiltMax = 25f;
    /// <summary>Movement tilt factor</summary>
    [Tooltip("Movement tilt factor")]
    public float movingTiltFactor = 70f;
    /// <summary>From what distance the card begins to tilt (screen)</summary>
    [Tooltip("From what distance the card begins to tilt (screen)")]
    public float movingTiltDistanceMin = 20f;
    /// <summary>
    /// This stores the layers we want the raycast to hit (make sure this GameObject's layer is included!)
    /// </summary>
    [Tooltip("This stores the layers we want the raycast to hit (make sure this GameObject's layer is included!")]
    public LayerMask LayerMask = Physics.DefaultRaycastLayers;

    /// <summary>The camera the translation will be calculated using (default = MainCamera)</summary>
    [Tooltip("The camera the translation will be calculated using (default = MainCamera)")]
    public Camera Camera;
    /// <summary>GameObject with appearance</summary>
    public GameObject cardAvatar;
    /// <summary>Avatar animator conmponent</summary>
    public Animator animator;
    /// <summary>Avatar layout component</summary>
    public CardAvatarLayout cardLayout;
    /// <summary>The card will lock on tghis position on pickup stage</summary>
    public GameObject PickupDefaultPosition;
    /// <summary>Callback for card pickup</summary>
    public Action<Card> onCardPickup;
    /// <summary>Callback called on card play</summary>
    public Action<Card> onCardPlayed;
    /// <summary>effect of fade upon drop</summary>
    public float DropFadeDelay = 0.1f;
    public float DropFadeTime = 0.8f;
    public Ease DropFadeEase = Ease.OutQuad;
    public float DropMovePlaneDistance;
    [Header("Drop vfx appearance")]
    public GameObject CardDropVfxPrefab;
    public float DropMoveDuration = 0.7f;
    public float DropMoveDelay = 0.1f;
    /// <summary>offset to buiding centre (in pix)</summary>
    [Tooltip("offset to buiding centre (in pix)")]
    public float DropBuildingOffsetY;
    public Ease DropMoveEase = Ease.InSine;


    /// <summary>Time of delay to auto pick up card</summary>
    [Header("Auto movement params")]
    public float AutoDropDelay = 1.9f;
    /// <summary>Time of pick up animation</summary>
    public float AutoDropMovingTime = 1.2f;
    public Ease AutoDropMovingEase = Ease.OutQuad;
    /// <summary>Time of pick up animation</summary>
    public float AutoPickupMovingTime = 1f;
    /// <summary>Time of pick up animation</summary>
    public float AutoPickupRotationTime = 1.4f;
    /// <summary>Tilt angle on pick up</summary>
    public float AutoPickupTilt = 38f;
    public Ease AutoPickupEase = Ease.OutExpo;

    /// <summary>minimum distance square to switch state returning->hand</summary>
    [Tooltip("minimum distance square to switch state returning->hand")]
    public float returningToHandMinDistSqr = 10f;
    /// <summary>Points in cards container to move the card in hard discard mode</summary>
    [Header("Card removal params")]
    public Vector3 RemovalFromHandPositionOffset;
    public Vector2 RemovalFromHandRotationAngleMinMax;
    public Vector2 RemovalFromHandDelayMinMax;
    public Vector2 RemovalFromHandTimeMinMax;
    public Ease RemovalFromHandEase;

    /// <summary>Locked cards are in show mode</summary>
    public bool IsLocked { get; private set; }

    /// <summary>
    /// Seconds SpawnDelaying waits before the card joins the hand; stored by Init and used by
    /// Activate.
    /// </summary>
    float spawnDelay;
    bool isHidden;
    /// <summary>
    /// The finger that picked the card, or null for an automatic pickup or after release;
    /// OnFingerSet and OnFingerUp ignore every other finger.
    /// </summary>
    LeanFinger swipingFinger;
    Vector3 pickupDirectionNormalized;
    /// <summary>
    /// Built in Init with normal (0,0,-1) and distance DropMovePlaneDistance, which is the plane z
    /// = DropMovePlaneDistance (for 5, z = 5); DropVfx maps the building slot onto it.
    /// </summary>
    Plane dropPlane;
    /// <summary>
    /// Target position the transform glides toward in LateUpdate; input handlers and tweens write
    /// this instead of the transform.
    /// </summary>
    Vector3 positionDest;
    /// <summary>
    /// Resting spot in the hand, restored by BackToHand and used as the base for the pickup offset.
    /// </summary>
    Vector3 positionDefault;
    Quaternion rotationDefault;
    Quaternion rotationDest;
    /// <summary>
    /// Tilt used while moving; LateUpdate copies it into rotationDest every frame in that state.
    /// </summary>
    Quaternion rotationMoving;
    int animIsPickedHash = Animator.StringToHash("isPicked");
    TouchPlane pickupPlane;
    TouchPlane movingPlane;
    Collider dropArea;

    /// <summary>
    /// Point on the pickup plane where the finger was at pickup; PickupFingerSet measures the
    /// upward swipe from it, and it is not reset when the card falls back from moving to picked.
    /// </summary>
    Vector3 PickupFingerPosition;

    // Methods-
    public void Init(Card card, Transform spawnTransform, Vector3 positionInHand, float rotationInHandZdeg, Vector3 pickupDirectionNormalized, int orderInLayer, 
        TouchPlane movingPlane, TouchPlane pickupPlane, Collider dropArea, bool isHidden, float spawnDelay)
    {
        // The transform starts at the spawn transform while the destinations point at the hand
        // slot, so once the state leaves spawnDelay LateUpdate glides the card from spawn into the
        // hand.
        type = card.type;
        this.card = card;
        IsLocked = false;
        this.spawnDelay = spawnDelay;

        this.pickupDirectionNormalized = pickupDirectionNormalized;
        this.movingPlane = movingPlane;
        this.pickupPlane = pickupPlane; 
        this.dropArea = dropArea;
        dropPlane = new Plane(new Vector3(0, 0, -1f), DropMovePlaneDistance);

        positionDefault = positionDest = positionInHand;
        transform.position = spawnTransform.position;

        rotationDefault = rotationDest = Quaternion.Euler(0, 0, rotationInHandZdeg);
        transform.rotation = spawnTransform.rotation;

        // Flip must run after rotationDefault is set, since it composes a 180 degree Y turn into
        // rotationDefault and rotationDest as well as into the current transform.
        if (isHidden)
        {
            Flip();
            this.isHidden = true;
        }

        // set avatar
        cardAvatar.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer;
        cardAvatar.GetComponent<SpriteRenderer>().sprite = CardsConfig.instance.GetAssetsInfo(card.type).Face;
        cardLayout.Setup(card, orderInLayer);

        // LateUpdate does nothing in spawnDelay, so the card holds at the spawn transform until
        // the delay ends.
        state = State.spawnDelay;
    }

    /// <summary>
    /// Acts only while the state is spawnDelay, so calling it once the card is in the hand does
    /// nothing.
    /// </summary>
    public void Activate()
    {
        if (state == State.spawnDelay)
        {
            StartCoroutine(SpawnDelaying(spawnDelay));
        }
    }

    public void SetLocked(bool isLocked)
    {
        IsLocked = isLocked;
        cardLayout.SetLocked(isLocked);
    }

    /// <summary>
    /// Unlike the glide set up by Init, this snaps the transform, the resting spot and the target
    /// together, so the card jumps without animation.
    /// </summary>
    public void SetPosition(Vector3 positionInHand, int orderInLayer)
    {
        cardAvatar.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer;
        transform.position = positionDefault = positionDest = positionInHand;
        cardLayout.ChangeOrderInLayer(orderInLayer);
    }

    public int GetOrderInLayer()
    {
        return cardAvatar.GetComponent<SpriteRenderer>().sortingOrder;
    }

    /// <summary>Returns TRUE if the input hit this sprite (spesified ray interception)</summary>
    public bool RaycastTest(Ray ray)
    {
        // RaycastAll returns every hit rather than the nearest, so a card behind overlapping ones
        // still reports a hit when the ray passes through its avatar collider.
        var hits = Physics.RaycastAll(ray, float.PositiveInfinity, LayerMask);

        foreach (var hit in hits)
        {
            if (hit.collider.gameObject == this.cardAvatar)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>Card animation while playing at start screen</summary>
    public void PlayIt()
    {
        // Pickup with no finger runs AutoPickup and puts the card in moving; AutoMoving then drops
        // it after AutoDropDelay seconds.
        Pickup();
        StartCoroutine(AutoMoving(AutoDropDelay));
    }

    /// <summary>Move a card out of container (hard remove)</summary>
    public void RemoveFromHandAnim()
    {
        // Delay, duration and angle are each picked between the x (min) and y (max) of their
        // vectors; a delay range of (0, 0.3) gives a value from 0 to 0.3 seconds.
        var delay = UnityEngine.Random.Range(RemovalFromHandDelayMinMax.x, RemovalFromHandDelayMinMax.y);
        var time = UnityEngine.Random.Range(RemovalFromHandTimeMinMax.x, RemovalFromHandTimeMinMax.y);
        var endVal = positionDest + RemovalFromHandPositionOffset;

        // The tween moves the target, not the transform, so LateUpdate still smooths the motion.
        DOTween.To(() => positionDest, x => positionDest = x, endVal, time)
            .SetEase(RemovalFromHandEase).SetDelay(delay);

        float angle = UnityEngine.Random.Range(RemovalFromHandRotationAngleMinMax.x, RemovalFromHandRotationAngleMinMax.y);
        Vector3 rot = new Vector3();

        // Keeps the 180 degree Y turn of a face-down card so the tween does not turn it face up.
        if (isHidden)
        {
            rot.y = 180;
        }

        rot.z = angle;

        // With a Vector3 end value, DOTween's Quaternion tween treats it as Euler angles.
        DOTween.To(() => rotationDest, x => rotationDest = x, rot, time)
            .SetDelay(delay).SetEase(RemovalFromHandEase);  
    }

    public void Pickup(LeanFinger finger = null)
    {
        // A null finger means an automatic pickup as used by PlayIt.
        swipingFinger = finger;

        onCardPickup(this.card);

        PickupPrepare();

        if (finger != null)
        {
            // Baseline for the upward swipe check in PickupFingerSet.
            PickupFingerPosition = GetTouchPosition(pickupPlane, finger);
        } else
        {
            PickupFingerPosition = new Vector3(0,0,0);
            // No finger will drive the card, so it is tweened to the reveal position and put
            // straight into moving.
            AutoPickup();
            state = State.moving;
        }

        AudioManager.Instance.CardPick.Play();
    }

    public void BackToHand()
    {
        animator.SetBool(animIsPickedHash, false);
        positionDest = positionDefault;
        rotationDest = rotationDefault;
        // Restores the hand sorting layer that PickupPrepare replaced with pickedLayerName.
        cardAvatar.GetComponent<SpriteRenderer>().sortingLayerID = SortingLayer.NameToID(handLayerName);
        cardLayout.BackToHand();

        // LateUpdate turns this into hand once the card is within returningToHandMinDistSqr of its
        // slot; until then a new finger down can still pick it.
        state = State.returningToHand;
    }

    public void OnFingerSet(LeanFinger finger)
    {
        if (IsLocked) return;

        // Only the finger that picked the card may steer it.
        if (finger != swipingFinger)
        {
            return;
        }

        if (state == State.picked)
        {
            PickupFingerSet(finger);
            return;
        }

        if (state == State.moving)
        {
            MovingFingerSet(finger);
            return;
        }
    }

    public void OnFingerDown(LeanFinger finger)
    {
        if (IsLocked) return;

        // Cards in picked, moving, discard or spawnDelay ignore presses, so a held card is not
        // picked a second time.
        if (state == State.hand || state == State.returningToHand )
        {
            Pickup(finger);
        }
    }

    public void OnFingerUp(LeanFinger finger)
    {
        // The finger is cleared before the lock check, so a locked card also loses its finger
        // here.
        if (finger == swipingFinger)
        {
            swipingFinger = null;
        }
        else
        {
            // Another finger's release leaves the held card where it is.
            return;
        }

        if (IsLocked) return;

        if (state == State.picked || state == State.moving) {
            var ray = finger.GetRay();

            // Plays the card only if the release ray hits the dropArea collider anywhere along its
            // length; any other release returns it to the hand.
            var hits = Physics.RaycastAll(ray, float.PositiveInfinity, LayerMask);

            foreach (var hit in hits)
            {
                if (hit.collider == dropArea)
                {
                    Drop();
                    return;
                }
            }

            BackToHand();
        }
    }

    /// <summary>Flips the card face</summary>
    void Flip()
    {
        // Toggles rather than sets, so two calls restore the face-up state.
        isHidden = !isHidden;
        transform.Rotate(0, -180, 0);
        rotationDest = rotationDefault = rotationDefault * Quaternion.Euler(0, -180, 0);
    }

    /// <summary>Card pickup out of the hand</summary>
    private void PickupPrepare()
    {
        // Offsets the hand slot along the fan direction, then projects that point onto the pickup
        // plane along the card camera's line of sight, so the card sits on that plane in the same
        // on-screen direction from the camera.
        positionDest = positionDefault + pickupDirectionNormalized * pickupOffset;

        Ray r = new Ray();
        r.origin = CamerasManager.instance.cameraCards.transform.position;
        r.direction = positionDest - r.origin;
        r.direction.Normalize();

        float d = 0;

        // If the ray misses the plane, the unprojected offset point is kept.
        if (pickupPlane.Plane.Raycast(r, out d))
        {
            positionDest = r.GetPoint(d);
        }

        cardAvatar.GetComponent<SpriteRenderer>().sortingLayerID = SortingLayer.NameToID(pickedLayerName);
        cardLayout.Pickup();
        // Clears any moving tilt; this also runs when a moving card drops back below the border.
        rotationDest = rotationDefault;
        state = State.picked;
        animator.SetBool(animIsPickedHash, true);
    }

    /// <summary>Start moving the card (when it passes pickup line). It no longer can be returned to hand.</summary>
    void MovingStart(LeanFinger finger)
    {
        // Starts the tilt from the current target rotation so entering moving does not jump.
        rotationMoving = rotationDest;
        // moveOffset keeps the card apart from the finger point on the moving plane.
        positionDest = GetTouchPosition(movingPlane, finger) + moveOffset;
        cardLayout.MovingStart();
        state = State.moving;
    }

    /// <summary>Drop the card on the buildings area</summary>
    void Drop()
    {
        // Discard schedules destruction before the effects start, and the played callback runs
        // last.
        Discard();
        AudioManager.Instance.CardDrop.Play();
        AudioManager.Instance.BuildingSpawn.Play();
        DropVfx();
        onCardPlayed(this.card);
    }

    /// <summary>Vfx for card drop down on the table</summary>
    void DropVfx()
    {
        // The fade ends DropFadeDelay + DropFadeTime after the drop, 0.9 s with the defaults.
        cardAvatar.GetComponent<SpriteRenderer>().DOFade(0, DropFadeTime).SetDelay(DropFadeDelay).SetEase(DropFadeEase);
        cardLayout.Fade(DropFadeTime, DropFadeDelay, DropFadeEase);

        // create burn VFX
        Instantiate(CardDropVfxPrefab, cardAvatar.transform);

        // move aside the card
        var slotPos = GameplayController.Instance.GetNextBuildingSlotPosition();
        // The offset is added to the board-space slot before it is mapped onto dropPlane in
        // card-camera space.
        slotPos.y += DropBuildingOffsetY;
        var targetPosRel = CamerasManager.instance.Board2CardsPos(slotPos, dropPlane);

        var direction = targetPosRel - transform.position;
        direction.Normalize();

        // Two Catmull-Rom waypoints: the first lies 50 times the x of the direction away from the
        // target, 100 units below the card and 50 units less in z than the target; the second is
        // the target, so the avatar swings out before landing.
        var waypts = new Vector3[2];
        waypts[0].x =  transform.position.x - direction.x * 50f;
        waypts[0].y =  transform.position.y - 100f;
        waypts[0].z = targetPosRel.z - 50f;
        waypts[1] = targetPosRel;

        cardAvatar.transform
            .DOPath(waypts, DropMoveDuration, PathType.CatmullRom, PathMode.Full3D, 10)
            .SetDelay(DropMoveDelay).SetEase(DropMoveEase);

        // Only the avatar child follows the path; the root keeps gliding in LateUpdate, here
        // shifted 10 units toward negative z.
        positionDest.z -= 10;

        var dropRot = TableController.Instance.CardDropTransform.transform.rotation.eulerAngles;

        // The rotation reaches the drop transform's angles after 75% of the move, 0.525 s of a 0.7
        // s move.
        DOTween.To(()=> rotationDest, x=> rotationDest = x, dropRot, DropMoveDuration * 0.75f)
            .SetDelay(DropMoveDelay).SetEase(DropMoveEase);
    }

    void AutoPickup()
    {
        // Starts the tween from where the card actually is, not from the pickup spot PickupPrepare
        // set.
        positionDest = transform.position;

        var endVal = TableController.Instance.AutoCardRevealPosition;
        endVal.z = pickupPlane.transform.position.z;
        DOTween.To(() => positionDest, x => positionDest = x, endVal, AutoPickupMovingTime)
            .SetEase(AutoPickupEase);

        var dir = endVal - transform.position;
        dir.Normalize();
        // The axis lies in the screen plane, perpendicular to the travel direction, so the card
        // leans along its path by AutoPickupTilt degrees and eases back to no tilt over
        // AutoPickupRotationTime.
        var axis = Vector3.Cross(dir, Vector3.forward);
        rotationMoving = Quaternion.AngleAxis(AutoPickupTilt, axis);

        DOTween.To(() => rotationMoving, x => rotationMoving = x, new Vector3(), AutoPickupRotationTime);
    }

    /// <summary>Start discard animation after delay</summary>
    IEnumerator AutoMoving(float dropDelay)
    {
        yield return new WaitForSeconds(dropDelay);

        // Set just before Drop, which changes it to discard right away.
        state = State.moving;

        Vector3 startPosition = gameObject.transform.position;
        var dropPosition = TableController.Instance.AutoCardRevealPosition;
        dropPosition.z = movingPlane.transform.position.z;

        // This tween and the one from AutoPickup both write positionDest, and Drop is called at
        // once without waiting for either.
        DOTween.To(() => positionDest, x => positionDest = x, dropPosition, AutoDropMovingTime)
            .SetEase(AutoDropMovingEase);

        // the finger is not exist in this case
        // and the card will begin falling animation
        Drop();
    }

    /// <summary>Pass card lock line?</summary>
    bool IsInMovingArea()
    {
        bool ret = false;

        // Strictly greater, so a card exactly on BorderY counts as outside the moving area.
        if (positionDest.y > movingPlane.BorderY)
        {
            ret = true;
        }

        return ret;
    }

    void PickupFingerSet(LeanFinger finger)
    {
        var fingerPos = GetTouchPosition(pickupPlane, finger);
        // Only upward movement counts; a downward or sideways drag keeps the card picked.
        float deltaY = fingerPos.y - PickupFingerPosition.y;

        if (deltaY > pickupLockDistanceY)
        {
            MovingStart(finger);
        }
    }

    void MovingFingerSet(LeanFinger finger)
    {
        float tapThreshold = LeanTouch.Instance.TapThreshold;

        // The snapshot delta over the tap-threshold window gives recent finger motion and drives
        // only the tilt.
        Vector2 scaledDelta = finger.GetSnapshotScaledDelta(tapThreshold);
        Vector3 tiltDirection = new Vector3(scaledDelta.x, scaledDelta.y, 0);

        // Below movingTiltDistanceMin the previous tilt is kept. Otherwise the angle is
        // movingTiltFactor times the delta length over the screen diagonal, capped at
        // movingTiltMax: factor 70, delta 200 and a 1920x1080 screen (diagonal about 2203) give
        // about 6.4 degrees.
        if (tiltDirection.magnitude >= movingTiltDistanceMin)
        {
            tiltDirection.Normalize();

            var screenSize = new Vector2(Screen.width, Screen.height);

            float rotFactor = movingTiltFactor * scaledDelta.magnitude / screenSize.magnitude;
            rotFactor = Mathf.Min(rotFactor, movingTiltMax);

            // For an upward drag (0,1,0) the axis is (1,0,0), so the card tilts about the screen x
            // axis.
            Vector3 axis = Vector3.Cross(tiltDirection, Vector3.forward);
            rotationMoving = Quaternion.AngleAxis(rotFactor, axis);
        }

        // When GetCamera reports no camera, the position is left unchanged this frame.
        if (LeanTouch.GetCamera(ref Camera) == true)
        {
            var delta = finger.ScreenDelta;
            var screenPoint = Camera.WorldToScreenPoint(positionDest);
            // Adding the screen delta in screen space and projecting back keeps the card's depth,
            // since the z of screenPoint is unchanged.
            var movedScreenPoint = screenPoint + (Vector3)delta;
            
            positionDest = Camera.ScreenToWorldPoint(movedScreenPoint);
        }

        // Dragging below the moving border sends the card back to picked at its pickup spot; it
        // re-enters moving only by swiping up past the original pickup baseline.
        if (!IsInMovingArea()) 
        {
            PickupPrepare();
        }
    }

    Vector3 GetTouchPosition(TouchPlane plane, LeanFinger finger)
    {
        return plane.getTouchPoint(finger);
    }

    /// <summary>Card drop-delete animation</summary>
    void Discard()
    {
        state = State.discard;
        StartCoroutine(Discarding());
    }

    /// <summary>Delayed deleting</summary>
    IEnumerator Discarding()
    {
        // Fixed wait; with the default drop settings the path and fade finish within about 0.9 s
        // of its start.
        yield return new WaitForSeconds(2.2f);
        Destroy(gameObject);
    }

    /// <summary>Spawn delaying (performed at spawn)</summary>
    IEnumerator SpawnDelaying(float delay)
    {
        yield return new WaitForSeconds(delay);
        AudioManager.Instance.CardGet.Play();
        state = State.hand;
    }

    /// <summary>Move frame pos and rot</summary>
    protected virtual void LateUpdate()
    {
        // Keeps the card at its spawn transform until SpawnDelaying ends.
        if (state == State.spawnDelay) return;

        float positionFactor;
        float angularFactor;

        switch (state)
        {
            // Moving uses the faster movingDampening for x and y, and the general Dampening for z.
            case State.moving:
                positionFactor = movingDampening;
                angularFactor = Dampening;
                break;

            case State.picked:
                positionFactor = pickupDampening;
                angularFactor = pickupDampening;
                break;

            default:
                positionFactor = Dampening;
                angularFactor = Dampening;
                break;
        }

        var dis = (positionDest - transform.position);
        var positionDampen = LeanTouch.GetDampenFactor(positionFactor, Time.deltaTime);
        var angularDampen = LeanTouch.GetDampenFactor(angularFactor, Time.deltaTime);
        // Rotation always uses angularDampening, whatever the state; angularFactor only affects
        // the z position.
        var rotationDampen = LeanTouch.GetDampenFactor(angularDampening, Time.deltaTime);

        // Each frame the card closes a fraction of the gap: x and y by positionDampen, z by
        // angularDampen. For a gap of (10,0,4) with 0.5 and 0.25, pos is (5,0,3) and the card
        // moves by (5,0,1).
        var pos = Vector3.Lerp(dis, Vector3.zero, positionDampen);
        pos.z = Vector3.Lerp(dis, Vector3.zero, angularDampen).z;
        transform.position += dis - pos;

        if (state == State.returningToHand)
        {
            // Squared distance avoids a square root; the default 10 means about 3.16 units.
            if ((transform.position - positionDest).sqrMagnitude < returningToHandMinDistSqr)
            {
                state = State.hand;
            }
        }

        if (state == State.moving)
        {
            // The moving tilt overrides rotationDest every frame, so tweens on rotationDest only
            // show outside moving.
            rotationDest = rotationMoving;
        }

        transform.rotation = Quaternion.Slerp(transform.rotation, rotationDest, rotationDampen);
    }

    /// <summary>
    /// Maps each angle above 180 into the negative range, so 270 becomes -90; values at or below
    /// 180 are unchanged.
    /// </summary>
    Vector3 ClampDeg(Vector3 euler)
    {
        Vector3 temp = euler;

        if (temp.x > 180)
            temp.x -= 360;

        if (temp.y > 180)
            temp.y -= 360;

        if (temp.z > 180)
            temp.z -= 360;

        return temp;
    }
}
