/*
 * Holds the inspector settings for one mega punch. These are its type, stamina value, damage to DP
 * and HP, a sequence object, extra groggy time, and the ordered list of actions that make up its
 * command; start and finish expose the first and last of those actions.
 */
using UnityEngine;

[System.Serializable]
public class MegaPunchData
{
    public string _Name;
    public eMegaPunchType _Type;
    public float _Stamina;
    public float _DamageDP;
    public float _DamageHP;
    public GameObject _Sequence;

    public Athlete.NewActionID[] _commands;

    public float _ExtraGroggyTime;

    public string name
    {
        get
        {
            return _Name;
        }
    }

    public float stamina
    {
        get
        {
            return _Stamina;
        }
    }

    public float damageDP
    {
        get
        {
            return _DamageDP;
        }
    }
    public float damageHP
    {
        get
        {
            return _DamageHP;
        }
    }

    public GameObject sequence
    {
        get
        {
            return _Sequence;
        }
    }

    public Athlete.NewActionID[] commands
    {
        get
        {
            return _commands;
        }
    }

    public Athlete.NewActionID start
    {
        get
        {
            // An empty command list gives IDLE for both start and finish. A one-entry list gives
            // the same action for both.
            return (0 < commands.Length)
                ? commands[0]
                : Athlete.NewActionID.IDLE;
        }
    }

    public Athlete.NewActionID finish
    {
        get
        {
            return (0 < commands.Length)
                ? commands[commands.Length - 1]
                : Athlete.NewActionID.IDLE;
        }
    }

    public float extraGroggyTime
    {
        get
        {
            return _ExtraGroggyTime;
        }
    }

    public eMegaPunchType type
    {
        get
        {
            return _Type;
        }
    }

    public enum eMegaPunchType
    {
        /// <summary>
        /// INVALID is 0, so an unset _Type reads as INVALID.
        /// </summary>
        INVALID = 0,

        BEATING,
        SUPER_ARMOR,
    }
}
