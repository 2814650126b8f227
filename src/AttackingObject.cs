using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Projectile that travels along +z and applies hits by tag; its kind is chosen by whether the
/// GameObject name contains "Shuriken", "Bullet" or "WitchSpell", so renaming a prefab changes its
/// behaviour.
/// </summary>
public class AttackingObject : MonoBehaviour
{
    Rigidbody rb;
    public bool StopOffset;

    public int EffectDuration;
    public float EffectAmount;
    public float OffsetDuration;

    public GameObject BloodParticleEffect;
    public GameObject GenericParticleEffect;
    public AudioSource HitSound;
    public float enableMovement;

    // Start is called before the first frame update
    void Start()
    {
        rb = this.gameObject.GetComponent<Rigidbody>();
        StopOffset = false;
        StartCoroutine("OffsetTime");
    }

    // Update is called once per frame
    void Update()
    {
        if(!StopOffset)
        {
            // While StopOffset is false the position is also pushed 8*enableMovement along z each
            // frame, on top of the force below; this step is frame-rate dependent, so a faster
            // frame rate moves the projectile further per second.
            this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 8*enableMovement);            
        }
        //move the projectile forwards
        rb.AddForce(new Vector3(0f, 0f, 10*enableMovement), ForceMode.VelocityChange);
    }

    //Every projectile has an OffsetDuration, which describes how long it will be launched before it starts falling towards the floor.
    public IEnumerator OffsetTime()
    {
        // StopOffset only ever goes from false to true, once, OffsetDuration seconds after Start.
        yield return new WaitForSeconds(OffsetDuration);
        StopOffset = true;
    }

    private void OnTriggerEnter(Collider collider)
    {
        //When the Attacking Object hits the player...
        if(collider.tag == "Player")
        {
            //...If the projectile is a shuriken, it deducts HitPoints from the player
            if(this.gameObject.name.Contains("Shuriken"))
            {
                collider.gameObject.GetComponent<PlayerController>().ReceiveAttackFunctionForRpc(EffectDuration, EffectAmount);
                // The blood effect spawns 1 unit ahead in z of the projectile, using its rotation.
                Instantiate(BloodParticleEffect, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 1), this.gameObject.transform.rotation);
                // The sound source is looked up by tag on every hit; if no object carries this
                // tag, GetComponent is called on null and throws before the projectile is
                // deactivated.
                HitSound = GameObject.FindGameObjectWithTag("ReceiveAttackSound").GetComponent<AudioSource>();
                HitSound.Play();
                this.gameObject.SetActive(false);
                // This early return keeps a Shuriken hit from also running the Enemy and Obstacle
                // checks below; the Bullet and WitchSpell branches do not return, so the later tag
                // checks still run for them.
                return;
            }

            //...If the projectile is a bullet, it deducts HitPoints from the player
            else if(this.gameObject.name.Contains("Bullet"))
            {
                collider.gameObject.GetComponent<PlayerController>().ReceiveAttackFunctionForRpc(EffectDuration, EffectAmount);
                Instantiate(BloodParticleEffect, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 1), this.gameObject.transform.rotation);
                HitSound = GameObject.FindGameObjectWithTag("ReceiveAttackSound").GetComponent<AudioSource>();
                HitSound.Play();
                this.gameObject.SetActive(false);
            }

            //...If the projectile is a spell from a witch, the spell deducts HitPoints from the player AND
            //turns the player into a frog
            if(this.gameObject.name.Contains("WitchSpell"))
            {
                // The flag is set before the damage call so ReceiveAttackFunctionForRpc already
                // sees the frog state.
                collider.gameObject.GetComponent<PlayerController>().FrogFlag = true;
                collider.gameObject.GetComponent<PlayerController>().ReceiveAttackFunctionForRpc(EffectDuration, EffectAmount);
                Instantiate(BloodParticleEffect, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 1), this.gameObject.transform.rotation);
                HitSound = GameObject.FindGameObjectWithTag("ReceiveAttackSound").GetComponent<AudioSource>();
                HitSound.Play();
                this.gameObject.SetActive(false);
            }
        }

        //When the Attacking Object hits the enemies...
        if(collider.tag == "Enemy")
        {
            //...If the projectile is a shuriken, it deducts HitPoints from the enemies
            if(this.gameObject.name.Contains("Shuriken"))
            {
                collider.gameObject.GetComponent<EnemyAI>().ReceiveAttack(EffectDuration, EffectAmount);
                Instantiate(BloodParticleEffect, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 1), this.gameObject.transform.rotation);
                HitSound = GameObject.FindGameObjectWithTag("ReceiveAttackSound").GetComponent<AudioSource>();
                HitSound.Play();
                this.gameObject.SetActive(false);
            }

            //...If the projectile is a bullet, it deducts HitPoints from the enemies
            if(this.gameObject.name.Contains("Bullet"))
            {
                collider.gameObject.GetComponent<EnemyAI>().ReceiveAttack(EffectDuration, EffectAmount);
                Instantiate(BloodParticleEffect, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 1), this.gameObject.transform.rotation);
                HitSound = GameObject.FindGameObjectWithTag("ReceiveAttackSound").GetComponent<AudioSource>();
                HitSound.Play();
                this.gameObject.SetActive(false);
            }

            //...If the projectile is a spell from a witch, the spell deducts HitPoints from the enemies AND
            //turns the enemies into a frog
            if(this.gameObject.name.Contains("WitchSpell"))
            {
                // Set before ReceiveAttack so the enemy is already marked as a frog when the
                // damage is applied.
                collider.gameObject.GetComponent<EnemyAI>().FrogFlag = true;
                collider.gameObject.GetComponent<EnemyAI>().ReceiveAttack(EffectDuration, EffectAmount);
                Instantiate(BloodParticleEffect, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 1), this.gameObject.transform.rotation);
                HitSound = GameObject.FindGameObjectWithTag("ReceiveAttackSound").GetComponent<AudioSource>();
                HitSound.Play();
                this.gameObject.SetActive(false);
            }
        }

        //When the Attacking Object hits other objects...
        if(collider.tag == "Obstacle" || collider.tag == "Arrow" || collider.tag == "Tree")
        {
            //...If the projectile is a shuriken, it will destroy the obstacle AND deactivate the projectile as well
            if(this.gameObject.name.Contains("Shuriken"))
            {
                // The effect is placed 20 units beyond the obstacle in z and uses the obstacle's
                // rotation, not the projectile's.
                Instantiate(GenericParticleEffect, new Vector3(collider.gameObject.transform.position.x, collider.gameObject.transform.position.y, collider.gameObject.transform.position.z + 20), collider.gameObject.transform.rotation);
                HitSound = GameObject.FindGameObjectWithTag("ObstacleHitSound").GetComponent<AudioSource>();
                HitSound.Play();
                // The obstacle is destroyed for every kind of projectile, and the projectile is
                // only deactivated, not destroyed, so it can be reactivated later.
                Destroy(collider.gameObject);
                this.gameObject.SetActive(false);
            }

            //...If the projectile is a bullet, it will destroy the obstacle AND deactivate the projectile as well
            if(this.gameObject.name.Contains("Bullet"))
            {
                Instantiate(GenericParticleEffect, new Vector3(collider.gameObject.transform.position.x, collider.gameObject.transform.position.y, collider.gameObject.transform.position.z + 20), collider.gameObject.transform.rotation);
                HitSound = GameObject.FindGameObjectWithTag("ObstacleHitSound").GetComponent<AudioSource>();
                HitSound.Play();
                Destroy(collider.gameObject);
                this.gameObject.SetActive(false);
            }

            //...If the projectile is a witch spell, it will destroy the obstacle AND deactivate the projectile as well
            if(this.gameObject.name.Contains("WitchSpell"))
            {
                Instantiate(GenericParticleEffect, new Vector3(collider.gameObject.transform.position.x, collider.gameObject.transform.position.y, collider.gameObject.transform.position.z + 20), collider.gameObject.transform.rotation);
                HitSound = GameObject.FindGameObjectWithTag("ObstacleHitSound").GetComponent<AudioSource>();
                HitSound.Play();
                Destroy(collider.gameObject);
                this.gameObject.SetActive(false);
            }
        }
    }
}
