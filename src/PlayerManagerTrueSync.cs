/*
 * Drives a networked player through TrueSync. Each client packs its local input into synced slots.
 * In the synced update, every client reads those slots to set the rigid body velocity, the
 * animator state and the facing direction.
 */
using UnityEngine;
using TrueSync;

public class PlayerManagerTrueSync : TrueSyncBehaviour {
    private const byte INPUT_KEY_MOVE = 0;
    private const byte INPUT_KEY_JUMP = 1;
    public int speed;
    public int jumpForce;
    public RuntimeAnimatorController[] animatorControllers;
    public Sprite[] sprites;
    Animator animator;
    SpriteRenderer spriteRenderer;
    // Use this for initialization
    void Start () {
        // The camera follows this client's own player only.
        if (owner.Id == localOwner.Id)
        CameraFollow.instance.cel = gameObject;

        animator = GetComponent<Animator>();
    }
	void UpdateAnimations () {
        animator.Update(Time.deltaTime);
        // A squared speed above 0.5 means moving (State 2); otherwise the player is idle (State
        // 0).
        if(tsRigidBody2D.velocity.LengthSquared() > FP.Half) {
            animator.SetInteger("State", 2);
        }else {
            animator.SetInteger("State", 0);
        }
	}

    public override void OnSyncedInput() {
        // Axis input is scaled by 100 and sent as an int, e.g. 0.5 becomes 50. OnSyncedUpdate
        // divides by 100 again, so with speed 4 that gives a velocity.x of 2.
        int horizontal = (int) (InputManagerNet.instance.Horizontal() * 100);
        byte jump = InputManagerNet.instance.jump;
        TrueSyncInput.SetInt(INPUT_KEY_MOVE,horizontal);
        TrueSyncInput.SetByte(INPUT_KEY_JUMP,jump);
    }

    public override void OnSyncedUpdate() {
        // Runs before the jump check, so a jump's State 3 overrides the walk or idle state set
        // here.
        UpdateAnimations();
        //update movement
        TSVector2 velocity = tsRigidBody2D.velocity;
        velocity.x = (FP)(TrueSyncInput.GetInt(INPUT_KEY_MOVE) * speed) / 100;

        if (TrueSyncInput.GetByte(INPUT_KEY_JUMP) > 0) {
            velocity.y = (FP)jumpForce;
            animator.SetInteger("State", 3);
        }

        tsRigidBody2D.velocity = velocity;

        UpdateFacingDirection();
    }

    //update facing direction
    void UpdateFacingDirection() {
            // The 0.2 dead zone keeps the sprite from flipping at near-zero speed; facing is set
            // by the sign of the x scale.
            if (tsRigidBody2D.velocity.x > 0.2f) {
                print("lewo");
                tsTransform2D.scale = new TSVector(0.3f, 0.3f, 1);
            }
            else if (tsRigidBody2D.velocity.x < -0.2f) {
                print("prawo");
                tsTransform2D.scale = new TSVector(-0.3f, 0.3f, 1);
            }
    }
}
