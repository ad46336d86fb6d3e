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
    public float shakeStrength = 0.3f;
    // Rate of the move to CameraDestPos; it settles well within the 1.2 s before the flag is placed.
    public float destMoveRate = 8f;

    private Vector3 startPosition;
    private Vector3 basePosition;

    public override void Init()
    {
        base.Init();

        startPosition = mainCamera.transform.position;
        basePosition = startPosition;
    }

    public void StartGamePlay()
    {
        needShakeCameraStrong = false;
        basePosition = startPosition;
        mainCamera.transform.position = startPosition;
    }

    void LateUpdate()
    {
        GameObject gum = GamePlayManager.Instance.bulletGum;

        if (GamePlayManager.currentPlayState == PlayerState.Fly && gum != null)
        {
            // x follows the gum (never behind the start), y only once the gum is above the start
            // height plus followHeightOffset.
            Vector3 gumPos = gum.transform.position;
            basePosition = new Vector3(Mathf.Max(startPosition.x, gumPos.x), Mathf.Max(startPosition.y, gumPos.y - followHeightOffset), startPosition.z);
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
    /// Eases to CameraDestPos's x and y, at the start z.
    /// </summary>
    private void MoveToDestroyEffect()
    {
        Vector3 target = EffectManager.Instance.destroyEffect.transform.Find("CameraDestPos").position;
        target.x = Mathf.Max(startPosition.x, target.x);
        target.z = startPosition.z;

        basePosition = basePosition + (target - basePosition) * Mathf.Min(1f, destMoveRate * Time.deltaTime);
    }
}
