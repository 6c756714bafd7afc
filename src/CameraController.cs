/*
 * Scrolls the camera when the mouse is near a screen edge. Each frame, a pointer within edgeSize
 * pixels of a border picks a direction, which is normalized, scaled by moveSpeed and the frame
 * time, optionally clamped to minBounds/maxBounds, and applied only if it changes the position.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [Header("Movement")]
    public float moveSpeed = 10f;
    /// <summary>
    /// Width of the trigger zone in screen pixels, measured inward from each border.
    /// </summary>
    public float edgeSize = 20f;
    
    [Header("Bounds (optional)")]
    public Vector2 minBounds;
    public Vector2 maxBounds;
    public bool useBounds = false;
    
    void Update()
    {
        Vector3 movement = Vector3.zero;
        
        // Move by trigger over borders
        Vector2 mouse = UnityEngine.InputSystem.Mouse.current.position.ReadValue();
        // Left or right border
        if (mouse.x <= edgeSize) movement.x -= 1;
        else if (mouse.x >= Screen.width - edgeSize) 
            movement.x += 1;
        
        // Upper or lower edge
        if (mouse.y <= edgeSize) movement.y -= 1;
        else if (mouse.y >= Screen.height - edgeSize) movement.y += 1;
        
        // Normalizing movement
        if (movement.sqrMagnitude > 0)
        {
            // Normalizing keeps diagonal speed equal to straight speed: in a corner, (-1,-1)
            // becomes about (-0.707,-0.707) before scaling.
            movement = movement.normalized * moveSpeed * Time.deltaTime;
        }
        
        // Apply movement
        Vector3 newPosition = transform.position + movement;
        // Restriction of movement
        if (useBounds)
        {
            // Clamping runs even when the camera is not moving, so a camera that starts outside
            // the bounds is pulled inside on the first frame.
            newPosition.x = Mathf.Clamp(newPosition.x, minBounds.x, maxBounds.x);
            newPosition.y = Mathf.Clamp(newPosition.y, minBounds.y, maxBounds.y);
        }
        
        // Update position only if it is different
        if ((newPosition - transform.position).sqrMagnitude > 0.000001f)
        {
            transform.position = newPosition;
        }
    }
}
