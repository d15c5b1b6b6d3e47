/*
 * Holds the player's collected counts, tool flags and miscellaneous items, and every change ends
 * in RedrawInventory, which clears the inventory box and redraws each non-empty entry into
 * consecutive slots from zero. Icon indices are 0 or 1 for rivets, 2 to 6 for tools, blueprints
 * and the clipboard, and 7 plus the item ID for miscellaneous items.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {

	public int rivets = 0;
	public int blueprints = 0;
	public List<MiscItemCollectible> miscItems;
	public bool hardhat = false;
	public SpriteRenderer hardhatSprite;
	public bool spudwrench = false;
	public bool gloves = false;
	public bool pineBranch = false;
	public bool clipboard = false;
	public int maxRivets = 99;
	public int maxBlueprints = 99;
	[SerializeField]
	int numberOfItemTypes = 8;

	public void AddFoodItem(MiscItemCollectible miscItem)
	{
		miscItems.Add(miscItem);
		RedrawInventory();
	}

	public int RemoveMiscItem(bool addScore)
	{
		// Picks an ID at random, and if no held item has it, nothing is removed and 0 is returned.
		return RemoveMiscItem(Random.Range(0, numberOfItemTypes), 1, addScore);
	}

	public int RemoveMiscItem(int index, bool addScore)
	{
		return RemoveMiscItem(index, 1, addScore);
	}

	public int RemoveMiscItem(int index, int amount, bool addScore)
	{
		int numItemsRemoved = 0;
		if (miscItems.Count > 0)
		{
			for (int i = 0; i < miscItems.Count; i++)
			{
				if (miscItems[i].ID == index)
				{
					if (addScore)
					{
						// The item's pointValue array is indexed by the item ID.
						GameManager.instance.AddScore(miscItems[i].pointValue[index]);
					}
					// Decrementing i makes the next pass re-check the same index, which now holds
					// the item shifted down by the removal.
					miscItems.Remove(miscItems[i--]);
					// With amount zero or less the count never matches, so every item with that ID
					// is removed.
					if (++numItemsRemoved == amount)
					{
						break;
					}
				}
			}
		}
		RedrawInventory();
		return numItemsRemoved;
	}

	public void AddRivet()
	{
		AddRivet(1);
	}

	public void AddRivet(int rivetCount)
	{
		rivets += rivetCount;
		// Clamping keeps the count in 0 to maxRivets: 98 plus 5 gives 99, and a negative count
		// cannot go below 0.
		rivets = Mathf.Clamp (rivets, 0, maxRivets);
		RedrawInventory();
	}

	/// <summary>
	/// Removes rivets and gives them to the player
	/// </summary>
	/// <returns> the rivets to the player</returns>
	/// <param name="amountRequested"> amount requested.</param>
	public int GiveRivets(int amountRequested)
	{
		int amountGiven;
		// Gives only what is held: holding 3 and asking for 5 returns 3 and leaves 0.
		amountGiven = Mathf.Min (rivets, amountRequested);
		rivets -= amountGiven;
		RedrawInventory ();
		return amountGiven;
	}

	public void AddSpudwrench()
	{
		AddSpudwrench(true);
	}

	public void RemoveSpudWrench()
	{
		AddSpudwrench(false);
	}

	public void AddSpudwrench(bool add)
	{
		spudwrench = add;
		RedrawInventory();
	}

	public void AddHardhat()
	{
		// The overloads without a sprite keep the current hardhat sprite.
		AddHardhat(true, hardhatSprite.sprite);
	}
	public void AddHardhat(Sprite visuals)
	{
		AddHardhat(true, visuals);
	}

	public void RemoveHardhat()
	{
		AddHardhat(false, hardhatSprite.sprite);
	}

	public void RemoveHardhat(Sprite visuals)
	{
		AddHardhat(false, visuals);
	}

	public void AddHardhat(bool add, Sprite visuals)
	{
		hardhat = add;
		hardhatSprite.sprite = visuals;
		hardhatSprite.enabled = add;
		RedrawInventory();
	}

	public void AddBlueprint()
	{
		AddBlueprint(true);
	}

	public void RemoveBlueprint()
	{
		AddBlueprint(false);
	}

	public void AddBlueprint(bool add)
	{
		if(add)
		{
			blueprints++;
		}
		else
		{
			blueprints--;
		}
		// Removing a blueprint when none are held leaves the count at 0.
		blueprints = Mathf.Clamp(blueprints, 0, maxBlueprints);
		RedrawInventory();
	}

	// Works like GiveRivets
	public int GiveBlueprints(int amountRequested)
	{
		int amountGiven;
		amountGiven = Mathf.Min (blueprints, amountRequested);
		blueprints -= amountGiven;
		RedrawInventory ();
		return amountGiven;
	}

	public void AddGloves()
	{
		AddGloves(true);
	}
	
	public void RemoveGloves()
	{
		AddGloves(false);
	}
	
	public void AddGloves(bool add)
	{
		gloves = add;
		RedrawInventory();
	}

	public void AddPineBranch()
	{
		AddPineBranch(true);
	}
	
	public void RemovePineBranch()
	{
		AddPineBranch(false);
	}
	
	public void AddPineBranch(bool add)
	{
		pineBranch = add;
		RedrawInventory();
	}

	public void AddClipboard()
	{
		AddClipboard(true);
	}
	
	public void RemoveClipboard()
	{
		AddClipboard(false);
	}
	
	public void AddClipboard(bool add)
	{
		clipboard = add;
		RedrawInventory();
	}

	public bool GiveClipboard()
	{
		// Returns whether a clipboard was held before it is taken away.
		bool hadClipboard = clipboard;
		clipboard = false;
		RedrawInventory();
		return hadClipboard;
	}

	/// <summary>
	/// Always reposition items as we display them
	/// </summary>
	public void RedrawInventory()
	{
		// Slot positions advance only for drawn entries, so items pack together with no gaps.
		int inventoryPosition = 0;
		PanelManager.instance.inventoryBox.HideAll();

		if(rivets > 0)
		{
			PanelManager.instance.inventoryBox.DrawSlot(inventoryPosition++, RivetManager.instance.bolts ? 1 : 0, rivets);
		}

		if (spudwrench)
		{
			PanelManager.instance.inventoryBox.DrawSlot(inventoryPosition++, 2);
		}

		if (blueprints > 0)
		{
			PanelManager.instance.inventoryBox.DrawSlot(inventoryPosition++, 3, blueprints);
		}

		if (gloves)
		{
			PanelManager.instance.inventoryBox.DrawSlot(inventoryPosition++, 4);
		}

		if (pineBranch)
		{
			PanelManager.instance.inventoryBox.DrawSlot(inventoryPosition++, 5);
		}

		if (clipboard)
		{
			PanelManager.instance.inventoryBox.DrawSlot(inventoryPosition++, 6);
		}

		if (miscItems.Count > 0)
		{
			//kind of inefficient AddFoodItem--redraw the inventory each time it's added
			for (int i = 0; i < numberOfItemTypes; i++)
			{
				int itemCount = 0;
				for (int j = 0; j < miscItems.Count; j++)
				{
					if (miscItems[j].ID == i)
					{
						itemCount++;
					}
				}
				if (itemCount > 0)
				{
					PanelManager.instance.inventoryBox.DrawSlot(inventoryPosition++, 7 + i, itemCount);
				}
			}
		}
	}

	public void LevelReset()
	{
		// Counts and items are cleared first so the redraws done by the Remove calls show the
		// emptied inventory.
		miscItems.Clear();
		rivets = 0;
		blueprints = 0;
		RemoveHardhat();
		RemoveSpudWrench();
		RemoveGloves();
		RemovePineBranch();
		RemoveClipboard();
	}
	}
