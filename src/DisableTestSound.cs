using UnityEngine;

/// <summary>
/// Used to remove the test sounds from playing the first time it's opened
/// </summary>
public class DisableTestSound : MonoBehaviour
{
    /// <summary>
    /// Sets the flag on every enable, not only the first.
    /// </summary>
    private void OnEnable()
    {
        GameOptions.instance.mixLevels.skipFirstTestSound = true;
    }
}
