/*
 * Fills the stands with audience objects whose number follows the current league. Each time the
 * object is enabled, CalcAudienceCount decides how many are wanted. The set is destroyed and
 * rebuilt from random prefabs only when that number changed, and every member then gets a fresh
 * random position spread over the audience lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueAudience : MonoBehaviour {
    // 관중 프리팹 ===============
    public GameObject[] _audiencePrefab;

    // 관중 라인 ================
    public Transform[] _audienceLine;

    // 관중 편차 ================
    public float _audienceOffset;

    // 경기장 관중의 수 ===========
    public int _testShowCount;

    /// <summary>
    /// Holds the lines that GetRandomPos has not yet handed out. It is kept across calls and
    /// refilled once empty, so each line is used once before any line repeats.
    /// </summary>
    protected List<Transform> unused;
    // 실제 보여질 관중의 수 =========
    protected List<GameObject> audiences = new List<GameObject>();
    public int audienceCount {
        get { return audiences.Count; }
    }

    private void OnEnable() {
        int calcAudience = CalcAudienceCount();

        // When the count matches, the existing objects are reused and only their positions change.
        if (calcAudience != audienceCount) {
            Clear();
            for (int i = 0; i < calcAudience; i ++) {
                GameObject go = CommonAction.CreateGameObjectAndAttach(GetRandomPrefab(), transform);
                AudienceSetting(ref go);
                audiences.Add(go);
            }
        }
        foreach (GameObject audience in audiences) {
            audience.transform.position = GetRandomPos();
        }
    }

    GameObject GetRandomPrefab() {
        return _audiencePrefab[Random.Range(0, _audiencePrefab.Length)];
    }
    
    void Clear() {
        foreach ( GameObject audience in audiences ) {
            CommonAction.SafeDestroy(audience);
        }
        audiences.Clear();
    }
    
    int CalcAudienceCount() {
        int result = 0;

        LeagueManager leagueManager = GameManager.leagueManager;
        // With no league, an empty ID or a finished league, there is no audience.
        if (leagueManager == null || leagueManager.leagueID == string.Empty || leagueManager.finished) {
            return 0;
        }
        
        // For example, leagueLevel 2 gives (2 + 1) * 2 = 6, or 12 when the league ID contains
        // "Gold".
        result = ( leagueManager.leagueLevel + 1 ) * 2;
        if (leagueManager.leagueID.Contains("Gold")) {
            result *= 2;
        }

        return result;
    }
    
    Vector3 GetRandomPos() {
        Vector3 result = transform.position;
        if( _audienceLine.Length >= 2 )
        {
            if(unused == null || unused.Count == 0)
            {
                unused = new List<Transform>(_audienceLine);
            }
            int random = Random.Range(0, unused.Count);
            result = unused[random].position;
            unused.RemoveAt(random);
        }
        else if( _audienceLine.Length == 1 )
            result = _audienceLine[ 0 ].position;
        
        // Random.Range with ints excludes its maximum, so the factor runs from -5/5 to 4/5. Each
        // axis therefore shifts by between -1.0 and 0.8 times _audienceOffset.
        int range = 5;
        float xOffset = _audienceOffset * ((float)Random.Range(-range, range) / (float)range);
        float yOffset = _audienceOffset * ((float)Random.Range(-range, range) / (float)range);
        result += new Vector3( xOffset, yOffset, 0.0f );
        
        return result;
    }
    
    /// <summary>
    /// Tints the material black through "_Color", resets the scale and moves the object onto the
    /// "GUI" layer.
    /// </summary>
    void AudienceSetting( ref GameObject instanceObj ) {
        instanceObj.renderer.material.SetColor("_Color", new Color(0, 0, 0, 255));
        instanceObj.transform.localScale = Vector3.one;
        instanceObj.layer = LayerMask.NameToLayer("GUI");
    }
}
