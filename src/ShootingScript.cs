/*
 * Enemy gunfire: each DoShooting call casts a ray from rayOrigin toward the target, limited to
 * shootingRange. If the ray hits anything whose root is tagged "Player", a damage countdown runs.
 * Any hit also drives a separate fire countdown that spawns muzzle and bullet prefabs at every
 * muzzle point. Both timers count down only while DoShooting keeps being called and keeps hitting,
 * so the fire and damage rates depend on it being called once per frame.
 */
using Welradex.AI;
using LowPolyRaceGame.Core;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class ShootingScript : MonoBehaviour
{
    public float shootingRange = 10f;
    public float bulletForce = 10f;
    public Transform rayOrigin;
    public float shootingTime = 1f, damageAmt = 2f, damageTime = 1f;
    public Transform[] muzzlePoints;
    public GameObject muzzle, Bullet;
    Image crossHair;

    float shootingtimer = 1f, damageTimer = 1f;
    // Start is called before the first frame update
    void Start()
    {
        shootingtimer = shootingTime;
        damageTimer = damageTime;
    }

    public void DoShooting(Transform target)
    {
        // The direction is measured from this transform, but the ray starts at rayOrigin, so the
        // ray runs parallel to the line to the target, offset by rayOrigin's position.
        Vector3 direction = target.position - transform.position;
        Vector3 rayStart = rayOrigin.position;
        Debug.DrawRay(rayStart, direction, Color.red);
        RaycastHit hit;
        if (Physics.Raycast(rayStart, direction, out hit, shootingRange))
        {
            if (hit.transform.root.CompareTag("Player"))
            {
                HandleDamage(hit);
            }
            StartShooting(hit.transform);
        }
    }

    void StartShooting(Transform hitTransform)
    {
        // This countdown loses Time.deltaTime on each call that doesn't fire, then fires and
        // resets at zero. For example, shootingTime 1 gives about one volley per second of frames
        // that keep hitting.
        if(shootingtimer <= 0f)
        {
            InstantiatePrefab(muzzle, muzzlePoints, hitTransform);
            InstantiatePrefab(Bullet, muzzlePoints, hitTransform);

            shootingtimer = shootingTime;
        }else
        {
            shootingtimer -= Time.deltaTime;
        }
    }

    void InstantiatePrefab(GameObject prefab, Transform[] origins,Transform hitObject)
    {
        foreach (Transform pos in origins)
        {
            GameObject g = Instantiate(prefab, pos.position, Quaternion.identity);
            // Prefabs with a Rigidbody get an impulse of bulletForce toward the hit object.
            // Prefabs without one are parented to this shooter so they move with it.
            if(g.GetComponent<Rigidbody>())
            {
                Vector3 shootDir = (-pos.position + hitObject.position).normalized;
                g.GetComponent<Rigidbody>().AddForce(shootDir * bulletForce, ForceMode.Impulse);
            }else{
                g.transform.parent = transform;

            }
        }
    }

    void HandleDamage(RaycastHit hit)
    {
        if (damageTimer <= 0f)
        {
            TPSA_Damage dmg = new TPSA_Damage();
            dmg.ray = new Ray();
            dmg.hit = hit;
            dmg.collider = hit.collider;
            dmg.Damage = damageAmt;
            dmg.Power = 2;
            // Damage is delivered only when the hit transform itself, not its root, carries
            // ApplyDamage.
            if (hit.transform.GetComponent<ApplyDamage>()) hit.transform.GetComponent<ApplyDamage>().CreateDamage(dmg);
            damageTimer = damageTime;
        }
        else
        {
            damageTimer -= Time.deltaTime;
        }
    }

    
}
