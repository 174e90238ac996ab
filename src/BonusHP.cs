/*
 * A heart pickup that arrows collect: VisibleHeart moves a hidden heart to a random spot and shows
 * it, and an arrow hit raises the static OnHit event, plays sounds, counts an apple, spawns a
 * particle burst and hides the heart. Hiding and showing are done by the collider and sprite
 * flags, so the collider's enabled flag is also the heart's visible state.
 */
using UnityEngine;

public class BonusHP : MonoBehaviour
{

	//=========================================================================================
	public static BonusHP Instance;
    // Event
    public delegate void HealAction();
    public static event HealAction OnHit;

    public Transform player;
    public Transform enemy;

	public int bonusHP;
	public AudioClip[] impactSounds;

	 public ParticleSystem bonusHP_Particle;

	//=========================================================================================
	void Awake(){
		// The last BonusHP to run Awake becomes Instance.
		Instance = this;
    }
   
    void Start () {
	}

	void Update () {
	}

    //=======================================
    public void VisibleHeart() {

        if (!GetComponent<Collider2D>().enabled) {

            // x lies between 0 and 5 units left of the enemy and y between -9 and 9; with the
            // enemy at x = 20, x falls between 0 and 15.
            transform.position = new Vector2(Random.Range(0, enemy.position.x - 5), Random.Range(-9f, 9f));
            GetComponent<Collider2D>().enabled = true;
            GetComponent<SpriteRenderer>().enabled = true;

        }
    }

    //=========================================================================================
    void OnTriggerEnter2D(Collider2D other){

		// Collision with Arrow
		if ( other.tag == "Arrow" )
		{
			// OnHit is raised only when at least one handler is subscribed.
			if (OnHit != null)
				OnHit();

			int index = Random.Range(0, impactSounds.Length);
            if (GlobalVariables.sound)
                AudioSource.PlayClipAtPoint(impactSounds[index], transform.position);
			Player_statistics.apples_count += 1;

			SoundEffects.instance.PlayBonusHPSound();

			Instantiate(bonusHP_Particle, transform.position, bonusHP_Particle.transform.rotation);
            GetComponent<Collider2D>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = false;
		}

	}


}
