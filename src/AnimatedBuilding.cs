/*
 * Holds serialized data for one building: arrays of images grouped per level, a ghost object and a
 * crane stage count.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedBuilding :  MonoBehaviour
{
    [System.Serializable]
    public class Steps
    {
        public Image[] steps;
    }

    public Steps[] levels;
    public GameObject ghostVersion;
    public int maxCraneStages;
}
