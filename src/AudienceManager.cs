/*
 * Seats a crowd of audience figures on four sides of an arena, keeps the visible ones bobbing, and
 * spawns camera-flash objects under the GUI camera. Awake publishes the instance and calls
 * MotionTweener.Init. Start then creates the parent object, deploys the default crowd, builds the
 * flash root and starts the bounce animations, in that order, because StartRandomAnim only reaches
 * figures already in _audienceList. FixedUpdate advances on-screen figures and drains the due-time
 * queue that PhotoFlashes fills and StopFlashes empties. Seat layout builds 240 slots, shuffles
 * them and instantiates the first N.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 관객 방
/// </summary>
public class AudienceManager : MonoBehaviour 
{
    /// <summary>
    /// One seat: a random index into _audiencePrefabs, a world position, and Euler angles in which
    /// only Y is ever set.
    /// </summary>
    public class DeployInfo
    {
        public int _prefabIndex;
        public Vector3 _vPos;
        public Vector3 _angles;
    }

    /// <summary>
    /// Assigned in Awake, so other objects can reach it from their Start; a second manager
    /// overwrites it.
    /// </summary>
    public static AudienceManager instance;

    public void Awake()
    {
        instance = this;
		
		MotionTweener.Init();
    }

    public void Start()
    {
        // Must exist before DeployAudiences, which parents every figure to it, and before Hide,
        // which toggles it.
        _parent = new GameObject("Audiences");

        DeployAudiences(_defaultAudienceCount);
		
        // Parenting to the GUI camera keeps flashes fixed on screen, offset by _FlashOffset in
        // camera space.
        _flashRoot = new GameObject("PhotoFlashes");
        _flashRoot.transform.parent = Constants.instance.guiCamera.transform;
        _flashRoot.transform.localPosition = _FlashOffset;
		
        // Fixed arguments: up tween 13, down tween 3, low point 0.06 above the base height, peak
        // drawn between 0.1 and 0.13, leg length between 0.3 and 0.5 seconds.
        StartRandomAnim(13, 3, 0.06f, 0.1f, 0.13f, 0.3f, 0.5f);
    }

    public void Hide(bool hide)
    {
        // Turning the component off too stops FixedUpdate, so audience bounces and photo flashes
        // freeze while hidden.
        _parent.SetActiveRecursively(!hide);
        this.enabled = !hide;
    }

    protected void UpdatePhotoFlash()
    {
        bool flashed = false;
        Rect flashArea = Constants.instance._FlashArea;
        float flashDepth = Constants.instance._FlashDepth;

        // Flashes are queued as due times in rising order, so the first entry not yet due ends the
        // loop.
        while (0 < _flashes.Count)
        {
            float time = _flashes.Peek();
            if (time > Time.time)
                break;

            // A due flash beyond _MaxFlashCount live flashes is dropped, not delayed.
            if (_flashRoot.transform.childCount < _MaxFlashCount)
            {
                // Each flash is a random resource tagged "photoflash", placed at a random x and y
                // inside _FlashArea at the fixed depth _FlashDepth, in the flash root's local
                // space.
                GameObject prefab = (GameObject)ResourceManager.instance.GetRandomResourceWithTag("photoflash");
                GameObject photoFlash = CommonAction.CreateGameObjectAndAttach(prefab, _flashRoot);
                Vector3 position = new Vector3(0, 0, flashDepth);
                position.x = Random.Range(flashArea.xMin, flashArea.xMax);
                position.y = Random.Range(flashArea.yMin, flashArea.yMax);
                photoFlash.transform.localPosition = position;
                flashed = true;
            }

            // The entry is removed whether or not a flash was spawned.
            _flashes.Dequeue();
        }

        // The sound plays once per call however many flashes spawned.
        if (flashed && null != SoundManager.instance)
        {
            SoundManager.instance.PlaySound("PhotoFlash");
        }
    }

    public void FixedUpdate()
    {
        foreach (Audience audience in _audienceList)
        {
            // Off-screen figures are not animated; their legs resume from the current height when
            // seen again.
            if (audience.gameObj.renderer.isVisible)
            {
                audience.Update();
            }
        }

        UpdatePhotoFlash();
    }

    /// <summary>
    /// Figures whose object or renderer is null are skipped rather than throwing, unlike
    /// FixedUpdate.
    /// </summary>
    protected void UpdateVisibleList()
    {
        // Rebuilds the list at most once per Time.time value.
        if (_visibleUpdated >= Time.time)
            return;

        _visibleList.Clear();
        foreach (Audience audience in _audienceList)
        {
            if (null == audience.gameObj || null == audience.gameObj.renderer || !audience.gameObj.renderer.isVisible)
                continue;

            _visibleList.Add(audience);
        }

        _visibleUpdated = Time.time;
    }

    /// <summary>
    /// Each figure runs between orgY + minYOffset and a peak drawn once per figure. With orgY 0.1,
    /// maxY1 0.1, maxY2 0.13 and Random.value 0.5, the peak is 0.1 + 0.1 + 0.015 = 0.215. Figures
    /// deployed later get no animation until this is called again.
    /// </summary>
    public void StartRandomAnim(int upTweenType, int downTweenType, float minYOffset, float maxY1, float maxY2, float animDurationMin, float animDurationMax)
    {
        foreach (Audience audience in _audienceList)
        {
            // 높이 시작부터 다 다르게 하기 위해서
            float targetY = audience.orgY + maxY1 + (Random.value * (maxY2 - maxY1));

            float duration = animDurationMin + (Random.value * (animDurationMax - animDurationMin));
            audience.SetAnim(audience.orgY + minYOffset, targetY, upTweenType, downTweenType, duration);
        }
    }

    public void DeployAudiences(int audienceCount)
    {
        List<DeployInfo> deployInfoList = new List<DeployInfo>();

        // The narrow sides start each row one screenGapX further left and run two seats longer, so
        // every row overhangs the one in front by one gap at each end. Row one spans x -0.672 to
        // 0.703 in 12 steps of 0.125; row two spans -0.797 to 0.828. Each row also sits
        // verticalGapZ deeper and screenGapY higher.
        float beginOffset = -0.672f;
        float horizontalOffset = 1.014422f;
        float screenGapX = 0.125f;
        float verticalGapZ = 0.2f;
        float screenGapY = 0.05f;

        // 넓은 쪽.
        AddDeployInfoRow(deployInfoList, 12, beginOffset, screenGapX, horizontalOffset, 0, 0, 0);
        AddDeployInfoRow(deployInfoList, 14, beginOffset - screenGapX, screenGapX, horizontalOffset + verticalGapZ, 0, screenGapY, 0);
        AddDeployInfoRow(deployInfoList, 16, beginOffset - (screenGapX * 2), screenGapX, horizontalOffset + (verticalGapZ * 2), 0, screenGapY * 2, 0);
        AddDeployInfoRow(deployInfoList, 18, beginOffset - (screenGapX * 3), screenGapX, horizontalOffset + (verticalGapZ * 3), 0, screenGapY * 3, 0);

        // 반대쪽 넓은쪽.
        horizontalOffset *= -1;
        AddDeployInfoRow(deployInfoList, 12, beginOffset, screenGapX, horizontalOffset, 0, 0, 180);
        AddDeployInfoRow(deployInfoList, 14, beginOffset - screenGapX, screenGapX, horizontalOffset - verticalGapZ, 0, screenGapY, 180);
        AddDeployInfoRow(deployInfoList, 16, beginOffset - (screenGapX * 2), screenGapX, horizontalOffset - (verticalGapZ * 2), 0, screenGapY * 2, 180);
        AddDeployInfoRow(deployInfoList, 18, beginOffset - (screenGapX * 3), screenGapX, horizontalOffset - (verticalGapZ * 3), 0, screenGapY * 3, 180);


        // 좁은쪽.
        float tempHorizontalOffset = beginOffset;
        // Reads horizontalOffset after the negation above, so this is +1.014422. On these sides x
        // is fixed per row and z steps by screenGapX, starting at beginOffset.
        float tempBeginOffset = -horizontalOffset;
        float tempVerticalGapZ = verticalGapZ;
        float tempScreenGapX = screenGapX;
        float tempScreenGapY = screenGapY;

        AddDeployInfoRow(deployInfoList, 12, tempBeginOffset, 0, tempHorizontalOffset, tempScreenGapX, 0, 90);
        AddDeployInfoRow(deployInfoList, 14, tempBeginOffset + tempVerticalGapZ, 0, tempHorizontalOffset - tempScreenGapX, tempScreenGapX, tempScreenGapY, 90);
        AddDeployInfoRow(deployInfoList, 16, tempBeginOffset + (tempVerticalGapZ * 2), 0, tempHorizontalOffset - (tempScreenGapX * 2), tempScreenGapX, tempScreenGapY * 2, 90);
        AddDeployInfoRow(deployInfoList, 18, tempBeginOffset + (tempVerticalGapZ * 3), 0, tempHorizontalOffset - (tempScreenGapX * 3), tempScreenGapX, tempScreenGapY * 3, 90);

        // 반대쪽 좁은쪽.
        tempBeginOffset *= -1;
        AddDeployInfoRow(deployInfoList, 12, tempBeginOffset, 0, tempHorizontalOffset, tempScreenGapX, 0, -90);
        AddDeployInfoRow(deployInfoList, 14, tempBeginOffset - tempVerticalGapZ, 0, tempHorizontalOffset - tempScreenGapX, tempScreenGapX, tempScreenGapY, -90);
        AddDeployInfoRow(deployInfoList, 16, tempBeginOffset - (tempVerticalGapZ * 2), 0, tempHorizontalOffset - (tempScreenGapX * 2), tempScreenGapX, tempScreenGapY * 2, -90);
        AddDeployInfoRow(deployInfoList, 18, tempBeginOffset - (tempVerticalGapZ * 3), 0, tempHorizontalOffset - (tempScreenGapX * 3), tempScreenGapX, tempScreenGapY * 3, -90);

        // Swapping twice as many pairs as seats spreads the first audienceCount seats over all
        // sides instead of filling the first rows.
        MixDeployInfos(deployInfoList, deployInfoList.Count * 2);
        DeployAudiences(deployInfoList, audienceCount);
    }

    /// <summary>
    /// With count 3 and gap 0.5 at time 10, due times are 10, 10 + r1 and 10 + r1 + r2, so none is
    /// later than 11. A gap of zero or less queues every flash at once, still limited by
    /// _MaxFlashCount per frame.
    /// </summary>
    public void PhotoFlashes(int count, float gap)
    {
        if (count < 1)
            return;

        float now = Time.time;
        for (int i = 0; i < count; ++i)
        {
            // The first flash fires at once; each later one is a random 0 to gap seconds after the
            // previous, so due times keep rising.
            _flashes.Enqueue(now);
            if (gap > 0)
                now += Random.Range(0, gap);
        }
    }

    /// <summary>
    /// Only pending flashes are dropped; flash objects already spawned stay.
    /// </summary>
    public void StopFlashes()
    {
        _flashes.Clear();
    }

    /// <summary>
    /// Rows run in a straight line from (startX, startZ), one increment per seat, all at height
    /// yPos. Passing 0 for one increment makes the row run along the other axis.
    /// </summary>
    protected void AddDeployInfoRow(List<DeployInfo> deployInfoList, int count, float startX, float incrementX, float startZ, float incrementZ, float yPos, float yAngle)
    {
        float currentX = startX;
        float currentZ = startZ;

        for (int i = 0; i < count; ++i)
        {
            DeployInfo deployInfo = new DeployInfo();
            deployInfoList.Add(deployInfo);

            // An empty _audiencePrefabs makes Random.Range(0, 0) return 0, which the length check
            // in the deploy loop then skips.
            deployInfo._prefabIndex = Random.Range(0, _audiencePrefabs.Length);
            deployInfo._vPos = new Vector3(currentX, yPos, currentZ);
            deployInfo._angles = new Vector3(0, yAngle, 0);

            currentX += incrementX;
            currentZ += incrementZ;
        }
    }

    /// <summary>
    /// With a single seat, the bumped index wraps to the same slot, so the swap changes nothing.
    /// </summary>
    protected void MixDeployInfos(List<DeployInfo> deployInfoList, int mixCount)
    {
        for (int i = 0; i < mixCount; ++i)
        {
            // Needs a non-empty list; a drawn pair that matches is bumped to the next index so
            // each pass really swaps two seats.
            int direct_index1 = Random.Range(0, deployInfoList.Count);
            int direct_index2 = Random.Range(0, deployInfoList.Count);
            if (direct_index1 == direct_index2)
                direct_index2 = (direct_index1+1)%deployInfoList.Count;

            DeployInfo temp = deployInfoList[direct_index1];
            deployInfoList[direct_index1] = deployInfoList[direct_index2];
            deployInfoList[direct_index2] = temp;
        }
    }

    /// <summary>
    /// Fills seats in list order and appends to _audienceList. Calling it again without ClearAll
    /// adds figures on top of the existing ones.
    /// </summary>
    protected void DeployAudiences(List<DeployInfo> deployInfoList, int audienceCount)
    {
        // More audience than seats (240) is capped at the seat count.
        audienceCount = Mathf.Min(audienceCount, deployInfoList.Count);

        for (int i = 0; i < audienceCount; ++i)
        {
            DeployInfo deployInfo = deployInfoList[i];
            if (deployInfo._prefabIndex >= _audiencePrefabs.Length)
                continue;

            GameObject prefab = _audiencePrefabs[deployInfo._prefabIndex];
            GameObject temp = (GameObject)Instantiate(prefab);
            if (temp != null)
            {
                Audience newAudience = new Audience(temp);
                _audienceList.Add(newAudience);

                Transform temTM = newAudience.TM;
                temTM.parent = _parent.transform;
                // The world position is set after parenting. This keeps the seat coordinates
                // absolute whatever the parent's transform is.
                temTM.position = deployInfo._vPos;
                temTM.localEulerAngles = deployInfo._angles;

                // Recorded as the base height that StartRandomAnim offsets from.
                newAudience.orgY = deployInfo._vPos.y;
            }
        }
    }

    /// <summary>
    /// Only the figures are destroyed; _parent, the flash root and queued flashes remain.
    /// </summary>
    public void ClearAll()
    {
        foreach (Audience audience in _audienceList)
        {
            CommonAction.SafeDestroy(audience.gameObj);
        }

        _audienceList.Clear();
    }

    protected float _visibleUpdated = 0;

    public GameObject[] _audiencePrefabs;

    protected List<Audience> _audienceList = new List<Audience>();
    protected List<Audience> _visibleList = new List<Audience>();

    protected GameObject _parent;

    /// <summary>
    /// Defaults to 100 of the 240 seats built by DeployAudiences.
    /// </summary>
    public int _defaultAudienceCount = 100;

    protected GameObject _flashRoot;
    public Vector3 _FlashOffset;
    /// <summary>
    /// The limit is checked against the flash root's current children, so a flash counts toward it
    /// until its object leaves that parent.
    /// </summary>
    public int _MaxFlashCount = 5;
    /// <summary>
    /// Holds due times on the Time.time clock.
    /// </summary>
    protected Queue<float> _flashes = new Queue<float>();
}
