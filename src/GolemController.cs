/*
 * Runs the golem as a state machine on a NavMeshAgent. Each frame it counts down every timer and
 * tracks whether the player is within awareness range and offering a red crystal. It then ticks
 * the current state, which moves to another state by calling one of the behavior methods. Each
 * behavior method sets the state together with the agent's stopping distance, rotation mode and
 * stop flag. Triggers, spoken commands, switches and falling rocks reach it through its public
 * handlers, and bond progress is read from and written to the shared Flags.
 */
using Ice.Extensions;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class GolemController : MonoBehaviour
{
    [Header("Behavior")]
    public float minIdleTime = 3f;
    public float maxIdleTime = 10f;
    public float minWanderDist = 3f;
    public float maxWanderDist = 6f;
    public float minEatTime = 7f;
    public float maxEatTime = 15f;
    public float eatChance = 0.5f;
    public float playerAwarenessDistance = 10f;
    public float playerCommandRange = 12f;
    public float eatAwarenessDistance = 15f;
    public float watchTime = 5f;
    public float stayTime = 30f;

    [Header("Nav tweaks")]
    public float baseStoppingDistance = 0.5f;
    public float foodStoppingDistance = 1f;
    public float playerStoppingDistance = 2.5f;

    public Sprite icon;
    public GameObject golemRagdoll;

    [Header("References")]
    public Renderer[] golemRenderers;
    public HeadLookController lookController;
    public Animator animator;

    PlayerController player;
    float playerDistance;
    Transform playerTransform;

    NavMeshAgent agent;

    Flags flags;

    /// <summary>
    /// Every timer counts down each frame and may go far negative; each is armed by the behavior
    /// that needs it and checked only in the states that use it.
    /// </summary>
    float giveUpFollowTimer;
    float giveUpWatchTimer;
    float playerWatchFoodTimer;
    float idleTimer;
    float eatTimer;
    float lastHeardCommandTimer;
    float fearTimer;
    float giveUpStayTimer;
    Vector3 lastPosition;

    Vector3 fearOrigin;

    State state;
    /// <summary>
    /// This is the last awareness result acted on; it can stay false while the player is in range,
    /// during fear or stay.
    /// </summary>
    bool awareOfPlayer;
    bool awareOfPlayerFood;
    bool ateLast;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        playerTransform = player.transform;
        agent = GetComponent<NavMeshAgent>();

        // Cached once here, so a Flags component must be findable under the GameController-tagged
        // object when the golem wakes.
        flags = Flags.Instance;
    }

    void Update()
    {
        // Timers tick regardless of state.
        idleTimer -= Time.deltaTime;
        eatTimer -= Time.deltaTime;
        lastHeardCommandTimer -= Time.deltaTime;
        playerWatchFoodTimer -= Time.deltaTime;
        giveUpFollowTimer -= Time.deltaTime;
        giveUpWatchTimer -= Time.deltaTime;
        fearTimer -= Time.deltaTime;
        giveUpStayTimer -= Time.deltaTime;

        // State commonly used updates.
        playerDistance = Vector3.Distance(playerTransform.position, transform.position);
        bool awarenessState = playerDistance <= playerAwarenessDistance;
        // Leaving range is not handled while following, so a following golem keeps going past
        // playerAwarenessDistance until it gives up or arrives.
        if (!awareOfPlayer && awarenessState)
        {
            HandlePlayerEnteredAwareness();
        }
        else if (awareOfPlayer && !awarenessState && state != State.FOLLOW_PLAYER)
        {
            HandlePlayerLeftAwareness();
        }

        // awareOfPlayerFood makes the food handler run once per offer; it resets whenever the
        // offer stops or awareness is lost.
        if (awareOfPlayer && IsPlayerOfferingRedCrystal())
        {
            if (!awareOfPlayerFood)
            {
                awareOfPlayerFood = true;
                HandleAwareOfPlayerHoldingFood();
            }
        }
        else
        {
            awareOfPlayerFood = false;
        }

        // Straight-line distance to the destination, not path length, compared with the stopping
        // distance set by the current behavior.
        bool reachedDestination = Vector3.Distance(transform.position, agent.destination) <= agent.stoppingDistance;

        // Tick state.
        switch (state)
        {
            case State.IDLE:
                if (idleTimer < 0)
                {
                    HandleIdleTimerFinished();
                }
                break;
            case State.SEEK_POSITION:
                if (reachedDestination)
                {
                    HandleArriveDestination();
                }
                break;
            case State.SEEK_FOOD:
                if (reachedDestination)
                {
                    HandleArriveDestination();
                }
                break;
            case State.FOLLOW_PLAYER:
                // The destination is refreshed every frame so the golem chases a moving player.
                agent.SetDestination(playerTransform.position);
                // With no bond the follow never times out.
                if (giveUpFollowTimer < 0 && flags.GolemBondLevel > 0)
                {
                    Debug.Log("Golem giving up following player!");
                    EatOrMove();
                }
                if (reachedDestination)
                {
                    HandleArrivePlayer();
                }
                break;
            case State.AVOID_PLAYER:
                // Each frame the target is recomputed one unit away from the player; this state
                // has no timer, and leaving awareness returns it to IDLE.
                var avoidTarget = FindAvoidanceTarget(playerTransform.position);
                if (avoidTarget != null)
                {
                    agent.SetDestination(avoidTarget.Value);
                }
                SmoothRotateTowards(playerTransform.position);
                break;
            case State.FEAR_OBJECT:
                var fearTarget = FindAvoidanceTarget(fearOrigin);
                if (fearTarget != null)
                {
                    agent.SetDestination(fearTarget.Value);
                }
                SmoothRotateTowards(fearOrigin);
                // FearObject arms fearTimer to one second, after which the golem watches the
                // player.
                if (fearTimer < 0)
                {
                    HandleFearOver();
                }
                break;
            case State.WATCHING_PLAYER:
                SmoothRotateTowards(playerTransform.position, 1f);
                // The offer must be seen for playerWatchFoodTimer first: one second before the
                // first bond, at once after it.
                if (IsPlayerOfferingRedCrystal() && playerWatchFoodTimer < 0)
                {
                    FollowPlayer();
                }
                // Before the first bond, watching lasts until awareness is lost; a watch begun
                // without awareness, as after a fear, times out.
                if (giveUpWatchTimer < 0 && (flags.GolemBondLevel > 0 || !awareOfPlayer))
                {
                    Debug.Log("Golem giving up watching player!");
                    EatOrMove();
                }
                break;
            case State.STAY:
                SmoothRotateTowards(playerTransform.position, 1f);
                if (giveUpStayTimer < 0)
                {
                    Debug.Log("Golem giving up stay!");
                    Idle();
                }
                break;
            case State.EATING_PLAYER_OFFER:
                // Faces agent.destination, which the FOLLOW_PLAYER tick last set to the player's
                // position.
                SmoothRotateTowards(agent.destination);
                if (eatTimer < 0)
                {
                    HandleEatRedCrystal();
                }
                break;
            case State.EATING:
                // Faces the food spot that SeekFood set as the destination.
                SmoothRotateTowards(agent.destination);
                if (eatTimer < 0)
                {
                    HandleEatTimerFinished();
                }
                break;
            default: Debug.LogError($"Golem: Need update case for {state}"); break;
        }

        // Set animator values
        animator.SetFloat("speed", agent.velocity.magnitude);
        // Only EATING drives this bool; eating an offered crystal uses the eatingPlayerOffer
        // trigger instead.
        animator.SetBool("eating", state == State.EATING);
    }

    void LateUpdate()
    {
        // If we're adjusting our position without using agent, make sure we don't idle immediately after.
        if (transform.position != lastPosition)
        {
            // Any movement, by the agent or otherwise, restarts the follow give-up countdown, so
            // it expires only after five seconds without moving.
            giveUpFollowTimer = 5;
        }
        lastPosition = transform.position;
    }

    public void HandleSwitch(Switch sw)
    {
        sw.Press();
    }

    public void HandleLeaveSwitch(Switch sw)
    {
        sw.Unpress();
    }

    public void HandleSmashed(SmashingRock rock)
    {
        // The ragdoll is launched along the rock's forward with an impulse of 100; the golem
        // object stays active and only its renderers are hidden.
        var ragdoll = Instantiate(golemRagdoll, transform.position, transform.rotation);
        var rb = ragdoll.GetComponent<Rigidbody>();
        rb.AddForce(rock.transform.forward * 100, ForceMode.Impulse);

        foreach (var renderer in golemRenderers)
        {
            renderer.enabled = false;
        }
    }

    public void HandleGolemTrigger(GolemTrigger trigger)
    {
        // Only the first set option acts, in this order: disabling another trigger, raising the
        // bond, forced eating, forced fear. For example, a trigger with SetBondLevel 2 and
        // ForceEat only raises the bond.
        if (trigger.DisableOtherTrigger != null)
        {
            trigger.DisableOtherTrigger.Triggered = true;
        }
        else if (trigger.SetBondLevel > 0)
        {
            flags.LevelUpGolemBond(trigger.SetBondLevel);
        }
        else if (trigger.ForceEat)
        {
            TryFindFoodAndEat(trigger.EatDistance, true);
        }
        else if (trigger.ForceFear)
        {
            // An active crystal offer cancels the fear and marks this trigger used, even if
            // TriggerOnce is false.
            if (IsPlayerOfferingRedCrystal() && trigger.PlayerFoodOverridesFear)
            {
                trigger.Triggered = true;
                return;
            }

            if (state == State.FOLLOW_PLAYER)
            {
                UI.Instance.ShowInfo(Messages.GolemIsAfraid);
            }
            Debug.Log("Forcing fear on golem.");
            FearObject(trigger.gameObject);
        }
    }

    public void TryHearingCommand(int commandId)
    {
        // Uses playerDistance from the last Update; command 1 follows and 2 stays, other ids are
        // ignored, and bond level is not checked here.
        if (playerDistance <= playerCommandRange)
        {
            switch (commandId)
            {
                case 1:
                    FollowPlayer();
                    break;
                case 2:
                    Stay();
                    break;
            }
        }
    }

    // Events
    void HandleEatRedCrystal()
    {
        // LevelUpGolemBond ignores this once the bond is already 1 or more; clearing
        // HoldingRedCrystal ends the offer.
        flags.LevelUpGolemBond(1);
        flags.HoldingRedCrystal = false;
        flags.FoundAnyRedCrystal = true;
        Idle();
    }

    void HandleArrivePlayer()
    {
        Debug.Log("[golem] HandleArrivePlayer");

        if (IsPlayerOfferingRedCrystal())
        {
            // The offer is eaten over a fixed 1.5 seconds with the agent stopped, then
            // HandleEatRedCrystal runs from the EATING_PLAYER_OFFER tick.
            animator.SetTrigger("eatingPlayerOffer");
            eatTimer = 1.5f;
            state = State.EATING_PLAYER_OFFER;
            agent.isStopped = true;
        }
        else
        {
            WatchPlayer();
        }
    }

    void HandleFearOver()
    {
        WatchPlayer();
    }

    void HandleIdleTimerFinished()
    {
        Debug.Log("[golem] HandleIdleTimerFinished");

        EatOrMove();
    }

    void HandleEatTimerFinished()
    {
        Debug.Log("[golem] HandleEatTimerFinished");

        Idle();
    }

    void HandleLastHeardCommandTimerFinished()
    {
        Debug.Log("[golem] HandleLastHeardCommandTimerFinished");
    }

    void HandleArriveDestination()
    {
        Debug.Log("[golem] HandleArriveDestination");

        // Arriving at a food spot starts eating; arriving at a wander point idles.
        if (state == State.SEEK_FOOD)
        {
            Eat();
        }
        else
        {
            Idle();
        }
    }

    void HandlePlayerEnteredAwareness()
    {
        if (awareOfPlayer)
        {
            return;
        }

        // Returning without setting awareOfPlayer makes Update call this again each frame, so
        // awareness begins once the fear or stay ends.
        if (state == State.FEAR_OBJECT || state == State.STAY)
        {
            // Keep existing fear.
            return;
        }

        Debug.Log("[golem] HandlePlayerEnteredAwareness");

        awareOfPlayer = true;

        lookController.LookTarget = playerTransform;

        // A bond or a held crystal makes the golem watch; otherwise it backs away and the afraid
        // message is shown.
        if (flags.GolemBondLevel > 0 || flags.HoldingRedCrystal)
        {
            WatchPlayer();
        }
        else
        {
            AvoidPlayer();
        }
    }

    void HandlePlayerLeftAwareness()
    {
        Debug.Log("[golem] HandlePlayerLeftAwareness");

        awareOfPlayer = false;

        lookController.LookTarget = null;

        // Other states carry on unchanged.
        if (state == State.FOLLOW_PLAYER || state == State.AVOID_PLAYER || state == State.WATCHING_PLAYER)
        {
            Idle();
        }
    }

    void HandleAwareOfPlayerHoldingFood()
    {
        Debug.Log("[golem] HandlePlayerIsHoldingFood");

        if (flags.GolemBondLevel < 1)
        {
            playerWatchFoodTimer = 1f;
        }
        else
        {
            // If we know this command, offer follow immediately.
            playerWatchFoodTimer = 0;
        }
    }

    // Behaviors.
    void EatOrMove()
    {
        // If no spot is chosen and all three wander samples miss, the state is left as it is. The
        // still-negative timer that led here then repeats the check next frame.
        if (TryFindFoodAndEat(eatAwarenessDistance))
        {
            ateLast = true;
            return;
        }
        else
        {
            SeekRandomPosition();
            ateLast = false;
            return;
        }
    }

    void Idle()
    {
        state = State.IDLE;
        agent.isStopped = true;
        // Random.Range with floats can return any value between the bounds, 3 to 10 seconds with
        // the defaults.
        idleTimer = Random.Range(minIdleTime, maxIdleTime);
    }

    bool TryFindFoodAndEat(float distance, bool force = false)
    {
        var layerMask = LayerMask.GetMask("EatingSpot");
        // Any collider on the EatingSpot layer within distance counts as a spot.
        var colliders = Physics.OverlapSphere(transform.position, distance, layerMask);

        if (colliders.Length > 0)
        {
            // After a wander, or when forced, the golem always eats if a spot is in range; after
            // eating it eats again only with eatChance.
            if (force || Random.value < eatChance || !ateLast)
            {
                // A random spot in range is chosen, not the nearest.
                var foodSpot = colliders.RandomElement().transform;
                SeekFood(foodSpot.position);
                return true;
            }
        }
        return false;
    }

    void Eat()
    {
        state = State.EATING;
        agent.isStopped = true;
        eatTimer = Random.Range(minEatTime, maxEatTime);
    }

    void SeekRandomPosition()
    {
        // Up to three random offsets are tried. Each lies inside a sphere, so it can point up or
        // down before NavMesh sampling pulls it onto the mesh within dist using area mask 1.
        for (int i = 0; i < 3; i++)
        {
            var dist = Random.Range(minWanderDist, maxWanderDist);
            var offset = Random.insideUnitSphere * dist;

            if (NavMesh.SamplePosition(transform.position + offset, out var hit, dist, 1))
            {
                SeekPosition(hit.position);
                return;
            }
        }
    }

    void SeekPosition(Vector3 position)
    {
        state = State.SEEK_POSITION;
        // Moving states hand rotation to the agent; watching, staying, avoiding and fear turn
        // updateRotation off and turn the golem through SmoothRotateTowards.
        agent.stoppingDistance = baseStoppingDistance;
        agent.updateRotation = true;
        agent.isStopped = false;
        agent.SetDestination(position);
    }

    void SeekFood(Vector3 position)
    {
        state = State.SEEK_FOOD;
        agent.stoppingDistance = foodStoppingDistance;
        agent.updateRotation = true;
        agent.isStopped = false;
        agent.SetDestination(position);
    }

    void FollowPlayer()
    {
        giveUpFollowTimer = 5f;
        lookController.LookTarget = playerTransform;
        // The golem counts as aware as soon as it is told to follow, even from outside awareness
        // range.
        awareOfPlayer = true;
        state = State.FOLLOW_PLAYER;
        agent.stoppingDistance = playerStoppingDistance;
        agent.updateRotation = true;
        agent.isStopped = false;
        agent.SetDestination(playerTransform.position);
    }

    void AvoidPlayer()
    {
        UI.Instance.ShowInfo(Messages.GolemIsAfraid);
        // No destination is set here; the AVOID_PLAYER tick sets one every frame.
        state = State.AVOID_PLAYER;
        agent.stoppingDistance = baseStoppingDistance;
        agent.updateRotation = false;
        agent.isStopped = false;
    }

    void FearObject(GameObject fearTarget)
    {
        lookController.LookTarget = fearTarget.transform;
        fearTimer = 1f;
        // fearOrigin is captured once, so the golem keeps fleeing the place where the object
        // stood.
        fearOrigin = fearTarget.transform.position;
        state = State.FEAR_OBJECT;
        agent.stoppingDistance = baseStoppingDistance;
        agent.updateRotation = false;
        agent.isStopped = false;
    }

    void WatchPlayer()
    {
        giveUpWatchTimer = watchTime;
        state = State.WATCHING_PLAYER;
        agent.stoppingDistance = baseStoppingDistance;
        agent.updateRotation = false;
        agent.isStopped = true;
        agent.SetDestination(playerTransform.position);
    }

    void Stay()
    {
        lookController.LookTarget = playerTransform;
        // After stayTime, 30 seconds by default, the STAY tick sends the golem to idle.
        giveUpStayTimer = stayTime;
        state = State.STAY;
        agent.stoppingDistance = baseStoppingDistance;
        agent.updateRotation = false;
        agent.isStopped = true;
        agent.SetDestination(playerTransform.position);
    }

    // Helpers.
    bool IsPlayerOfferingRedCrystal()
    {
        // Both the shared crystal flag and the player's IsOffering must be true.
        return flags.HoldingRedCrystal && player.IsOffering;
    }

    void SmoothRotateTowards(Vector3 position, float speed = 5f)
    {
        Vector3 direction = (position - transform.position).normalized;
        // A target at the golem's own position gives a zero direction, for which no rotation is
        // made.
        if (direction == Vector3.zero) return;

        Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
        // Slerp by speed * deltaTime approaches the target gradually: speed 5 at 60 frames per
        // second covers about 8% of the remaining turn per frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, speed * Time.deltaTime);
    }

    Vector3? FindAvoidanceTarget(Vector3 avoidancePosition)
    {
        // This vector points from the golem toward the avoided position, so subtracting it gives a
        // point one unit directly away. That point is snapped to the NavMesh within 5 units, or
        // null is returned if none is found.
        var dirFromAvoidance = (avoidancePosition - transform.position).normalized;
        var maxDist = 5f;
        if (NavMesh.SamplePosition(transform.position - dirFromAvoidance, out var hit, maxDist, 1))
        {
            return hit.position;
        }
        return null;
    }

    /// <summary>
    /// Update's switch handles each value; a value added without a case logs an error every frame.
    /// </summary>
    enum State
    {
        IDLE,
        SEEK_POSITION,
        SEEK_FOOD,
        WATCHING_PLAYER,
        STAY,
        FOLLOW_PLAYER,
        AVOID_PLAYER,
        FEAR_OBJECT,
        EATING,
        EATING_PLAYER_OFFER,
    }
}
