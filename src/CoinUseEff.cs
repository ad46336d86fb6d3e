/*
 * Pooled coin-use effect. Init starts a 1.7 second timer, after which the effect leaves
 * EffectManager.coinUseEffList and despawns into the "Game" pool.
 */
using System.Collections;
using UnityEngine;
using PathologicalGames;

public class CoinUseEff : MonoBehaviour
{
    public void Init()
    {
        StartCoroutine(processDespawnEff());
    }

    IEnumerator processDespawnEff()
    {
        yield return new WaitForSeconds(1.7f);
        MonoSingleton<EffectManager>.Instance.coinUseEffList.Remove(this.gameObject);
        PoolManager.Pools["Game"].Despawn(this.transform);
    }
}
