using UnityEngine;

/// <summary>
/// 音效管理: plays the clip Resources "Sound/" + name once.
/// </summary>
public class AudioMgr : SingletonBase<AudioMgr>
{
    private AudioSource source;

    public AudioMgr()
    {
        GameObject obj = new GameObject("AudioMgr");
        Object.DontDestroyOnLoad(obj);
        source = obj.AddComponent<AudioSource>();
    }

    public void PlaySound(string name)
    {
        source.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name));
    }
}
