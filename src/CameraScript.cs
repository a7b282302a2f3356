using UnityEngine;

public class CameraScript : MonoBehaviour {
    private float scrollVelocity;
    /// <summary>
    /// Set by the first instance to run Start. Only that instance fills in cameraComponent.
    /// </summary>
    public static CameraScript I;

    private Camera cameraComponent;
    private bool moving;
    private Vector3 target;
    public float LerpTime = 5f;
    public float ZoomFactor = 1f;
    public float ZoomDrag = 3f;
    public float MinSize = 1f;
    public float MaxSize = 10f;
    public float MouseMargin = 5f;
    public float MouseSpeed = 2f;
    public float MouseMoveVelocityDrag = 3f;
    private Vector3 mouseMoveVelocity = Vector3.zero;
    public float KeyboardZoomFactor = 0.2f;
    public bool UseClickMoving;
    public int ClickMoveButton = 1; //1 must be right click

    public Vector3 Target {
        get { return target; }
        // Setting Target starts the MoveUpdate glide. The new target keeps the camera's current z,
        // so the glide never changes depth.
        set {
            moving = true;
            target = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    void Start() {
        if (I == null) {
            I = this;
            cameraComponent = GetComponent<Camera>();
        }
        else if (I != this) {
            // Destroys only this component; the GameObject stays.
            Destroy(this);
        }
    }

    void Update() {
        MoveUpdate();
        ScrollUpdate();
        MouseMoveUpdate();
        ClickMoveUpdate();
        // Runs after all movement steps so that no step can leave the camera out of bounds for the
        // frame.
        ClampPosition();
    }

    void ClampPosition() {
        // Wide fallback bounds of ±999, used while there is no GameController.
        Vector3 minPosition = new Vector3(-999, -999);
        Vector3 maxPosition = new Vector3(999, 999);
        if (GameController.I != null) {
            minPosition = GameController.I.MinPosition();
            maxPosition = GameController.I.MaxPosition();
        }
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, minPosition.x, maxPosition.x), Mathf.Clamp(transform.position.y, minPosition.y, maxPosition.y), transform.position.z);
    }

    void MouseMoveUpdate() {
        if (clickMoving) {
            return;
        }
        var mousePosition = Input.mousePosition;
        var move = Vector3.zero;
        if (mousePosition.x < MouseMargin || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) {
            move += Vector3.left * MouseSpeed;
        }
        if (mousePosition.x > Screen.width - MouseMargin || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
            move += Vector3.right * MouseSpeed;
        }
        if (mousePosition.y > Screen.height - MouseMargin || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
            move += Vector3.up * MouseSpeed;
        }
        if (mousePosition.y < MouseMargin || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {
            move += Vector3.down * MouseSpeed;
        }
        // Velocity is replaced only while input is present. Otherwise the previous velocity keeps
        // decaying, so the camera coasts to a stop.
        if (move.sqrMagnitude > 0.005f) {
            mouseMoveVelocity = move;
        }
        transform.position += mouseMoveVelocity * Time.deltaTime;
        // Shrinks the velocity by the fraction MouseMoveVelocityDrag * deltaTime each frame. With
        // a drag of 3 at 60 fps, that is about 5% per frame.
        mouseMoveVelocity = Vector3.Lerp(mouseMoveVelocity, Vector3.zero, MouseMoveVelocityDrag * Time.deltaTime);
    }

    void ScrollUpdate() {
        var scroll = Input.GetAxis("Mouse ScrollWheel") * ZoomFactor;
        // Held keys override the wheel. Plus/E is checked second, so it wins if both zoom keys are
        // held.
        if (Input.GetKey(KeyCode.Minus) || Input.GetKey(KeyCode.Q)) {
            scroll = -KeyboardZoomFactor;
        }
        if (Input.GetKey(KeyCode.Plus) || Input.GetKey(KeyCode.E)) {
            scroll = KeyboardZoomFactor;
        }
        if (Mathf.Abs(scroll) > 0.005f) {
            scrollVelocity = scroll;
        }
        // Applied per frame without deltaTime scaling. A positive scroll lowers orthographicSize,
        // which zooms in, and the result is clamped to MinSize..MaxSize.
        cameraComponent.orthographicSize -= scrollVelocity;
        cameraComponent.orthographicSize = Mathf.Clamp(cameraComponent.orthographicSize, MinSize, MaxSize);
        scrollVelocity = Mathf.Lerp(scrollVelocity, 0f, ZoomDrag * Time.deltaTime);
    }

    void MoveUpdate() {
        if (!moving) {
            return;
        }
        // Lerping by the fraction LerpTime * deltaTime gives an ease-out. The glide ends once the
        // camera is within 0.5 units of the target.
        transform.position = Vector3.Lerp(transform.position, target, LerpTime *Time.deltaTime);
        if (Vector3.Distance(transform.position, target) < 0.5f) {
            moving = false;
        }
    }

    private bool clickMoving;
    private Vector3 clickMovingOriginalMouse;
    private Vector3 clickMovingOriginal;

    void ClickMoveUpdate() {
        if (!UseClickMoving) {
            return;
        }
        if (!clickMoving) {
            if (Input.GetMouseButtonDown(ClickMoveButton)) {
                clickMoving = true;
                clickMovingOriginal = transform.position;
                clickMovingOriginalMouse = NewCameraPosFromMouse();
            }
        } else {
            // The camera is first reset to where it was at button press, so the mouse ray below is
            // cast from the same camera position as at the start. The difference then reflects
            // only mouse movement in world units.
            transform.position = clickMovingOriginal;
            var diff = clickMovingOriginalMouse - NewCameraPosFromMouse();
            transform.position = clickMovingOriginal + diff;
            if (Input.GetMouseButtonUp(ClickMoveButton)) {
                clickMoving = false;
            }
        }
    }

    /// <summary>
    /// Casts a ray through the mouse onto the z = 0 plane and returns that point at the camera's
    /// own z. For example, a camera at z = -10 with ray direction z = 1 gives distance 10. It
    /// returns zero when no Camera was found.
    /// </summary>
    Vector3 NewCameraPosFromMouse() {
        if (cameraComponent == null) {
            return Vector3.zero;
        }
        Vector3 mousePosition = Input.mousePosition;
        Ray ray = cameraComponent.ScreenPointToRay(mousePosition);
        var distance = -transform.position.z / ray.direction.z;
        var targetPos = ray.GetPoint(distance);
        return new Vector3(targetPos.x, targetPos.y, transform.position.z);
    }
}
