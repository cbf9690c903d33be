/*
 * Maps on-screen virtual buttons, found by name in the menu, to player actions. The left and right
 * buttons only record which one is held in activeBtn; Update turns that into Move or Stand each
 * frame and keeps the player standing while the weapon is attacking. Jump and attack fire on
 * press-down, and the skill and blessing buttons fire on click.
 */
using UnityEngine;
using TapTapDash.Framework;

public class VButtonControl : PlayerControl
{
    private GameObject leftBtn;
    private GameObject rightBtn;

    /// <summary>
    /// The direction button currently held, or null for none; Update reads it each frame.
    /// </summary>
    private GameObject activeBtn;

    void Update()
    {
        if (isEnabled)
        {
            // An attack in progress overrides a held direction, so the player stays put during a
            // swing. While disabled, motion is left unchanged.
            if (activeBtn == null || behavior.weapon.isAttacking)
            {
                behavior.motion.Stand();
            }
            else if (activeBtn == leftBtn)
            {
                behavior.motion.Move(Motion.Direction.Left);
            }
            else if (activeBtn == rightBtn)
            {
                behavior.motion.Move(Motion.Direction.Right);
            }
        }
    }

    void OnDestroy()
    {
        activeBtn = null;
        behavior.motion.Stand();
    }

    #region implement

    public override void Install(BaseMenu gui)
    {
        UIEventListener[] uels = gui.GetComponentsInChildren<UIEventListener>();
        foreach (UIEventListener uel in uels)
        {
            if (uel.name.Equals("SkillBtn"))
            {
                uel.onClick += PowerSkill;
            }
            else if (uel.name.Equals("ZeusBtn"))
            {
                uel.onClick += UseZeus;
            }
            else if (uel.name.Equals("PoseidonBtn"))
            {
                uel.onClick += UsePoseidon;
            }
            else if (uel.name.Equals("JumpBtn"))
            {
                uel.onPress += JumpPlayer;
            }
            else if (uel.name.Equals("AttackBtn"))
            {
                uel.onPress += AttackPlayer;
            }
            else if (uel.name.Equals("LeftBtn"))
            {
                // Pressing sets or clears the held button, sliding onto it sets it, and sliding
                // off clears it, so a finger moved from one arrow to the other switches direction.
                uel.onPress += Move;
                uel.onDragOver += Move;
                uel.onDragOut += Stand;
                leftBtn = uel.gameObject;
            }
            else if (uel.name.Equals("RightBtn"))
            {
                uel.onPress += Move;
                uel.onDragOver += Move;
                uel.onDragOut += Stand;
                rightBtn = uel.gameObject;
            }
        }

        // With weapon auto attack off, attacks come only from the attack button.
        behavior.weapon.autoAttack = false;

        this.gui = gui;
    }

    public override void UnInstall()
    {
        if (gui != null)
        {
            gui.Close();
            gui = null;
        }
    }
    #endregion

    #region move

    void Stand(GameObject go)
    {
        // Clears the held direction regardless of activeMove.
        activeBtn = null;
    }

    /// <summary>
    /// Drag-over handler that makes this button the held direction, with no press state involved.
    /// </summary>
    private void Move(GameObject go)
    {
        if (!activeMove) return;

        if (isEnabled)
        {
            activeBtn = go;
        }
    }

    void Move(GameObject go, bool isDown)
    {
        if (!activeMove) return;

        if (isEnabled)
        {
            if (isDown)
            {
                activeBtn = go;
            }
            else
            {
                // Releasing either arrow clears the held direction, even if the other arrow is the
                // one recorded.
                activeBtn = null;
            }
        }
    }

    void AttackPlayer(GameObject go, bool isDown)
    {
        if (isEnabled)
        {
            if (isDown)
            {
                // Stops walking before forcing the swing; holding the button down does not repeat
                // it.
                behavior.motion.Stand();
                behavior.weapon.ForceAttack();
            }
        }
    }

    void JumpPlayer(GameObject go, bool isDown)
    {
        if (!activeJump) return;
        if (isEnabled)
        {
            if (isDown)
            {
                behavior.motion.Jump();
            }
        }
    }
    #endregion

    #region skill

    void PowerSkill(GameObject go)
    {
        if (!activeSkill) return;

        if (isEnabled && behavior.powerSkill.Use())
        {
            // After a successful use, UI input is blocked for 0.1 s.
            UIController.Instance.BlockInput();
            Coroutiner.WaitAndDo(0.1f, UIController.Instance.UnblockInput);
        }
    }

    void UseZeus(GameObject go)
    {
        if (!activeZeus) return;

        if (isEnabled && BlessingManager.Instance.UseZeus())
        {
            UIController.Instance.BlockInput();
            Coroutiner.WaitAndDo(0.1f, UIController.Instance.UnblockInput);
        }
    }

    void UsePoseidon(GameObject go)
    {
        if (!activePoseidon) return;

        if (isEnabled && BlessingManager.Instance.UsePoseidon())
        {
            UIController.Instance.BlockInput();
            Coroutiner.WaitAndDo(0.1f, UIController.Instance.UnblockInput);
        }
    }
    #endregion
}
