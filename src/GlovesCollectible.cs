using UnityEngine;

//Script to collect gloves item and distribute stat increases to the player
public class GlovesCollectible : BaseCollectible
{
    //When the player collides with this item, disable this item and give the player gloves
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
        {
            return;
        }

        //This is redundant with having the player do the check on their end, but gives the sounds one less hoop to jump through
        if (other.GetComponent<Inventory>().gloves)
        {
            return;
        }

        base.OnTriggerEnter2D(other);
        other.GetComponent<Inventory>().AddGloves();
    }
}
