/*
 * Effect component whose Init has an empty body, so calling it has no effect.
 */
using UnityEngine;

public class BloodEff : MonoBehaviour
{
    public void Init()
    {
    }

}
