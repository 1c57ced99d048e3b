// Stand-in for the third-person shooter package (TPSA_*): the damage record, the player's controller
// and camera, and the physics fire object that deals its damage to everything within its blast.
using System;
using System.Linq;
using UnityEngine;

public class TPSA_Damage
{
    public Ray ray;
    public RaycastHit hit;
    public Collider collider;
    public float Damage;
    public float Power;
}

// IsCrouched and IsAttacking are set by whoever plays.
public class TPSA_PlayerController : MonoBehaviour
{
    public float Health = 100f;
    public bool die;
    public bool IsCrouched, IsAttacking;
    public bool IsDead => die;

    public void ReceiveDamage(TPSA_Damage damage)
    {
        Health = Math.Max(0f, Health - damage.Damage);
        die = Health <= 0f;
    }
}

public class TPSA_PlayerCamera : MonoBehaviour { }

public class TPSA_PhysicsFireObject : MonoBehaviour
{
    public TPSA_Damage DamageInformation;
    public float radius = 5f;
    bool exploded;

    public void impactReaction()
    {
        if (exploded)
            return;
        exploded = true;
        foreach (GameObject hit in Physics.OverlapSphere(transform.position, radius).Select(c => c.gameObject).Distinct().Where(g => g != gameObject))
        {
            hit.SendMessage("CreateDamage", DamageInformation, SendMessageOptions.DontRequireReceiver);
        }
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        impactReaction();
    }
}
