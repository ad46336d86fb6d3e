using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Keeps Map slices from the "Game" pool around and ahead of the flying gum. Slice (index, height)
/// is centred on x = index * mapWidth and starts at y = height * mapHeight; height 0 is the ground
/// slice. GamePlayManager's currentBulletGumMapIndex/Height and their before* twins track the
/// gum's slice, and the set is rebuilt only when that slice changes.
/// </summary>
public class BackgroundManager : MonoSingleton<BackgroundManager>
{
    public GameObject mapPrefab;

    public GameObject backgroundDepth1CompatiblePrefab;
    public GameObject backgroundDepth2CompatiblePrefab;
    public GameObject backgroundDepth3CompatiblePrefab;
    public GameObject backgroundDepth4CompatiblePrefab;
    public GameObject backgroundCloudCompatiblePrefabs;
    public GameObject starPrefab;
    public GameObject birdCompatiblePrefab;

    public Transform mapRoot;

    public const float mapWidth = 20.48f;
    public const float mapHeight = 20f;

    // Slices kept behind, ahead, below and above the gum's slice.
    public int slicesBehind = 1;
    public int slicesAhead = 3;
    public int slicesBelow = 1;
    public int slicesAbove = 1;

    // The ground's background type (0 or 1) changes every this many slices, an even number so
    // that depth 3 and 4, drawn on even slices across two, change on their own boundary.
    public int backgroundTypeRun = 8;
    private int backgroundTypeOffset = 0;

    private Dictionary<(int, int), Map> liveMaps = new Dictionary<(int, int), Map>();

    /// <summary>
    /// Clears the last flight's slices and lays out the ones around the launch point.
    /// </summary>
    public void StartGamePlay()
    {
        DespawnAllMaps();

        backgroundTypeOffset = Random.Range(0, 2);

        GamePlayManager.currentBulletGumMapIndex = 0;
        GamePlayManager.currentBulletGumMapIndexHeight = 0;
        GamePlayManager.beforeBulletGumMapIndex = 0;
        GamePlayManager.beforeBulletGumMapIndexHeight = 0;

        RefreshMaps(0, 0);
    }

    void Update()
    {
        GameObject gum = GamePlayManager.Instance.bulletGum;
        if (GamePlayManager.currentPlayState != PlayerState.Fly || gum == null)
        {
            return;
        }

        Vector3 pos = gum.transform.position;
        GamePlayManager.currentBulletGumMapIndex = GetMapIndex(pos.x);
        GamePlayManager.currentBulletGumMapIndexHeight = GetMapHeight(pos.y);

        if (GamePlayManager.currentBulletGumMapIndex != GamePlayManager.beforeBulletGumMapIndex
            || GamePlayManager.currentBulletGumMapIndexHeight != GamePlayManager.beforeBulletGumMapIndexHeight)
        {
            RefreshMaps(GamePlayManager.currentBulletGumMapIndex, GamePlayManager.currentBulletGumMapIndexHeight);
        }

        GamePlayManager.beforeBulletGumMapIndex = GamePlayManager.currentBulletGumMapIndex;
        GamePlayManager.beforeBulletGumMapIndexHeight = GamePlayManager.currentBulletGumMapIndexHeight;
    }

    public static int GetMapIndex(float x)
    {
        return (int)System.Math.Floor(x / mapWidth + 0.5f);
    }

    public static int GetMapHeight(float y)
    {
        return Mathf.Max(0, (int)System.Math.Floor(y / mapHeight));
    }

    /// <summary>
    /// Background type of the ground at a slice: runs of backgroundTypeRun slices, alternating.
    /// </summary>
    public int GetBackgroundType(int index)
    {
        int run = (int)System.Math.Floor((float)index / backgroundTypeRun);
        return ((run + backgroundTypeOffset) % 2 + 2) % 2;
    }

    /// <summary>
    /// Spawns the missing slices of the window around (index, height) and despawns the rest.
    /// </summary>
    private void RefreshMaps(int index, int height)
    {
        if (PoolManager.Pools.ContainsKey("Game") == false)
        {
            return;
        }

        int minIndex = index - slicesBehind;
        int maxIndex = index + slicesAhead;
        int minHeight = Mathf.Max(0, height - slicesBelow);
        int maxHeight = height + slicesAbove;

        List<(int, int)> leftBehind = new List<(int, int)>();
        foreach (var key in liveMaps.Keys)
        {
            if (key.Item1 < minIndex || key.Item1 > maxIndex || key.Item2 < minHeight || key.Item2 > maxHeight)
            {
                leftBehind.Add(key);
            }
        }
        for (int i = 0; i < leftBehind.Count; i++)
        {
            DespawnMap(leftBehind[i]);
        }

        for (int i = minIndex; i <= maxIndex; i++)
        {
            for (int h = minHeight; h <= maxHeight; h++)
            {
                if (liveMaps.ContainsKey((i, h)) == false)
                {
                    SpawnMap(i, h);
                }
            }
        }
    }

    private void SpawnMap(int index, int height)
    {
        Transform mapTr = PoolManager.Pools["Game"].Spawn(mapPrefab);
        if (mapRoot != null)
        {
            mapTr.SetParent(mapRoot);
        }
        mapTr.localScale = Vector3.one;
        mapTr.position = new Vector3(index * mapWidth, height * mapHeight, 0f);

        Map map = mapTr.GetComponent<Map>();
        if (map.birds == null)
        {
            map.birds = new List<GameObject>();
        }
        map.SetBackground(index, GetBackgroundType(index), GetBackgroundType(index + 1), GetBackgroundType(index + 2), height);

        liveMaps[(index, height)] = map;
    }

    private void DespawnMap((int, int) key)
    {
        Map map = liveMaps[key];
        liveMaps.Remove(key);

        // Despawning deactivates the slice, and Map.OnDisable returns its scenery and birds.
        if (map != null && map.gameObject.activeSelf)
        {
            PoolManager.Pools["Game"].Despawn(map.transform);
        }
    }

    private void DespawnAllMaps()
    {
        if (PoolManager.Pools.ContainsKey("Game") == false)
        {
            liveMaps.Clear();
            return;
        }

        List<(int, int)> keys = new List<(int, int)>(liveMaps.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            DespawnMap(keys[i]);
        }
    }
}
