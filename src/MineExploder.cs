/*
 * On Start, builds a damage record with this object's damage, power 60 and an empty hit and ray.
 * It then hands the record to the attached TPSA_PhysicsFireObject and calls its impactReaction.
 */
using UnityEngine;

public class MineExploder : MonoBehaviour
{
    public float damage = 50.0f;
    void Start()
    {
        Explode();
    }

    void Explode()
    {
        TPSA_Damage damageInfo = new TPSA_Damage();
        damageInfo.hit = new RaycastHit();
        damageInfo.collider = null;
        damageInfo.ray = new Ray();
        damageInfo.Damage = damage;
        damageInfo.Power = 60;

        TPSA_PhysicsFireObject pfo = GetComponent<TPSA_PhysicsFireObject>();
        pfo.DamageInformation = damageInfo;
        pfo.impactReaction();

    }
}
