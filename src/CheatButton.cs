/*
 * Shows this object only when the game manager's useCheats flag is set; the flag is checked once,
 * in Awake.
 */
using UnityEngine;

public class CheatButton : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(GameManager.instance.useCheats);
    }
}
