/*
 * Destroys its game object once more than destroyTime seconds have passed since Awake.
 */
using UnityEngine;

[System.Serializable]
public class Effect : MonoBehaviour 
{
	public float destroyTime = 1f;

	protected float creationTime;

	public virtual void Awake()
	{
		creationTime = Time.time;
	}
	public virtual void Update()
	{
		if(Time.time - creationTime > destroyTime)
			Destroy(gameObject);
	}
}
