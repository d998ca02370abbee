/*
 * Manages one spot where roots grow. It can place a pullable good root at start. When a root is
 * pulled, it spawns particles and adds the reward to the inventory, doubled while the booster is
 * on. After a random delay it regrows either a good root, which scales up from nothing and then
 * becomes pullable, or an evil root. An evil root grows only if `GameManager` allows one and a
 * chance roll succeeds; it rises from below ground and starts its timer on arrival. Every root
 * gets a random turn about the vertical axis.
 */
using DG.Tweening;
using Roots.EvilRoot;
using Roots.Inventory;
using System.Collections;
using UnityEngine;

public class RootSpot : MonoBehaviour
{
    [SerializeField]
    [Range(5, 10)]
    float regrowTime = 5;

    [SerializeField]
    [Range(5, 10)]
    float timeToStartRegrow = 5;

    [SerializeField]
    [Range(2, 5)]
    float timeToStartRegrowRandomFactor = 2;

    [SerializeField]
    private bool prespawnRoot = false;

    [SerializeField]
    private GameObject pulledParticles;

    [Header("Evil Root Spawn Chance ( in % )")]
    [SerializeField]
    [Range(0, 90)]
    private float evilRootSpawnChance = 50;

    [SerializeField]
    private Transform spawnPoint;

    [SerializeField]
    private InventorySO inventory;

    /// <summary>
    /// Both prefabs come from Resources by name, so each spot loads them itself.
    /// </summary>
    private GameObject rootPrefab;
    private GameObject evilRootPrefab;

    private Root _currentRoot;

    private Vector3 _rootTargetScale;

    private void Awake()
    {
        rootPrefab = Resources.Load<GameObject>("GoodRoot");
        evilRootPrefab = Resources.Load<GameObject>("EvilRoot");

        if (prespawnRoot)
        {
            // The X and Z of the identity quaternion are 0, so only the Y rotation is random.
            GameObject go = Instantiate(rootPrefab, spawnPoint.position, Quaternion.Euler(Quaternion.identity.x, Random.Range(0f,360f), Quaternion.identity.z));
            go.transform.parent = spawnPoint;
            _currentRoot = go.GetComponent<Root>();
            _currentRoot.Pulled.AddListener(RootGotPulled);
            _currentRoot.EnablePullable();
        }
    }


    public void RootGotPulled(int value)
    {
        // When `_currentRoot` is null, as `RegrowEvilRoot` leaves it, no particles or reward are
        // given and only the regrowth is scheduled.
        if(_currentRoot != null)
        {
            Instantiate(pulledParticles, transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
            // Clearing the listeners stops a second `Pulled` from the same root adding the reward
            // again.
            _currentRoot.Pulled.RemoveAllListeners();
            // For example, a root worth 1 adds 2 while the booster is active.
            inventory.rootCount += (GameManager.instance.boosterActive ? value*2 : value);
        }
        StartCoroutine(RegrowAfter());
    }

    IEnumerator RegrowAfter()
    {
        // With the defaults 5 and 2, the wait falls anywhere from 3 to 7 s.
        float _timeToStartRegrow = timeToStartRegrow + Random.Range(-timeToStartRegrowRandomFactor, timeToStartRegrowRandomFactor);
        yield return new WaitForSeconds(_timeToStartRegrow);

        // Check if it will grow evil root or not
        if (GameManager.instance.CanEvilRootSpawn())
        {
            // A chance of 50 gives an evil root about half the time. The attribute keeps the
            // setting between 0 and 90.
            if (Random.Range(0f, 100f) <= evilRootSpawnChance)
            {
                // The count goes up as soon as the roll succeeds, so other spots checking
                // `CanEvilRootSpawn` see it at once.
                GameManager.instance.EvilRootSpawned();
                RegrowEvilRoot();
            }
            else
            {
                RegrowNormalRoot();
            }
        }
        else
        {
            RegrowNormalRoot();
        }
    }

    private void RegrowNormalRoot()
    {

        GameObject go = Instantiate(rootPrefab, spawnPoint.position, Quaternion.Euler(Quaternion.identity.x, Random.Range(0f, 360f), Quaternion.identity.z));
        go.transform.parent = spawnPoint;
        _currentRoot = go.GetComponent<Root>();
        _currentRoot.Pulled.AddListener(RootGotPulled);
        // The prefab's own scale is the growth target, taken before the root is shrunk to zero.
        _rootTargetScale = go.transform.localScale;
        go.transform.localScale = Vector3.zero;
        // The root becomes pullable only once it is fully grown, `regrowTime` seconds after
        // appearing.
        go.transform.DOScale(_rootTargetScale, regrowTime).OnComplete(() => {
            _currentRoot.EnablePullable();
        });
    }

    private void RegrowEvilRoot()
    {
        _currentRoot = null;
        // The evil root starts 2 units below the spawn point and rises to 0.8 below it over
        // `regrowTime` before its timer starts.
        GameObject go = Instantiate(evilRootPrefab, spawnPoint.position - new Vector3(0, 2, 0), Quaternion.Euler(Quaternion.identity.x, Random.Range(0f, 360f), Quaternion.identity.z));
        go.GetComponent<EvilRootController>().SetRootSpot(this);
        go.transform.DOMoveY(spawnPoint.position.y - 0.8f, regrowTime).OnComplete(()=> {
            go.GetComponent<EvilRootController>().StartTimer();
        });
    }
}
