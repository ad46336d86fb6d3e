using UnityEngine;

/// <summary>
/// Moves the main camera: back to its start for each round, with the flying gum, to the destroy
/// effect's CameraDestPos after the landing, and shaken while needShakeCameraStrong is set. The
/// start x must be 0, because GamePlayManager.GetFlyDistance reads the camera's x as the distance.
/// </summary>
public class CameraManager : MonoSingleton<CameraManager>
{
    public Camera mainCamera;

    public static bool needShakeCameraStrong = false;

    // The gum may rise this far above the start height before the camera climbs with it.
    public float followHeightOffset = 2f;
    // The camera pulls back by this much per unit of gum radius above baseGumRadius.
    public float zoomOutPerRadius = 3f;
    public float maxZoomOut = 30f;
    public float shakeStrength = 0.3f;
    // Rate of the move to CameraDestPos; it settles well within the 1.2 s before the flag is placed.
    public float destMoveRate = 8f;

    private const float baseGumRadius = 0.5f;

    private Vector3 startPosition;
    private Vector3 basePosition;
    private bool hasStartPosition = false;

    void Start()
    {
        CaptureStartPosition();
    }

    /// <summary>
    /// The start is where the camera stands when first seen here (Start, or the first round or
    /// frame if those come first), since its fields may be filled after Awake.
    /// </summary>
    private bool CaptureStartPosition()
    {
        if (hasStartPosition)
        {
            return true;
        }

        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        if (mainCamera == null)
        {
            return false;
        }

        startPosition = mainCamera.transform.position;
        basePosition = startPosition;
        hasStartPosition = true;
        return true;
    }

    public void StartGamePlay()
    {
        needShakeCameraStrong = false;
        if (CaptureStartPosition() == false)
        {
            return;
        }
        basePosition = startPosition;
        mainCamera.transform.position = startPosition;
    }

    void LateUpdate()
    {
        if (CaptureStartPosition() == false)
        {
            return;
        }

        GameObject gum = GamePlayManager.Instance.bulletGum;

        if (GamePlayManager.currentPlayState == PlayerState.Fly && gum != null)
        {
            FollowGum(gum);
        }
        else if (GamePlayManager.currentPlayState == PlayerState.Destroy && EffectManager.Instance.destroyEffect != null)
        {
            MoveToDestroyEffect();
        }

        Vector3 position = basePosition;
        if (needShakeCameraStrong)
        {
            position.x += Random.Range(-shakeStrength, shakeStrength);
            position.y += Random.Range(-shakeStrength, shakeStrength);
        }
        mainCamera.transform.position = position;
    }

    /// <summary>
    /// x follows the gum exactly (never behind the start), y only once the gum is above the start
    /// height plus followHeightOffset, and z pulls back as the gum grows.
    /// </summary>
    private void FollowGum(GameObject gum)
    {
        Vector3 gumPos = gum.transform.position;

        float x = Mathf.Max(startPosition.x, gumPos.x);
        float y = Mathf.Max(startPosition.y, gumPos.y - followHeightOffset);

        float zoomOut = 0f;
        BulletGum bullet = gum.GetComponent<BulletGum>();
        if (bullet != null && bullet.circleCol != null)
        {
            zoomOut = Mathf.Clamp((bullet.circleCol.radius - baseGumRadius) * zoomOutPerRadius, 0f, maxZoomOut);
        }

        // The pull-back eases so a sudden growth does not jolt the view.
        float z = basePosition.z + (startPosition.z - zoomOut - basePosition.z) * Mathf.Min(1f, Time.deltaTime * 4f);

        basePosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// Eases to CameraDestPos's x and y, back at the start z, and snaps once close.
    /// </summary>
    private void MoveToDestroyEffect()
    {
        Transform dest = EffectManager.Instance.destroyEffect.transform.Find("CameraDestPos");
        if (dest == null)
        {
            return;
        }

        Vector3 target = dest.position;
        target.x = Mathf.Max(startPosition.x, target.x);
        target.z = startPosition.z;

        float t = Mathf.Min(1f, destMoveRate * Time.deltaTime);
        basePosition = basePosition + (target - basePosition) * t;

        if (Mathf.Abs(target.x - basePosition.x) < 0.01f && Mathf.Abs(target.y - basePosition.y) < 0.01f)
        {
            basePosition = target;
        }
    }
}
