/*
 * A collectible object that sits on a map until the gum catches it. Init sets up the collider,
 * sprite and Spine animation from the kind's spec, removes any leftover Rigidbody2D and decides
 * whether the object drifts, which Update then does during flight. Once caught, DetachFromMap
 * unlinks it from its map. Copies the gum later flings off either die on ground contact or go back
 * to the "Game" pool after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bird : MonoBehaviour {

    public CircleCollider2D col;
    public int birdIndex;
    private int weightIndex;
    private Map parentMap;
    public Spine.Unity.SkeletonAnimation skeletonAnimation;
    public SpriteRenderer birdSpr;
    private Vector3 vec = Vector3.zero;
    private float speed;

    public BirdState currentBirdState;

    public void SetBirdState(BirdState state)
    {
        currentBirdState = state;
    }

    /// <summary>
    /// The spec sets the collider offset first because the sprite is then placed at that same
    /// offset. The collider is made a trigger so the gum detects it through OnTriggerEnter2D
    /// instead of a physical bounce.
    /// </summary>
    public void Init(Map map, int index = 1)
    {
        birdIndex = index;
        BirdSpec tempBirdSpec = GameUtils.GetBirdSpec(birdIndex);

        col.offset = new Vector2(tempBirdSpec.offSetX, tempBirdSpec.offSetY);
        col.radius = tempBirdSpec.radius;
        SetSprInit(birdIndex, tempBirdSpec.sprScale, col.offset);
        SetAniInit(birdIndex, tempBirdSpec.aniScale);

        // A pooled bird can still carry the Rigidbody2D added when the gum flung it off. Removing
        // it keeps a reused bird from falling under physics.
        if (GetComponent<Rigidbody2D>() != null)
        {
            Destroy(GetComponent<Rigidbody2D>());
        }

        col.enabled = true;
        col.isTrigger = true;

        SetParentMap(map);
        SetAnimationIdle();
        SetVectorAndSpeed();

        // Kinds in this list, plus index 9, stay Idle. All other kinds start in Move.
        if (birdIndex != GameUtils.weightKind && birdIndex != 9 && birdIndex != GameUtils.coinKind && birdIndex != GameUtils.springKind && birdIndex != GameUtils.cloudKind && birdIndex != GameUtils.bubbleKind && birdIndex != GameUtils.bigBubbleKind)
        {
            SetBirdState(BirdState.Move);
        }
        else
        {
            SetBirdState(BirdState.Idle);
        }
    }

    private void SetSprInit(int index, float scale, Vector2 localPos)
    {
        birdSpr.gameObject.SetActive(true);

        // The kind is one-based and the sprite array is zero-based, so kind 1 uses element 0. A
        // kind past the end of the array keeps the previous sprite.
        if (index - 1 < MonoSingleton<SpriteManager>.Instance.birdsSpr.Length)
        {
            birdSpr.sprite = MonoSingleton<SpriteManager>.Instance.birdsSpr[index - 1];
        }
        birdSpr.transform.localPosition = new Vector3(localPos.x, localPos.y, 0f);

        float varWidth = 1f;
        // Clouds are stretched five times horizontally, so a spec scale of 0.5 becomes 2.5 by 0.5.
        if (index == GameUtils.cloudKind)
        {
            varWidth = 5f;
        }

        birdSpr.transform.localScale = new Vector3(scale * varWidth, scale, scale);
    }

    private void SetAniInit(int index, float aniScale)
    {
        if (index - 1 < MonoSingleton<SpriteManager>.Instance.birdSkeletonData.Length)
        {
            skeletonAnimation.skeletonDataAsset = MonoSingleton<SpriteManager>.Instance.birdSkeletonData[index - 1];
        }
        skeletonAnimation.transform.localScale = new Vector3(aniScale, aniScale, aniScale);
        // The skeleton stays hidden until ShowDamageAni swaps it in for the static sprite.
        skeletonAnimation.gameObject.SetActive(false);
    }

    public void DespawnItselfImmediately()
    {
        PathologicalGames.PoolManager.Pools["Game"].Despawn(transform);
    }

    public void DespawnItselfAfterDelay()
    {
        StartCoroutine(processDespawnItselfAfterDelay());
    }

    private IEnumerator processDespawnItselfAfterDelay()
    {
        yield return new WaitForSeconds(1.0f);   

        PathologicalGames.PoolManager.Pools["Game"].Despawn(transform);
    }

    private void SetVectorAndSpeed()
    {
        // Both direction components lie in 0..1, so drifting only goes right and up in local axes.
        // The speed is picked separately in 0..12.
        vec = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), 0f);
        speed = Random.Range(0f, 12f);
    }

    public void SetAnimationIdle()
    {
        if (skeletonAnimation != null)
        {
            skeletonAnimation.AnimationState.SetAnimation(0, "idle", true);
        }        
    }

    public int GetWeightIndex()
    {
        return weightIndex;
    }

    public void SetParentMap(Map map)
    {
        parentMap = map;
    }

    public void ShowDeadAni()
    {        
        MonoSingleton<EffectManager>.Instance.ShowBirdDeadEffect(transform.position, birdIndex, weightIndex);
        gameObject.SetActive(false);
    }

    public void ShowDamageAni()
    {
        if (skeletonAnimation != null)
        {
            birdSpr.gameObject.SetActive(false);
            skeletonAnimation.gameObject.SetActive(true);
            skeletonAnimation.Initialize(true);
            skeletonAnimation.AnimationState.SetAnimation(0, "damage", false);
        }                
    }

    public void DetachFromMap()
    {
        if (parentMap != null)
        {            
            // Coins and springs are only unlinked. Other kinds also switch to the damage animation
            // and stop drifting. parentMap is cleared even when the bird was not in the list.
            if (parentMap.birds != null && parentMap.birds.Count > 0 && parentMap.birds.Contains(this.gameObject))
            {                
                parentMap.birds.Remove(this.gameObject);

                if (birdIndex != GameUtils.coinKind && birdIndex != GameUtils.springKind)
                {
                    ShowDamageAni();
                    SetBirdState(BirdState.Idle);
                }
            }
            parentMap = null;
        }
    }

    private Vector3 collisionPos = Vector3.zero;
    /// <summary>
    /// This is reached only after the gum gives the bird a solid collider and a Rigidbody2D.
    /// ShowDeadAni deactivates the object, and the time scale goes back to normal.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // 시작하고 1초 이내의 jump 에 대해서는 충돌적용 안함
        if (GamePlayManager.timeAfterCollision > 1.0f)
        {
            if (coll.gameObject.tag == "Ground")
            {
                collisionPos = coll.transform.position;
                ShowDeadAni();

                Time.timeScale = 1.0f;
            }            
        }        
    }

    private void Update()
    {
        // Weights never drift even in Move state, and drifting pauses outside the Fly play state.
        if (GameDefine.enableBirdMove && currentBirdState == BirdState.Move 
            && GamePlayManager.currentPlayState == PlayerState.Fly
            && birdIndex != GameUtils.weightKind && birdIndex != GameUtils.heavyWeightKind)
        {
            transform.Translate(vec * Time.deltaTime * speed);
        }
    }
}
