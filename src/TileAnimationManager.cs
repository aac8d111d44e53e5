/*
 * Each frame, sets the tile's Animator bools and sprite sorting order from a hurt flag and the
 * Tile's smoke state, and the private methods clear those flags or act on GameManager.selected.
 * The hurt flag takes priority over smoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileAnimationManager: MonoBehaviour
{
    Animator animator;
    public bool hurtAnimation;
    public AudioClip smokeSound;

    void Awake()
	{
        this.hurtAnimation = false;
        this.animator = GetComponent<Animator>();
        // Starting in Empty means no effect plays until Update sees damage or smoke.
        this.animator.SetBool("Empty", true);
	}

    void Update()
    {
        Tile tile = this.gameObject.GetComponent<Tile>();
        SpriteRenderer imageRenderer = GetComponent<SpriteRenderer>();
        if (this.hurtAnimation)
        {
            // Order 40 draws the damage effect above other sprites until AfterDamageEffect or the
            // smoke-off branch puts it back to -3.
            imageRenderer.sortingOrder = 40;
            this.animator.SetBool("Empty", false);
            this.animator.SetBool("Damage", true);
        }
        else if (tile.smokeOn)
        {
            this.animator.SetBool("Empty", false);
            // Column decides the colour: column 0 plays Smoke, the last column plays PinkSmoke,
            // and any other column only clears Empty.
            if (tile.x == 0)
            {
                this.animator.SetBool("Smoke", true);
            }
            else if (tile.x == Board.width - 1)
            {
                this.animator.SetBool("PinkSmoke", true);
            }

        }
        else if(tile.smokeOn == false)
        {
            this.animator.SetBool("Damage", false);
            this.animator.SetBool("PinkSmoke", false);
            this.animator.SetBool("Smoke", false);
            this.animator.SetBool("Empty", true);
            imageRenderer.sortingOrder = -3;
        }
    }


    private void AfterDamageEffect()
	{
        // Clearing the flag lets Update fall through to the smoke or reset branch on the next
        // frame.
        this.hurtAnimation = false;
        SpriteRenderer imageRenderer = GetComponent<SpriteRenderer>();
        imageRenderer.sortingOrder = -3;
    }

    private void BecomeKing()
    {
        if (GameManager.selected != null)
        {
            GameManager.selected.GetComponent<Tile>().isKing = true;
        }
    }

    private void StopSmoke()
    {
        Tile tile = this.GetComponent<Tile>();
        tile.smokeOn = false;
        // The turn changes only when a selected tile exists and is not celebrating.
        if (GameManager.selected != null && GameManager.selected.GetComponent<Tile>().isCelebrating == false)
        {
            GameManager.ChangeTurn();
        }
    }

    private void OrderLayer(int order)
    {
        SpriteRenderer imageRenderer = GetComponent<SpriteRenderer>();
        imageRenderer.sortingOrder = order;
    }

    public void PlaySmokeSound()
    {
        this.GetComponent<AudioSource>().clip = this.smokeSound;
        this.GetComponent<AudioSource>().Play();
    }
}
