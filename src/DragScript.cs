using UnityEngine;

/// <summary>
/// Lets the player drag an item with the first touch, turning off gravity and bounce while it is
/// held and restoring them on release.
/// </summary>
public class DragScript : MonoBehaviour
{
    private float deltaX; //float for difference between finger touching surface and center of eraser
    private float deltaY; //float for difference between finger touching surface and center of eraser
    private Rigidbody2D rb;
    public bool isTouched;

    void Start(){
        rb = GetComponent<Rigidbody2D>();

        // Items fall with this bouncy material until first touched; it is created per object, not
        // shared.
        PhysicsMaterial2D bounce = new PhysicsMaterial2D();
        bounce.bounciness = 0.75f;
        bounce.friction = 0.4f;

        GetComponent<CircleCollider2D>().sharedMaterial = bounce;
        
    }

    void Update ()
    {

        if (Input.touchCount > 0)
        {
            // Only the first finger is tracked, so a second finger cannot drag anything.
            Touch touch = Input.GetTouch(0);
            
            Vector2 touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    // OverlapPoint returns one collider, so when items overlap only that one is
                    // grabbed.
                    if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition))
                    {
                        deltaX = touchPosition.x - transform.position.x; //get distance between finger press and current eraser position
                        deltaY = touchPosition.y - transform.position.y; //get distance between finger press and current eraser position
                        
                        rb.freezeRotation = true;
                        // Held items are stopped and weightless so they do not drift from the
                        // finger.
                        rb.velocity = new Vector2(0f, 0f);
                        rb.gravityScale = 0f;
                        GetComponent<CircleCollider2D>().sharedMaterial = null;
                        isTouched = true;
                    }
                    break;
                case TouchPhase.Moved:
                    // If the finger outruns the item and leaves its collider, the drag stops until
                    // the finger is back over it.
                    if (isTouched && GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition))
                    {
                        //eraser moves exactly with touch
                        rb.MovePosition(new Vector2(
                            touchPosition.x - deltaX, touchPosition.y - deltaY));
                        
                    }
                    break;
                // Only the held item is let go, with low gravity and a default material.
                case TouchPhase.Ended when isTouched:
                case TouchPhase.Canceled when isTouched:
                    isTouched = false;
                    rb.freezeRotation = false;
                    rb.gravityScale = 0.025f;

                    GetComponent<CircleCollider2D>().sharedMaterial = new PhysicsMaterial2D();
                    break;
            }
        }
    }
    
}
