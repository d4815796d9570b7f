/*
 * Moves this object each frame from the keyboard axes and from middle-mouse dragging. It zooms the
 * main camera by changing its orthographic size with the scroll wheel and the equals and minus
 * keys. All input is ignored while esc.isTyping is true.
 */
using UnityEngine;

public class camMovement : MonoBehaviour
{
    public float moveSpeed = 10.0f;
    public float scrollSpeed = 5.0f; 
    public float panSpeed = 0.5f;    
    /// <summary>
    /// Screen position of the mouse on the previous drag frame, reset when the middle button goes
    /// down so the first delta starts from zero.
    /// </summary>
    private Vector3 lastMousePosition;

    public escButtons esc;
    void Start()
    {
    }

    void Update()
    {
        if(!esc.isTyping){
        Vector3 moveDirection = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f);
        transform.position += moveDirection * moveSpeed * Time.deltaTime;

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        Camera.main.orthographicSize -= scroll * scrollSpeed;

        if(Camera.main.orthographicSize < 1) { Camera.main.orthographicSize = 2; }

        if (Input.GetKeyDown(KeyCode.Equals))
        {
            Camera.main.orthographicSize -= 10;
        }
        if (Input.GetKeyDown(KeyCode.Minus))
        {
            Camera.main.orthographicSize += 10;
        }

        if (Input.GetMouseButtonDown(2)) 
        {
            lastMousePosition = Input.mousePosition;
            // Returning on the press frame skips the drag step, so panning begins on the next
            // frame.
            return;
        }

        if (Input.GetMouseButton(2)) 
        {
                Vector3 currentMousePosition = Input.mousePosition;
                Vector3 mouseDelta = currentMousePosition - lastMousePosition;

                // Negating the delta moves the object opposite to the mouse motion.
                Vector3 moveCameraDirection = new Vector3(-mouseDelta.x * panSpeed, -mouseDelta.y * panSpeed, 0f);
                transform.position += moveCameraDirection;

                lastMousePosition = Input.mousePosition; 
        }
      }
    }
}   
