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

        // Polygon is not handled separately and falls through to the box drawing.
        switch (colliderType)
        {
            case ColliderType.Circle:
                // DrawSphere takes a radius, so the collider's full width is used as the radius
                // here.
                Gizmos.DrawSphere(transform.position, collider2D.bounds.size.x);
                break;
            default:
                // The box is drawn with a fixed depth of 1 because the collider is 2D.
                Gizmos.DrawCube(transform.position, new Vector3(collider2D.bounds.size.x, collider2D.bounds.size.y, 1));
                break;
        }
    }
}
