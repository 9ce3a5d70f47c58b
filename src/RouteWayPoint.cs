using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's ground routes, registered by the FixedRouteWayPt objects of the scene. Each wave's
/// soldiers are spread over the routes: a route handed out counts one more soldier of the wave, a
/// soldier's death hands it back, and a finished wave starts the counts over.
/// </summary>
public class RouteWayPoint : MonoBehaviour
{
    public class RouteWayInfo
    {
        public Vector3 Begin;
        public Vector3 End;
        // True for the routes placed in the scene; only those are kept as routes of the level.
        public bool IsFixed;
        public int Slot;
        public int UseCount;

        public void SetInfo(Vector3 begin, Vector3 end, bool isFixed)
        {
            Begin = begin;
            End = end;
            IsFixed = isFixed;
        }
    }

    public Transform PoliceDogBeginPosition;
    public Transform DogTutorailPt;

    protected List<RouteWayInfo> NormalRoutes = new List<RouteWayInfo>();
    protected List<RouteWayInfo> SpecialRoutes = new List<RouteWayInfo>();
    // The wave whose soldiers are being spawned now.
    protected int CurrentWave = 0;
    protected List<ParticleSystem> PausedEffects = new List<ParticleSystem>();

    protected static RouteWayPoint _inst = null;
    /// <summary>
    /// Only a scene that has routes has one, so this can be null (GameTimer checks it).
    /// </summary>
    public static RouteWayPoint Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<RouteWayPoint>();
            }
            return _inst;
        }
    }

    void OnEnable()
    {
        _inst = this;
    }

    void OnDisable()
    {
        _inst = null;
    }

    /// <summary>
    /// A new fixed route is registered at its slot; a route already known is handed back by a dead
    /// soldier of wave index, which frees it only while that wave is still the current one.
    /// </summary>
    public void AddWayInfo(RouteWayInfo info, int index, bool isSpecial)
    {
        if (NormalRoutes.Contains(info) || SpecialRoutes.Contains(info))
        {
            if (index >= CurrentWave && info.UseCount > 0)
            {
                info.UseCount--;
            }
        }
        else if (info.IsFixed)
        {
            List<RouteWayInfo> list = isSpecial ? SpecialRoutes : NormalRoutes;
            info.Slot = index;
            info.UseCount = 0;
            list.Add(info);
            list.Sort((a, b) => a.Slot.CompareTo(b.Slot));
        }
    }

    /// <summary>
    /// The least used route of the wave (special routes for a special wave, when the level has
    /// them); among equally used ones the soldier's number in the wave picks, so a wave fans out.
    /// </summary>
    public RouteWayInfo GetWayInfo(int index, int wave, bool isSpecial)
    {
        List<RouteWayInfo> list = isSpecial && SpecialRoutes.Count > 0 ? SpecialRoutes : NormalRoutes;
        if (list.Count == 0)
        {
            list = SpecialRoutes;
        }
        if (list.Count == 0)
        {
            Debug.LogError("the level has no route");
            return null;
        }

        int least = int.MaxValue;
        foreach (RouteWayInfo info in list)
        {
            least = Mathf.Min(least, info.UseCount);
        }
        List<RouteWayInfo> candidates = list.FindAll(info => info.UseCount == least);
        RouteWayInfo route = candidates[index % candidates.Count];
        route.UseCount++;
        return route;
    }

    public void OnAllWaveEnemySpawnFinish(int wave)
    {
        CurrentWave = wave + 1;
        foreach (RouteWayInfo info in NormalRoutes)
        {
            info.UseCount = 0;
        }
        foreach (RouteWayInfo info in SpecialRoutes)
        {
            info.UseCount = 0;
        }
    }

    /// <summary>
    /// Effects placed on the route points (the police dog's tutorial ring) stop with the game.
    /// </summary>
    public void OnPause()
    {
        PausedEffects.Clear();
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
        {
            if (ps.isPlaying)
            {
                ps.Pause(true);
                PausedEffects.Add(ps);
            }
        }
    }

    public void OnResume()
    {
        foreach (ParticleSystem ps in PausedEffects)
        {
            if (ps)
            {
                ps.Play(true);
            }
        }
        PausedEffects.Clear();
    }
}
