/*
 * Drives the player's gum ball in flight. Trigger contacts feed caught objects into AddBird, which
 * counts them, parents them under the gum and tracks weight. FixedUpdate caps fall speed, applies
 * drag and weight pull, and runs the boost state held in boostStep. Boost, PlaySpring and
 * PlayEmergencyEjection all go through BoostLogic and then fling every carried bird off for bonus
 * coins. On landing, DetachBirdsFromGum scatters the rest for a tenfold bonus, and shared counters
 * live in the static GameDataManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class BulletGum : MonoBehaviour {

    public GameObject[] tailEffsPrefabs;
    public GameObject tailEff;
    public List<GameObject> birdList = new List<GameObject>();

    public Transform gumRoofEffectRoot;
    public CircleCollider2D circleCol;
    public SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Boost state: 1 to 3 push the gum, 9 brakes horizontal speed after step 3, and 0 is idle.
    /// updateBoost moves the gum between these states.
    /// </summary>
    public int boostStep;

    /// <summary>
    /// weightCount gains 1 per weight and 2 per heavy weight. birdCount gains 1 per carried object,
    /// weights included. Together they give totalWeight.
    /// </summary>
    public int weightCount;
    public int birdCount;

    public GameObject effBooster3;    
    public GameObject effBooster2;
    public GameObject effBooster1;
    public GameObject effGumOmg;

    private float limitVeloXForStep3 = 220f;

    public static int cheatBoostStep = 1;
    public void Boost()
    {
        Debug.Log("Boost !!!");

        weightCount = 0;
        birdCount = 0;

        int boostStep = GameUtils.GetBoostStep();

        MonoSingleton<UIManager>.Instance.TurnOffTutorialBoost();

        // Only steps 1 to 8 go on. Any other value returns before analytics, BoostLogic or the
        // detach, though the counters and tutorial hint are already reset.
        if (boostStep <= 0 | boostStep >= 9)
        {
            return;
        }

        this.boostStep = boostStep;

        AppEventManager.m_TempBox.countBoostUsed++;
        MonoSingleton<AppEventManager>.Instance.SendAppEventBoosterUsed(this.boostStep);

        // The boost charge restarts from zero, and only AddBird raises it again.
        GameDataManager.birdCountForBoost = 0;
        GameDataManager.beforeBoostStep = 0;

        BoostLogic(this.boostStep);
        
        DetachBirdWhenBoost();
    }

    private void BoostLogic(int step)
    {        
        boostStep = step;

        float angle = 90.0f;
        float rad = angle * Mathf.Deg2Rad;
        Vector2 dir = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad));

        float power = 3500f;

        dir.x *= power;
        dir.y *= power;

        // Only step 3 resets boostTime, which makes AddBird withhold charge for 1.5 s. Steps 1 and
        // 2 share the step-1 spawn effect but play different voice sounds. Steps 4 to 8 start
        // processBoost with no effect.
        if (boostStep == 3)
        {
            effBooster3.SetActive(true);            
            MonoSingleton<EffectManager>.Instance.SpawnStep3CameraEff();            

            MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.sfx_booster);

            boostTime = 0.0f;
        }
        else if (boostStep == 1)
        {
            effBooster1.SetActive(true);
            MonoSingleton<EffectManager>.Instance.SpawnBoostStep1Eff(transform.position);
            MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.vox_omg);
        }
        else if (boostStep == 2)
        {
            effBooster2.SetActive(true);       
            MonoSingleton<EffectManager>.Instance.SpawnBoostStep1Eff(transform.position);
            MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.vox_wtf);
        }

        StartCoroutine(processBoost());        
    }

    /// <summary>
    /// The three effect objects switch off at 1, 2 and 3 seconds whatever the step, and both
    /// effect-manager effects are despawned at 3 s. Each call runs its own coroutine, so an earlier
    /// boost's timers can end a later boost's effects early.
    /// </summary>
    private IEnumerator processBoost()
    {
        yield return new WaitForSeconds(1f);

        effBooster1.SetActive(false);

        yield return new WaitForSeconds(1f);

        effBooster2.SetActive(false);

        yield return new WaitForSeconds(1f);

        effBooster3.SetActive(false);

        MonoSingleton<EffectManager>.Instance.DespawnStep3CameraEff();
        MonoSingleton<EffectManager>.Instance.DespawnBoostStep1Eff();
    }

    public void DetachBirdWhenBoost()
    {
        if (birdList.Count <= 0)
        {
            return;
        }

        int bonusCoin = 0;
        int count = 0;

        for (int i=0; i<birdList.Count; ++i )
        {
            // Each bird moves under the detached root with its collider off and a new Rigidbody2D.
            // It falls without touching the ground and is despawned after Bird's one-second delay.
            birdList[i].transform.SetParent(MonoSingleton<GamePlayManager>.Instance.detachedBirdsRoot);
            birdList[i].GetComponent<CircleCollider2D>().enabled = false;
            birdList[i].GetComponent<CircleCollider2D>().isTrigger = false;
            birdList[i].AddComponent<Rigidbody2D>();
            birdList[i].GetComponent<Bird>().DespawnItselfAfterDelay();


            Vector3 dir = birdList[i].transform.position;            

            // The push points away from the gum's centre and grows with distance. A bird 0.2 units
            // right and 0.1 up gets a force of (100, 50).
            Vector3 finalDir = new Vector3((dir.x - transform.position.x) * 500f, (dir.y - transform.position.y) * 500f, 0f);
            birdList[i].GetComponent<Rigidbody2D>().AddForce(finalDir);

            int birdIndex = Mathf.Max(0, (birdList[i].GetComponent<Bird>().birdIndex) - 1);
            int birdAmount = SpecDataManager.GetBirdEarnCoin(birdIndex, 1);
            bonusCoin += birdAmount;

            count += 1;
        }

        // Coins scale with the step. Three birds worth 2 each at step 3 pay 6 × 3 = 18.
        bonusCoin *= this.boostStep;

        GameDataManager.detachBonusCoin += bonusCoin;       
        GameDataManager.totalBirdCount += count;

        Debug.Log("@@@ BOOST / " + bonusCoin);
        MonoSingleton<EffectManager>.Instance.SpawnDetachBonusGoldEff(transform.position, this.boostStep, bonusCoin, birdList.Count);

        // 리스트 클리어 
        birdList.Clear();
    }

    public void RefreshGumSkin()
    {
        skeletonAnimation.skeleton.SetSkin(GameUtils.GetCurrentGumSkinName());
        Debug.Log("GUMGUGMGUGMGUGM 222222 / " + GameUtils.GetCurrentGumSkinName());        
    }    

    /// <summary>
    /// The old trail is destroyed and a new one is placed at the gum's origin for the equipped
    /// index. An index past the prefab array leaves no trail.
    /// </summary>
    public void RefreshTailEff()
    {
        if(tailEff != null)
        {
            Destroy(tailEff);
        }

        int index = GameDataManager.gumEquipIndex;
             
        if (index < tailEffsPrefabs.Length )
        {
            tailEff = GameObject.Instantiate(tailEffsPrefabs[index]);
            tailEff.transform.SetParent(transform);
            tailEff.transform.localPosition = Vector3.zero;
            tailEff.transform.localScale = Vector3.one;

        }
    }
          
    public void AddBird(Bird bird)
    {
        // 0. 코인 
        if(bird.birdIndex == GameUtils.coinKind)
        {
            MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.sfx_get_coin);
            GameDataManager.inCoin += 1;

            GameDataManager.birdCountForBoost += 1;
            MonoSingleton<EffectManager>.Instance.SpawnInCoinEff(transform.position);
            bird.DetachFromMap();
            bird.GetComponent<CircleCollider2D>().enabled = false;
            bird.DespawnItselfImmediately();

            return;
        }
        // 1. 스프링 
        else if (bird.birdIndex == GameUtils.springKind)
        {            
            bird.GetComponent<CircleCollider2D>().enabled = false;
            bird.birdSpr.sprite = MonoSingleton<SpriteManager>.Instance.boosterAreaOn;            

            PlaySpring();

            return;
        }
        // 2. 버블 
        else if(bird.birdIndex >= GameUtils.bubbleKind && bird.birdIndex <= GameUtils.bigBubbleKind)
        {
            MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.sfx_bubble);

            GameDataManager.birdCountForBoost += 6;
            MonoSingleton<EffectManager>.Instance.SpawnInBubbleEff(transform.position);
            bird.DetachFromMap();
            bird.GetComponent<CircleCollider2D>().enabled = false;
            bird.DespawnItselfImmediately();

            return;
        }        
        else
        {
            // 3. 오리, 버블은 소리 다르게 
            
            if(bird.birdIndex != GameUtils.weightKind && bird.birdIndex != GameUtils.heavyWeightKind)
            {
                MonoSingleton<SoundManager>.Instance.PlaySound(SoundType.sfx_get);            
            }
            else if(bird.birdIndex == GameUtils.weightKind)
            {
                weightCount += 1;
            }
            else if (bird.birdIndex == GameUtils.heavyWeightKind)
            {
                weightCount += 2;
            }        
            
            bird.DetachFromMap();
            bird.GetComponent<CircleCollider2D>().enabled = false;
            bird.transform.SetParent(transform);
            birdList.Add(bird.gameObject);

            birdCount += 1;

            MonoSingleton<EffectManager>.Instance.SpawnWtfEff(transform.position);          

            // For 1.5 s after a step-3 boost this is skipped, so objects swept up by the boost do
            // not recharge it. Otherwise the charge grows by the coin value plus a bonus that
            // shrinks as total plays rise. At 50 plays, a bird worth 3 adds 3 + 8 = 11.
            if (boostTime >= boostLimitTime)
            {
                int birdIndex = Mathf.Max(0, (bird.GetComponent<Bird>().birdIndex) - 1);
                int birdAmount = SpecDataManager.GetBirdEarnCoin(birdIndex, 1);

                int plus = 0;

                if (GameDataManager.totalPlayCount > 100)
                {
                    plus = 4;
                }
                else if (GameDataManager.totalPlayCount > 30)
                {
                    plus = 8; 
                }
                else if (GameDataManager.totalPlayCount > 10 )
                {
                     plus = 12;
                }
                else
                {
                     plus = 16;
                }

                GameDataManager.birdCountForBoost += birdAmount + plus;
            }
        }        
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Every collider that enters the trigger is expected to carry a Bird. Clouds pass through
        // untouched.
        if(coll.GetComponent<Bird>().birdIndex == GameUtils.cloudKind)
        {
            Debug.Log("!!!!");
            return;
        }

        AddBird(coll.GetComponent<Bird>());
    }

    private Vector3 collisionPos = Vector3.zero;
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Ground")
        {
            // DetachBirdsFromGum measures its sideways pushes from this point, which stays at the
            // origin until a landing occurs.
            collisionPos = transform.position;
            
            // timeAfterCollision is reset here, and Bird.OnCollisionEnter2D ignores ground hits
            // until it exceeds 1 s.
            GameDataManager.distance = MonoSingleton<GamePlayManager>.Instance.GetFlyDistance();
            GamePlayManager.timeAfterCollision = 0f;

            MonoSingleton<GamePlayManager>.Instance.DestroyFireBullet();

            Time.timeScale = 1.0f;
        }
    }

    public void DetachBirdsFromGum()
    {
        // At most 15 birds stay visible for their fall. Each bird before that limit has an even
        // chance to be kept, and every bird not kept plays the death effect, which deactivates it.
        int birdAnimationNumLimit = 15;
        int birdAnimationNum = 0;
        if (birdList.Count > 0)
        {
            for(int i=0; i<birdList.Count; ++i)
            {
                birdList[i].transform.SetParent(MonoSingleton<GamePlayManager>.Instance.detachedBirdsRoot);

                // Colliders become solid again so the flung birds can hit the ground. Bird's
                // handler ignores those hits for the first second after the landing reset.
                birdList[i].GetComponent<CircleCollider2D>().enabled = true;
                birdList[i].GetComponent<CircleCollider2D>().isTrigger = false;

                birdList[i].AddComponent<Rigidbody2D>();
                birdList[i].GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

                int isShowAnimation = 0;
                if (birdAnimationNum < birdAnimationNumLimit)
                {
                    isShowAnimation = Random.Range(0, 2);
                    
                    if (isShowAnimation == 1)
                    {
                        birdAnimationNum += 1;
                    }
                }                

                if (isShowAnimation == 0)
                {
                    birdList[i].GetComponent<Bird>().ShowDeadAni();
                }                

                // Birds drop to height 0 and are pushed up with 400 plus 50 sideways per unit from
                // the landing point. A bird 2 units right gets (100, 400).
                Vector3 dir = birdList[i].transform.position;
                dir.y = 0;
                birdList[i].transform.position = dir;

                Vector3 finalDir = new Vector3((dir.x - collisionPos.x) * 50, 400, 0f);
                birdList[i].GetComponent<Rigidbody2D>().AddForce(finalDir);
                MonoSingleton<GamePlayManager>.Instance.detachedBirdList.Add(birdList[i]);
            }

            birdList.Clear();
        }
                   
        // Count and coins cover the whole detachedBirdList, including birds added by earlier
        // calls.
        int countSum = MonoSingleton<GamePlayManager>.Instance.detachedBirdList.Count;        
        int coinSum = MonoSingleton<UIManager>.Instance.CountDetachedBirdCoinSumOnFinal();

        int landingMultiplier = 10;        
            
        // Landing pays ten times the sum, so 25 becomes 250.
        coinSum *= landingMultiplier;                    
                        
        if(countSum > 0)
        {
            GameDataManager.totalBirdCount += countSum;
        }

        if (coinSum > 0)
        {
            GameDataManager.detachBonusCoin += coinSum;
            MonoSingleton<EffectManager>.Instance.SpawnDetachBonusGoldEff(transform.position, landingMultiplier, coinSum, MonoSingleton<GamePlayManager>.Instance.detachedBirdList.Count);
        }
    }
   
    private void updateBulletGumSize()
    {
        // Size starts at 0.25 and grows 0.005 per unit of distance. It is capped at 0.4 ×
        // √(carried birds) and then clamped to 0.35..13.5. Distance 100 gives 0.75; with 4 birds
        // the cap is 0.8, so 0.75 stays, and with none the cap of 0 is raised to 0.35.
        float size = 0.25f + (MonoSingleton<GamePlayManager>.Instance.GetFlyDistance() * 0.005f);

        float cnt = Mathf.Sqrt(birdList.Count);
        float limitSize = cnt * 0.4f;
        if (size > limitSize)
        {
            size = limitSize;
        }

        if (size < 0.35f)
        {
            size = 0.35f;
        }
        else if (size > 13.5f)
        {
            size = 13.5f;
        }

        // The flame scale is held to 0.9..1.5, while the collider radius follows the full size at
        // 0.8 per unit. A size of 0.75 gives radius 0.6 and flame 0.9.
        float sizeForFlame = size;
        if (sizeForFlame < 0.9f)
        {
            sizeForFlame = 0.9f;
        }
        else if (sizeForFlame > 1.5f)
        {
            sizeForFlame = 1.5f;
        }

        circleCol.radius = 0.8f * size;        
        gumRoofEffectRoot.localScale = new Vector3(sizeForFlame, sizeForFlame, sizeForFlame);
    }
    
    private void updateFlyDistance()
    {        
        GameDataManager.distance = MonoSingleton<GamePlayManager>.Instance.GetFlyDistance();        
    }

    private void updateAdjustAirResistance()
    {
        Vector2 velo = GetComponent<Rigidbody2D>().velocity;                

        lastVelo = velo;
               

        float minAirResistancePoint = MonoSingleton<DataManager>.Instance.DBDatas.header.MinAirResistancePoint;
        float airResistanceFactor = MonoSingleton<DataManager>.Instance.DBDatas.header.AirResistanceFactor;


        // Each weight counts as 20 birds, so one heavy weight (weightCount 2) plus 3 birds gives
        // 43.
        GameDataManager.totalWeight = (weightCount * 20) + birdCount;

        // Loads of 10 or less fall no faster than 50, and every load is capped at 250. The clamped
        // velocity is written back before drag is worked out from it.
        if (velo.y < -50f && GameDataManager.totalWeight <= 10)
        {
            velo.y = -50;
        }
        if(velo.y < -250f)
        {
            velo.y = -250;
        }

        GetComponent<Rigidbody2D>().velocity = velo;

        // The ejection button shows only between heights 5 and 300 while falling faster than 20,
        // with a battery and at least 3 total plays. Otherwise it is hidden on every step.
        if (transform.position.y < 300f)
        {
            if (transform.position.y > 5f && velo.y < -20f)
            {
                if(GameDataManager.batteryCount > 0 && GameDataManager.totalPlayCount >= 3)
                {
                    MonoSingleton<UIManager>.Instance.updateEmergencyEjectionButton(true);
                }
                else
                {
                    MonoSingleton<UIManager>.Instance.updateEmergencyEjectionButton(false);
                }
            }
            else
            {
                MonoSingleton<UIManager>.Instance.updateEmergencyEjectionButton(false);
            }
        }
        else
        {
            MonoSingleton<UIManager>.Instance.updateEmergencyEjectionButton(false);
        }

        // Drag opposes each axis separately, in proportion to its speed, once that axis passes the
        // data table's threshold.
        if (Mathf.Abs(velo.x) > minAirResistancePoint)
        {
            Vector2 dir = new Vector2(-velo.x * airResistanceFactor, 0f);
            GetComponent<Rigidbody2D>().AddForce(dir);
        }

        if (Mathf.Abs(velo.y) > minAirResistancePoint)
        {

            Vector2 dir = new Vector2(0f, -velo.y * airResistanceFactor);
            GetComponent<Rigidbody2D>().AddForce(dir);
        }

        // Weight pull works only at step 0. A weight of 43 gives -2 × 43 × 0.2 = -17.2, cut to 70%
        // for gums 10 and 11 and to 50% for gums 14 to 17.
        if (GameDataManager.totalWeight > 0 && boostStep == 0)
        {
            float weightOffset = -2.0f;
            
            if(GameDataManager.gumEquipIndex == 10 || GameDataManager.gumEquipIndex == 11)
            {
                weightOffset *= 0.7f;
            }
            else if(GameDataManager.gumEquipIndex >= 14 && GameDataManager.gumEquipIndex <= 17)
            {
                weightOffset *= 0.5f;
            }

            Vector2 dir = new Vector2(0f, weightOffset * GameDataManager.totalWeight * 0.2f);
            GetComponent<Rigidbody2D>().AddForce(dir);
        }
    }

    float lastVeloY;
    Vector2 lastVelo;

    void FixedUpdate()
    {
        Vector2 velo = GetComponent<Rigidbody2D>().velocity;
        lastVeloY = velo.y;
                       
        fixedUpdateCountBoostStep3Time();        

        updateAdjustAirResistance();
        updateBoost();
    }

    private void updateBoost()
    {
        Vector2 velo = GetComponent<Rigidbody2D>().velocity;        
                
        if(boostStep >= 1 && boostStep <= 3)
        {
            float power = 400f;
            float limitVelo = 30f;

            // Step 1 pushes up with 150 until upward speed reaches 10, and step 2 with 400 until
            // it reaches 25. The push is still applied on the step in which the limit is hit.
            if(boostStep == 1)
            {
                limitVelo = 10f;
                power = 150f;
            }
            else if(boostStep == 2)
            {
                limitVelo = 25f;
            }
            else if(boostStep == 3)
            {
                limitVelo = 30f;
            }

            if(boostStep >= 1 && boostStep <= 2)
            {
                if (velo.y >= limitVelo)
                {
                    boostStep = 0;
                    Debug.Log(":::::::::::::::::::::::::::::::::::: END " );
                }
            }
            else if(boostStep == 3)
            {
                // Step 3 hands over to braking only when horizontal speed reaches 220 and upward
                // speed exceeds 30.
                if (velo.x >= limitVeloXForStep3 && velo.y > limitVelo )
                {
                    boostStep = 9;
                    Debug.Log(":::::::::::::::::::::::::::::::::::: END 3333 ");
                }
            }

            Vector2 force = new Vector2(0f, power);
            // Step 3 pushes with (1200, 500) until overall speed passes 300. Beyond that the push
            // is zero, but the step does not end.
            if (boostStep == 3)
            {
                float powX = 1200f;
                float powY = 500f;

                if(velo.magnitude > 300f)
                {
                    powX = 0f;
                    powY = 0f;
                }

                force = new Vector2(powX, powY);
            }
            

            GetComponent<Rigidbody2D>().AddForce(force);
            GetComponent<Rigidbody2D>().AddTorque(0.02f);
        }
        else if(boostStep == 9)
        {
            float power = 300f;

            if(velo.x >= 70f)
            {                
                Vector2 force = new Vector2(-power, 0f);                
                GetComponent<Rigidbody2D>().AddForce(force);
            }
            else
            {
                boostStep = 0;
            }
        }        
    }

    /// <summary>
    /// Springs and emergency ejection skip Boost's step check, analytics and charge reset, and go
    /// straight to a step-3 boost and detach.
    /// </summary>
    public void PlaySpring()
    {
        weightCount = 0;
        birdCount = 0;

        this.BoostLogic(3);

        DetachBirdWhenBoost();
    }

    public void PlayEmergencyEjection()
    {
        weightCount = 0;
        birdCount = 0;

        this.BoostLogic(3);

        DetachBirdWhenBoost();
    }

    /// <summary>
    /// boostTime starts at the limit, so AddBird's charge works from the start. Only a step-3 boost
    /// sets it back to 0.
    /// </summary>
    private float boostTime = boostLimitTime;
    private const float boostLimitTime = 1.5f;
    private void fixedUpdateCountBoostStep3Time()
    {
        if (boostTime < boostLimitTime)
        {
            boostTime += Time.fixedDeltaTime;
        }
        else
        {
            boostTime = boostLimitTime;
        }
    }

    void Update()
    {
        updateBulletGumSize();
        updateFlyDistance();

        // The U key cycles cheatBoostStep through 1, 2 and 3.
        if (Input.GetKeyDown(KeyCode.U))
        {
            cheatBoostStep += 1;
            if (cheatBoostStep > 3)
            {
                cheatBoostStep = 1;
            }
        }
    }
}
