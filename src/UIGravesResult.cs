/*
 * Counts up a match result in three stages: score, then down count, then gold. Each stage lerps
 * from 0 to a static value that other code sets before this component starts. Start zeroes the
 * texts and invokes PlayScoring after startDelay. Each Play method stamps startTime, picks a
 * duration and sets curState, and Update passes the normalized time to the matching text updater.
 * When a stage reaches t = 1, its end handler stops the sound, clears curState and invokes the
 * next stage 0.5 s later. The gold stage ends in Finish.
 */
using UnityEngine;

public class UIGravesResult : MonoBehaviour {
	
	protected enum eState
	{
		INVALID,
		
		SCORE,
		DOWN,
		REWARD,
	}

	public UIBtnChangePanel _btnNext;
	
	public SpriteText scoreText;
	public SpriteText downCountText;
	public SpriteText goldText;
	
	public GameObject _ScoreNewRecord;
	public GameObject _DownCountNewRecord;
	
	public float startDelay;
	public string soundScoring;
	public string soundNewRecord;
	
	public float maxDuration = 3;
	public float scorePerSec = 10f;
	public float goldPerSec = 100f;

	/// <summary>
	/// prevBest and prevDownBest are the bests from before this match. They are used to detect a
	/// new record while the count-up is running.
	/// </summary>
	public static int downCount;
	public static int prevDownBest;
	public static int prevBest;
	public static int score;
	public static int gold;

	/// <summary>
	/// A MaxValue start time and duration keep t clamped at 0 before the first stage. Update
	/// ignores the INVALID state, so nothing moves in the gaps between stages.
	/// </summary>
	protected float startTime = float.MaxValue;
	protected float duration = float.MaxValue;
	protected eState curState = eState.INVALID;
    protected bool playingSound = false;

    protected int curScore = 0;
    protected int curDown = 0;

    /// <summary>
    /// This flag is shared by the score and down-count stages. Once either stage shows its
    /// new-record marker and plays its sound, the other stage will not.
    /// </summary>
    protected bool isShowNew = false;
	
	public bool isScoreNewRecord { get { return SaveData.GetGravesBestScore() > prevBest; } }
	public bool isDownCountNewRecord { get { return SaveData.GetGravesBestDownCount() > prevDownBest; } }
	
	void Start () 
    {
        UpdateScoreText(0f);
        UpdateDownCountText(0f);
        UpdateRewardText(0f);

		Invoke("PlayScoring", startDelay);
	}
	
    void Awake()
    {
        UIButton[] buttons = this.GetComponentsInChildren<UIButton>();
        foreach (UIButton b in buttons)
        {
            if (string.IsNullOrEmpty(b.methodToInvoke)) continue;

            // Any button that names a method is pointed at GUIEventHandler.instance, so its
            // handler runs there and not on this object.
            b.scriptWithMethodToInvoke = GUIEventHandler.instance;
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
		float t = Mathf.Clamp01((Time.time - startTime) / duration);

		switch(curState)
		{
		case eState.SCORE:
			UpdateScoreText(t);
			break;
			
		case eState.DOWN:
			UpdateDownCountText(t);
			break;
			
		case eState.REWARD:
			UpdateRewardText(t);
			break;
		}
	}
	
	void UpdateScoreText(float t)
	{
		if( null == scoreText )
			return;
		
		// For example, a score of 25 at t 0.5 lerps to 12.5, which floors to 12. The marker fires
		// as soon as the shown value passes prevBest.
		curScore = Mathf.FloorToInt( Mathf.Lerp(0, score, t) );

		if( false == isShowNew && curScore > prevBest )
		{
			ShowScoreNewRecord( true );
			if( false == string.IsNullOrEmpty(soundNewRecord) )
			{
				SoundManager.instance.PlaySound( soundNewRecord );
			}

            isShowNew = true;
		}
		
		scoreText.Text = curScore.ToString();
		
		if( 1.0f <= t )
		{
			OnScoringEnd();
		}
	}
	
	void UpdateDownCountText(float t)
	{
		if( null == downCountText )
			return;
		
		curDown = Mathf.FloorToInt( Mathf.Lerp(0, downCount, t) );

		if( false == isShowNew && curDown > prevDownBest )
		{
			ShowDownCountNewRecord( true );
			if( false == string.IsNullOrEmpty(soundNewRecord) )
			{
				SoundManager.instance.PlaySound( soundNewRecord );
			}

			isShowNew = true;
		}
		
		downCountText.Text = curDown.ToString();
		
		if( 1.0f <= t )
		{
			OnDownCountScoringEnd();
		}
	}
	
	void UpdateRewardText(float t)
	{
		if( null == goldText )
			return;

		goldText.Text = Mathf.FloorToInt( Mathf.Lerp(0, gold, t) ).ToString();

		if( 1.0f <= t )
		{
			OnRewardingEnd();
		}
	}
	
	void Finish()
	{
        PlaySound(false);

        CommonAction.Show(_btnNext.transform, true);

		enabled = false;
	}

    void PlaySound(bool play)
    {
        // Skips a repeated start or stop, and does nothing when soundScoring is empty.
        if( playingSound == play || string.IsNullOrEmpty(soundScoring) )
            return;

        if( play )
        {
            SoundManager.instance.PlaySound( soundScoring, true );
        }
        else
        {
            SoundManager.instance.StopSound(soundScoring);
        }

        playingSound = play;
    }
	
	void PlayScoring()
	{
        // A zero value skips its stage: the end handler runs at once, and the next stage still
        // follows 0.5 s later.
        if( 0 == score )
        {
            OnScoringEnd();
            return;
        }

        startTime = Time.time;
        // A score of 25 at 10 per second gives 2.5 s; a score of 100 would be capped at
        // maxDuration 3.
        duration = Mathf.Min(score / scorePerSec, maxDuration);
        curState = eState.SCORE;

        PlaySound(true);
	}
	
	void PlayDownCountScoring()
	{
        if( 0 == downCount )
        {
            OnDownCountScoringEnd();
            return;
        }

        startTime = Time.time;
        duration = Mathf.Min(downCount / scorePerSec, maxDuration);
        curState = eState.DOWN;

        PlaySound(true);
	}
	
	void PlayRewarding()
	{
        if( 0 == gold )
        {
            OnRewardingEnd();
            return;
        }

        startTime = Time.time;
        duration = Mathf.Min(gold / goldPerSec, maxDuration);
        curState = eState.REWARD;

    	PlaySound(true);
	}

    void ShowScoreNewRecord(bool show)
    {
        if( null == _ScoreNewRecord )
            return;

        _ScoreNewRecord.SetActiveRecursively(show);
    }

    void ShowDownCountNewRecord(bool show)
    {
        if( null == _DownCountNewRecord )
            return;

        _DownCountNewRecord.SetActiveRecursively(show);
    }
    
    void OnEnable()
    {
        ShowScoreNewRecord(false);
        ShowDownCountNewRecord(false);

        CommonAction.Show(_btnNext.transform, false);
    }
	
	void OnScoringEnd()
	{
        PlaySound(false);
        curState = eState.INVALID;
        
        Invoke("PlayDownCountScoring", 0.5f);
	}
	
	void OnDownCountScoringEnd()
	{
        PlaySound(false);
        curState = eState.INVALID;
        
        Invoke("PlayRewarding", 0.5f);
	}
	
	void OnRewardingEnd()
	{
		Finish();
	}
	
	void OnGameCenterButton()
	{
	}
	
	void OnResultNext()
	{
		GUIEventHandler.instance.OnResultNext();
	}	
}
