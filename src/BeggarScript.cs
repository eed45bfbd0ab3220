/*
 * Walks a character along x to sittingPos, holds it there sitting or idle, then walks it to
 * awayPos and destroys it. Animation clip names are picked by faction. Only BANDITS, CHURCH and
 * WITCHES have clips, so other factions play nothing. SwitchSit is the only code here that clears
 * sitting; while sitting stays true, RETURNING plays the stand-up clip and does not move. After
 * ShowCoins, OnGUI draws a coin icon above the character that rises and fades for about 1.7
 * seconds.
 */
using UnityEngine;

public class BeggarScript : MonoBehaviour
{
    [SerializeField] private bool sitting;
    public States state;

    [SerializeField] private float speed = 1.5f;

    [SerializeField] private float sittingPos;
    [SerializeField] private float awayPos;
    [SerializeField] private FactionsEnum faction;

    private bool showCoins;
    private float coinsTimer;

	[SerializeField] private Texture2D coin;

    private Vector3 screenPos;
    private Animator anim;

    /// <summary>
    /// Returns rate percent of the shorter screen side, divided by orthographicSize/6. With a
    /// shorter side of 1080 and rate 4, that is 43.2 px at size 6 and 21.6 px at size 12.
    /// </summary>
    private float Perc(float rate)
    {
        return ((Screen.height > Screen.width) ? Screen.width : Screen.height) / 100f * rate / (Camera.main.orthographicSize / 6);
    }

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void SetFaction(FactionsEnum _faction)
    {
        faction = _faction;
    }

    public FactionsEnum GetFaction()
    {
        return faction;
    }

    void Update()
    {
        switch (state)
        {
            case States.MOVING:
                // Vector2.MoveTowards returns a Vector2, so this assignment sets z to 0. The
                // RETURNING branch uses Vector3 and keeps z.
                transform.position = Vector2.MoveTowards(transform.position, new Vector3(sittingPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                // Yaw is 0 while still right of the target (walking left) and 180 when left of it
                // or on it.
                transform.eulerAngles = new Vector3(0, (transform.position.x) - sittingPos > 0 ? 0 : 180, 0);

                WalkingAnimation();

                // Checking for a distance of exactly 0 works because MoveTowards lands exactly on
                // the target once the remaining distance fits in one step.
                if (Vector2.Distance(transform.position, new Vector2(sittingPos, transform.position.y)) <= 0)
                {
                    sitting = true;
                    state = States.WAITING;
                }

                break;

            case States.WAITING:
                // Rotation is reset so the seated or idle pose always uses the default facing.
                transform.eulerAngles = new Vector3(0, 0, 0);
                if (sitting)
                {
                    SitDownAnimation();
                }
                else
                {
                    IdleAnimation();
                }
                break;

            case States.RETURNING:

                if (sitting)
                {
                    StandUpAnimation();
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    transform.eulerAngles = new Vector3(0, (transform.position.x) - awayPos > 0 ? 0 : 180, 0);

                    WalkingAnimation();

                    if (Vector2.Distance(transform.position, new Vector2(awayPos, transform.position.y)) <= 0)
                    {
                        // The object is destroyed only once it reaches awayPos exactly.
                        Destroy(gameObject);
                    }
                }

                break;
        }

        if (showCoins)
        {
            // The timer drops by 60 per second, so the starting 100 runs out after about 1.67 s.
            coinsTimer = coinsTimer - Time.deltaTime * 60;

            if (coinsTimer <= 0)
            {
                showCoins = false;
            }
        }
    }

    public void SetReturning()
    {
        // When called during WAITING, sitting is forced true, so a stand-up clip plays before
        // walking away even from idle. When called during MOVING, sitting is left unchanged.
        if (state == States.WAITING)
        {
            sitting = true;
        }
        state = States.RETURNING;
    }

    void SwitchSit()
    {
        sitting = false;
    }

    private void SitDownAnimation()
    {
        switch (faction)
        {
            case FactionsEnum.BANDITS:
                anim.Play("GruntSit");
                return;

            case FactionsEnum.CHURCH:
                anim.Play("BeggarSit");
                return;

            case FactionsEnum.WITCHES:
                anim.Play("FortuneSit");
                return;
        }
    }

    private void StandUpAnimation()
    {
        switch (faction)
        {
            case FactionsEnum.BANDITS:
                anim.Play("GruntStand");
                return;

            case FactionsEnum.CHURCH:
                anim.Play("BeggarStand");
                return;

            case FactionsEnum.WITCHES:
                anim.Play("FortuneStand");
                return;
        }
    }

    private void WalkingAnimation()
    {
        switch (faction)
        {
            case FactionsEnum.BANDITS:
                anim.Play("GruntWalk");
                return;

            case FactionsEnum.CHURCH:
                anim.Play("BeggarWalk");
                return;

            case FactionsEnum.WITCHES:
                anim.Play("FortuneWalk");
                return;
        }
    }

    private void IdleAnimation()
    {
        switch (faction)
        {
            case FactionsEnum.BANDITS:
                anim.Play("GruntIdle");
                return;

            case FactionsEnum.CHURCH:
                anim.Play("BeggarIdle");
                return;

            case FactionsEnum.WITCHES:
                anim.Play("FortuneIdle");
                return;
        }
    }

    public void ShowCoins()
	{
        showCoins = true;
        // Restarting ShowCoins while the coins are showing resets the timer to full.
        coinsTimer = 100;
	}
	void OnGUI()
	{
      if (showCoins)
	        {
            screenPos = Camera.main.WorldToScreenPoint(transform.position);

                // Alpha stays at 1 until the timer falls to 70, then fades linearly to 0; at 35 it
                // is 0.5.
                GUI.color = new Color(1, 1, 1, (coinsTimer > 70) ? 1 : coinsTimer / 70);
                // Screen.height minus screen y turns the bottom-up screen position into top-down
                // GUI coordinates. The vertical offset is Perc(11) + Perc(10 - timer/70×10). That
                // is Perc(11) + Perc(-4.29) at 100, Perc(11) at 70, and Perc(11) + Perc(10) at 0,
                // so the icon rises as it fades. Subtracting Perc(2) from x centres the
                // Perc(4)-wide icon.
                GUI.DrawTexture(new Rect(screenPos.x - Perc(2), Screen.height - screenPos.y - (Perc(11) + Perc(10 - (coinsTimer / 70) * 10)), Perc(4), Perc(4)), coin);
      
        }
	}
}
