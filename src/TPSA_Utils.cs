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
    // Function - The item at the tag's place in tags, or null when the tag has none
    //
    public static T SelectByTag<T>(string[] tags, T[] items, string tag) where T : class
    {
        if (tags == null || items == null) { return null; }
        for (int i = 0; i < tags.Length && i < items.Length; i++) {
            if (tags[i] == tag) {
                return items[i];
            }
        }
        return null;
    }
    //
    // Function - Parent an object to a transform
    //
    public static void SetParentToObject(GameObject obj, Transform parent)
    {
        obj.transform.parent = parent;
    }
}
