/*
 * Tracks a networked character's health. The TakeDamageFunction RPC subtracts damage, and at zero
 * or below it plays the death animation, calls Die, enables camera shake and refills health. Die
 * either destroys the object or, only on the owning client of a character not already dead, marks
 * it dead and sends the Win and IncrementRounds RPCs. Completed brings back the gun view, the
 * current gun and the shooting button.
 */
using UnityEngine;

public class healthScript : MonoBehaviour
{

    // character health
    float currentHealth;
    float totalHealth = 100.0f;

    // Use this for initialization
    void Start()
    {

        // initial health
        currentHealth = totalHealth;

    }

    // Update is called once per frame
    void Update()
    {
    }

    [PunRPC]
    public void TakeDamageFunction(int damage)
    {
        // damage can only lower health
        if (damage < 0)
        {
            // Negative damage is ignored, while zero passes through with no effect.
            return;
        }

        currentHealth -= damage;

        // player has no health remaining
        if (currentHealth <= 0)
        {
            transform.Find("thirdPerson").GetComponent<Animator>().Play("Death");

            Die();


            transform.Find("FPSmain").GetComponent<CameraShake>().enabled = true;

            // reset health
            currentHealth = totalHealth;
        }
    }

    public void Die()
    {
        // An instantiationId of 0 means the object is simply destroyed locally.
        if (GetComponent<PhotonView>().instantiationId == 0)
        {
            Destroy(gameObject);
        }
        else
        {
            if (GetComponent<PhotonView>().isMine)
            {
                if (!GetComponent<NetworkCharacter>().isDead)
                {
                    GetComponent<NetworkCharacter>().Die();
                    // Win goes to every other client, and IncrementRounds goes only to the master
                    // client.
                    GetComponent<PhotonView>().RPC("Win", PhotonTargets.Others);
                    GetComponent<PhotonView>().RPC("IncrementRounds", PhotonTargets.MasterClient);
                }
            }
        }
    }

    public void Completed()
    {
        if (GetComponent<PhotonView>().isMine)
        {
            // Owner-only and skipped while the character is dead, matching the guard in Die.
            if (!GetComponent<NetworkCharacter>().isDead)
            {
                transform.Find("FPSmain").transform.Find("GunView").gameObject.SetActive(true);
                transform.Find("FPSmain").GetComponent<GunsSelection>().Guns[GunsSelection.__Instance.currentGunIndexCustom].GetComponent<GunMecanim>().enabled = true;
                NetworkManagerScript.instance.ShootingButtonEnabled();
            }
        }
    }


}
