/*
 * Drives one animal's animation, movement speed and death. On Start, idle animals schedule
 * repeating clip changes, while running animals take run-clip and path speeds from the stored
 * "Mode" value and start on a random run clip. Each damage call removes 100 health. The first call
 * that drops health to zero or below plays the death clip, stops a runner's path, updates
 * GameController's counters and the stored cash, and destroys the object five seconds later.
 * Setting dead makes the scheduled idle callbacks return without changing the clip.
 */
using UnityEngine;

public class AnimalAI : MonoBehaviour
{
    public enum AI
    {
        idle,
        run
    }

    public AI ai;
    public bool dead;
    public int health;
    public AudioClip deadSound;
    Animation anim;

    void Start()
    {
        anim = GetComponent<Animation>();
        // The integer overload excludes the upper bound, so state is 0 or 1.
        int state = Random.Range(0, 2);
        if (ai == AI.idle)
        {
            // The integer ranges give a first call after 2 to 9 seconds, then a repeat every 12 to
            // 19 seconds.
            InvokeRepeating("changeIdleAnim", Random.Range(2, 10), Random.Range(12, 20));
        }
        else
        {
            if (PlayerPrefs.GetInt("Mode") == 1)
            {
                anim["run"].speed = 0.85f;
                anim["runAngry"].speed = 0.85f;
                GetComponent<SWS.splineMove>().speed = 2.25f;
            }
            else if (PlayerPrefs.GetInt("Mode") == 2)
            {
                anim["run"].speed = 1.0f;
                anim["runAngry"].speed = 1.0f;
                GetComponent<SWS.splineMove>().speed = 3.25f;
            }
            else
            {
                // Any other Mode value, including 0 when the key was never saved, gets the fastest
                // speeds.
                anim["run"].speed = 1.05f;
                anim["runAngry"].speed = 1.05f;
                GetComponent<SWS.splineMove>().speed = 4;
            }

            //awal spawn pick random state
            if (state == 0)
            {
                anim.CrossFade("run");
            }
            else
            {
                anim.CrossFade("runAngry");
            }
        }
    }

    void changeIdleAnim()
    {
        if (dead)
        {
            return;
        }

        anim.CrossFade("idleEat");
        // Sits the animal down 1 to 3 seconds after it starts eating.
        Invoke("changeAnim", Random.Range(1, 4));
    }

    void changeAnim()
    {
        if (dead)
        {
            return;
        }

        anim.CrossFade("sitOn");
    }

    void damage()
    {
        health = health - 100;
        // Hits after death still lower health, but the dead check stops a second death reward.
        if (health <= 0 && dead == false)
        {
            health = 0;
            dead = true;
            anim.CrossFade("death");
            if (ai == AI.run)
            {
                GetComponent<SWS.splineMove>().Stop();
            }
            if (PlayerPrefs.GetInt("Sound") == 1)
            {
                GetComponent<AudioSource>().PlayOneShot(deadSound);
            }
            GameController.enemyRemaining--;
            GameController.score = GameController.score + 100;
            //cash+=50
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 50);
            Destroy(gameObject, 5);
        }
    }

    void Update()
    {

    }
}
