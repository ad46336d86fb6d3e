/*
 * Pooled two-sprite effect. Init resets both sprites to full alpha, holds them for 0.5 s and fades
 * them out over 0.5 s. It then leaves EffectManager.wtfEffList and despawns about 1 s after Init.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;

public class WtfEff : MonoBehaviour
{
    public SpriteRenderer spr1;
    public SpriteRenderer spr2;

    public void Init()
    {
        // The instant fade to 1 undoes the alpha-0 state left on a reused pooled instance by its
        // previous run.
        spr1.DOFade(1f, 0f);
        spr2.DOFade(1f, 0f);
        StartCoroutine(processDespawnEff());
    }

    IEnumerator processDespawnEff()
    {
        yield return new WaitForSeconds(0.5f);
        spr1.DOFade(0f, 0.5f);
        spr2.DOFade(0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        MonoSingleton<EffectManager>.Instance.wtfEffList.Remove(this.gameObject);
        PoolManager.Pools["Game"].Despawn(this.transform);
    }
}
