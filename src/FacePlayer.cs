/*
 * Flips this object's x scale so it faces the avatar while the avatar is within distanceThreshold,
 * and restores the starting scale on LevelReset.
 */
using UnityEngine;

public class FacePlayer : MonoBehaviour {
    
    [SerializeField]
    float distanceThreshold;

    float originalXScale;
    
    void Start() {
        originalXScale = transform.localScale.x;
    }
    
    void Update() {
        if (GameManager.instance.avatar == null)
            return;
        
        if (Vector3.Distance(GameManager.instance.avatar.transform.position, transform.position) > distanceThreshold)
            return;
        
        // The stored scale is negated when the avatar is to the left. For example, with
        // originalXScale 1, avatar x 2 and own x 5, the scale becomes -1. Out of range, the last
        // facing is kept.
        transform.localScale = new Vector2(GameManager.instance.avatar.transform.position.x < transform.position.x ? -originalXScale : originalXScale, transform.localScale.y);
    }
    
    public void LevelReset() {
        transform.localScale = new Vector2(originalXScale, transform.localScale.y);
    }
}
