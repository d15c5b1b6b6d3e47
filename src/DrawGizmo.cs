/*
 * Draws a filled scene-view gizmo over the object's 2D collider. It draws a sphere for Circle and
 * a cube for any other type, with Polygon using the cube.
 */
using UnityEngine;

public class DrawGizmo : MonoBehaviour
{
    public enum ColliderType { Box, Circle, Polygon }

    [SerializeField] private ColliderType colliderType = ColliderType.Box;
    [SerializeField] private Color gizmoColor = new Color(1f, 1f, 0f);
    [SerializeField, HideInInspector] private Collider2D collider2D;

    void Awake()
    {
        collider2D = GetComponent<Collider2D>();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        // In edit mode Awake has not run.
        if (collider2D == null)
            collider2D = GetComponent<Collider2D>();

        switch (colliderType)
        {
            case ColliderType.Circle:
                // DrawSphere takes a radius, so half the collider's width is used.
                Gizmos.DrawSphere(transform.position, collider2D.bounds.size.x * 0.5f);
                break;
            default:
                // Collider bounds are world-space and axis-aligned, so a rotated collider shows as
                // its enclosing box, with depth fixed at 1.
                Gizmos.DrawCube(transform.position, new Vector3(collider2D.bounds.size.x, collider2D.bounds.size.y, 1));
                break;
        }
    }
}
