/*
 * Plays music and sound effects on two channels, UI and world, each with a looping BGM source and
 * a one-shot effect source. Awake calls init, which builds the four AudioSources on child objects.
 * loadInfo must then supply the two AudioListeners before any play method runs, because each play
 * call moves its source to the matching listener's position. Clips are found by name through
 * loadAudioClip, which checks the vAudioContain cache first and otherwise searches AssetsMgr
 * folders in a fixed order. Stop, enable and clear methods act on the same four sources.
 */
using UnityEngine;
using XN;
using sg;

public class SoundMgr : SingletonObject<SoundMgr>
{
    /// <summary>
    /// Null until loadInfo runs; the UI play methods read its transform.
    /// </summary>
    private AudioListener   vUIAudioListener;
    /// <summary>
    /// Null until loadInfo runs; the world play methods read its transform.
    /// </summary>
    private AudioListener   vWorldAudioListener;
    private AudioSource     vUIAudioSource;
    private AudioSource     vWorldAudioSource;
    private AudioSource     vUIAudioSourceBGM;
    private AudioSource     vWorldAudioSourceBGM;
    /// <summary>
    /// Clip cache keyed by the name the caller asked for, not by the folder the clip came from, so
    /// two folders holding the same name share one entry.
    /// </summary>
    private Map<string,AudioClip> vAudioContain = new Map<string, AudioClip>();
    public SoundMgr()
    {
        
    }
    public virtual void Awake()
    {
        // The sources exist only after this runs, so every play, stop and enable method depends on
        // Awake having run first.
        this.init();
    }
    public virtual void OnDestroy()
    {

    }
    public virtual void Start()
    {
    }
    public virtual void Update()
    {

    }
    public virtual void LateUpdate()
    {

    }
    public virtual void OnEnable()
    {

    }
    public virtual void OnDisable()
    {
    }
    public override void OnApplicationFocus(bool _FocusStatus)
    {
        base.OnApplicationFocus(_FocusStatus);
    }
    public override void OnApplicationPause(bool _PauseStatus)
    {
        base.OnApplicationPause(_PauseStatus);
    }
    public override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }
    private void init()
    {
        // Each source sits on its own child object, so the two channels and the BGM and effect
        // roles can be positioned, stopped and disabled separately.
        GameObject pUIEffectSound = new GameObject();
        pUIEffectSound.name = "ui_audio_effect";
        pUIEffectSound.transform.parent = this.transform;
        vUIAudioSource = pUIEffectSound.AddComponent<AudioSource>();

        GameObject pUIBgmSound = new GameObject();
        pUIBgmSound.name = "ui_audio_bgm";
        pUIBgmSound.transform.parent = this.transform;
        vUIAudioSourceBGM = pUIBgmSound.AddComponent<AudioSource>();

        GameObject pWorldEffectSound = new GameObject();
        pWorldEffectSound.name = "world_audio_effect";
        pWorldEffectSound.transform.parent = this.transform;
        vWorldAudioSource = pWorldEffectSound.AddComponent<AudioSource>();

        GameObject pWorldBgmSound = new GameObject();
        pWorldBgmSound.name = "world_audio_bgm";
        pWorldBgmSound.transform.parent = this.transform;
        vWorldAudioSourceBGM = pWorldBgmSound.AddComponent<AudioSource>();


        //初始化位置
        global::sFunction.initTansform(this.transform);
      
        global::sFunction.initTansform(vUIAudioSource.transform);
        global::sFunction.initTansform(vWorldAudioSource.transform);
        global::sFunction.initTansform(vUIAudioSourceBGM.transform);
        global::sFunction.initTansform(vWorldAudioSourceBGM.transform);
    }

    /// <summary>
    /// Drops the listener and source references but leaves the clip cache untouched.
    /// </summary>
    private void                destroy()
    {
        vUIAudioListener                                          = null; 
        vWorldAudioListener                                       = null; 
        vUIAudioSource                                            = null; 
        vWorldAudioSource                                         = null; 
        vUIAudioSourceBGM                                         = null; 
        vWorldAudioSourceBGM                                      = null; 
    }
    /**
     * 把该音源存入音频池
     * @clip    音源
     * */
    public void pushAudioClip(string _clipName,AudioClip _audioClip)
    {
        // Callers can preload a clip under any name; a later loadAudioClip with that name returns
        // it without a folder search.
        this.vAudioContain.push(_clipName,_audioClip);
    }
    public AudioClip loadAudioClip(string _audioclip)
    {
        // A null result from the cache starts the folder search below.
        AudioClip pAudioclip = vAudioContain.get(_audioclip);
        if(null==pAudioclip)
        {
            //sounds->sounds/bgm
            pAudioclip =XN.SingletonObject<AssetsMgr>.instance.loadPrefabResouce<AudioClip>("sounds",string.Empty,_audioclip);
            if (null!= pAudioclip)
            {
                this.vAudioContain.push(_audioclip, pAudioclip);
                // The clip is cached before the name is handed to eraseAssets, so this class keeps
                // its own reference.
                XN.SingletonObject<AssetsMgr>.instance.eraseAssets(string.Empty, _audioclip);
            }
            else 
            if (null == pAudioclip)
            {
                pAudioclip =XN.SingletonObject<AssetsMgr>.instance.loadPrefabResouce<AudioClip>("sounds/bgm",string.Empty,_audioclip);
                if (null!= pAudioclip)
                {
                    this.vAudioContain.push(_audioclip, pAudioclip);
                    XN.SingletonObject<AssetsMgr>.instance.eraseAssets(string.Empty, _audioclip);
                }
                else
                    if (null == pAudioclip)
                    {
                        pAudioclip =XN.SingletonObject<AssetsMgr>.instance.loadPrefabResouce<AudioClip>("sounds/sound",string.Empty,_audioclip);
                        if (null != pAudioclip)
                        {
                            this.vAudioContain.push(_audioclip, pAudioclip);
                            XN.SingletonObject<AssetsMgr>.instance.eraseAssets(string.Empty, _audioclip);
                        }
                        if (null == pAudioclip)
                        {
                            pAudioclip = XN.SingletonObject<AssetsMgr>.instance.loadPrefabResouce<AudioClip>("sounds/ui", string.Empty, _audioclip);
                            if (null != pAudioclip)
                            {
                                this.vAudioContain.push(_audioclip, pAudioclip);
                                XN.SingletonObject<AssetsMgr>.instance.eraseAssets(string.Empty, _audioclip);
                            }
                        }
                        if (null == pAudioclip)
                        {
                            pAudioclip = XN.SingletonObject<AssetsMgr>.instance.loadPrefabResouce<AudioClip>(string.Empty, "GS0", _audioclip);
                            if (null != pAudioclip)
                            {
                                this.vAudioContain.push(_audioclip, pAudioclip);
                                XN.SingletonObject<AssetsMgr>.instance.eraseAssets(string.Empty, _audioclip);
                            }
                        }

                    }
            }
        }

        // Logs an error and returns null; the play methods still assign or play that null result.
        if (null == pAudioclip)
        {
            Debug.LogError("sound load failed = " + _audioclip);
        }

        return pAudioclip;
    }
    /**
     * 移除该名字的音源
     */     
    public void removeAudioClip(string _audioclip)
    {
        // Only the cache entry is dropped; a source already holding the clip keeps it.
        this.vAudioContain.remove(_audioclip);
    }
    /**
     * 设置UI和世界的音频监听
     * */     
    public void loadInfo(AudioListener _UIAudio, AudioListener _WorldAudio)
    {
        // Either argument may be swapped at any time; later play calls read the current value.
        this.vUIAudioListener       = _UIAudio;
        this.vWorldAudioListener    = _WorldAudio;
    }

    public void playBGMFromUI(string _clip) 
    {
        // The position is copied once per call, so the source does not follow a listener that
        // moves later.
        vUIAudioSourceBGM.transform.position= vUIAudioListener.transform.position;
        // Looping plus assigning .clip means a new call replaces the current track instead of
        // layering over it.
        vUIAudioSourceBGM.loop              = true;
        vUIAudioSourceBGM.clip              = this.loadAudioClip(_clip);
        vUIAudioSourceBGM.Play();
    }

    public void playBGMFromWorld(string _clip) 
    {
        vWorldAudioSourceBGM.transform.position = vWorldAudioListener.transform.position;
        vWorldAudioSourceBGM.loop               = true;
        vWorldAudioSourceBGM.clip               = this.loadAudioClip(_clip);
        vWorldAudioSourceBGM.Play();
    }

    public void playEffectFromUI(string _clip) 
    {
        vUIAudioSource.transform.position = vUIAudioListener.transform.position;
        // PlayOneShot does not replace .clip, so repeated effects can overlap on this one source
        // until stopEffectFromUI stops them all.
        vUIAudioSource.loop               = false;
        vUIAudioSource.PlayOneShot(this.loadAudioClip(_clip));
    }

    public void playEffectFromWorld(string _clip) 
    {
        vWorldAudioSource.transform.position = vWorldAudioListener.transform.position;
        vWorldAudioSource.loop               = false;
        // World effects share one source, so stopEffectFromWorld cuts every overlapping world
        // effect at once.
        vWorldAudioSource.PlayOneShot(this.loadAudioClip(_clip));
    }

    public void stopBGMFromUI() 
    {
        vUIAudioSourceBGM.Stop();
    }

    public void stopBGMFromWorld() 
    {
        vWorldAudioSourceBGM.Stop();
    }

    public void stopEffectFromUI() 
    {
        vUIAudioSource.Stop();
    }

    public void stopEffectFromWorld() 
    {
        vWorldAudioSource.Stop();
    }

    public void stopAll()
    {
        this.stopBGMFromUI();
        this.stopBGMFromWorld();
        this.stopEffectFromUI();
        this.stopEffectFromWorld();
        // Clearing the clips after stopping leaves the BGM sources with nothing to resume if Play
        // is called without a new clip.
        vWorldAudioSource.clip      = null;
        vWorldAudioSourceBGM.clip   = null;
        vUIAudioSource.clip         = null;
        vUIAudioSourceBGM.clip      = null;
    }
    public void readyAll()
    {
        // Each cached clip is started as a one-shot on the world effect source and stopped at
        // once, in the cache's value order.
        foreach (AudioClip pValue in this.vAudioContain.vValues)
        {
            vWorldAudioSource.PlayOneShot(pValue);
            vWorldAudioSource.Stop();
        }
    }

    public void enableWorldBGM(bool _value)
    {
        // A disabled AudioSource does not play, so later playBGMFromWorld calls set the clip but
        // stay silent until this is set back to true.
        vWorldAudioSourceBGM.enabled = _value;
    }
    public void enableUIBGM(bool _value)
    {
        vUIAudioSourceBGM.enabled = _value;
    }
    public void enableWorldEffect(bool _value) 
    {
        vWorldAudioSource.enabled = _value;
    }
    public void enableUIEffect(bool _value)
    {
        // This disables the UI effect source, so playEffectFromUI calls make no sound until it is
        // set back to true.
        vUIAudioSource.enabled = _value;
    }
}
