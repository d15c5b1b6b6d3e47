using UnityEngine;

//Script that tells the "SendMessage" function to Add Blueprints when the blueprint collectible has been collected
public class BlueprintCollectible : BaseCollectible 
{
    //When the player collides with this item, disable this item and give the player a blueprint
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
        {
            return;
        }

        base.OnTriggerEnter2D(other);
        // The message goes to every component on the player object, and SendMessage reports an
        // error if none of them has AddBlueprint.
        other.SendMessage("AddBlueprint");
    }
}
