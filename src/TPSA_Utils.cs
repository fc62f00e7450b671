using UnityEngine;

//
// TPSA_Utils - Shared helpers
//
public static class TPSA_Utils {
    //
    // Function - Play a clip once at a position; the object is destroyed when the clip ends
    //
    public static void PlaySoundAtPosition(AudioClip clip, Vector3 position, float volume, Transform parent, float pitch)
    {
        if (clip == null) { return; }
        GameObject go = new GameObject("Sound: " + clip.name);
        go.transform.position = position;
        go.transform.parent = parent;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        Object.Destroy(go, clip.length);
    }
    //
    // Function - Parent an object to a transform
    //
    public static void SetParentToObject(GameObject obj, Transform parent)
    {
        obj.transform.parent = parent;
    }
}
