using UnityEngine;

//
// TPSA_HitParticle - Scene particles for impacts
//
public class TPSA_HitParticle : MonoBehaviour {
    public static TPSA_HitParticle Instance;
    // HitParticles[i] is spawned on colliders tagged HitTags[i]
    public string[] HitTags;
    public GameObject[] HitParticles;

    void Awake()
    {
        Instance = this;
    }
    //
    // Function - Particle prefab for a tag, or null when the tag has none
    //
    public GameObject SelectHitParticle(string tag)
    {
        return TPSA_Utils.SelectByTag(HitTags, HitParticles, tag);
    }
}
