/*
 * Scrolls three copies of a template object leftwards across an orthographic camera view and wraps
 * each copy to the back of the row once it drifts far enough off the left, so the row appears to
 * loop forever. OnEnable picks the speed, measures the view width and spawns the copies. Update
 * moves and wraps them every frame. OnDisable destroys them, so each enable starts a fresh row.
 */
using UnityEngine;

public class BackgroundAnimation : MonoBehaviour
{
    enum AnimSpeed{ Custom, Background, Foreground }
    [SerializeField] private AnimSpeed animationSpeed;
    [SerializeField] private float speed;
    [SerializeField] GameObject animatedObject;
    [SerializeField] private float repeatDistance;

    private Transform[] bgObjects;
    private float sceneWidth;
    /// <summary>
    /// Shared by every instance; the Background and Foreground presets read these, while Custom
    /// keeps the serialized speed.
    /// </summary>
    private static float backgroundSpeed = 3, foregroundSpeed = 6;

    void OnEnable()
    {
        if (animationSpeed == AnimSpeed.Background) {
            speed = backgroundSpeed;
        }
        else if (animationSpeed == AnimSpeed.Foreground) {
            speed = foregroundSpeed;
        }

        // Visible world width of the orthographic camera: with orthographicSize 5 at 1920x1080
        // this is 2*5*1920/1080 ≈ 17.78 units.
        sceneWidth = 2 * Camera.main.orthographicSize * Screen.width / Screen.height;
        bgObjects = InitTransformArray();
    }
    void OnDisable()
    {
        DestroyObjInArray();
    }

    void Update()
    {
        MoveTransformArray();
    }

    // Moves all the transforms in transform array and if one is too far away then moves it back to the back
    void MoveTransformArray()
    {
       for (int i = 0; i < bgObjects.Length; i++)
        {
            bgObjects[i].Translate(Vector2.left * Time.deltaTime * speed);
            // With repeatDistance 1 the threshold is x < -2*sceneWidth; adding
            // 3*repeatDistance*sceneWidth moves the copy three spacings right, behind the last
            // one.
            if (bgObjects[i].position.x < (repeatDistance / 2 + 1.5f) * -sceneWidth)
            {
                bgObjects[i].transform.position += Vector3.right * repeatDistance * sceneWidth * 3;
            }
        }
    }

    void DestroyObjInArray ()
    {
        for (int i = 0; i < bgObjects.Length; i++)
        {
            if (bgObjects[i] != null)
            {
                Destroy(bgObjects[i].gameObject);
            }
        }
        // An empty array keeps Update's loop from touching destroyed transforms.
        bgObjects = new Transform[0];
    }

    // Spawns three copies of the object in a row along the horizon
    Transform[] InitTransformArray ()
    {
        if (animatedObject == null)
        { 
            return new Transform[0];
        }

        Transform[] retTransformArr = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Copies are spaced repeatDistance view-widths apart, starting at the template's own
            // position.
            Vector2 spawnPos = animatedObject.transform.position + i * repeatDistance * sceneWidth * Vector3.right;
            retTransformArr[i] = Instantiate(animatedObject, spawnPos, Quaternion.identity).GetComponent<Transform>();
            // Activated explicitly, so the template itself may stay inactive in the scene.
            retTransformArr[i].gameObject.SetActive(true);
        }
        return retTransformArr;
    }
}
