/*
 * Sets its game object active, or inactive when disable is set, during Awake by default or during
 * Start when onStart is set.
 */
using UnityEngine;

public class EnableOnMobile : MonoBehaviour
{
    [SerializeField]
    private bool disable = false;
    [SerializeField]
    private bool onStart = false;

    void Awake()
    {
        if (onStart == true)
        {
            return;
        }
        Activate();
    }

    void Start()
    {
        if (onStart == false)
        {
            return;
        }
        
        Activate();
    }

    private void Activate()
    {
        gameObject.SetActive(!disable);
    }
}
