using UnityEngine;

//Script that tells the "SendMessage" function to Add Spudwrench when the spudwrench collectible has been collected
public class SpudwrenchCollectible : BaseCollectible 
{
    //When the player collides with this item, disable this item and give the player a spudwrench
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
        {
            return;
        }

        //This is redundant with having the player do the check on their end, but gives the sounds one less hoop to jump through
        if (other.GetComponent<Inventory>().spudwrench)
        {
            return;
        }

        base.OnTriggerEnter2D(other);
        // The player still needs an AddSpudwrench receiver; the Inventory check above only
        // prevents a second pickup.
        other.SendMessage("AddSpudwrench");
    }
}
