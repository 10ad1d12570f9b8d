/*
 * Plays one clip per sound type through a single AudioSource and passes every sound type on to
 * Game's taptic handling, whether or not it was heard.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public enum TypeSound
    {
        Click,
        Kick,
        ConstKick,
        BallDown,
        GameOver,
        Start,
        PlayerHit,
        NewRecord,
        CupSound
    }

    public AudioSource MySource;
    // One clip per TypeSound, in the enum's order.
    public AudioClip[] Clips;

    public static AudioController Instance;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySound(TypeSound Type, float Volume = 1)
    {
        // SoundOn defaults to 1, so sound plays until the preference holds another value.
        if (PlayerPrefs.GetInt("SoundOn", 1) == 1)
            MySource.PlayOneShot(Clips[(int)Type], Volume);

        Game.Instance.TapticEngine(Type);
    }

    public void Reload()
    {
        MySource.Stop();
    }
}
