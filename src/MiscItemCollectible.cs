using UnityEngine;

//Script to collect miscellaneous food item and distribute rivet/stat increases to the player
[ExecuteInEditMode]
public class MiscItemCollectible : BaseCollectible
{
    //When initialized, set sprite to the ID
    public int ID;
    public string[] itemNames;
    public Sprite[] itemSprite;
    public int[] pointValue;

    //Apply the sprite and name that belong to the ID
    public override void Start()
    {
        base.Start();
        spriteRenderer.sprite = itemSprite[ID];
        this.gameObject.name = itemNames[ID];
    }

    //When the player collides with this item, disable this item and give the player a rivet and possible stat increases
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "Player")
        {
            return;
        }

        base.OnTriggerEnter2D(other);

        Inventory inventory = other.GetComponent<Inventory>();
        inventory.AddFoodItem(this);
    }
}
