using UnityEngine;

/// <summary>
/// On the "SoundFX" prefab: plays the game's short sounds through the prefab's AudioSource. The
/// director's getter instantiates it, so nothing here touches the director until a sound plays.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundFX : MonoBehaviour {
	public enum Sounds { Coin, MenuButton1, Jump, Landed, Hurt }

	/// <summary>
	/// One clip for each of Sounds, in its order.
	/// </summary>
	public AudioClip[] _clips;

	public void playOnce(Sounds sound) {
		if (!GameDirector.director.globalSettings.sound) {
			return;
		}
		GetComponent<AudioSource>().PlayOneShot(_clips[(int)sound]);
	}
}
