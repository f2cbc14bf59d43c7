/*
 * Keeps one audio object alive across scenes that plays named clips on a small pool of effect
 * sources plus one background source. The first instance to start builds the sources, fills the
 * clip bank for the current scene, reads the sfx and sound flags from PlayerPrefs, and then
 * survives scene loads. Any later instance destroys its own game object instead. After each scene
 * load the surviving instance rebuilds the bank, so only names added for that scene can be played.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SC_AudioManager : MonoBehaviour
{    
    bool shouldCallOnLevelWasLoaded;
    /// <summary>
    /// Static so a duplicate created by a later scene sees that a manager already exists.
    /// </summary>
    private static bool isInstantiate;

    private static Dictionary<string, AudioClip> soundBank;
    public static List<AudioSource> audioSources;
    public static AudioSource backgroundAudioSource;
    /// <summary>
    /// Read once in Init; more effects than this playing at once are not heard.
    /// </summary>
    public int audioSourceAmount = 5;
    /// <summary>
    /// Checked after each playthrough of the background clip to decide whether to start it again.
    /// </summary>
    public bool shouldRepeat;

	void OnEnable ()
	{
	}

    void OnDisable()
    {
    }
	// Use this for initialization
    void Start()
	{
        if(!isInstantiate)
        {
            Init();
            isInstantiate = true;
            shouldCallOnLevelWasLoaded = true;
            DontDestroyOnLoad(this);
        }
        else
        { 
             DestroyObject(this.gameObject);
        }
	}
  
    // Update is called once per frame
    void Update ()
	{
	
	}

    public void OnLevelWasLoaded()
    {
        // Only the instance that ran Init has this set, so a duplicate being destroyed does not
        // rebuild the shared bank.
        if(shouldCallOnLevelWasLoaded)
        {
            InstantiateBankSound();
        }
    }

    public static bool sfx = true;
    public static bool sound = true;

    public void InstantiateBankSound()
    {
        // Replaced rather than cleared, so clips from the previous scene are dropped; a scene with
        // no case leaves the bank empty.
        soundBank = new Dictionary<string, AudioClip>();
        switch (Application.loadedLevelName)
        {
            case "Scene_FourInALine":
                InstantiateMenuBankSound();
                break;
        }
    }
	// Use this for initialization	
	public void Init ()
	{
        
        backgroundAudioSource = gameObject.AddComponent<AudioSource>();

        audioSources = new List<AudioSource>();		
		for (int i=0; i < audioSourceAmount; i++)
		{
			audioSources.Add(gameObject.AddComponent<AudioSource>() as AudioSource);
		}

		InstantiateBankSound();		
        GetSfx();
        GetSound();
	}

    public void InstantiateMenuBankSound()
    {
        soundBank.Add("Click", Resources.Load("Sounds/Click") as AudioClip); 
        soundBank.Add("CoinFall", Resources.Load("Sounds/CoinFall") as AudioClip);
        soundBank.Add("Win", Resources.Load("Sounds/Win") as AudioClip);
        soundBank.Add("Lose", Resources.Load("Sounds/Lose") as AudioClip);
        soundBank.Add("Chat", Resources.Load("Sounds/Chat") as AudioClip);
    }

    public void PlaySoundEffect(string _SoundtoPlay)
    {
        // Uses the first idle source; if all five default sources are busy, the effect is skipped.
        foreach (AudioSource AS  in audioSources)
        { 
            if (AS.isPlaying == false)
            {
                Debug.Log("Audio SC play : " + AS.name);            
                // A name missing from the bank throws KeyNotFoundException.
                AS.clip = soundBank[_SoundtoPlay];				
                AS.volume = 1.0f;
                AS.Play();
                break;
            }			
        }
    }
  
    public void PlayBackgroundSound(string _SoundtoPlay)
    {
        // Ends the chain of the track played before, so only the new one repeats.
        StopAllCoroutines();
        StartCoroutine(PlayPlayBackgroundSoundEnumerator(_SoundtoPlay));    
    }

    public IEnumerator PlayPlayBackgroundSoundEnumerator(string _SoundtoPlay)
    {        
        backgroundAudioSource.clip = soundBank[_SoundtoPlay];
        backgroundAudioSource.Play();
      
        // Waits exactly one clip length, then starts a new coroutine that replays the same clip.
        yield return new WaitForSeconds(backgroundAudioSource.clip.length);//watting for the current sound for end,,, now you can repeat it 
        
        if(shouldRepeat)
            StartCoroutine(PlayPlayBackgroundSoundEnumerator(_SoundtoPlay));  
    }

    public  void SetSound(bool _IsActive)
    {
        sound = _IsActive;
        // bool.ToString writes "True" or "False", which GetSound compares against.
        PlayerPrefs.SetString("Sound", _IsActive.ToString());
    }

    public void GetSound()
    {
        // Any value other than "False", including nothing stored yet, turns sound on.
        if (PlayerPrefs.GetString("Sound") == "False")
        {
            sound = false;
        }
        else
            sound = true;
    }

    public  void SetSfx(bool _IsActive)
    {
        sfx = _IsActive;
        PlayerPrefs.SetString("Sfx", _IsActive.ToString());
    }

    public void GetSfx()
    {
        if (PlayerPrefs.GetString("Sfx") == "False")
        {
            sfx = false;
        }
        else
            sfx = true;
    }

}
