/*
 * Runs a queue of item requests. requestedItemIndex gives each request's item type and
 * requestedItemAmount its count. Each time the player enters the trigger, the current request
 * takes what it can from their Inventory into receivedItemAmount. A finished request shows a
 * checkmark, and MoveToNextFoodItem then advances currentRequestIndex and tries the next request
 * at once. Finishing the last one calls Unlock. With completeLevel set, Unlock stops the timer and
 * level, locks controls, and plays NormalExit or the crane sequence before the tally screen.
 * LevelReset clears progress and stops pending coroutines.
 */
using UnityEngine;
using System.Collections;

public class Gatekeeper : MonoBehaviour {

    [SerializeField]
    Sprite[] rivetSprites;

    /// <summary>
    /// Item type per request, matched by the switch in ReceiveItems: 0 rivets, 1 blueprints, 2 misc
    /// item 0, 3 clipboard. Any other value never completes.
    /// </summary>
    [SerializeField]
    int[] requestedItemIndex;

    [SerializeField]
    int[] requestedItemAmount;

    /// <summary>
    /// Amount handed over so far for each request. Start sizes it to the amounts array, and
    /// LevelReset zeroes it.
    /// </summary>
    int[] receivedItemAmount;

    int currentRequestIndex = 0;

    /// <summary>
    /// Set when anything is handed over, so DialogBubble.Show reloads the icon and remaining count.
    /// Otherwise the bubble keeps the info it already has loaded.
    /// </summary>
    bool refreshBubbleInfo;

    // After displaying a checkmark, how long until its gone and show the next item? (Seconds)
    [SerializeField]
    float completedRequestBubbleDuration = 2f;

    DialogBubble dialogBubble;

    /// <summary>
    /// Once set, OnTriggerEnter2D ignores the player until LevelReset.
    /// </summary>
    bool unlocked;

    [SerializeField]
    bool completeLevel = true;

    [SerializeField]
    string messageToDisplay;

    [SerializeField]
    bool useCraneHookExit;

    [SerializeField]
    GameObject craneHookPrefab;

    [SerializeField]
    CraneHookExit craneHookExit;

    [SerializeField]
    bool craneFromBottom;

    [SerializeField]
    bool craneToAbove;

    [SerializeField]
    float craneEntranceDelay = 2f;

    [SerializeField]
    float exitDelay = 0.6f;

    [SerializeField]
    bool loadNextLevelOnExit;

    [SerializeField]
    LayerMask avatarLayer;

    AudioSource audioSource;

    /// <summary>
    /// Used by IsTouchingLayers so the bubble is reshown only while the avatar still overlaps. This
    /// matters when ReceiveItems runs from the delayed coroutine.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    Collider2D collider2D;

    // Use this for initialization
    void Start() {
        dialogBubble = GetComponent<DialogBubble>();

        if (requestedItemIndex.Length > 0 && requestedItemAmount.Length > 0) {
            // Loads the first request into the bubble before any Show. This runs before the
            // amounts are padded below and reads only element 0.
            dialogBubble.LoadInfo(requestedItemIndex[0], requestedItemAmount[0]);
        }

        // Create the gate exit hook if not done so already.
        if (useCraneHookExit && craneHookExit == null) {
            // The hook clone is made a sibling of this gatekeeper under the same parent.
            GameObject cloneObject = Instantiate(craneHookPrefab, transform.position, Quaternion.identity);
            cloneObject.transform.parent = transform.parent;
            craneHookExit = cloneObject.GetComponentInChildren<CraneHookExit>();
        }

        // Ensure same equal number of indexes and amounts - Quick fix
        if (requestedItemAmount.Length != requestedItemIndex.Length) {
            // Makes the amounts match the indexes in length. Indexes [0,2,1] with amounts [5] give
            // [5,1,1]: missing amounts default to 1. Amounts [3,4,2] with indexes [0,1] are cut to
            // [3,4].
            int[] amounts = new int[requestedItemIndex.Length];
            if (requestedItemAmount.Length < requestedItemIndex.Length) {
                for (int i = 0; i < amounts.Length; i++) {
                    amounts[i] = 1;
                }

                requestedItemAmount.CopyTo(amounts, 0);
            } else {
                for (int i = 0; i < amounts.Length; i++) {
                    amounts[i] = requestedItemAmount[i];
                }
            }

            requestedItemAmount = amounts;
        }
        // Every request starts at zero received.
        receivedItemAmount = new int[requestedItemAmount.Length];

        audioSource = GetComponent<AudioSource>();

        collider2D = GetComponent<Collider2D>();
    }

    void ReceiveItems(Inventory inventory) {

        // Cleared per call, so only handovers in this call force a bubble reload.
        refreshBubbleInfo = false;

        bool completed = false;

        // Each handler adds to the current request's progress and reports whether it is now fully
        // met.
        switch (requestedItemIndex[currentRequestIndex]) {
            case 0:
                completed = ReceiveRivets(inventory);
                break;
            case 1:
                completed = ReceiveBlueprints(inventory);
                break;
            case 2:
                completed = ReceiveSandwich(inventory);
                break;
            case 3:
                // The clipboard request is met in one step, all or nothing, from GiveClipboard's
                // result.
                completed = inventory.GiveClipboard();
                if (completed) {
                    refreshBubbleInfo = true;
                }
                break;
        }

        // If all the items have been received, then you're out of here!
        if (completed) {
            dialogBubble.ShowCheckmark();
            audioSource.Play();
            
            // The last request unlocks the gate. Earlier ones hand off to the coroutine and
            // return, leaving the bubble update to it.
            if (currentRequestIndex + 1 == requestedItemIndex.Length) {
                Unlock();
            } else {
                StartCoroutine(MoveToNextFoodItem(inventory));
                return;
            }
        }
        
        // The bubble shows the outstanding count. For example, 5 requested and 2 received shows 3.
        if (Physics2D.IsTouchingLayers(collider2D, avatarLayer)) {
            dialogBubble.Show(requestedItemIndex[currentRequestIndex], requestedItemAmount[currentRequestIndex] - receivedItemAmount[currentRequestIndex], refreshBubbleInfo);
        }
    }

    bool ReceiveRivets(Inventory inventory) {
        // Asks only for what is still owed and adds what GiveRivets returns. For example, with 5
        // requested, 2 received and 3 returned, the total reaches 5 and the request completes.
        int result = inventory.GiveRivets(requestedItemAmount[currentRequestIndex] - receivedItemAmount[currentRequestIndex]);

        if (result > 0) {
            refreshBubbleInfo = true;
        }

        receivedItemAmount[currentRequestIndex] += result;
        return receivedItemAmount[currentRequestIndex] >= requestedItemAmount[currentRequestIndex];
    }

    bool ReceiveBlueprints(Inventory inventory) {
        int result = inventory.GiveBlueprints(requestedItemAmount[currentRequestIndex] - receivedItemAmount[currentRequestIndex]);

        if (result > 0) {
            refreshBubbleInfo = true;
        }

        receivedItemAmount[currentRequestIndex] += result;
        return receivedItemAmount[currentRequestIndex] >= requestedItemAmount[currentRequestIndex];
    }

    bool ReceiveSandwich(Inventory inventory) {
        // Misc item 0 is the item this switch case treats as the sandwich. The amount and
        // completion check work as for rivets.
        int result = inventory.RemoveMiscItem(0, requestedItemAmount[currentRequestIndex] - receivedItemAmount[currentRequestIndex], false);

        if (result > 0) {
            refreshBubbleInfo = true;
        }

        receivedItemAmount[currentRequestIndex] += result;
        return receivedItemAmount[currentRequestIndex] >= requestedItemAmount[currentRequestIndex];
    }

    IEnumerator MoveToNextFoodItem(Inventory inventory) {
        // Before proceeding to next item, display the checkmark and wait before moving to the next
        int previousRequestIndex = currentRequestIndex;
        // Pre-increments, then clamps to the last index. With three requests, index 0 becomes 1.
        currentRequestIndex = Mathf.Min(++currentRequestIndex, requestedItemIndex.Length - 1);

        // Keeps the finished request's icon and full amount on show beside the checkmark for
        // completedRequestBubbleDuration.
        dialogBubble.Show(requestedItemIndex[previousRequestIndex], requestedItemAmount[previousRequestIndex], true);
        yield return new WaitForSeconds(completedRequestBubbleDuration);

        // Hide
        dialogBubble.HideCheckmark();
        dialogBubble.Hide();
        // A short hidden gap before the next request appears.
        yield return new WaitForSeconds(0.25f);

        // Show Next
        dialogBubble.LoadInfo(requestedItemIndex[currentRequestIndex], requestedItemAmount[currentRequestIndex]);
        // Tries the next request at once with the same inventory. If that request is also covered,
        // the chain continues through another coroutine.
        ReceiveItems(inventory);
   }

    IEnumerator DelayedHideBubble(float delay) {
        yield return new WaitForSeconds(delay);
        dialogBubble.Hide();
    }

    /// <summary>
    /// Without completeLevel, the gate only marks itself unlocked.
    /// </summary>
    void Unlock() {
        unlocked = true;

        if (completeLevel) {
            HUDManager.instance.StopTimer(false);

            // messageToDisplay is a localization key. When it is empty, the "Level Complete" key
            // is used instead.
            if (messageToDisplay != string.Empty) {
                HUDManager.instance.DisplayMessage(I2.Loc.ScriptLocalization.Get(messageToDisplay, false, 0));
            } else {
                HUDManager.instance.DisplayMessage(true, I2.Loc.ScriptLocalization.Get("Level Complete", false, 0));
            }

            GameManager.instance.LockControls();

            GameManager.instance.level.LevelStop();

            if (useCraneHookExit) {
                StartCoroutine(CraneExit());
            } else {
                StartCoroutine(NormalExit());
            }
        }
    }

    IEnumerator NormalExit() {
        yield return new WaitForSeconds(0.5f);

        // Every animator under the avatar gets its speed zeroed and the Victory trigger.
        Animator[] avatarAnimator = GameManager.instance.avatar.GetComponentsInChildren<Animator>();
        foreach (Animator animator in avatarAnimator) {
            animator.SetFloat("Speed", 0f);
            animator.SetTrigger("Victory");
        }

        Rigidbody2D avatarRigidbody = GameManager.instance.avatar.GetComponent<Rigidbody2D>();
        // Kinematic body and disabled colliders keep physics from moving the avatar during the
        // exit.
        avatarRigidbody.isKinematic = true;

        Collider2D[] avatarColliders = GameManager.instance.avatar.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D avatarCollider in avatarColliders) {
            avatarCollider.enabled = false;
        }

        yield return new WaitForSeconds(exitDelay);

        // loadNextLevelOnExit is passed on to the tally screen.
        HUDManager.instance.LevelTally(loadNextLevelOnExit);
    }

    IEnumerator CraneExit() {
        // Only turns the crane gameobject active
        SetCraneExit();

        // The crane is activated first, then the avatar plays its victory animation after this
        // pause.
        yield return new WaitForSeconds(0.5f);


        Animator[] avatarAnimator = GameManager.instance.avatar.GetComponentsInChildren<Animator>();
        foreach (Animator animator in avatarAnimator) {
            animator.SetBool("CraneExit", true);
            animator.SetFloat("Speed", 0f);
            animator.SetTrigger("Victory");
        }

        // DontRequireReceiver means nothing fails if the camera has no StopFollowing handler.
        Camera.main.SendMessage("StopFollowing", SendMessageOptions.DontRequireReceiver);
        yield return new WaitForSeconds(craneEntranceDelay);
        dialogBubble.Hide();

        // Bring in crane
        craneHookExit.AlignOnAvatar();
        craneHookExit.Show();
        // The loop below polls the crane animator's base layer once per frame until its state is
        // Idle, meaning the crane has arrived.
        craneHookExit.BringInCrane();

        // Wait until the crane arrived the target location
        while (craneHookExit.craneAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash("Idle")) {
            yield return new WaitForEndOfFrame();
        }

        // After exitDelay, the avatar is parented to the crane so it moves with it, with physics
        // disabled as in NormalExit.
        yield return new WaitForSeconds(exitDelay);

        // Move activeAvatar under the crane's control
        GameManager.instance.avatar.transform.parent = craneHookExit.transform;
        Rigidbody2D avatarRigidbody = GameManager.instance.avatar.GetComponent<Rigidbody2D>();
        avatarRigidbody.isKinematic = true;

        Collider2D[] avatarColliders = GameManager.instance.avatar.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D avatarCollider in avatarColliders) {
            avatarCollider.enabled = false;
        }

        // The next loop waits for the Idle Above state before the tally is shown.
        craneHookExit.ExitCrane(craneToAbove);

        // Wait until the crane arrived the target location
        while (craneHookExit.craneAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash("Idle Above")) {
            yield return new WaitForEndOfFrame();
        }

        // Show the tally screen
        HUDManager.instance.LevelTally(loadNextLevelOnExit);
    }

    // Use main collider to detect items
    // Running on multiples colliders as triggers can cause issues.
    void OnTriggerEnter2D(Collider2D other) {
        // Kinematic players are ignored, such as an avatar frozen by an exit sequence. Entries
        // after unlocking are ignored too.
        if (other.tag == "Player" && !other.GetComponent<Rigidbody2D>().isKinematic && !unlocked) {

            // If no items to give to the gatekeep, then just unlock the door
            if (requestedItemAmount.Length == 0 || (requestedItemAmount.Length > 0 && requestedItemAmount[0] < 1)) {
                // A first amount below 1 means nothing is asked. For example, amounts [0,3] unlock
                // at once, and the second request is never asked for.
                if (!audioSource.isPlaying) {
                    audioSource.Play();
                }
                Unlock();
            } else {
                // The Inventory must be on the same object as the entering collider.
                Inventory inventory = other.GetComponent<Inventory>();
                ReceiveItems(inventory);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Player") {
            dialogBubble.Hide();
        }
    }

    /// <summary>
    /// Activates the hook and puts it in its idle pose, from below when craneFromBottom is set.
    /// </summary>
    public void SetCraneExit() {
        craneHookExit.gameObject.SetActive(true);
        craneHookExit.SetCraneIdle(craneFromBottom);
    }

    /// <summary>
    /// Clears progress and stops pending request or exit coroutines. If the crane exit is used, the
    /// crane is also put back in place.
    /// </summary>
    public void LevelReset() {
        unlocked = false;
        currentRequestIndex = 0;

        if (receivedItemAmount.Length > 0) {
            for (int i = 0; i < receivedItemAmount.Length; i++) {
                receivedItemAmount[i] = 0;
            }
        }

        // Stop all coroutines that are still alive
        StopAllCoroutines();

        if (useCraneHookExit) {
            SetCraneExit();
        }
    }

    /// <summary>
    /// Swaps icon slot 0, the rivet request's icon, in the bubble's icons array for the sprite
    /// picked by RivetManager.bolts.
    /// </summary>
    public void RedrawRivets() {
        dialogBubble.icons[0] = rivetSprites[(RivetManager.instance.bolts ? 1 : 0)];
    }
}
