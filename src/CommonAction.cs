/*
 * Static helpers shared by game code: they clone prefabs with various transform rules, track
 * spawned objects that contain Sequence components, draw seeded random values, format times, and
 * toggle sound and visibility. Most creation paths end in CheckSequencePrefab. It records the new
 * object in a static list and, if any Sequence in it has _ClearBeforeBegin set, first destroys
 * every object recorded earlier. BackUpGlobalValues stores the camera FOV that RestoreGlobalValues
 * later writes back, so it should run first. Both RandomValue overloads reseed Unity's generator
 * from a cyclic seed array set by SetRandomSeed.
 */
using UnityEngine;
using System;
using System.Collections;

public class CommonAction
{
    /// <summary>
    /// Holds every object registered by CheckSequencePrefab; entries may already be destroyed, and
    /// SafeDestroy skips those.
    /// </summary>
    private static System.Collections.ArrayList _sequences = new System.Collections.ArrayList();
    /// <summary>
    /// Default used if RestoreGlobalValues runs before any backup.
    /// </summary>
    private static float _globalFOV = 45.0f;

    /// <summary>
    /// Seed array stored by reference, plus the index of the next seed; the index wraps to 0 at the
    /// end.
    /// </summary>
    private static int[] randomSeeds;
    private static int curSeedIndex;

    public static void BackUpGlobalValues()
    {
        if (null != Camera.mainCamera)
        {
            _globalFOV = Camera.mainCamera.fieldOfView;
        }
    }
    public static void RestoreGlobalValues()
    {
        if (null != Camera.mainCamera)
        {
            Camera.mainCamera.fieldOfView = _globalFOV;
        }
        if (null != TimeScaleManager.instance)
        {
            // Puts time back to normal speed regardless of what was set before.
            TimeScaleManager.instance.SetTimeScale(1.0f);
        }
    }

	/// <summary>
	/// Destroys each tracked object, then empties the list so later clears don't revisit them.
	/// </summary>
	public static void ClearCurrentSequences()
	{
		foreach (GameObject obj in _sequences)
		{
			SafeDestroy(obj);
		}
		_sequences.Clear();
	}

    protected static void CheckSequencePrefab(GameObject obj)
    {
		bool bClearCurrentSequence = false;

        // case 1) Sequence 검사
        Component[] components = obj.GetComponentsInChildren(typeof(Sequence));
        // Objects with no Sequence anywhere in their hierarchy are never tracked or cleared.
        if (components.Length == 0)
            return;

		foreach(Sequence s in components)
		{
			if (s._ClearBeforeBegin)
			{
				bClearCurrentSequence = true;
				break;
			}
		}

		// The clear runs before the new object is added, so the object that requested it survives.
		if (bClearCurrentSequence)
		{
			ClearCurrentSequences();
		}

		// 현재 Sequence 리스트에 등록
		_sequences.Add(obj);
    }

    public static void SafeDestroy(GameObject obj)
    {
        // Unity's bool conversion is false for both null and already destroyed objects.
        if (!obj)
            return;
        // 주의 - BroadcastMessage("OnDestroy") 대신 Destroy(obj)를 하면, OnDestroy가 호출되지 않음.
        obj.BroadcastMessage("OnDestroy", null, SendMessageOptions.DontRequireReceiver);    // OnDestroy가 호출되도록 강제
        UnityEngine.Object.Destroy(obj);
    }

    public static void SafeDestroyWithTag(string tag)
    {
        // Only active objects with the tag are found and destroyed.
        GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject obj in objs)
        {
            SafeDestroy(obj);
        }
    }

    public static void Vibrate()
    {
        if (!Option.instance.vibrationON)
            return;

        iPhoneUtils.Vibrate();
    }

    public static bool isVibratable
    {
        get
        {
            return (true);
        }
    }

    /// <summary>
    /// Example: 3725 gives minute 62 and second 5, then hour 1 and minute 2, so "01 : 02 : 05"; 125
    /// has no hour part and gives "02 : 05".
    /// </summary>
    public static string GetTimeString(int timeSecond)
    {
        int minute = timeSecond / 60;
        int second = timeSecond % 60;

        int hour = minute / 60;
        minute -= hour * 60;

        string minuteStr = minute.ToString();
        string secondStr = second.ToString();
        if (minute < 10)
        {
            minuteStr = "0" + minuteStr;
        }
        if (second < 10)
        {
            secondStr = "0" + secondStr;
        }
        if (hour > 0)
        {
            string hourStr = hour.ToString();
            if (hour < 10)
            {
                hourStr = "0" + hourStr;
            }
            return hourStr + " : " + minuteStr + " : " + secondStr;
        }
        else
        {
            return minuteStr + " : " + secondStr;
        }
    }


    public static void SetRandomSeed( int[] seeds )
    {
        randomSeeds = seeds;
        curSeedIndex = 0;
    }

    // randomvalue는 FloatingText의 데미지 값에 설정하고 있음.
    public static int RandomValue(int from, int to)
    {
        // Each call uses up one seed, so the same seed array and the same call order repeat the
        // same results.
        if (randomSeeds != null && 0 < randomSeeds.Length)
        {
            UnityEngine.Random.seed = randomSeeds[curSeedIndex++];

            if (curSeedIndex >= randomSeeds.Length)
            {
                curSeedIndex = 0;
            }
        }

        // The 0.99 makes 'to' reachable: for 3 to 5, value times 2.99 truncates to 0..2, giving
        // 3..5.
        int range = (int)((UnityEngine.Random.value * ((to - from) + 0.99f)));
        return range + from;
    }


    public static float RandomValue(float from, float to)
    {
        if (randomSeeds != null && 0 < randomSeeds.Length)
        {
            // Steps through the same shared seed index as the int overload, so the two overloads
            // interleave on one sequence.
            UnityEngine.Random.seed = randomSeeds[curSeedIndex++];

            if (curSeedIndex >= randomSeeds.Length)
            {
                curSeedIndex = 0;
            }
        }

        return UnityEngine.Random.Range(from, to);
    }


    // 랜덤값을 기반으로 이펙트 변동을 할 수 있게 한다.
    public static Vector3 GetVariedPos(Vector3 basePos, Vector3 variation)
    {
        Vector3 newPos = basePos;

        // Each axis moves by up to half its variation either way; variation.x of 2 shifts x by
        // -1..1.
        newPos.x += (UnityEngine.Random.value - 0.5f) * variation.x;
        newPos.y += (UnityEngine.Random.value - 0.5f) * variation.y;
        newPos.z += (UnityEngine.Random.value - 0.5f) * variation.z;

        return newPos;
    }

    public static void SetRotationByPos(Vector3 basePos, Vector3 destPos, Transform tm)
    {
        Vector3 vDir = destPos - basePos;
        // Flattening the direction makes the result a pure turn about the vertical axis.
        vDir.y = 0;
        
        Quaternion  q    = Quaternion.FromToRotation(new Vector3(0, 0, 1.0f), vDir);
        Vector3     vRot = tm.rotation.eulerAngles;

        // Only yaw is replaced; the existing x and z Euler angles are kept.
        tm.rotation = Quaternion.Euler( vRot.x, q.eulerAngles.y, vRot.z );
    }

    // 절대좌표가 아니라, 현재 오브젝트 좌표가 기준이 
    static public void RotateOnVelocity(Transform tm, Vector3 vVelocity)
    {
        // 각도 구하기
        float   angle = Vector3.Angle(vVelocity, new Vector3( 1.0f, 0, 0 ) );
        // Vector3.Angle is unsigned (0..180), so downward velocity is negated to give -180..180
        // about local z.
        if (vVelocity.y < 0)
            angle = -angle;
        
        tm.localEulerAngles = new Vector3( 0, 0, angle );
    }


    public static GameObject CreateGameObjectAutoAttach(GameObject prefab)
    {
        if( prefab == null )
            return null;

        GameObject parent = null;

        // Layer 8 prefabs are parented under Constants.instance.guiCamera; other layers pass null
        // and go through the unparented path.
        if (prefab.layer == 8 )
        {
            parent = Constants.instance.guiCamera;
        }

        return CreateGameObjectAndAttach( prefab, parent );
    }

    public static GameObject CreateGameObjectAndAttach(GameObject prefab, Transform parent)
    {
        if ( prefab == null )
            return null;

        GameObject newBuffName = null;

        // Without a parent this goes to CreateGameObject(prefab), which copies world transform;
        // with one, the prefab's local values are reapplied relative to the new parent.
        if (null == parent)
        {
            newBuffName = CreateGameObject( prefab );
        }
        else
        {
            newBuffName = (GameObject)UnityEngine.Object.Instantiate(prefab);
            Transform tm = newBuffName.transform;
            tm.parent = parent;
            tm.localPosition = prefab.transform.localPosition;
            tm.localRotation = prefab.transform.localRotation;
            tm.localScale = prefab.transform.localScale;

            CheckSequencePrefab(newBuffName);
        }

        return newBuffName;
    }

    public static GameObject CreateGameObjectAndAttach(GameObject prefab, GameObject parent)
    {
        return CreateGameObjectAndAttach(prefab, null == parent ? null : parent.transform);
    }

    public static GameObject CreateGameObjectToCamera( GameObject prefab )
    {
        // Parents the clone under the main camera, so it follows camera movement.
        return CreateGameObjectAndAttach( prefab, Camera.main.gameObject );
    }




    public static GameObject CreateGameObject(GameObject prefab, Vector3 destPos)
    {
        if (null == prefab)
            return null;

        GameObject newObj = (GameObject)GameObject.Instantiate(prefab, destPos, Quaternion.identity);

        CheckSequencePrefab(newObj);

		return newObj;

    }


    // size 조절
    public static GameObject CreateGameObject(GameObject prefab, Vector3 destPos, float size)
    {
        if (null == prefab)
            return null;

        GameObject newObj = CreateGameObject( prefab, destPos);
        Vector3 scale = newObj.transform.localScale;
        // Multiplies the prefab's own scale; (1,2,1) with size 2 becomes (2,4,2).
        newObj.transform.localScale = scale * size;

        return newObj;
    }


    // size 조절
    public static GameObject CreateGameObject1(GameObject prefab, Transform parentTM, float size)
    {
        if (null == prefab)
            return null;

        GameObject newObj = (GameObject)GameObject.Instantiate(prefab);
		Transform  newTM	 = newObj.transform;
        newTM.parent	= parentTM;
		newTM.localPosition = prefab.transform.position;
        // Replaces scale uniformly, ignoring the prefab's own scale.
        newTM.localScale = new Vector3(size, size, size);

        CheckSequencePrefab(newObj);

        return newObj;
    }

	
    // size 조절
    public static GameObject CreateGameObject1(GameObject prefab, Transform parentTM, Vector3 localPos, Vector3 localSize )
    {
        if (null == prefab)
            return null;

        GameObject newObj		= (GameObject)GameObject.Instantiate(prefab);
		Transform  newTM	 	= newObj.transform;
        newTM.parent			= parentTM;
		newTM.localPosition 	= localPos;
        newTM.localScale 		= localSize;
		
        CheckSequencePrefab(newObj);
		
        return newObj;
    }

    // 3DMAX에서 설정된 위치, Scale, Rotation으로 생성된다.
    public static GameObject CreateGameObject(GameObject prefab)
    {
        if (null == prefab)
            return null;

        GameObject newObj = (GameObject)GameObject.Instantiate(prefab);
        
        // Position, Scale, Rotation 넣기
        Transform tm = newObj.transform;
        {
            // Copies world position and rotation onto the root clone along with local scale.
            tm.position     = prefab.transform.position;
            tm.rotation     = prefab.transform.rotation;            
            tm.localScale   = prefab.transform.localScale;
        }

		CheckSequencePrefab(newObj);		

        return newObj;
    }
	

    // -----------------------------------------------------
    // 버튼 
    // -----------------------------------------------------
    public static void PlaySound(AudioSource audioObj, AudioClip sound)
    {
		// When sound is off nothing changes, and a clip already playing is not stopped.
		if( sound != null && Option.instance.soundON )
		{
		    audioObj.clip	= sound;
		    audioObj.loop	= false;
		    audioObj.Play();
		}
    }

    public static void PlaySound(AudioSource audioObj, AudioClip sound, bool bLoop)
    {
		if( sound != null && Option.instance.soundON )
		{
		    audioObj.clip	= sound;
		    audioObj.loop	= bLoop;
		    audioObj.Play();
		}
    }
	
    public static void Show(Transform obj, bool show)
    {
        if (show)
        {
            // Showing restores (1,1,1), not whatever scale the object had before hiding.
            obj.localScale = Vector3.one;
        }
        else
        {
            obj.localScale = Vector3.zero;
        }
    }

    public static void Show(GameObject obj, bool show)
    {
        // 자신과 자식 오브젝트의 Renderer를 끄고 켜기.
        Component[] objs = obj.GetComponentsInChildren<Renderer>();

        foreach (Renderer o in objs)
        {
            o.enabled = show;
        }
    }

    public static void Quit()
    {
        // Ends the process at once, with no Unity shutdown callbacks.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    // 팔레트 색상이 "RGBA(R, G, B, A)" 형태라...
    public static Color ParseColorString(string value)
    {
        Color newColor;
        newColor = new Color();

        // Example "RGBA(1.0, 0.5, 0.0, 1.0)": Substring drops "RGBA(" and the closing ")", and the
        // four parts fill r, g, b, a in order; text without "RGBA" returns a default Color.
        if ( value.IndexOf ("RGBA") != -1 )
        {
            value = value.Substring(5, value.Length - 1 - 5);
            string[] chars = value.Split(new Char[] { ',' });
            for (int i = 0; i < chars.Length; i++)
            {
                newColor[i] = float.Parse(chars[i], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        return newColor;
    }


}

/// <summary>
/// Adds no members, so it exposes the same static helpers under another name.
/// </summary>
public class Action : CommonAction
{
}
