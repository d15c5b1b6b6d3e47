using UnityEngine;

//Script that kills the avatar when he hits the object this is attached to
public class Hazard : MonoBehaviour 
{
    public bool hardhatProtects;
    public bool glovesProtect;

    [SerializeField] private bool headJumpable;
    public int pointValue;
    [SerializeField] private float headBounceForce;

    //The object to create when jumped, either a sound, item, or smoke 
    [SerializeField] private GameObject enemyPlaceholder;

    //Depending on whether the player has a hardhat, this object protects you from death and damage
    private void CheckDamage(GameObject player)
    {
        Rigidbody2D playerRB = player.GetComponent<Rigidbody2D>();
        //The enemy should only damage a moving player
        if (playerRB.isKinematic)
        {
            return;
        }

        if (glovesProtect && player.GetComponent<Inventory>().gloves)
        {
            return;
        }

        // A stomp requires the player to be above this object's pivot and falling; it is only
        // possible when headJumpable is set.
        if (headJumpable && player.transform.position.y > transform.position.y && playerRB.velocity.y < 0)
        {
            // enemyPlaceholder must have an AudioSource, because Play is called on it without a
            // null check.
            GameObject enemyAftermath = Instantiate(enemyPlaceholder, transform.position, Quaternion.identity);
            AudioSource aftermathAudio = enemyAftermath.GetComponent<AudioSource>();
            aftermathAudio.Play();
            playerRB.AddForce(new Vector3(0, headBounceForce, 0));
            GameManager.instance.AddScore(pointValue);
            Destroy(this.gameObject);
        }
        else
        {
            AvatarHealth playerHealth = player.GetComponent<AvatarHealth>();
            playerHealth.Hurt(hardhatProtects);    
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        //If the collision isn't with the player or the player's feet, don't bother calculating
        if ((other.tag != "Player" && other.tag != "Feet") || GameManager.instance.invincible)
        {
            return;
        }
        
        // Feet colliders are expected to be direct children of the player, so the parent holds the
        // Rigidbody2D, Inventory and AvatarHealth.
        CheckDamage((other.tag == "Player") ? other.gameObject : other.transform.parent.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if ((col.collider.tag != "Player" && col.collider.tag != "Feet") || GameManager.instance.invincible)
        {
            return;
        }

        CheckDamage((col.collider.tag == "Player") ? col.collider.gameObject : col.collider.transform.parent.gameObject);
    }
}
