/*
 * Keeps one sound player across scenes, reached through the static instance, with its own ambience
 * source and a pool of effect sources. Each effect method chooses a clip, often at random from an
 * array set in the inspector, finds the first pool source that is not playing and plays the clip
 * there. If every source is busy, the sound is skipped. Combat sounds get a random pitch, while
 * landing, title and UI sounds play at normal pitch.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    /// <summary>
    /// Each value is an index into uiSound, and callers cast it to int, so the order of uiSound in
    /// the inspector must match these numbers.
    /// </summary>
    public enum UISfx { Confirm = 0, Back = 1, Tab = 2, MoreOption = 3, Move = 4 }

    private Transform tr;
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource ambienceSource;
    /// <summary>
    /// Awake replaces every entry with the child named AudioSource plus its index, so the array
    /// length sets how many such children must exist.
    /// </summary>
    [SerializeField] private AudioSource[] audioSource = new AudioSource[16];

    [SerializeField] private AudioClip[] ambience;
    [SerializeField] private AudioClip[] jump;
    [SerializeField] private AudioClip[] swoosh;
    [SerializeField] private AudioClip[] hitFlesh;
    [SerializeField] private AudioClip[] hitWood;
    [SerializeField] private AudioClip[] hitMetal;
    [SerializeField] private AudioClip[] deathGrunt;
    [SerializeField] private AudioClip hitPunch;
    [SerializeField] private AudioClip hitWhiff;
    [SerializeField] private AudioClip hitCrit;
    [SerializeField] private AudioClip woodBreak;
    [SerializeField] private AudioClip[] landOnGround;
    [SerializeField] private AudioClip[] titleSound;
    [SerializeField] private AudioClip[] uiSound;
    /// <summary>
    /// Scratch value shared by all methods and overwritten on each call.
    /// </summary>
    private int rand;

    private void Awake()
    {
        // The first copy becomes the shared instance, and later copies destroy their game object.
        if (instance == null)
            instance = this;
        else if (instance != null)
            Destroy(gameObject);

        // Keeps this object alive when a new scene loads.
        DontDestroyOnLoad(this);

        tr = GetComponent<Transform>();

        for (int i = 0; i < audioSource.Length; i++)
            audioSource[i] = tr.Find("AudioSource" + i).GetComponent<AudioSource>();
    }

    /// <summary>
    /// Replaces whatever the ambience source was playing with a random clip. The integer
    /// Random.Range excludes its maximum, so the index runs from 0 to Length - 1, and an empty
    /// array makes the index fail.
    /// </summary>
    public void Ambience()
    {
        rand = Random.Range(0, ambience.Length);

        ambienceSource.clip = ambience[rand];
        ambienceSource.Play();
    }

    /// <summary>
    /// The scan starts at source 0, so low-numbered sources are reused first and the break plays
    /// the sound only once. The pitch varies between 0.8 and 1.2.
    /// </summary>
    public void Jump()
    {
        rand = Random.Range(0, jump.Length);

        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = jump[rand];
                audioSource[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// Same pool search as Jump, drawing from the swoosh clips.
    /// </summary>
    public void Swoosh()
    {
        rand = Random.Range(0, swoosh.Length);

        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = swoosh[rand];
                audioSource[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// Same pool search and random pitch, drawing from the flesh-hit clips.
    /// </summary>
    public void HitFlesh()
    {
        rand = Random.Range(0, hitFlesh.Length);

        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = hitFlesh[rand];
                audioSource[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// Plays one fixed clip but still varies the pitch between 0.8 and 1.2.
    /// </summary>
    public void HitCritical()
    {
        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = hitCrit;
                audioSource[i].Play();
                break;
            }
        }
    }

    public void HitWhiff()
    {
        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = hitWhiff;
                audioSource[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// Same pool search, drawing from the wood-hit clips.
    /// </summary>
    public void HitWood()
    {
        rand = Random.Range(0, hitWood.Length);

        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = hitWood[rand];
                audioSource[i].Play();
                break;
            }
        }
    }

    public void HitMetal()
    {
        rand = Random.Range(0, hitMetal.Length);

        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = hitMetal[rand];
                audioSource[i].Play();
                break;
            }
        }
    }

    public void HitPunch()
    {
        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = hitPunch;
                audioSource[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// Same pool search, drawing from the death-grunt clips.
    /// </summary>
    public void DeathGrunt()
    {
        rand = Random.Range(0, deathGrunt.Length);

        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = deathGrunt[rand];
                audioSource[i].Play();
                break;
            }
        }
    }

    public void WoodBreak()
    {
        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = Random.Range(0.8f, 1.2f);
                audioSource[i].clip = woodBreak;
                audioSource[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// The caller picks the clip index, which is not range-checked. The pitch is reset to 1 because
    /// a pooled source may still carry a random pitch from an earlier effect.
    /// </summary>
    public void LandOnGround(int s)
    {
        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = 1f;
                audioSource[i].clip = landOnGround[s];
                audioSource[i].Play();
                break;
            }
        }
    }

    public void TitleSound(int s)
    {
        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = 1f;
                audioSource[i].clip = titleSound[s];
                audioSource[i].Play();
                break;
            }
        }
    }

    /// <summary>
    /// s is expected to be a UISfx value cast to int.
    /// </summary>
    public void UISound(int s)
    {
        for (int i = 0; i < audioSource.Length; i++)
        {
            if (!audioSource[i].isPlaying)
            {
                audioSource[i].pitch = 1f;
                audioSource[i].clip = uiSound[s];
                audioSource[i].Play();
                break;
            }
        }
    }
}
