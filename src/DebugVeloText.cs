/*
 * Debug label that shows, every frame, the gum bullet's Rigidbody2D speed and velocity vector;
 * while no bullet exists it keeps its last text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugVeloText : MonoBehaviour
{
    void Update()
    {
        if (MonoSingleton<GamePlayManager>.Instance.bulletGum != null)
        {
            Vector2 velo = MonoSingleton<GamePlayManager>.Instance.bulletGum.GetComponent<Rigidbody2D>().velocity;

            GetComponent<Text>().text = velo.magnitude + " // " + velo.ToString();
        }
    }

}
