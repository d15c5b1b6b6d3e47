using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Script that collects a rivet item and distribute it to the player's count
public class RivetCollectible : BaseCollectible
{
    //Corresponding SetSprite component
    SetSprite setSprite;

    //Destroy the item on reset
    public bool destroyOnReset;

    //Don't set a rivet limiter on this item when dropped
    public bool freeRivet;

    public override void Awake()
    {
        base.Awake();
        setSprite = GetComponent<SetSprite>();
    }

    //When the player collides with this item, disable this item and give the player a rivet
    public override void OnTriggerEnter2D(Collider2D other)
    {
        // A rivet that is still hot cannot be picked up; the flash is read straight from the
        // material.
        if (other.tag != "Player" || spriteRenderer.material.GetFloat("_FlashAmount") > 0)
        {
            return;
        }

        Inventory playerInventory = other.GetComponent<Inventory>();

        //If the player's inventory is full, don't let them pick it up
        if (playerInventory.rivets >= playerInventory.maxRivets)
        {
            return;
        }

        base.OnTriggerEnter2D(other);
        playerInventory.AddRivet();

        //Destroy the rivet once its sound has finished
        if (freeRivet)
        {
            StartCoroutine(DelayedDestroy());
        }
    }

    //Draw rivets correctly
    public void OnEnable()
    {
        RedrawRivets();
    }

    //Set the current variation of this rivet based on the Rivetmanager
    public void RedrawRivets()
    {
        setSprite.Set(RivetManager.instance.bolts == true ? 1 : 0);
    }

    //Reset collider and spriteRenderer components of this rivet that has been collected, or destroy if this was spawned from a hot rivet
    public override void LevelReset()
    {
        base.LevelReset();
        if (freeRivet || destroyOnReset)
        {
            // Clearing this first stops OnDestroy from lowering the count again after
            // ResetRivetCounter has already zeroed it.
            freeRivet = false;
            Destroy(this.gameObject);
        }
    }

    //Wait until the sfx is done playing, then destroy
    IEnumerator DelayedDestroy()
    {
        while (audioSource.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        Destroy(this.gameObject);
    }

    //If we destroy a free rivet, remove the available free rivet counter
    void OnDestroy()
    {
        if(freeRivet)
        {
            RivetManager.instance.FreeRivetCounter(-1);
        }
    }
}
