using System.Collections.Generic;
using UnityEngine;

//Script that stores the limit of non-spawner related rivets, and keeps track of those falling rivets and resetting their availability
public class RivetManager : MonoBehaviour
{
    public int maxFreeRivets;
    int freeRivetAmount;
    bool freeRivetAllowed;

    public bool bolts;

    public List<SpewRivets> rivetHeaters;

    // Make a private instance of the script
    private static RivetManager _instance;

    //Makes an instance if there wasn't one
    public static RivetManager instance
    {
        get
        {
            if (_instance == null)
            {
                Object[] results = Object.FindObjectsOfType(typeof(RivetManager));
                if (results != null && results.Length > 0)
                {
                    _instance = results[0] as RivetManager;
                }
            }

            if (_instance == null)
            {
                GameObject go = new GameObject("RivetManager", typeof(RivetManager));
                _instance = go.GetComponent<RivetManager>();
            }

            return _instance;
        }
    }

    //Resets the count when a level is reloaded
    public void ResetRivetCounter()
    {
        // Passing the negative total brings the count back to 0 and re-runs the allow check.
        FreeRivetCounter(-freeRivetAmount);
    }

    //Determine whether or not to allow further rivets to be spawned after a rivet has already been created
    public void FreeRivetCounter(int count)
    {
        // The count can go up or down; the check below only flips when the count crosses
        // maxFreeRivets. For example, with a max of 3, reaching 3 disallows free rivets and going
        // back to 2 allows them again.
        freeRivetAmount += count;

        // freeRivetAllowed starts false, so while the count stays below the max, the first call
        // allows free rivets and notifies the spawners.
        if ((freeRivetAmount >= maxFreeRivets && freeRivetAllowed) || (freeRivetAmount < maxFreeRivets && !freeRivetAllowed))
        {
            freeRivetAllowed = !freeRivetAllowed;
            foreach (SpewRivets rivetHeater in rivetHeaters)
            {
                rivetHeater.AllowFreeRivets(freeRivetAllowed);
            }
        }
    }

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
