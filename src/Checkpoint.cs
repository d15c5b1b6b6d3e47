using UnityEngine;

//Script that sets the GameManager's position to a specific checkpoint, for use when the player
//respawns or the level is reset
public class Checkpoint : MonoBehaviour 
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag != "Player")
        {
            return;
        }

        // The latest checkpoint touched wins, even if it is earlier in the level.
        GameManager.instance.lastCheckpoint = this.transform;
    }
}
