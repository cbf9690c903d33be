/*
 * Turns presses and drags on the object tagged MainInput into movement, jumps and attacks, and
 * turns button clicks into skill and blessing uses. The screen is split at half its width for
 * direction and at walkArea of its height for zone: presses above the line move and jump, and
 * short taps below it attack. A press held longer than timerThreshold keeps moving the player from
 * Update until release, when the player stands.
 */
using UnityEngine;
using TapTapDash.Framework;

public class TouchControlManual : PlayerControl 
{
    // Design
    private float walkArea = 0.45f;
    /// <summary>
    /// Seconds that separate a tap from a hold.
    /// </summary>
    private float timerThreshold = 0.2f;

    bool isPressed;
    float timeStamp;
    Vector2 pos;

    void Update()
    {
        if (isEnabled && activeMove)
        {
            if (isPressed)
            {
                // Uses unscaled real time, so the hold test is not affected by Time.timeScale.
                float temp = Time.realtimeSinceStartup - timeStamp;
                if (temp > timerThreshold)
                {
                    MovePlayer();
                }
            }
        }
        else
        {
            // Clearing the press here means that re-enabling input does not resume a hold that
            // started earlier.
            isPressed = false;
        }
    }

    void OnDestroy()
    {
        isPressed = false;
        behavior.motion.Stand();
    }

    #region implement

    public override void Install(BaseMenu gui)
    {
        UIEventListener[] uels = gui.GetComponentsInChildren<UIEventListener>();
        foreach (UIEventListener uel in uels)
        {
            // Buttons are matched by object name; any other listener is left alone.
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
        }

        {
            GameObject mainPlane = GameObject.FindGameObjectWithTag("MainInput");
            UIEventListener uel = mainPlane.GetComponent<UIEventListener>();
            uel.onPress += OnPress;
            uel.onDrag += OnDrag;
            // With weapon auto attack off, attacks come only from taps in the lower zone.
            behavior.weapon.autoAttack = false;

            this.gui = gui;
        }
    }

    public override void UnInstall()
    {
        GameObject mainPlane = GameObject.FindGameObjectWithTag("MainInput");
        UIEventListener uel = mainPlane.GetComponent<UIEventListener>();
        uel.onPress -= OnPress;
        uel.onDrag -= OnDrag;

        if (gui != null)
        {
            gui.Close();
            gui = null;
        }
    }
    #endregion

    private void Attack()
    {
        if (!activeAttack) return;

        behavior.weapon.ForceAttack();
    }

    private void MovePlayer()
    {
        if (!isEnabled || !activeMove)
        {
            return;
        }
        // A touch in the left half of the screen moves left; the right half moves right.
        if (pos.x < Screen.width * 0.5)
        {
            behavior.motion.Move(Motion.Direction.Left);
        }
        else
        {
            behavior.motion.Move(Motion.Direction.Right);
        }
    }

    private void JumpPlayer()
    {
        if (!activeJump) return;
        if (pos.y > Screen.height * walkArea)
        {
            behavior.motion.Jump();
        }
    }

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

    private void OnPress(GameObject go, bool isDown)
    {
        // Ignored while disabled, so isPressed and pos keep their old values.
        if (!isEnabled)
        {
            return;
        }

        isPressed = isDown;
        pos = UICamera.currentTouch.pos;

        if (isDown)
        {
            // In the upper zone, the player moves toward the press side and jumps at once; in the
            // lower zone, it moves only while airborne.
            if (pos.y > Screen.height * walkArea)
            {
                MovePlayer();
                JumpPlayer();
            }
            else if (!behavior.motion.onGround)
            {
                MovePlayer();
            }
            timeStamp = Time.realtimeSinceStartup;
        }
        else
        {
            float duration = Time.realtimeSinceStartup - timeStamp;
            // A release within timerThreshold is a tap. For example, a tap at y = 300 on a 1080 px
            // screen while on the ground moves toward that side, attacks, then stands.
            if (duration <= timerThreshold)
            {
                pos = UICamera.currentTouch.pos;
                MovePlayer();

                if (pos.y <= Screen.height * walkArea)
                {
                    Attack();
                }
            }
            // Every release ends movement, whether it was a tap or a hold.
            behavior.motion.Stand();
        }
    }

    private void OnDrag(GameObject go, Vector2 delta)
    {
        if (!isEnabled)
        {
            return;
        }
        // A drag steers at once, without waiting for the hold threshold.
        pos = UICamera.currentTouch.pos;
        MovePlayer();
    }
}
