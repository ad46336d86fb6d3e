/*
 * Pooled bonus popup that displays a multiplier, a comma-formatted gold amount and a bird count.
 * Init fills in the texts, makes the three sprites fully opaque and starts a timer. The timer
 * holds the popup, fades the sprites, then removes it from EffectManager.detachBonusGoldEffList
 * and despawns it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;

public class DetachBonusGoldEff : MonoBehaviour
{
    public SpriteRenderer spr1;
    public SpriteRenderer spr2;

    public SpriteRenderer goldSpr;
    public TextMesh multiplyText;
    public TextMesh multiplyShadowText;
    public TextMesh goldText;
    public TextMesh birdText;

    public void Init(int multiply, int gold, int bird)
    {
        multiplyText.text = "x" + multiply;
        multiplyShadowText.text = "x" + multiply;
        goldText.text = GameUtils.GetThousandCommaText(gold);
        birdText.text = bird.ToString();

        // A fade with zero duration restores full alpha at once, because a reused pooled instance
        // was left at alpha 0 by its previous run.
        spr1.DOFade(1f, 0f);
        spr2.DOFade(1f, 0f);
        goldSpr.DOFade(1f, 0f);
        StartCoroutine(processDespawnEff());
    }

    /// <summary>
    /// Holds for 1.5 s, fades the sprites out over 0.5 s and despawns about 2 s after Init; the
    /// text meshes are not faded.
    /// </summary>
    IEnumerator processDespawnEff()
    {
        yield return new WaitForSeconds(1.5f);
        spr1.DOFade(0f, 0.5f);
        spr2.DOFade(0f, 0.5f);
        goldSpr.DOFade(0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        MonoSingleton<EffectManager>.Instance.detachBonusGoldEffList.Remove(this.gameObject);
        PoolManager.Pools["Game"].Despawn(this.transform);
    }
}
