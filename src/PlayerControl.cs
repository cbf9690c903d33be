/*
 * Base class for player input schemes. It holds enable flags for attack, move, jump, skill and the
 * two blessings, plus a menu whose child objects are shown or hidden with the overall enabled
 * state. Subclasses wire up a menu in Install, check the flags before acting, and release the menu
 * in UnInstall.
 */
using UnityEngine;
using NGUIExtern;

public class PlayerControl : MonoBehaviour 
{
    /// <summary>
    /// PCState is a value type, so the pcState getter returns a copy. Changing a field on that copy
    /// has no effect until the whole struct is assigned back through the setter.
    /// </summary>
    public struct PCState
    {
        public bool isEnabled;
        public bool activeAttack;
        public bool activeMove;
        public bool activeJump;
        public bool activeSkill;
        public bool activeZeus;
        public bool activePoseidon;
    }

    protected DefaultBehavior behavior;
    /// <summary>
    /// All flags start true, so a new control accepts every input.
    /// </summary>
    protected PCState _pcState = new PCState
    {
        isEnabled = true,
        activeAttack = true,
        activeMove = true,
        activeJump = true,
        activeSkill = true,
        activeZeus = true,
        activePoseidon = true
    };

    public PCState pcState
    {
        get
        {
            return _pcState;
        }
        set
        {
            // Replaces every flag at once, then shows or hides the menu to match isEnabled.
            _pcState = value;

            if (_pcState.isEnabled)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }
    }

    public bool isEnabled
    {
        get
        {
            return _pcState.isEnabled;
        }
    }

    public bool activeAttack
    {
        get
        {
            return _pcState.activeAttack;
        }
        set
        {
            _pcState.activeAttack = value;
        }
    }

    public bool activeMove
    {
        get
        {
            return _pcState.activeMove;
        }
        set
        {
            _pcState.activeMove = value;
        }
    }

    public bool activeJump
    {
        get
        {
            return _pcState.activeJump;
        }
        set
        {
            _pcState.activeJump = value;
        }
    }

    public bool activeSkill
    {
        get
        {
            return _pcState.activeSkill;
        }
        set
        {
            _pcState.activeSkill = value;
        }
    }

    public bool activeZeus
    {
        get
        {
            return _pcState.activeZeus;
        }
        set
        {
            _pcState.activeZeus = value;
        }
    }

    public bool activePoseidon
    {
        get
        {
            return _pcState.activePoseidon;
        }
        set
        {
            _pcState.activePoseidon = value;
        }
    }

    public BaseMenu gui
    {
        get;
        protected set;
    }

    void Awake()
    {
        // Caches the DefaultBehavior on the same object; subclasses use it for motion and weapon
        // calls.
        behavior = GetComponent<DefaultBehavior>();
    }

    // Virtuals
    public virtual void Install(BaseMenu gui)
    {

    }

    public virtual void UnInstall()
    {
        
    }

    /// <summary>
    /// Enable and Disable change only isEnabled; the per-action flags keep their values.
    /// </summary>
    public virtual void Enable()
    {
        _pcState.isEnabled = true;
        if (gui != null)
        {
            // Only direct children are toggled; the menu's own object keeps its state.
            for (int i=0;i<gui.transform.childCount;i++)
            {
                NGUITools.SetActive(gui.transform.GetChild(i).gameObject, true);
            }
        }
    }

    public virtual void Disable()
    {
        if (gui != null)
        {
            for (int i = 0; i < gui.transform.childCount; i++)
            {
                NGUITools.SetActive(gui.transform.GetChild(i).gameObject, false);
            }
        }
        _pcState.isEnabled = false;
    }
}
