using UnityEngine;

/// <summary>
/// Plays effect and UI sounds, and the rising sound whose pitch goes up with each new best height.
/// </summary>
public class JHAudioManager : MonoBehaviour
{
    [SerializeField] private AudioSource fx_source;
    [SerializeField] private AudioSource rise_source;

    [SerializeField] private AudioClip ui_clip;
    [SerializeField] private AudioClip launch_egg_clip;
    [SerializeField] private AudioClip die_clip;
    [SerializeField] private AudioClip[] crack_clips;
    [SerializeField] private AudioClip free_checkpoint_clip;
    [SerializeField] private AudioClip can_place_cp_clip;

    [SerializeField] private float rise_pitch_step = 0.05f;
    private float first_rise_pitch;

    private void Awake()
    {
        Singleton.Instance.AudioManager = this;
        first_rise_pitch = rise_source.pitch;
    }

    private void Play(AudioClip _clip)
    {
        fx_source.PlayOneShot(_clip);
    }

    public void PlayUISound()
    {
        Play(ui_clip);
    }

    public void PlayLaunchEggSound()
    {
        Play(launch_egg_clip);
    }

    public void PlayDieSound()
    {
        Play(die_clip);
    }

    public void PlayRandomCrackSound()
    {
        Play(crack_clips[Random.Range(0, crack_clips.Length)]);
    }

    public void PlayFreeCheckPointAudio()
    {
        Play(free_checkpoint_clip);
    }

    public void PlayCanPlaceCPSound()
    {
        Play(can_place_cp_clip);
    }

    public void PlayRiseAudioSound()
    {
        rise_source.pitch += rise_pitch_step;
        rise_source.Play();
    }

    public void ResetRiseAudioSound()
    {
        rise_source.pitch = first_rise_pitch;
    }
}
