using UnityEngine;

/// <summary>
/// Obstacle that damages a Player or Enemy touching it and then destroys itself along with a
/// particle effect.
/// </summary>
public class AttackObstacle : MonoBehaviour
{
    public int EffectDuration;
    public float EffectAmount;
    public GameObject ParticleEffect;
    public AudioSource HitSound;

    // Start is called before the first frame update
    void Start()
    {
        //Destroy Shuriken after 60 seconds
        if(this.gameObject.name.Contains("Shuriken"))
        {
            // The 60-second destroy applies only to objects whose name contains "Shuriken".
            Destroy(this.gameObject, 60.0f);
            HitSound = GameObject.FindGameObjectWithTag("ReceiveAttackSound").GetComponent<AudioSource>();
        }
        else
        {
            HitSound = GameObject.FindGameObjectWithTag("ObstacleHitSound").GetComponent<AudioSource>();
        }
        
    }


    private void OnTriggerEnter(Collider collider)
    {
        //If the player hits the obstacle, it will loose hitpoints before destroys the obstacle
        if(collider.tag == "Player")
        {
            // The damage is applied only while AttackTime is earlier than one second from now.
            if(collider.gameObject.GetComponent<PlayerController>().AttackTime < Time.time + 1.0f)
            {
                collider.gameObject.GetComponent<PlayerController>().ReceiveAttackFunctionForRpc(EffectDuration, EffectAmount);
            }
            GameObject particleEffect = Instantiate(ParticleEffect, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 20), this.gameObject.transform.rotation);
            HitSound.Play();
            // The obstacle is destroyed whether or not damage was applied, so each obstacle hits
            // at most once.
            Destroy(this.gameObject);
        }

        //If the enemy hits the obstacle, it will loose hitpoints before destroys the obstacle
        if(collider.tag == "Enemy")
        {
            if(collider.gameObject.GetComponent<EnemyAI>().AttackTime < Time.time + 1.0f)
            {
                collider.gameObject.GetComponent<EnemyAI>().ReceiveAttack(EffectDuration, EffectAmount);
            }
            GameObject particleEffect = Instantiate(ParticleEffect, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 20), this.gameObject.transform.rotation);
            // Unlike the Player branch, no sound is played when an Enemy breaks the obstacle.
            Destroy(this.gameObject);
        }
    }
}
