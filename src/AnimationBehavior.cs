/*
 * Keeps the player's Animator and sprite facing in step with its Rigidbody2D and CollisionAnalysis
 * each frame. Its trigger methods are called by PlayerController and Death to play carry, throw,
 * dodge and respawn animations.
 */
using UnityEngine;

public class AnimationBehavior : MonoBehaviour {

    private Animator animator;
    private SpriteRenderer sprite;
    private Rigidbody2D body;
    private CollisionAnalysis analyser;

	void Start () {
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        body = GetComponent<Rigidbody2D>();
        analyser = GetComponent<CollisionAnalysis>();
        // Fires the weapon trigger at once, so the player starts in the carrying pose.
        CarryWeapon();
	}
	
	void Update () {
        // A zero horizontal velocity changes nothing, so the sprite keeps its last facing, which
        // Turned reports when a side throw picks its direction.
        if (body.velocity.x < 0)
        {
            sprite.flipX = true;
        }
        else if (body.velocity.x > 0)
        {
            sprite.flipX = false;
        }

        if (analyser.IsGroundDown())
        {
            if (body.velocity.x == 0)
            {
                animator.SetBool("startWalk", false);
            }
        }
        animator.SetBool("inAir", !analyser.IsGroundDown());

        // A dodge stays set for the whole airborne flight and clears on the first frame the player
        // is grounded.
        if (animator.GetBool("dodge"))
        {
            animator.SetBool("dodge", !analyser.IsGroundDown());
        }
	}

    public void SetWalking()
    {
        if (analyser.IsGroundDown()) { animator.SetBool("startWalk", true); }
    }

    public void SetDodge()
    {
        animator.SetBool("dodge", true);
    }

    public void CarryWeapon()
    {
        animator.SetTrigger("weapon");
    }

    public void ThrowSide()
    {
        animator.SetTrigger("throwSide");
    }

    public void ThrowUp()
    {
        animator.SetTrigger("throwUp");
    }

    public void ThrowDown()
    {
        animator.SetTrigger("throwDown");
    }

    public void Respawn()
    {
        animator.SetTrigger("respawn");
    }

    public bool Turned()
    {
        return sprite.flipX;
    }
}
