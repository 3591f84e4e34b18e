/*
 * Supplies movement and jump input to the networked player. On mobile this comes from on-screen
 * buttons; elsewhere it comes from the Horizontal axis and the Jump button.
 */
using UnityEngine;

public class InputManagerNet : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several exist, the last one to wake is the one kept.
    /// </summary>
    public static InputManagerNet instance;
    private bool mobileMode;

    [HideInInspector]
    public PlayerManagerNetwork playerScript;
    float moveSide;
    /// <summary>
    /// 1 while jump is held, 0 after release.
    /// </summary>
    public byte jump;

    void Awake()
    {
        instance = this;

        mobileMode = Application.isMobilePlatform;
    }

    public void PressDownHoriz(float move)
    {
        moveSide = move;
    }

    public void PressUpHoriz()
    {
        moveSide = 0;
    }

    public void Jump()
    {
        jump = 1;
        // playerScript is assigned by other code; until then only the flag changes.
        if (playerScript != null)
            playerScript.Jump();
    }
    public void JumpUp()
    {
        jump = 0;
    }
    

    /// <summary>
    /// On mobile, returns the last value set by the buttons. Elsewhere it returns the raw axis (-1,
    /// 0 or 1, with no smoothing), or 0 while this component is disabled.
    /// </summary>
    public float Horizontal()
    {
        if (mobileMode == true)
        {
            return moveSide;
        }
        else if (enabled == true)
        {
            return Input.GetAxisRaw("Horizontal");
        }
        {
            return 0f;
        }
    }

    void Update()
    {
        // On mobile, jumping comes only from on-screen buttons calling Jump and JumpUp.
        if (mobileMode == true)
        {
            return;
        }

        if (Input.GetButtonDown("Jump"))
        {
            Jump();
        }
        if (Input.GetButtonUp("Jump"))
        {
            JumpUp();
        }
    }
}
