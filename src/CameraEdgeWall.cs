using UnityEngine;

public class CameraEdgeWall : MonoBehaviour 
{
    //The list in which to refer to sides with
    public enum WallPosition { Left, Top, Right, Bottom }
    [SerializeField] private WallPosition wallPosition;

    //The box collider attached
    BoxCollider2D boxCollider;

    int lastScreenWidth;

    //Whether or not to keep the wall in a location between certain values to avoid constant resizing
    [SerializeField] bool xLimits;
    [SerializeField] bool yLimits;
    [SerializeField] Vector2 minimumPos;
    [SerializeField] Vector2 maximumPos;

    //Initialize the box collider attached to this gameobject
    void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        lastScreenWidth = Screen.width;
        SetColliderSize();
    }

    //Set the size of colliders to compensate for different aspect ratios
    private void SetColliderSize()
    {
        // World corners of the camera view are used to stretch each wall along the full edge it
        // covers.
        Vector2 topLeft = Camera.main.ViewportToWorldPoint(new Vector2(0, 1));

        if (wallPosition == WallPosition.Left || wallPosition == WallPosition.Right)
        {
            Vector2 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
            // Side walls take the view height and keep their width; top and bottom walls take the
            // view width and keep their height.
            boxCollider.size = new Vector2(boxCollider.size.x, Mathf.Abs(topLeft.y - bottomLeft.y));
        }
        else
        {
            Vector2 topRight = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));
            boxCollider.size = new Vector2(Mathf.Abs(topLeft.x - topRight.x), boxCollider.size.y);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //If the screen resolution has been changed, reset the collider size data
        if (lastScreenWidth != Screen.width)
        {
            lastScreenWidth = Screen.width;
            SetColliderSize();
        }

        Vector2 wallPos = new Vector2(0,0);
        Vector2 centerOffset = new Vector2(0, 0);
        switch (wallPosition)
        {
            case WallPosition.Bottom:
                wallPos = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 0));
                // The wall is shifted outward by half its thickness, so its inner face sits on the
                // camera edge.
                centerOffset = new Vector2(0, -boxCollider.size.y * 0.5f);
                break;
            case WallPosition.Right:
                wallPos = Camera.main.ViewportToWorldPoint(new Vector2(1, 0.5f));
                centerOffset = new Vector2(boxCollider.size.x * 0.5f, 0);
                break;
            case WallPosition.Top:
                wallPos = Camera.main.ViewportToWorldPoint(new Vector2(0.5f, 1));
                centerOffset = new Vector2(0, boxCollider.size.y * 0.5f);
                break;
            case WallPosition.Left:
            default:
                wallPos = Camera.main.ViewportToWorldPoint(new Vector2(0, 0.5f));
                centerOffset = new Vector2(-boxCollider.size.x * 0.5f, 0);
                break;
        }
        wallPos += centerOffset;
        // Clamping along each axis keeps the wall inside minimumPos and maximumPos when the
        // matching limit is on; the minimum should not be larger than the maximum.
        wallPos = new Vector2(
            (xLimits == true) ? Mathf.Clamp(wallPos.x, minimumPos.x, maximumPos.x) : wallPos.x,
            (yLimits == true) ? Mathf.Clamp(wallPos.y, minimumPos.y, maximumPos.y) : wallPos.y
            );
        transform.position = wallPos;
    }
}
