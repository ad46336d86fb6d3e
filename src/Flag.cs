using UnityEngine;

public class Flag : MonoBehaviour
{
    public TextMesh distanceText;

    public void SetDistanceText(int distance)
    {
        // Converts world units to feet using the header constant; for example, 10 units with a
        // constant of 3 gives "30 ft".
        distanceText.text = distance * MonoSingleton<DataManager>.Instance.DBDatas.header.ConstantFeetPerUnity + " ft";
    }
}
