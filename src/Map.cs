/*
 * Fills one map segment with pooled background layers, clouds, stars and birds, chosen from its
 * index and height index. SetBackground stores the indices and spawns everything at once. Every
 * object comes from the "Game" pool and is kept in a field, an array or the birds list, so
 * DespawnMapObjects can return it when the component is disabled. Height index 0 gets full
 * background sprites, heights up to 3 get only clouds, and higher ones get stars or planets. Most
 * of these appear only on even indices, and birds are then laid out on a grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class Map : MonoBehaviour
{
    /// <summary>
    /// The planet arrays are never filled here, but DespawnMapObjects still returns anything stored
    /// in them to the pool.
    /// </summary>
    public GameObject[] planetDepth2;

    public GameObject[] planetDepth3;

    public GameObject[] cloudDepth3;

    public GameObject[] cloudDepth4;

    public GameObject[] stars;

    public GameObject backGroundDepth1;

    public GameObject backGroundDepth2;

    public GameObject backGroundDepth3;

    public GameObject backGroundDepth4;

    /// <summary>
    /// SpawnMapObjects appends every spawned bird here, and despawning clears the list.
    /// </summary>
    public List<GameObject> birds;

    /// <summary>
    /// These are copies of the SetBackground arguments, kept on the component so SpawnMapObjects
    /// can read them.
    /// </summary>
    public int index;
    public int zeroBasedCurIndex;
    public int zeroBasedNextIndex;
    public int zeroBasedNextIndexForDepth3n4;
    public int heightIndex;

    /// <summary>
    /// Each layer is parented under its own root, and all positions set below are local to that
    /// root.
    /// </summary>
    public Transform backGroundDepth1Root;
    public Transform backGroundDepth2Root;
    public Transform backGroundDepth3Root;
    public Transform backGroundDepth4Root;
    public Transform birdsRoot;

    public void SetBackground(int index, int zeroBasedCurIndex, int zeroBasedNextIndex, int zeroBasedNextIndexForDepth3n4, int heightIndex)
    {
        this.index = index;
        this.zeroBasedCurIndex = zeroBasedCurIndex;
        this.zeroBasedNextIndex = zeroBasedNextIndex;
        this.zeroBasedNextIndexForDepth3n4 = zeroBasedNextIndexForDepth3n4;
        this.heightIndex = heightIndex;

        SpawnMapObjects();
    }

    private void SpawnMapObjects()
    {
        // Fresh arrays are made on every spawn: one cloud slot each for depths 3 and 4, and star
        // slots.
        cloudDepth3 = new GameObject[1];
        cloudDepth4 = new GameObject[1];
        stars = new GameObject[3];

        // Height index 0 always gets the depth 1 and 2 background sprites; depth 3 and 4 are added
        // only on even indices.
        if (this.heightIndex == 0)
        {
            GameObject backGroundDepth1Go = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.backgroundDepth1CompatiblePrefab).gameObject;
            backGroundDepth1Go.GetComponent<SpriteRenderer>().sprite = SpriteManager.Instance.backgroundDepth1Spr[zeroBasedCurIndex];
            backGroundDepth1Go.transform.SetParent(backGroundDepth1Root);
            backGroundDepth1Go.transform.localScale = new Vector3(1, 1, 1);
            backGroundDepth1Go.transform.localPosition = new Vector3(0, -25.27f, 0);
            this.backGroundDepth1 = backGroundDepth1Go;

            GameObject backGroundDepth2Go = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.backgroundDepth2CompatiblePrefab).gameObject;
            // The depth 2 sprite is looked up by the current and next indices, as a pair.
            backGroundDepth2Go.GetComponent<SpriteRenderer>().sprite = SpriteManager.Instance.backgroundDepth2Spr[zeroBasedCurIndex, zeroBasedNextIndex];
            backGroundDepth2Go.transform.SetParent(backGroundDepth2Root);
            backGroundDepth2Go.transform.localScale = new Vector3(1, 1, 1);
            backGroundDepth2Go.transform.localPosition = new Vector3(0, -1.65f, 0);
            this.backGroundDepth2 = backGroundDepth2Go;

            // Depth 3 and its cloud appear only on even map indices, so odd indices show just
            // depths 1 and 2.
            if (this.index % 2 == 0)
            {
                GameObject backGroundDepth3Go = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.backgroundDepth3CompatiblePrefab).gameObject;
                // Depths 3 and 4 are indexed by zeroBasedNextIndexForDepth3n4 instead of the
                // zeroBasedNextIndex used by depth 2.
                backGroundDepth3Go.GetComponent<SpriteRenderer>().sprite = SpriteManager.Instance.backgroundDepth3Spr[zeroBasedCurIndex, zeroBasedNextIndexForDepth3n4];
                backGroundDepth3Go.transform.SetParent(backGroundDepth3Root);
                backGroundDepth3Go.transform.localScale = new Vector3(2, 2, 1);
                backGroundDepth3Go.transform.localPosition = new Vector3(5.12f, -4.25f, 0);
                this.backGroundDepth3 = backGroundDepth3Go;

                // Integer Random.Range excludes its maximum, giving x in -5..14, y in 11..29 and
                // sprite 0..2.
                int randomX = UnityEngine.Random.Range(-5, 15);
                int randomY = UnityEngine.Random.Range(11, 30);
                int randomSprType = UnityEngine.Random.Range(0, 3);
                GameObject backgroundCloudGo = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.backgroundCloudCompatiblePrefabs).gameObject;
                backgroundCloudGo.GetComponent<SpriteRenderer>().sprite = SpriteManager.Instance.cloudSpr[randomSprType];
                backgroundCloudGo.transform.SetParent(backGroundDepth3Root);
                backgroundCloudGo.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                backgroundCloudGo.transform.localPosition = new Vector3(randomX, randomY, 0);
                // The depth 3 cloud sorts at 7, above the depth 4 cloud at 6.
                backgroundCloudGo.GetComponent<SpriteRenderer>().sortingOrder = 7;
                cloudDepth3[0] = backgroundCloudGo;
            }

            if (this.index % 2 == 0)
            {
                GameObject backGroundDepth4Go = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.backgroundDepth4CompatiblePrefab).gameObject;
                backGroundDepth4Go.GetComponent<SpriteRenderer>().sprite = SpriteManager.Instance.backgroundDepth4Spr[zeroBasedCurIndex, zeroBasedNextIndexForDepth3n4];
                backGroundDepth4Go.transform.SetParent(backGroundDepth4Root);
                backGroundDepth4Go.transform.localScale = new Vector3(2, 2, 2);
                backGroundDepth4Go.transform.localPosition = new Vector3(5.12f, -4.25f, 0);
                this.backGroundDepth4 = backGroundDepth4Go;

                int randomY = UnityEngine.Random.Range(15, 30);
                int randomSprType = UnityEngine.Random.Range(0, 3);
                GameObject backgroundCloudGo = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.backgroundCloudCompatiblePrefabs).gameObject;
                backgroundCloudGo.GetComponent<SpriteRenderer>().sprite = SpriteManager.Instance.cloudSpr[randomSprType];

                backgroundCloudGo.transform.SetParent(backGroundDepth4Root);
                backgroundCloudGo.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                backgroundCloudGo.transform.localPosition = new Vector3(0, randomY, 0);
                backgroundCloudGo.GetComponent<SpriteRenderer>().sortingOrder = 6;
                cloudDepth4[0] = backgroundCloudGo;
            }
        }
        else if (this.heightIndex <= 3)
        {
            // Heights 1 to 3 get only the two clouds, again only on even indices. Negative height
            // indices also land in this branch.
            if (this.index % 2 == 0)
            {
                int randomX = UnityEngine.Random.Range(-5, 15);
                int randomY = UnityEngine.Random.Range(11, 30);
                int randomSprType = UnityEngine.Random.Range(0, 3);

                GameObject backgroundCloudGo = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.backgroundCloudCompatiblePrefabs).gameObject;
                backgroundCloudGo.GetComponent<SpriteRenderer>().sprite = SpriteManager.Instance.cloudSpr[randomSprType];

                backgroundCloudGo.transform.SetParent(backGroundDepth3Root);
                backgroundCloudGo.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                backgroundCloudGo.transform.localPosition = new Vector3(randomX, randomY, 0);
                backgroundCloudGo.GetComponent<SpriteRenderer>().sortingOrder = 7;
                cloudDepth3[0] = backgroundCloudGo;
            }

            if (this.index % 2 == 0)
            {
                int randomY = UnityEngine.Random.Range(15, 30);
                // Here the depth 4 cloud also gets a random z in 10..49, whereas at height 0 its z
                // stays 0.
                int randomZ = UnityEngine.Random.Range(10, 50);
                int randomSprType = UnityEngine.Random.Range(0, 3);

                GameObject backgroundCloudGo = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.backgroundCloudCompatiblePrefabs).gameObject;
                backgroundCloudGo.GetComponent<SpriteRenderer>().sprite = SpriteManager.Instance.cloudSpr[randomSprType];

                backgroundCloudGo.transform.SetParent(backGroundDepth4Root);
                backgroundCloudGo.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                backgroundCloudGo.transform.localPosition = new Vector3(0, randomY, randomZ);
                backgroundCloudGo.GetComponent<SpriteRenderer>().sortingOrder = 6;
                cloudDepth4[0] = backgroundCloudGo;
            }
        }
        else if (this.index % 2 == 0)
        {
            // Above height 3, even indices get two stars on the depth 4 layer, and odd indices get
            // no background objects.
            for (int i = 0; i < 2; i++)
            {
                GameObject star = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.starPrefab).gameObject;
                star.transform.SetParent(backGroundDepth4Root);
                star.transform.localScale = new Vector3(2, 2, 2);
                Sprite defaultSpr = SpriteManager.Instance.starSpr;
                Sprite planetSprite = SpriteManager.Instance.starSpr;
                // The planet sprite depends on height: 60 and up uses planetSpr[2], 40 to 59 uses
                // [1], and 20 to 39 uses [0]. Below 20 it stays the star sprite, so a planet roll
                // there still shows a star.
                if (this.heightIndex >= 60)
                    planetSprite = SpriteManager.Instance.planetSpr[2];
                else if (this.heightIndex >= 40)
                    planetSprite = SpriteManager.Instance.planetSpr[1];
                else if (this.heightIndex >= 20)
                    planetSprite = SpriteManager.Instance.planetSpr[0];
                int randomY = UnityEngine.Random.Range(15, 30);
                int randomZ = UnityEngine.Random.Range(5, 50);
                // Range(0, 30) yields 0..29, so each star has a 1 in 30 chance of taking the
                // planet sprite. When it does, z is drawn from 5..29 instead of 5..49.
                int planetRoll = UnityEngine.Random.Range(0, 30);
                if (planetRoll == 0)
                {
                    randomZ = UnityEngine.Random.Range(5, 30);
                    star.GetComponent<SpriteRenderer>().sprite = planetSprite;
                }
                else
                {
                    star.GetComponent<SpriteRenderer>().sprite = defaultSpr;
                }
                star.transform.localPosition = new Vector3(0, randomY, randomZ);
                star.GetComponent<SpriteRenderer>().sortingOrder = 6;
                stars[i] = star;
            }
        }

        // No objects spawn on indices up to ConstantGridCountNoObject from the DB header, nor at
        // height 0 or below.
        if (this.index <= DataManager.Instance.DBDatas.header.ConstantGridCountNoObject)
            return;

        if (this.heightIndex <= 0)
            return;

        // A nonzero manual type changes the object count below and disables the weighted slot.
        int manualBirdType = GameUtils.CheckManualBirdSet(this.index, this.heightIndex);
        // Kinds in the list are one-based, and an empty list means there is nothing to spawn.
        List<int> objectKindList = GameUtils.GetObjectKindList(this.index, this.heightIndex, manualBirdType);
        if (objectKindList.Count <= 0)
            return;

        int birdCount = 0;
        // The count is overridden in order: the per-map default, then 7 for any manual type, then
        // 5 on easy maps, then the switch's fixed counts. The last matching rule wins.
        int objectMax = GameUtils.GetObjectCountPerMap();
        if (manualBirdType != 0)
            objectMax = 7;

        // Easy maps run from index 8, or from index 2 for players with fewer than 10 total plays,
        // up to index 50. For example, on play 5 at height 2 and index 3, with no manual type, 5
        // objects spawn.
        int playCountForEasyMap = 8;
        if (GameDataManager.totalPlayCount < 10)
            playCountForEasyMap = 2;
        if (this.heightIndex <= 3 && index >= playCountForEasyMap && index <= 50)
            objectMax = 5;

        switch (manualBirdType)
        {
            case GameUtils.coinKind:
                objectMax = 24;
                break;
            case GameUtils.springKind:
                objectMax = 1;
                break;
            case GameUtils.cloudKind:
                objectMax = 1;
                break;
            case GameUtils.bubbleKind:
            case GameUtils.bigBubbleKind:
                objectMax = 24;
                break;
        }


        // The grid has maxLineInColumn rows and objectMax / maxLineInColumn + 1 columns. For
        // example, with 4 rows and objectMax 5 that is 2 columns.
        int horizontalMax = objectMax / GameDefine.maxLineInColumn + 1;
        int verticalMax = GameDefine.maxLineInColumn;

        float mulX = 3;
        float mulY = 3;

        // One slot in 0..objectMax-1 is picked as the one that may take a weighted kind.
        int objectWeightKindOrder = UnityEngine.Random.Range(0, objectMax);

        for (int i = 0; i < horizontalMax; i++)
        {
            for (int j = 0; j < verticalMax; j++)
            {
                // The count runs across both loops, and spawning stops as soon as objectMax
                // objects exist.
                if (birdCount >= objectMax)
                    return;

                int tempKind = 0;
                if (objectKindList.Count > 0)
                {
                    int randomKindListOrder = UnityEngine.Random.Range(0, objectKindList.Count);
                    // The kind is made zero-based here, and the +1 passed to Bird.Init restores
                    // it. So CheckWeightType's result is treated as zero-based too.
                    tempKind = objectKindList[randomKindListOrder] - 1;
                }

                if (birdCount == objectWeightKindOrder && manualBirdType == 0 && GameUtils.CheckIfNeedWeight(index, heightIndex))
                    tempKind = GameUtils.CheckWeightType(index, heightIndex);

                GameObject birdGo = PathologicalGames.PoolManager.Pools["Game"].Spawn(BackgroundManager.Instance.birdCompatiblePrefab).gameObject;
                birdGo.GetComponent<Bird>().Init(this, tempKind + 1);
                birdGo.transform.SetParent(birdsRoot);
                birdGo.transform.localScale = new Vector3(1, 1, 1);
                // Columns are 3 apart and shifted left by half the grid width; rows are 3 apart
                // around y = 12.3. With 2 columns, x is -3 and 0. With 4 rows, y is 6.3, 9.3, 12.3
                // and 15.3.
                birdGo.transform.localPosition = new Vector3(i * mulX - horizontalMax * 0.5f * mulX, j * mulY + 12.3f - verticalMax * 0.5f * mulY, 0);
                this.birds.Add(birdGo);

                birdCount++;
            }
        }
    }

    private void DespawnMapObjects()
    {
        // Nothing is returned if no pool named "Game" is registered.
        if (PathologicalGames.PoolManager.Pools.ContainsKey("Game") == false)
            return;

        if (backGroundDepth1 != null)
        {
            PathologicalGames.PoolManager.Pools["Game"].Despawn(backGroundDepth1.transform);
            // Each reference is cleared after despawning, so a later call skips it rather than
            // despawning it twice.
            backGroundDepth1 = null;
        }

        if (backGroundDepth2 != null)
        {
            PathologicalGames.PoolManager.Pools["Game"].Despawn(backGroundDepth2.transform);
            backGroundDepth2 = null;
        }

        if (backGroundDepth3 != null)
        {
            PathologicalGames.PoolManager.Pools["Game"].Despawn(backGroundDepth3.transform);
            backGroundDepth3 = null;
        }

        if (backGroundDepth4 != null)
        {
            PathologicalGames.PoolManager.Pools["Game"].Despawn(backGroundDepth4.transform);
            backGroundDepth4 = null;
        }

        if (cloudDepth3 != null)
        {
            for (int i = 0; i < cloudDepth3.Length; i++)
            {
                if (cloudDepth3[i] != null)
                {
                    PathologicalGames.PoolManager.Pools["Game"].Despawn(cloudDepth3[i].transform);
                    cloudDepth3[i] = null;
                }
            }
        }

        if (cloudDepth4 != null)
        {
            for (int i = 0; i < cloudDepth4.Length; i++)
            {
                if (cloudDepth4[i] != null)
                {
                    PathologicalGames.PoolManager.Pools["Game"].Despawn(cloudDepth4[i].transform);
                    cloudDepth4[i] = null;
                }
            }
        }

        if (stars != null)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                if (stars[i] != null)
                {
                    PathologicalGames.PoolManager.Pools["Game"].Despawn(stars[i].transform);
                    stars[i] = null;
                }
            }
        }

        if (planetDepth2 != null)
        {
            for (int i = 0; i < planetDepth2.Length; i++)
            {
                if (planetDepth2[i] != null)
                {
                    PathologicalGames.PoolManager.Pools["Game"].Despawn(planetDepth2[i].transform);
                    planetDepth2[i] = null;
                }
            }

        }

        if (planetDepth3 != null)
        {
            for (int i = 0; i < planetDepth3.Length; i++)
            {
                if (planetDepth3[i] != null)
                {
                    PathologicalGames.PoolManager.Pools["Game"].Despawn(planetDepth3[i].transform);
                    planetDepth3[i] = null;
                }
            }

        }

        if (this.birds != null)
        {
            for (int i = 0; i < this.birds.Count; i++)
            {
                if (this.birds[i] != null)
                {
                    PathologicalGames.PoolManager.Pools["Game"].Despawn(this.birds[i].transform);
                }
            }
            // Despawned birds are removed so the next spawn starts from an empty list.
            this.birds.Clear();
        }
    }
    /// <summary>
    /// Disabling the map returns all its pooled objects.
    /// </summary>
    private void OnDisable()
    {
        DespawnMapObjects();
    }
}
