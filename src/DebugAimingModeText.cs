/*
 * Debug label that shows, every frame, the auto-aim flag, the fire power truncated to an int and
 * the aiming degree.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugAimingModeText : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {

        GetComponent<Text>().text = "Aminig Auto : " + GameDataManager.isAutoAiming + 
            "\nPower : " + (int)GamePlayManager.firePower +  " / Degree : " + GamePlayManager.aimingDegree;
    }
}
