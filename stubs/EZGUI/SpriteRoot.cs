// Stand-in for the EZ GUI-style UI kit's SpriteRoot: base of the sprite-drawn parts; nothing is drawn, it keeps the size,
// the hidden flag and the start-up order (Start runs Init once).
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	// Size in world units as the kit sets it up (the scene would give the real one).
	public float width = 100f;
	public float height = 100f;

	protected bool m_hidden;
	protected bool m_started;

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
		if (m_started)
			return;
		m_started = true;
		Init();
	}

	protected virtual void Init()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void Hide(bool tf)
	{
		m_hidden = tf;
	}

	public bool IsHidden()
	{
		return m_hidden;
	}
}
