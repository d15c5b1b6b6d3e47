/*
 * Shows the male or female avatar sprite, saves the choice to PlayerPrefs and moves the hardhat
 * under the visible sprite; enabling the object applies the game option.
 */
using UnityEngine;

public class CharacterGender : MonoBehaviour {
	[SerializeField]
	SpriteRenderer maleSprite;
	[SerializeField]
	SpriteRenderer femaleSprite;
	[SerializeField]
	Transform hardhat;

	void OnEnable()
	{
		SetGender();
	}

	public void SetGender()
	{
		SetGender(GameOptions.instance.femaleAvatar);
	}

	public void SetGender(bool female)
	{
		maleSprite.enabled = !female;
		femaleSprite.enabled = female;
		
		PlayerPrefs.SetInt("femaleAvatar", female ? 1 : 0);
		
		if(hardhat != null)
		{
			hardhat.parent = female ? femaleSprite.transform : maleSprite.transform;
		}
	}
}
