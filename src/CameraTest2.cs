/*
 * Zooms and then pans the main orthographic camera with DOTween and logs the camera's visible
 * world rectangle before and after each step. Start chains the work: it tweens orthographicSize
 * over 5 seconds, then moves the camera's x over 5 seconds. OrthographicBounds computes each
 * logged rectangle from the current size, position and screen aspect.
 */
using UnityEngine;
using DG.Tweening;

public class CameraTest2 : MonoBehaviour
{
    public GameObject target;

    void Start()
    {
        Debug.Log("111:" + OrthographicBounds(Camera.main));
        float val2 = 0.6216216f * (target.transform.position.x + 5) / 2;
        float moveX = 0;
        Debug.Log("scaleOrthoSize:" + val2);
        // The pan runs only in OnComplete of the size tween, so moveX is computed from the new
        // zoom. Setting the camera x to half the visible width minus 2.5 puts the left visible
        // edge at world x = -2.5.
        Camera.main.DOOrthoSize(val2, 5).OnComplete(() =>
        {
            Debug.Log("222:" + OrthographicBounds(Camera.main));
            moveX = OrthographicBounds(Camera.main).size.x / 2 - 2.5f;
            Camera.main.transform.DOMoveX(moveX, 5, false).OnComplete(() =>
            {
                Debug.Log("333:" + OrthographicBounds(Camera.main));
            });
        });
    }

    public Bounds OrthographicBounds(Camera camera)
    {
        if (!camera.orthographic)
        {
            Debug.Log(string.Format("The camera {0} is not Orthographic!", camera.name), camera);
            return new Bounds();
        }
        Transform camTransform = camera.transform;
        float posX = camTransform.position.x;
        float posY = camTransform.position.y;

        // Height is twice orthographicSize, and width is height times the screen aspect ratio. For
        // example, size 5 on a 1920x1080 screen gives height 10 and width about 17.78. The z
        // extent is 0.
        float cameraHeight = camera.orthographicSize * 2;
        float cameraWidth = cameraHeight * Screen.width / Screen.height;
        float cameraLength = cameraHeight;

        return new Bounds(new Vector3(posX, posY, 0), new Vector3(cameraWidth, cameraLength, 0));
    }
    // Update is called once per frame
    void Update()
    {
    }
}
