/*
 * Records in obscured prefs that the GDPR notice has been shown, whether the user closes the popup
 * or opens the policy page. The link path leaves the popup open.
 */
using UnityEngine;

public class PopupGdpr : Popup
{
    public override void OnClickClose()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(LocalPrefsKey.GDPR_SHOWN.ToString(), true);
        base.OnClickClose();
    }

    public void OnClickLink()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(LocalPrefsKey.GDPR_SHOWN.ToString(), true);
        Application.OpenURL("http://policy.dorteria.com/pp.html");
    }
}
