/*
 * Pooled coin-entry effect. One second after Init it removes itself from
 * EffectManager.inCoinEffList and returns to the "Game" pool.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;

public class InCoinEff : MonoBehaviour
{
    public void Init()
    {
        StartCoroutine(processDespawnEff());
    }

    IEnumerator processDespawnEff()
    {
        yield return new WaitForSeconds(1f);
        MonoSingleton<EffectManager>.Instance.inCoinEffList.Remove(this.gameObject);
        PoolManager.Pools["Game"].Despawn(this.transform);
    }
}
