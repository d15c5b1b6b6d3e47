using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
[RequireComponent(typeof(EnemyMove))]
[RequireComponent(typeof(CircleCollider2D))]
public class WhirlnadoSplit : EnemyBehaviour {

    // Layers to scan for during shaking
    [SerializeField] LayerMask layerMask;

    // Speed to increase the radius of shaking (to increase detection)
    [SerializeField] float shakeIncreaseRate;

    // Max amplitude of the shaking
    [SerializeField] float maxShakeAmplitude = 50f;

    // This is the radius will matters for this swirl.
    // Ratio of the collider size itself (to control value of intersection between colliders with terrain girders)
    [SerializeField] float circleCoreRatio = 0.5f;
    
    // Factor of reduction for speed when weather acts upon this object
    [SerializeField] float dampeningFactor = 0.5f;

    // How many children should we have?
    [SerializeField] int numberOfChildren;

    // The spawn distance modifier
    [SerializeField] float spawnCircleModifier = 1.5f;

    // Remove girders this swirl has destructed ?
    [SerializeField] bool removeGirdersOnDestroy;

    // The circle cast for removing stuff
    [SerializeField] float removeCircleModifier = 1.5f;

    // Rivet prefab that we will use
    [SerializeField] GameObject rivetPrefab;

    // Has this object been removed from its enemy list? (i.e. when shaking completes)
    bool removedFromEnemyList;

    // Particle System
    [SerializeField][HideInInspector]
    new ParticleSystem particleSystem;

    // Script to handle the sprite's shaking
    SpriteShake spriteShake;

    // Those two audio sources are used to control different sound: Spawn, Splitting
    [SerializeField]
    AudioSource splitAudio,
                movementAudio;

    // Collider for collision detection
    CircleCollider2D circleCollider;

    // Last speed (for speed reduction reference in order to recover back)
    float originalSpeedFactor;

    [SerializeField]
    ParticleSystem birthPuff;

    public override void Awake() {
        base.Awake();
        spriteShake = GetComponentInChildren<SpriteShake>();
        // This field hides the inherited particleSystem member. It holds the split effect played
        // in Split.
        particleSystem = GetComponent<ParticleSystem>();
        circleCollider = GetComponent<CircleCollider2D>();
    }

    public override void Start() {
        base.Start();
        // Shaking stays off until the swirl first overlaps layerMask.
        spriteShake.enabled = false;
        // Captured once, so speed goes back to this value after each contact, not to a dampened
        // one.
        originalSpeedFactor = enemyMove.speedFactor;
        
        // Birth Puff
        if (birthPuff != null) {
            birthPuff.Play();
        }
    }

    // Update is used rather than FixedUpdate because shaking is based on time.
    public override void Update() {
        base.Update();

        // Check for collision for anything below the swirl within the radius
        // Offset is taken into account and "Vector Calculation" for "2D Offsetting"
        // Because Physics2D does not support offsetting directly, we just calculate the projected center point instead (transform.position should be referred to the center point)
        if (Physics2D.OverlapCircle(transform.TransformPoint(circleCollider.offset), circleCollider.radius * circleCoreRatio, layerMask.value) != null) {
            
            // Check if its enabled
            if (!spriteShake.enabled) {
                // This block only runs on the first frame of a contact, so dampening is applied
                // once. Outside it, speed would shrink every frame.
                spriteShake.enabled = true;

                // Speed Dampening on colliding
                enemyMove.speedFactor *= dampeningFactor;
            }
            
            // We will be shaking, and increasing the amplitude for shake
            spriteShake.amplitude = Mathf.Min(maxShakeAmplitude, spriteShake.amplitude + shakeIncreaseRate * Time.deltaTime);

            // Split if we reached max amplitude
            if (spriteShake.amplitude >= maxShakeAmplitude) {
                // The script is disabled right after splitting, so Update can't split again while
                // the object waits for DelayedDestroy.
                Split();
                this.enabled = false;
            }

        } else if (spriteShake.enabled) {
            
            // Stop shaking and set back amplitude value.
            spriteShake.enabled = false;
            // Amplitude drops back to zero, so the next contact builds up the shake from the
            // start.
            spriteShake.amplitude = 0;
            spriteShake.transform.localPosition = Vector3.zero;

            // Speed Recovery
            enemyMove.speedFactor = originalSpeedFactor;
        }
    }

    /// <summary>
    /// This function will cause the swirl to split into more swirls, and remove some structures around the area
    /// </summary>
    void Split() {

	// Size 1 spawns no children but still scores and clears girders. Each split makes two swirls
	// one size smaller, e.g. size 3 -> two size 2 -> four size 1.
	if(enemySize > 1){
		// Create two child instances of lower level than the current one for splitting
		for (int i = 0; i < 2; i++) {
		    // Spawn Point (Center -> Surrounding)
		    Vector3 spawnPoint = Random.insideUnitCircle * circleCollider.radius * spawnCircleModifier;

		    // Instantiate an instance of this prefab for this swirl
		    GameObject cloneObject = Instantiate(enemyPrefab, transform.position + spawnPoint, Quaternion.identity);
		    cloneObject.transform.parent = transform.parent; // Parenting
            
		    // Set Enemy Settings
		    EnemyBehaviour enemyComponent = cloneObject.GetComponent<EnemyBehaviour>();
		    if (enemyComponent != null) {
		        // The prefab reference is passed on so the children can split in turn.
		        enemyComponent.enemyPrefab = this.enemyPrefab;
		        enemyComponent.SetSize(enemySize - 1);
		        enemyComponent.enemyMove.patrolPoints = this.enemyMove.patrolPoints;
		        enemyComponent.enemyMove.lockX = this.enemyMove.lockX;
		        enemyComponent.enemyMove.lockY = this.enemyMove.lockY;
		        enemyComponent.enemyMove.patrolSpeed = this.enemyMove.patrolSpeed;
		        enemyComponent.enemyMove.orientationInterval = this.enemyMove.orientationInterval;
                // Movement starts only after the patrol settings are copied from this swirl.
                enemyComponent.enemyMove.StartMoving(true);

                // Assign enemy list
                if (enemyList != null) {
                    enemyComponent.enemyList = enemyList;

                    // Enlist new enemies to enemy list
                    enemyList.enemies.Add(enemyComponent);
                }
		    }
		}
	}

        // Turn off sprites, particle effect will stay on
        spriteShake.GetComponent<SpriteRenderer>().enabled = false;

        // Disable the script (After resetting: prevent this GameObject from last longer than the particle effect)
        enemyMove.enabled = false;

        // Disable collider
        circleCollider.enabled = false;

        // Turn on Particle effect
        particleSystem.Play();

        // Turn on Sound effect
        if(splitAudio)
            splitAudio.Play();

        // Stop the existing movement sounds
        if(movementAudio)
            movementAudio.Stop();

        // Remove from Enemy List
        if (enemyList != null) {
            // The flag stops OnDestroy from removing this entry a second time.
            enemyList.enemies.Remove(this);

            // Set Data for remembering the removal of itself
            removedFromEnemyList = true;
        }

        // Goal Score
        Hazard hazard = GetComponent<Hazard>();
        if (hazard != null) {
            // Score scales with size, e.g. pointValue 10 at size 3 -> 30.
            GameManager.instance.AddScore(hazard.pointValue * enemySize);
        }

        // Remove girders on destroy
        if (removeGirdersOnDestroy) {
            
            // Overlap Circle for everything in this area and record them in the collider array
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.TransformPoint(circleCollider.offset), circleCollider.radius * removeCircleModifier, layerMask);

            // Iterate through the list
            foreach (Collider2D collider in colliders) {
                
                OneWayPlatform platform = collider.GetComponent<OneWayPlatform>();
                if (platform != null) {
                    // Platforms that are neither built nor removable are left alone and give no
                    // rivets.
                    if (platform.built || platform.removable) {
                        
                          // If the platform is built (not show), then destroy else switch remove
                          if(platform.built) {
                              Destroy(collider.gameObject);
                          } else {
                              platform.Hide();
                          }

                        // Spawn some Rivets to reward the player
                        // Also create a "random" result for the amount of rivets given out (avg: 1)
                        // Use 2D Dices to create more "realistic" situation where everything follow normal distribution
                        int rivetCount;
                        // Two dice give 2-12. A sum of 2 (1/36) gives no rivets, 3-6 (14/36) gives
                        // 1, 7-11 (20/36) gives 2, and 12 (1/36) gives 3. The mean is about 1.58.
                        // continue only skips this platform's rivets, because the platform is
                        // already handled.
                        int diceRollResult = Random.Range(1,7) + Random.Range(1,7);
                        if(diceRollResult < 3)
                            continue;
                        if(diceRollResult < 7)
                            rivetCount = 1;
                        else {
                            if(diceRollResult < 12)
                                rivetCount = 2;
                            else
                                rivetCount = 3;
                        }
                        for (int j = 0; j < rivetCount; j++) {
                            // Spawn Point (Center -> Surrounding)
                            Vector3 spawnPoint = Random.insideUnitCircle * circleCollider.radius * spawnCircleModifier * .5f;
                            
                            // Instantiate an instance of this prefab for this swirl
                            GameObject cloneObject = Instantiate(rivetPrefab, transform.position + spawnPoint, Quaternion.identity);
                            // Rivets go under the level root and are flagged to be removed when
                            // the level resets.
                            cloneObject.transform.parent = GameManager.instance.level.levelRoot.transform; // Parenting
                            RivetCollectible collectible = cloneObject.GetComponent<RivetCollectible>();
                            collectible.destroyOnReset = true;
                        }
                    }
                }
            }
        }
        // The object stays alive for 3 seconds so the split particles and sound can finish.
        StartCoroutine(DelayedDestroy(3f));
    }

    IEnumerator DelayedDestroy(float time) {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }

    void OnDestroy() {
        // Remove from enemy list ONLY if it was not removed from there already
        if (enemyList != null) {
            // Only runs when Split did not already remove this swirl.
            if (!removedFromEnemyList)
                enemyList.enemies.Remove(this);
        }
    }
}
