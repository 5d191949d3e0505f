/*
 * Plays a coin-shower effect from a fixed pool of coin objects. Start creates the pool, cycling
 * through CoinPrefabs by index. Launch picks the normal or bonus start point, spread area and
 * target, and sets how many coins are still to release. Each Update releases batches on a timer
 * through KeepLaunching and moves every active coin toward the shared target, hiding it on arrival
 * so it can be reused.
 */
using UnityEngine;


public class CoinFly : MonoBehaviour
{
    public GameObject[]     CoinPrefabs;
    /// <summary>
    /// Pool size, which caps how many coins can be in flight at once.
    /// </summary>
    public int              NumCoinsToSpawn;

    public int           debugLaunchAmount = 50;
    public float         LaunchDelay = 0.05f;
    /// <summary>
    /// Coins released per launch tick.
    /// </summary>
    public int           LaunchAmount = 3;

    public Vector3          CoinStart;
    public Vector3          CoinTarget;
    /// <summary>
    /// Width and height of the random spread around the start point.
    /// </summary>
    public Vector2          CoinArea;

    public Vector3          BonusStart;
    public Vector3          BonusTarget;
    public Vector2          BonusArea;

    /// <summary>
    /// Chooses which start point, target and area DebugLaunch uses.
    /// </summary>
    public bool             IsBonusLaunch;

 

    GameObject[]            CoinSprites;

    public bool             debugLaunch = false;

    float                   LaunchDelayCount = 0.0f;
    int                     LaunchCount = 0;
    /// <summary>
    /// Scratch vector reused for each coin's start position.
    /// </summary>
    Vector3                 ReuseMe = Vector3.zero;
   
    Vector3                 LaunchArea;
    Vector3                 LaunchStart;
    Vector3                 LaunchTarget;

    // Start is called before the first frame update
    void Start()
    {

        CoinSprites = new GameObject[NumCoinsToSpawn];

        for(int i = 0; i < CoinSprites.Length; i++)
        {
            // The modulo cycles through the prefabs: with 3 prefabs, coins 0 to 5 use prefabs 0,
            // 1, 2, 0, 1, 2.
            CoinSprites[i] = Instantiate(CoinPrefabs[i % CoinPrefabs.Length]);
            CoinSprites[i].transform.SetParent(this.transform);
            CoinSprites[i].SetActive(false);
        }
        LaunchCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Setting debugLaunch to true fires one launch, then the flag clears itself.
        if (debugLaunch)
        {
            DebugLaunch();
            debugLaunch = false;
        }

        if(LaunchCount > 0)
        {
            KeepLaunching();
        }

        for(int i = 0; i < CoinSprites.Length; i++)
        {
            if (CoinSprites[i].activeSelf)
            {
                // Moving 10% of the remaining distance per frame slows coins as they near the
                // target. All active coins share LaunchTarget, so a new Launch also redirects
                // coins already in flight.
                CoinSprites[i].transform.position = Vector3.Lerp(CoinSprites[i].transform.position, LaunchTarget, 0.1f);
                // A coin is retired when it comes within 0.2 of the target.
                if ((CoinSprites[i].transform.position - LaunchTarget).magnitude < 0.2f)
                {
                    CoinSprites[i].SetActive(false);
                }

            }
        }

    }

    void DebugLaunch()
    {
        Launch(IsBonusLaunch, debugLaunchAmount);
    }

    public void Launch(bool bonus, int totalCoinsLaunched)
    {
        // Replaces any remaining count rather than adding to it.
        LaunchCount = totalCoinsLaunched;
     
        if (bonus)
        {
            // The Vector2 area converts to a Vector3 with a z of 0.
            LaunchArea = BonusArea;
            LaunchTarget = BonusTarget;
            LaunchStart = BonusStart;
        }
        else
        {
            LaunchArea = CoinArea;
            LaunchStart = CoinStart;
            LaunchTarget = CoinTarget;
        }
       
    }

    void KeepLaunching()
    {
        LaunchDelayCount -= Time.deltaTime;
        if (LaunchDelayCount <= 0)
        {
            // Each tick releases LaunchAmount coins even when fewer remain, so the count can end
            // below zero, which still stops launching. When the pool has no idle coin, nothing is
            // released and the count waits for coins to land.
            for (int j = 0; j < LaunchAmount; j++)
            {
                for (int i = 0; i < CoinSprites.Length; i++)
                {
                    if (CoinSprites[i].activeSelf == false)
                    {
                        CoinSprites[i].SetActive(true);
                        ReuseMe = LaunchStart;
                        // The offset falls within half the area on each side; an area of 2 × 1
                        // spreads x by ±1 and y by ±0.5.
                        ReuseMe.x += Random.Range(-LaunchArea.x / 2, LaunchArea.x / 2);
                        ReuseMe.y += Random.Range(-LaunchArea.y / 2, LaunchArea.y / 2);
                        CoinSprites[i].transform.position = ReuseMe;
                        LaunchCount--;
                        break;
                    }
                }
            }
            LaunchDelayCount = LaunchDelay;
        }
    }
}
