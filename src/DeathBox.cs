using UnityEngine;

//Script that kills the player or destroys colliding gameobjects
[RequireComponent(typeof(Collider2D))]
public class DeathBox : MonoBehaviour 
{
    [SerializeField] private bool killPlayer;
    [SerializeField] private bool killEnemies;
    [SerializeField] private bool destroyFallingObjects;

    private Collider2D deathZone;
    private bool initialState;

	// Use this for initialization
    private void Awake()
    {
        deathZone = GetComponent<Collider2D>();
        // Forced to a trigger so that contacts arrive through OnTriggerEnter2D rather than as
        // solid collisions.
        deathZone.isTrigger = true;
        initialState = deathZone.enabled;
    }

    //When a gameobject collides with this, kill it or destroy it
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The checks are exclusive and run in order, so a Player tag never reaches the placeholder
        // branch.
        if (other.tag == "Player" && killPlayer)
        {
            AvatarHealth playerHealth = other.GetComponent<AvatarHealth>();
            playerHealth.Kill();
        }
        else if((other.tag == "Enemy" && killEnemies) || (other.tag == "FallingObject" && destroyFallingObjects))
        {
            Destroy(other.gameObject);
        }
        else if(other.tag == "AvatarPlaceholder" && killPlayer)
        {
            // The avatar is respawned before its placeholder is destroyed.
            GameManager.instance.RespawnAvatar();
            Destroy(other.gameObject);
        }
    }

    //Reset to initial state
    private void LevelReset()
    {
        deathZone.enabled = initialState;
    }
}
