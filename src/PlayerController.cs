/*
 * Turns one player's input, read through ControlManager, into movement, jumps, one air dodge per
 * airborne stretch and weapon throws, and keeps kills and lives. A throw press only starts an
 * animation and clears carryingWeapon. The weapon object itself is spawned by SideThrow, UpThrow
 * or DownThrow, and comes back through GrabWeapon or DestroyWeapon.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public float maxHorizontalSpeed;
    public float jumpSpeed;
    public float deceleration;
    public float dodgeSpeed;
    public float terminalVelocity;
    public GameObject weapon;
    public float throwSpeed;
    public GameObject weaponBreak;

    private Rigidbody2D body;
    private AnimationBehavior animator;
    private CollisionAnalysis analyser;
    private ControlManager controller;
    private AudioBehavior audioControl;
    private bool carryingWeapon;
    private bool dodged;
    private int kills;
    public int lives;
    private bool dead;

    private int fallingFrames;
    public int maxJumpDelay;

	void Start () {
        body = GetComponent<Rigidbody2D>();
        animator = GetComponent<AnimationBehavior>();
        analyser = GetComponent<CollisionAnalysis>();
        controller = GetComponent<ControlManager>();
        audioControl = GetComponent<AudioBehavior>();
        carryingWeapon = true;
        dead = false;
    }
	
	void Update () {
        // Caps falling speed at terminalVelocity; upward speed is untouched.
        if (body.velocity.y < -terminalVelocity) { body.velocity = new Vector2(body.velocity.x, -terminalVelocity); }

        float targetSpeed = maxHorizontalSpeed * controller.Horizontal();

        // Faster than the input asks, so it brakes by deceleration per second without passing the
        // target. If input points the other way, braking continues until the speed is no longer
        // above the target's size, then the else branch sets the target speed at once.
        if (Mathf.Abs(body.velocity.x) > Mathf.Abs(targetSpeed))
        {
            if (body.velocity.x > 0)
            {
                body.velocity -= new Vector2(deceleration * Time.deltaTime, 0);
                if (body.velocity.x < targetSpeed) { body.velocity = new Vector2(targetSpeed, body.velocity.y); }
            }
            else if (body.velocity.x < 0)
            {
                body.velocity += new Vector2(deceleration * Time.deltaTime, 0);
                if (body.velocity.x > targetSpeed) { body.velocity = new Vector2(targetSpeed, body.velocity.y); }
            }
        }
        else if (targetSpeed != 0)
        {
            body.velocity = new Vector2(targetSpeed, body.velocity.y);
            animator.SetWalking();
        }

        if (dodged && analyser.IsGroundDown()) { dodged = false; }

        // An air dodge needs the weapon thrown, no dodge since landing and the jump grace window
        // used up. The direction is the normalised stick input; with no input, Unity's Normalize
        // gives zero, so the dodge sets the velocity to zero.
        if (Input.GetKeyDown(controller.JumpButton()) && !carryingWeapon && !dodged && !analyser.IsGroundDown() && fallingFrames >= maxJumpDelay)
        {
            Vector2 dodgeVelocity = new Vector2(controller.Horizontal(), controller.Vertical());
            dodgeVelocity.Normalize();
            body.velocity = dodgeVelocity * dodgeSpeed;
            animator.SetDodge();
            dodged = true;
            audioControl.playJump();
        }
        else if (Input.GetKeyDown(controller.JumpButton()) && fallingFrames < maxJumpDelay)
        {
            // Jumping is allowed on the ground or within maxJumpDelay frames of leaving it.
            // Setting the counter to the limit blocks another jump until the player lands.
            fallingFrames = maxJumpDelay;
            body.velocity = new Vector2(body.velocity.x, jumpSpeed);
            audioControl.playJump();
        }
        // Releasing jump while still rising halves vertical speed, so short presses give lower
        // hops.
        if (Input.GetKeyUp(controller.JumpButton()) && !analyser.IsGroundDown())
        {
            if (body.velocity.y > 0) { body.velocity = new Vector2(body.velocity.x, body.velocity.y / 2); }
        }

        if (Input.GetKeyDown(controller.ShootButton()) && carryingWeapon)
        {
            // Ties, including no stick input, throw sideways. A down throw happens only in the air
            // with nothing below; otherwise the press does nothing and the weapon stays held.
            if (Mathf.Abs(controller.Horizontal()) >= Mathf.Abs(controller.Vertical()))
            {
                animator.ThrowSide();
                audioControl.playThrow();
                carryingWeapon = false;
            }
            else if (controller.Vertical() > 0)
            {
                animator.ThrowUp();
                audioControl.playThrow();
                carryingWeapon = false;
            }
            else if (!analyser.IsDownOccupied() && !analyser.IsGroundDown())
            {
                animator.ThrowDown();
                audioControl.playThrow();
                carryingWeapon = false;
            }
        }

        // The vy <= 0 check stops the takeoff frame, still touching ground, from resetting the
        // counter right after a jump. In the air it counts up to maxJumpDelay; e.g. with 5,
        // walking off a ledge still allows a jump on the first five airborne frames.
        if (analyser.IsGroundDown() && body.velocity.y <= 0) { fallingFrames = 0; }
        else { fallingFrames += fallingFrames < maxJumpDelay ? 1 : 0; }
	}

    public void SideThrow()
    {
        // If the weapon was never released, this only restores the carry pose; while respawning,
        // the weapon returns to hand instead of spawning.
        if (carryingWeapon) { animator.CarryWeapon(); }
        else if (GetComponent<Death>().GetRespawning()) { GrabWeapon(); }
        else if (animator.Turned())
        {
            // A wall or occupied space on the throwing side sends the weapon straight back to hand
            // instead of spawning it.
            if (analyser.IsGroundLeft() || analyser.IsLeftOccupied()) { GrabWeapon(); }
            else
            {
                GameObject newWeapon;
                // Spawned just left of the player and turned 180 degrees; SetMaster records the
                // thrower, who can pick it back up and gets credit for its kills.
                newWeapon = Instantiate(weapon, transform.position + new Vector3(-.9375f, -.125f, 0), Quaternion.Euler(new Vector3(0, 0, 180)));
                newWeapon.GetComponent<Rigidbody2D>().velocity = new Vector2(-throwSpeed, 0);
                newWeapon.GetComponent<WeaponBehavior>().SetMaster(this.gameObject);
            }
        }
        else
        {
            if (analyser.IsGroundRight() || analyser.IsRightOccupied()) { GrabWeapon(); }
            else
            {
                GameObject newWeapon;
                newWeapon = Instantiate(weapon, transform.position + new Vector3(.9375f, -.125f, 0), transform.rotation);
                newWeapon.GetComponent<Rigidbody2D>().velocity = new Vector2(throwSpeed, 0);
                newWeapon.GetComponent<WeaponBehavior>().SetMaster(this.gameObject);
            }
        }
    }

    public void UpThrow()
    {
        if (carryingWeapon) { animator.CarryWeapon(); }
        else if (GetComponent<Death>().GetRespawning()) { GrabWeapon(); }
        else if (analyser.IsGroundUp() || analyser.IsUpOccupied()) { GrabWeapon(); }
        else
        {
            GameObject newWeapon;
            newWeapon = Instantiate(weapon, transform.position + new Vector3(0, 1, 0), Quaternion.Euler(new Vector3(0, 0, 90)));
            newWeapon.GetComponent<Rigidbody2D>().velocity = new Vector2(0, throwSpeed);
            newWeapon.GetComponent<WeaponBehavior>().SetMaster(this.gameObject);
        }
    }

    public void DownThrow()
    {
        if (carryingWeapon) { animator.CarryWeapon(); }
        else if (GetComponent<Death>().GetRespawning()) { GrabWeapon(); }
        else if (analyser.IsGroundDown() || analyser.IsDownOccupied()) { GrabWeapon(); }
        else
        {
            GameObject newWeapon;
            newWeapon = Instantiate(weapon, transform.position + new Vector3(0, -1.1f, 0), Quaternion.Euler(new Vector3(0, 0, 270)));
            newWeapon.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -throwSpeed);
            newWeapon.GetComponent<WeaponBehavior>().SetMaster(this.gameObject);
        }
    }

    public void GrabWeapon()
    {
        // The pickup sound plays only when the player was actually empty-handed.
        if (!carryingWeapon) { audioControl.playPickUp(); }
        carryingWeapon = true;
        animator.CarryWeapon();
    }

    public void DestroyWeapon()
    {
        // Re-arms the player first, then removes the first object found with this player's
        // colour-based weapon tag and leaves a break effect there; with none found, only the
        // re-arm happens.
        GrabWeapon();
        GameObject destroyedWeapon = GameObject.FindGameObjectWithTag(controller.playerColor + "Weapon");
        if (destroyedWeapon != null)
        {
            Instantiate(weaponBreak, destroyedWeapon.transform.position, destroyedWeapon.transform.rotation);
            Destroy(destroyedWeapon);
        }
    }

    public bool GetCarry() { return carryingWeapon; }

    public void IncreasePoint() { kills++; }

    public void DecreaseLife()
    {
        lives--;
        // Lives at or below zero mark the player dead and notify the SystemManager on the
        // System-tagged object; Death checks GetDead right after this call.
        if (lives <= 0)
        {
            OutOfLives();
        }
    }

    private void OutOfLives()
    {
        dead = true;
        GameObject.FindGameObjectWithTag("System").GetComponent<SystemManager>().DeathHappened();
    }

    public bool GetDead() { return dead; }
    public int GetKills() { return kills; }
    public int GetLives() { return lives; }
}
