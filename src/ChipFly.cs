/*
 * Animates a pool of chip objects flying from a start rectangle to an end rectangle. Start creates
 * NumChipsToSpawn inactive chips. Launch sets how many chips to send and which start and end pair
 * to use. Each frame, KeepLaunching activates batches of free chips with random start and target
 * points, active chips ease toward their targets and are deactivated on arrival, and the two
 * callbacks fire when the launch and flying counts reach zero.
 */
using UnityEngine;

public class ChipFly : MonoBehaviour {

	public delegate void ChipsFinishedFlying();
	public delegate void ChipsFinishedLaunching();

	public GameObject [] ChipPrefabs;
	public int NumChipsToSpawn;

	public RectTransform ChipsStart;
	public RectTransform ChipsEnd;

	public RectTransform BonusStart;
	public RectTransform BonusEnd;
	public bool IsBonusLaunch;

	public int debugLaunchAmount = 50;

	public float LaunchDelay = 0.05f;
	public int LaunchAmount = 3;

	public float LerpSpeed = 0.1f;
	public float DieDistance = 0.3f;

	public float MaxRotationSpeed;
	private float LaunchDelayCount;
	private int LaunchCount;
	private int FlyingCount;
	private RectTransform LaunchStart;

	private GameObject [] ChipSprites;
	private Vector3 [] LaunchTargets;
	private Vector3 [] ChipRotationSpeeds;
	private RectTransform LaunchTarget;

	/// <summary>
	/// Reused for every chip launch so that no new arrays or vectors are allocated per chip.
	/// </summary>
	private Vector3 ReuseMe = Vector2.zero;
	private Vector3 [] Corners = new Vector3[4];

	public bool debugLaunch;

	public ChipsFinishedLaunching OnChipsFinishedLaunching;
	public ChipsFinishedFlying OnChipsFinishedFlying;

	// Use this for initialization
	void Start () {
		ChipSprites = new GameObject[NumChipsToSpawn];

		for ( int i = 0; i < ChipSprites.Length; i++ ) {
			// The modulo cycles through the prefabs: with three prefabs, chips 0, 1, 2 and 3 use
			// prefabs 0, 1, 2 and 0. ChipPrefabs must not be empty.
			ChipSprites[i] = Instantiate(ChipPrefabs[i % ChipPrefabs.Length]);
			ChipSprites[i].transform.SetParent(transform);
			ChipSprites[i].transform.localScale = Vector3.one;
			ChipSprites[i].SetActive(false);
		}

		LaunchTargets = new Vector3[NumChipsToSpawn];
		ChipRotationSpeeds = new Vector3[NumChipsToSpawn];

		LaunchCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if ( debugLaunch ) {
			DebugLaunch();
			debugLaunch = false;
		}

		if ( LaunchCount > 0 ) {
			KeepLaunching();
			if ( LaunchCount <= 0 ) {
				if ( OnChipsFinishedLaunching != null ) {
					OnChipsFinishedLaunching();
				}
			}
		}

		if ( FlyingCount > 0 ) {
			for ( int i = 0; i < ChipSprites.Length; i++ ) {
				if ( ChipSprites[i].activeSelf ) {
					// The fixed Lerp fraction moves a chip LerpSpeed of its remaining distance
					// each frame, so chips slow down near their target and their speed follows the
					// frame rate.
					ChipSprites[i].transform.position = Vector3.Lerp(ChipSprites[i].transform.position, LaunchTargets[i], LerpSpeed);
					ChipSprites[i].transform.Rotate(ChipRotationSpeeds[i]);

					// This compares squared distance, so a DieDistance of 0.3 ends a chip within
					// about 0.55 units of its target.
					if ( Vector3.SqrMagnitude( ChipSprites[i].transform.position - LaunchTargets[i] ) < DieDistance ) {
						ChipSprites[i].SetActive(false);
						FlyingCount --;
					}
				}
			}

			if ( FlyingCount <= 0 ) {
				if ( OnChipsFinishedFlying != null ) {
					OnChipsFinishedFlying();
				}
			}
		}
	}

	void DebugLaunch() {
		Launch(IsBonusLaunch, debugLaunchAmount);
	}

	public void Launch(bool bonus, int totalCoinsLaunched) {
		
		// Replaces any launch still in progress; chips already flying keep their targets and are
		// counted until they land.
		FlyingCount += totalCoinsLaunched - LaunchCount;
		LaunchCount = totalCoinsLaunched;
		

		if ( bonus ) {
			LaunchTarget = BonusEnd;
			LaunchStart = BonusStart;
		}
		else {
			LaunchStart = ChipsStart;
			LaunchTarget = ChipsEnd;
		}
	}

	void KeepLaunching() {
		LaunchDelayCount -= Time.deltaTime;
		// After each batch the timer resets to LaunchDelay. At 3 chips every 0.05 seconds, 50
		// chips take 17 batches, about 0.85 seconds.
		if ( LaunchDelayCount <= 0 ) {

			for ( int l = 0; l < LaunchAmount; l++ ) {
				if ( LaunchCount > 0 ) {
					// If every pooled chip is active, nothing is launched in this slot and
					// LaunchCount stays the same, so the remaining chips wait for others to land.
					for ( int i = 0; i < ChipSprites.Length; i++ ) {
						if ( !ChipSprites[i].activeSelf ) {
							ChipSprites[i].SetActive(true);
						
							ReuseMe = LaunchStart.transform.position;
							LaunchStart.GetComponent<RectTransform>().GetWorldCorners(Corners);

							// GetWorldCorners returns bottom-left, top-left, top-right and
							// bottom-right in that order. The 0.9 factor keeps points inside the
							// middle 90%: a rect 200 wide gives halfx 90, so offsets range from
							// -90 to 90 around the centre.
							float halfx = (Mathf.Abs(Corners[2].x - Corners[0].x)*0.9f)/2.0f;
							float halfy = (Mathf.Abs(Corners[1].y - Corners[0].y)*0.9f)/2.0f;

							ReuseMe.x += UnityEngine.Random.Range(-halfx,halfx);
							ReuseMe.y += UnityEngine.Random.Range(-halfy,halfy);
							ChipSprites[i].transform.position = ReuseMe;

							ReuseMe = LaunchTarget.transform.position;
							LaunchTarget.GetComponent<RectTransform>().GetWorldCorners(Corners);

							halfx = (Mathf.Abs(Corners[2].x - Corners[0].x)*0.9f)/2.0f;
							halfy = (Mathf.Abs(Corners[1].y - Corners[0].y)*0.9f)/2.0f;

							ReuseMe.x += UnityEngine.Random.Range(-halfx,halfx);
							ReuseMe.y += UnityEngine.Random.Range(-halfy,halfy);

							LaunchTargets[i] = ReuseMe;

							// Rotate applies this many degrees each frame, from 0 up to 360 times
							// MaxRotationSpeed, around z.
							ChipRotationSpeeds[i] = new Vector3(0, 0, 360*UnityEngine.Random.Range(0,MaxRotationSpeed));

							LaunchCount --;
							break;
						}
					}
				}
			}
			LaunchDelayCount = LaunchDelay;
		}
	}
}
