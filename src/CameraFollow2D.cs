using UnityEngine;
public class CameraFollow2D : MonoBehaviour
{
    [SerializeField]
    public Transform target;

    private Transform cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            // Keeps the camera's own z, so only x and y follow the target.
            cam.position = new Vector3(target.position.x, target.position.y, cam.position.z);
        }

    }
}
