/*
 * Pooled coin effect. Once Init starts its timer, after 1.7 seconds it removes itself from
 * EffectManager.coinEffList and despawns back into the "Game" pool.
 */
using System.Collections;
using UnityEngine;
using PathologicalGames;

public class CoinEff : MonoBehaviour
{
    public void Init()
    {
        StartCoroutine(processDespawnEff());
    }

    IEnumerator processDespawnEff()
    {
        yield return new WaitForSeconds(1.7f);
        MonoSingleton<EffectManager>.Instance.coinEffList.Remove(this.gameObject);
        PoolManager.Pools["Game"].Despawn(this.transform);
    }
}
