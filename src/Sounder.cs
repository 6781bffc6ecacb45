using UnityEngine;

/// <summary>
/// Plays the game's sounds by name on its AudioSource. Init creates it from its prefab, and
/// Instance is set when it wakes.
/// </summary>
public class Sounder : MonoBehaviour
{
	public static Sounder Instance;
	public AudioClip[] clips;
	AudioSource source;
	float[] ends;

	void Awake()
	{
		Instance = this;
		source = GetComponent<AudioSource>();
		ends = new float[clips.Length];
	}

	public void Play(string name)
	{
		Play(name, 1f);
	}

	public void Play(string name, float volume)
	{
		int i = System.Array.FindIndex(clips, c => c.name == name);
		source.PlayOneShot(clips[i], volume);
		ends[i] = Time.time + clips[i].length;
	}

	public bool IsPlaying(string name)
	{
		return Time.time < ends[System.Array.FindIndex(clips, c => c.name == name)];
	}
}
