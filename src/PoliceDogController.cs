/*
 * Keeps the list of enemies the police dog may attack and hands the dog a random one. Enemies
 * enter when checkEnemyIsAssailable finds them near the main camera and leave through
 * removeAssailableEnemy, which at once makes the dog retarget. init creates and places the dog and
 * caches the camera, and it must run before any enemy is checked.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoliceDogController : MonoBehaviour
{
    private static PoliceDogController _Instance = null;
    public static PoliceDogController Instance
    {
        get
        {
            if (_Instance == null)
            {
                GameObject obj = new GameObject("__PoliceDogController");
                _Instance = obj.AddComponent<PoliceDogController>();
            }
            return _Instance;
        }
    }

    private Transform mainCameraTransform;
    /// <summary>
    /// Compared with a squared distance, so the effective radius is about 18.7 units (18.7² ≈ 350).
    /// </summary>
    private float attackDistance = 350f;
    private List<GroundEnemyAIBase> assailableEnemyList = new List<GroundEnemyAIBase>();

    protected void OnDestroy()
    {
        if (this == _Instance)
        {
            _Instance = null;
        }
    }

    public static bool IsExist()
    {
        return _Instance != null;
    }

    public void init()
    {
        PoliceDogAI.Instance.init();
        mainCameraTransform = Camera.main.transform;
    }

    /// <summary>
    /// Uniform random pick that returns null when the list is empty.
    /// </summary>
    public GroundEnemyAIBase getAssailableEnemy()
    {
        GroundEnemyAIBase asbailableEnemy = null;
        if (assailableEnemyList.Count > 0)
        {
            int ranIndex = UnityEngine.Random.Range(0, assailableEnemyList.Count);
            asbailableEnemy = assailableEnemyList[ranIndex];
        }
        return asbailableEnemy;
    }

    public void checkEnemyIsAssailable(GroundEnemyAIBase enemy)
    {
        float dis = Vector3.SqrMagnitude(enemy.AimCenter.position - mainCameraTransform.position);
        if (dis <= attackDistance)
        {
            // No existing-entry check is made, so an enemy can be listed twice, and Remove drops
            // one entry per call.
            assailableEnemyList.Add(enemy);
        }
    }

    public void removeAssailableEnemy(GroundEnemyAIBase enemy)
    {
        assailableEnemyList.Remove(enemy);
        PoliceDogAI.Instance.changeTarget();
    }
}
