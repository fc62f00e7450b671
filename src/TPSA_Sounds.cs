using UnityEngine;

//
// TPSA_Sounds - Scene sounds for impacts
//
public class TPSA_Sounds : MonoBehaviour {
    public static TPSA_Sounds Instance;
    public AudioClip[] FxAudios;
    // HitAudios[i] plays for colliders tagged HitTags[i]
    public string[] HitTags;
    public AudioClip[] HitAudios;

    void Awake()
    {
        Instance = this;
    }
    //
    // Function - Random effect sound, or null when there is none
    //
    public AudioClip SelectRandomFxAudio()
    {
        if (FxAudios == null || FxAudios.Length == 0) { return null; }
        return FxAudios[Random.Range(0, FxAudios.Length)];
    }
    //
    // Function - Hit sound for a tag, or null when the tag has none
    //
    public AudioClip SelectHitAudio(string tag)
    {
        return TPSA_Utils.SelectByTag(HitTags, HitAudios, tag);
    }
}
