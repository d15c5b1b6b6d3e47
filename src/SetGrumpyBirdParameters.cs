using UnityEngine;

/// <summary>
/// Setup an enemy with the GrumpyBird patern
/// </summary>
public class SetGrumpyBirdParameters: SetEnemyParameters {

    // Swooping Type
    [SerializeField] BirdSwoop.SwoopType swoopType;

    // The time interval between swoop checks
    [SerializeField] float timeInterval = 1f;

    // Random chance value for hovering or swooping
    [SerializeField] float randomCheckValue = 0.2f;

    // How close should the bird get to the avatar before switching into swooping behaviour
    [SerializeField] float detectionDistance = 1f;

    // Chance to drop an egg when they jump
    [SerializeField] float eggDropChance;

    // How many eggs this bird will drop?
    [SerializeField] int maxEggs = 1;

    /// <summary>
    /// This method will set up an enemy's behaviour
    /// </summary>
    public override void SetParameters(GameObject enemyObject) {
        // The base setup runs before the bird-specific values are copied over.
        base.SetParameters(enemyObject);
        BirdSwoop birdSwoop = enemyObject.GetComponent<BirdSwoop>();
        // Enemies without a BirdSwoop only get the base setup. The fields below are ignored for
        // them.
        if (birdSwoop != null) {
            birdSwoop.swoopType = swoopType;
            birdSwoop.timeInterval = timeInterval;
            birdSwoop.randomCheckValue = randomCheckValue;
            birdSwoop.detectionDistance = detectionDistance;
            birdSwoop.eggDropChance = eggDropChance;
            birdSwoop.maxEggs = maxEggs;
        }
    }
}
