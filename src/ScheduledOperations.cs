/*
 * Scheduled operations, each doing its work in an overridden Do. ChangeGameState moves the game to
 * a new state, but only if the state has not changed since the operation was built. EffectCreateOp
 * creates a prefab instance once, optionally attached to a target object at an offset, and can add
 * it to a shared list. TextEffectOperation also writes a text into the new instance. ChangeFOV
 * sets the main camera's field of view from its start value, its change and _t, and AutoDestroyOp
 * destroys a target.
 */
using UnityEngine;

public class ScheduledOperation
{
}

public class ChangeGameState : Scheduler.IOperation
{

  /// <summary>
  /// The current state is captured here, at construction, not when Do runs.
  /// </summary>
  public ChangeGameState(GameManager.GameStateID stateID)
  {
    _oldStateID = GameManager.instance.curStateID;
    _gameStateID = stateID;
  }

  public override void Do()
  {
    // If another transition happened between scheduling and running, the requested change is
    // dropped rather than overriding the newer state.
    if(GameManager.instance.curStateID == _oldStateID)
      GameManager.instance.StateInput(_gameStateID);
  }

  protected GameManager.GameStateID _oldStateID;
  protected GameManager.GameStateID _gameStateID;
}

public class EffectCreateOp : Scheduler.IOperation
{
  public EffectCreateOp(GameObject prefab, bool destroyOnEnd)
  {
    _prefab = prefab;
    _destroy = destroyOnEnd;
    _instance = null;
  }

  public EffectCreateOp(GameObject prefab,
    GameObject target,
    Vector3 newOffset,
    bool destroyOnEnd)
  {
    _prefab = prefab;
    _destroy = destroyOnEnd;
    _camera = target;
    _offset = newOffset;
    _instance = null;
  }

  public GameObject camera
  {
    get{ return _camera; }
    set{ _camera = value; }
  }
  public GameObject instance{get{return _instance;}}
  public System.Collections.ArrayList collector
  {
    get{ return _collector; }
    set{ _collector = value; }
  }
  public Vector3 offset
  {
    get{ return _offset; }
    set{ _offset = value; }
  }

  public override void Do()
  {
    // The flag keeps repeated Do calls from creating duplicates. It is set even when CreateEffect
    // fails, so a failed creation is never retried.
    if(_create == false)
    {
      CreateEffect();
      _create = true;
    }
  }

  protected virtual bool CreateEffect()
  {
    if(null == _prefab)
      return false;

    // With a target the instance is attached to it, so the offset below is local to that target.
    // The two-argument constructor leaves the offset at zero.
    _instance = (camera) ?
      CommonAction.CreateGameObjectAndAttach(_prefab, camera) : CommonAction.CreateGameObject(_prefab);

    if(null == _instance)
      return false;

    _instance.transform.localPosition = offset;

    // The collector list is shared with the caller, which can use it to gather every instance
    // created through it.
    if(collector != null)
      collector.Add(_instance);

    return true;
  }

  protected GameObject _prefab;
  protected GameObject _instance;
  protected System.Collections.ArrayList _collector;
  protected GameObject _camera;
  protected bool _create;
  protected bool _destroy;
  protected Vector3 _offset;
}

public class TextEffectOperation : EffectCreateOp
{
  public TextEffectOperation(
    GameObject prefab,
    GameObject camera,
    string text,
    bool destroyOnEnd)
   :base(prefab, destroyOnEnd)
  {
    // Only the target is set here, so the offset stays at zero unless the offset property is
    // assigned before Do runs.
    _camera = camera;
    _text = text;
  }

  protected override bool CreateEffect()
  {
    if(!base.CreateEffect())
      return false;

    if(null == instance)
      return false;

    // Every SpriteText under the new instance gets the same text.
    SpriteText[] tmp = instance.GetComponentsInChildren<SpriteText>();
    foreach(SpriteText t in tmp)
    {
      t.Text = _text;
    }
    return true;
  }

  protected string _text;
}

public class ChangeFOV : Scheduler.IPeriodOperation
{
  public ChangeFOV(float startValue, float deltaValue)
  {
    _startValue = startValue;
    _deltaValue = deltaValue;
  }

  public override void Do()
  {
    // For example, a start of 60, a change of 10 and a _t of 0.5 give a field of view of 65.
    Camera.main.fieldOfView = _startValue + _deltaValue*_t;
  }

  public override void OnEnd()
  {
    // The end value is written exactly, start plus the full change (70 in the example above),
    // whatever the last _t was.
    Camera.main.fieldOfView = _startValue + _deltaValue;
  }

  protected float _startValue;
  protected float _deltaValue;
}

public class BringInPanelOp : Scheduler.IOperation
{
  public BringInPanelOp(string panelName)
  {
    _panelName = panelName;
  }
  public BringInPanelOp(UIPanel panel)
  {
    _panel = panel;
  }

  public override void Do()
  {
    if(null == UIPanelManager.instance)
      return;

    // A panel reference takes priority over a name. With neither set, Do does nothing.
    if(_panel)
      UIPanelManager.instance.BringIn(_panel);
    else if(!string.IsNullOrEmpty(_panelName))
      UIPanelManager.instance.BringIn(_panelName);
  }

  protected UIPanel _panel;
  protected string _panelName;
}


public class AutoDestroyOp : Scheduler.IPeriodOperation
{
  public AutoDestroyOp(GameObject target)
  {
    _target = target;
  }

  public override void Do()
  {
    CommonAction.SafeDestroy(_target);
  }

  protected GameObject _target;
}
