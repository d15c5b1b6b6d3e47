/*
 * Exposes Destroy for its own object, its parent's object or any given object, so UI events or
 * animation events can call it.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public void DestroyObj()
    {
        DestroyObj(gameObject);
    }

    public void DestroyParent()
    {
        DestroyObj(gameObject.transform.parent.gameObject);
    }

    public void DestroyObj(GameObject gameObjectToDestroy)
    {
        Destroy(gameObjectToDestroy);
    }
}
