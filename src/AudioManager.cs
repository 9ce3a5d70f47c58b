/*
 * Plays game audio through a pool of AudioSource objects built once per instance: 18 ordinary
 * effect slots, 4 reserve slots for forced effects, and one source each for voice, background
 * music and ambient sound. Callers name clips by string; PlayClip(string) loads each name from
 * Resources once, caches it in Clips and hands off to PlayClip(AudioClip), which picks a source by
 * AudioType. The string-based query, stop, pause and resume methods only see names already cached
 * this way. Effect loudness is a per-slot level times a global factor, and the on/off settings
 * work by setting that factor.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class AudioManager : MonoBehaviour {

	/// <summary>
	/// Size of the ordinary effect pool; SfxSources, SfxVolumes and isPause all have this length
	/// and share one index.
	/// </summary>
	public const int SourceNumber = 18;                                                                     // 喇叭数量
	/// <summary>
	/// Reserve sources, used only when PlayClip is called with force and every ordinary slot is
	/// busy.
	/// </summary>
	public const int ImportantSourceNumber = 4;
    public enum AudioType { sfx, vfx, envm, bg } 															// 音频类型

	private AudioSource[] SfxSources;                                                               		// 音效们
	/// <summary>
	/// Level asked for by the last PlayClip on each slot, kept so the global sfxVolume can be
	/// reapplied as a product. Example: a slot played at 0.6 sounds at 0.6 with sfxVolume 1 and at
	/// 0.3 with sfxVolume 0.5.
	/// </summary>
	private float[] SfxVolumes;																				// 音效给定的音量
	private AudioSource[] SfxSourcesImportant;                                                        		// 重要音效
	private AudioSource VfxSource;                                                                  		// 配音
	private AudioSource MusicSource;                                                                		// 背景音乐
	private AudioSource EnvmSource;                                                                  		// 环境音

	private Dictionary<string, AudioClip> Clips = new Dictionary<string,AudioClip>();               // AudioClip的存放地
	/// <summary>
	/// Per-slot flag set by PauseOneClip and OnPause; PlayClip treats a flagged slot as busy so its
	/// paused clip is not overwritten, and the resume methods replay only flagged slots.
	/// </summary>
	private bool[] isPause;

	private static AudioManager _instance = null;
	public static AudioManager Instance {
		get {
			if (_instance == null) {
				GameObject go = new GameObject ("__AudioManager");
				// Enabling it makes it the instance, which builds the sources.
				_instance = go.AddComponent < AudioManager > ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Registers inst unless a different instance already holds the slot, so while one instance
	/// exists a second one is rejected.
	/// </summary>
	private static bool SetInstance(AudioManager inst) {
		if ((_instance != null) && (_instance != inst)) {
			return false;
		}
		_instance = inst;
		return true;
	}

	void OnEnable() {
		// A rejected duplicate removes only its own component at once; its GameObject stays.
		if ( SetInstance ( this ) == false ) {
			Debug.LogWarning("Same Instance :" + name);
			DestroyImmediate ( this );
			return;
		}
		// The instance builds its sources once, whether made by Instance or placed in a scene.
		if (SfxSources == null) {
			LoadAudioSource ();
		}
	}

	/// <summary>
	/// 加载喇叭
	/// </summary>
	void LoadAudioSource() {                                                                          
		// Template object that every source is cloned from; it is destroyed once the clones exist.
		GameObject ResTmp = new GameObject("audioSource");                                         
		AudioSource sourceTmp = ResTmp.AddComponent<AudioSource>();
		sourceTmp.playOnAwake = false;
		// Each clone is its own root object named after the template plus a suffix; 18 + 4 + 3 =
		// 25 sources in all.
		SfxSources = new AudioSource[SourceNumber];                                                     
		SfxVolumes = new float[SourceNumber];
		isPause = new bool[SourceNumber];
		// 生成音效喇叭
		for (int i=0; i<SfxSources.Length; ++i) {                                                       
			GameObject NewGameObject = (GameObject)Instantiate (ResTmp);
			isPause [i] = false;
			NewGameObject.name += "_sfx";
			SfxVolumes[i] = 1.0f;                                                                       
			SfxSources [i] = NewGameObject.GetComponent<AudioSource> (); 
		}
		// 生成重要音效
		SfxSourcesImportant = new AudioSource[ImportantSourceNumber];
		for (int i=0; i<SfxSourcesImportant.Length; ++i) {
			GameObject NewGameObject = (GameObject)Instantiate (ResTmp);
			NewGameObject.name += "_sfx";
			SfxSourcesImportant [i] = NewGameObject.GetComponent<AudioSource> ();
		}
		// 生成配音
		GameObject insVfx = (GameObject)Instantiate (ResTmp);
		insVfx.name += "_vfx";
		VfxSource = insVfx.GetComponent<AudioSource> ();
		// 背景音
		GameObject insMusic = (GameObject)Instantiate (ResTmp);
		insMusic.name += "_bg";
		MusicSource = insMusic.GetComponent<AudioSource> () ?? insMusic.AddComponent<AudioSource> ();
		// 环境音
		GameObject insEnvm = (GameObject)Instantiate(ResTmp);
		insEnvm.name += "_envm";
		EnvmSource = insEnvm.GetComponent<AudioSource>();
		Destroy (ResTmp);

		// These go through the property setters, which write into the sources, so every source
		// must exist by now. On a fresh instance musicVolumeIns is 0, so music stays at volume 0
		// until PlayClip with AudioType.bg sets it.
		envmVolume = musicVolume = sfxVolume = 1.0f;
        
		// The saved settings then override the 1.0 defaults; switching music or effects off sets
		// their global factor to 0.
		SetMusicOn ( Setting.BgmOn );
		SetSfxOn ( Setting.SfxOn );
	}

	/// <summary>
	/// 设置开火枪音效为循环播放一次
	/// </summary>
	public void SetFireGunAudioLoopToOnce(string audioName) {
        if (!Clips.ContainsKey(audioName)) {
			return;
		}
		// Clearing loop lets every effect slot holding this clip finish its current pass and then
		// stop instead of cutting it off.
		for (int i = 0; i < SfxSources.Length; ++i) {
			if (SfxSources[i] != null && SfxSources[i].clip == Clips[audioName]) {
				SfxSources[i].loop = false;
			}
		}
	}

	/// <summary>
	/// 暂停音效 针对单个
	/// </summary>
	public void PauseOneClip(string audioName) {
		if (!Clips.ContainsKey(audioName)) {
			return;
		}
		for (int i = 0; i < SfxSources.Length; ++i) {
			// Only slots actually playing are flagged, so a finished slot holding the same clip is
			// not brought back by ResumeOneClip.
			if (SfxSources[i] != null && SfxSources[i].clip == Clips[audioName] && SfxSources[i].isPlaying == true) {
				isPause[i] = true;
				SfxSources[i].Pause ();
			}
		}
	}

	public void ResumeOneClip(string audioName) {
		if (!Clips.ContainsKey(audioName)) {
			return;
		}
		for (int i = 0; i < SfxSources.Length; ++i) {
			// Flags set by OnPause are also cleared here when the slot holds this clip.
			if (isPause[i] == true && SfxSources[i].clip == Clips[audioName]) {
				isPause[i] = false;
				SfxSources[i].Play ();
			}
		}
	}

	// 暂停所有
	public void OnPause() {                                                                                     
		for (int i = 0; i < SfxSources.Length; ++i) {
			if (SfxSources[i] != null) {
				// Looping slots are included even when not playing at that moment, so a loop is
				// started again on resume.
				if (SfxSources[i].isPlaying == true || SfxSources[i].loop == true) {
					isPause[i] = true;
					// The slot stays flagged while inactive, which keeps PlayClip from reusing it.
					SfxSources[i].gameObject.SetActive(false);
				}
			}
		}
	}
	
	// 恢复播放所有
	public void OnResume() { 
		for (int i = 0; i < SfxSources.Length; ++i) {
			if (isPause[i] == true) {
				isPause[i] = false;
				// Reactivating does not play a source (playOnAwake is off), so it is played again.
				SfxSources[i].gameObject.SetActive(true);
				SfxSources[i].Play ();
			}
		}
	}
    /// <summary>
	/// 通过声音名播放声音
    /// <param name="clipName">播放的声音索引</param>
    /// <param name="sourceType">播放类型</param>
    /// <param name="bLoop">是否重复播放</param>
    /// <param name="volume">声音大小(0-1)，播放背景音会改变背景音大小</param>
	/// <param name="force">是否强制播放声音,会压掉其他所有声音</param>
    /// </summary>
	public bool PlayClip(string clipName, AudioType sourceType = AudioType.sfx, bool bLoop = false, float volume = 1.0f, bool force = false) {
        // A failed load is cached as null too, so a missing name is not looked up in Resources
        // again and keeps returning false.
        if (!Clips.ContainsKey(clipName)) {                                                             // 没有该声音则创建
            AudioClip clipTmp = Resources.Load("Audios/" + clipName) as AudioClip;               // 创建声音
            Clips.Add(clipName, clipTmp);                                                               // 添加到字典中
        }
		if (Clips [clipName] == null) { 
			return false;
		} else {
			return PlayClip(Clips[clipName], sourceType, bLoop, volume, force);
		}
    }

	/// <summary>
	/// Any name never passed to PlayClip(string) gives false, as it is not in the cache.
	/// </summary>
	public bool IsPlaying(string clipName, AudioType sourceType) {
		if (!Clips.ContainsKey(clipName)) {
			return false;
		}
		return IsPlaying(Clips[clipName], sourceType);
	}

	public void StopAllSfx() {
		for (int i = 0; i < SfxSources.Length; ++i) {
			if(SfxSources[i] == null) {
				continue;
			}
			if (SfxSources [i].clip != null && SfxSources [i].isPlaying) {
				SfxSources [i].Stop ();
			}
		}	
	}

	public bool StopClip(string clipName) {
		if (!Clips.ContainsKey(clipName)) {
			return false;
		}
		// Null here means the name failed to load or the clip object was destroyed; both give
		// false.
		if (Clips[clipName] == null) {
			Debug.LogWarning("cant find clip, the object may be destroyed.");
			return false;
		}
		return StopClip (Clips[clipName]);
	}

	/// <summary>
	/// 播放声音
	/// </summary>
	public bool PlayClip(AudioClip clip, AudioType sourceType, bool bLoop, float volume = 1.0f, bool force = false) {   
        // Returns true when a source took the clip; false when no effect slot was free or the
        // voice source was busy.
        switch (sourceType) { 
		case AudioType.sfx:
		{
			bool bPlay = false;
			// 分配给空机器
			for (int i = 0; i < SfxSources.Length; i++) {                                  		
				if (SfxSources [i] == null) {
					continue;
				}
				// A slot is free when it holds no clip, or its clip is neither playing nor paused.
				// Scanning starts at index 0, so the lowest free slot is taken.
				if (SfxSources [i].clip != null && (SfxSources[i].isPlaying || isPause[i] == true)) {
					continue;
				}										
				SfxSources [i].loop = bLoop;
				SfxSources [i].clip = clip;
				SfxVolumes[i] = volume;
				// The audible level is the requested level times the global factor; with effects
				// off that factor is 0, so a clip started then stays silent until SetSfxOn(true).
				SfxSources[i].volume = volume * sfxVolume;
				SfxSources[i].Play();
				bPlay = true;
				return true;
			}
            // Reached only when all 18 slots are taken. Reserve slots ignore isPause and are not
            // given the requested volume; their level comes only from sfxVolume and SetSfxOn.
            // Without force the clip is dropped and false returned.
            if (!bPlay && force) {
                for (int i = 0; i < SfxSourcesImportant.Length; i++) {                                  		
					if (SfxSourcesImportant [i] == null) {
						continue;
					}
					if (SfxSourcesImportant [i].clip != null && SfxSourcesImportant[i].isPlaying) {
						continue;
					}										
					SfxSourcesImportant[i].loop = bLoop;
					SfxSourcesImportant[i].clip = clip;
					SfxSourcesImportant[i].Play();
					bPlay = true;
					return true;
                }
            }
			break;
		}
        case AudioType.vfx:
            {
                if (VfxSource != null && !VfxSource.isPlaying)
                {
                    VfxSource.loop = bLoop;
                    VfxSource.clip = clip;
                    VfxSource.Play();
                    return true;
                }
                // The voice source is busy: the clip is dropped.
                return false;
            }
        case AudioType.bg:
            {
                // The music restarts only when stopped or when a different clip is asked for; the
                // same clip already playing is left as is, volume included, and true is still
                // returned. Example: volume 0.5 with music on sets musicVolumeIns to 0.5 and plays
                // at 1 × 0.5.
                if ((MusicSource != null && !MusicSource.isPlaying) || MusicSource.clip != clip) {
                    MusicSource.loop = bLoop;
                    MusicSource.clip = clip;
					musicVolumeIns = volume;
					MusicSource.volume = MusicVolume * volume;
                    MusicSource.Play();
                }
                return true;
            }
        case AudioType.envm:
            {
                // Same restart rule as music, but the ambient volume is left to envmVolume and
                // SetEnvmOn.
                if ((EnvmSource != null && !EnvmSource.isPlaying) || EnvmSource.clip != clip) {
                    EnvmSource.loop = bLoop;
                    EnvmSource.clip = clip;
                    EnvmSource.Play();
                }
                return true;
            }
		}
		return false;
	}

	/// <summary>
	/// For sfx both pools are searched; for the single sources, one holding another clip gives
	/// false.
	/// </summary>
	public bool IsPlaying(AudioClip clip, AudioType sourceType) {
		switch (sourceType) { 
		case AudioType.sfx:
		{
			for (int i = 0; i < SfxSources.Length; i++) {                                  		
				if (SfxSources [i] != null && SfxSources [i].clip == clip && SfxSources [i].isPlaying) {
					return true;
				}
			}
			for (int i = 0; i < SfxSourcesImportant.Length; i++) {                                  		
				if (SfxSourcesImportant[i] != null && SfxSourcesImportant [i].clip == clip && SfxSourcesImportant[i].isPlaying) {
					return true;
				}
			}
			break;
		}
		case AudioType.vfx:
		{
			if (VfxSource.clip == clip) {
				return VfxSource.isPlaying;
			}
			break;
		}
		case AudioType.envm:
		{
			if ( EnvmSource.clip == clip) {
				return EnvmSource.isPlaying;
			}
			break;
		}
		case AudioType.bg:
		{
			if (MusicSource.clip == clip) {
				return MusicSource.isPlaying;
			}
			break;
		}
		}
		return false;
	}

	/// <summary>
	/// Sources are checked in this order and only the first playing match is stopped; other sources
	/// playing the same clip go on, so each call stops one.
	/// </summary>
	public bool StopClip(AudioClip clip) {
		if (MusicSource != null && MusicSource.clip != null && MusicSource.clip.Equals(clip) && MusicSource.isPlaying) {
			MusicSource.Stop();
			return true;
		}
		
		if (EnvmSource != null && EnvmSource.clip != null && EnvmSource.clip.Equals(clip) && EnvmSource.isPlaying) {
			EnvmSource.Stop();
			return true;
		}
		
		if (VfxSource != null && VfxSource.clip != null && VfxSource.clip.Equals(clip) && VfxSource.isPlaying) {
			VfxSource.Stop ();
			return true;
		}
        for (int i = 0; i < SfxSources.Length; ++i) {
            if (SfxSources[i] != null && SfxSources[i].clip != null && SfxSources[i].clip.Equals(clip) && SfxSources[i].isPlaying) {
                SfxSources[i].Stop ();
				return true;
            }
        }
		for (int i = 0; i < SfxSourcesImportant.Length; ++i) {
            if (SfxSourcesImportant[i] != null && SfxSourcesImportant[i].clip != null && SfxSourcesImportant[i].clip.Equals(clip) && SfxSourcesImportant[i].isPlaying) {
                SfxSourcesImportant[i].Stop ();
				return true;
            }
        } 
		return false;
	}

	/// <summary>
	/// 清除
	/// </summary>
	public void ClearClip() {
        // Destroys every source object and the clip cache, then rebuilds a fresh pool, which
        // resets per-slot levels to 1 and reapplies the saved on/off settings; musicVolumeIns
        // keeps its last value.
        if (MusicSource != null) {
            if (MusicSource.clip != null) {
				MusicSource.Stop ();
            }
            MusicSource.transform.parent = null;
            Destroy(MusicSource.gameObject);
        }
        if (EnvmSource != null) {
            if (EnvmSource.clip != null) {
                EnvmSource.Stop();
            }
            EnvmSource.transform.parent = null;
            Destroy(EnvmSource.gameObject);
        }
        if (VfxSource != null) {
            if (VfxSource.clip != null) {
				VfxSource.Stop ();
            }
            VfxSource.transform.parent = null;
            Destroy(VfxSource.gameObject);
        }

		if (SfxSources != null) {
			for (int i = 0; i < SfxSources.Length; ++i) {
				if(SfxSources[i] == null) {
					continue;
				}
				if ( SfxSources [i].clip != null) {
					SfxSources [i].Stop ();
				}
				SfxSources [i].transform.parent = null;
				Destroy (SfxSources [i].gameObject);
			}
		}
		if (SfxSourcesImportant != null) {
			for (int i = 0; i < SfxSourcesImportant.Length; ++i) {
				if(SfxSourcesImportant[i] == null) {
					continue;
				}
				if ( SfxSourcesImportant[i].clip != null) {
					SfxSourcesImportant[i].Stop ();
				}
				SfxSourcesImportant[i].transform.parent = null;
				Destroy (SfxSourcesImportant[i].gameObject);
			}
		}



		// With the cache empty, every name is loaded from Resources again on its next PlayClip.
		Clips.Clear();

		LoadAudioSource ();
    }

    private float EnvmVolume;
    public float envmVolume {
        get { return EnvmVolume; }
        set {
            EnvmVolume = value;
            EnvmSource.volume = EnvmVolume;
        }
    }

    private float MusicVolume;
    public float musicVolume { 
        get {
            return MusicVolume;
        }       
        set {
            // This is the global on/off factor, multiplied by the per-track volume.
            MusicVolume = value; MusicSource.volume = MusicVolume * musicVolumeIns;                                               
        }
    }

	/// <summary>
	/// Off zeroes only the source and keeps envmVolume, so on restores the earlier level. Example:
	/// envmVolume 0.7, off gives 0, on gives 0.7 again.
	/// </summary>
	public void SetEnvmOn(bool on) {
		if (!on) {
			EnvmSource.volume = 0;
		} else {
			EnvmSource.volume = envmVolume;
		}
	}
	
	/// <summary>
	/// Per-track music level from the last PlayClip with AudioType.bg; the musicVolume setter
	/// multiplies it by the on/off factor.
	/// </summary>
	float musicVolumeIns;
	/// <summary>
	/// Example: after a bg clip at 0.5, off gives 0 × 0.5 = 0 and on gives 1 × 0.5 = 0.5.
	/// </summary>
	public void SetMusicOn(bool on) {
		if (!on) {
			musicVolume = 0;
		} else {
			musicVolume = 1.0f;
		}
	}

    private float SfxVolume;
    public float sfxVolume
    {
        get { return SfxVolume; }
        set {
            // Ordinary slots get the factor times their own level; reserve and voice sources take
            // the factor directly.
            SfxVolume = value;
            for (int i = 0; i < SfxSources.Length; ++i)
            {
                SfxSources[i].volume = SfxVolume * SfxVolumes[i];
            }
            for (int i = 0; i < SfxSourcesImportant.Length; ++i)
            {
                SfxSourcesImportant[i].volume = SfxVolume;
            }
            VfxSource.volume = SfxVolume;
        }
    }

	/// <summary>
	/// Off zeroes every effect and voice source and the factor but leaves SfxVolumes alone, so on
	/// can restore each slot's level; on sets the voice source back to 1.
	/// </summary>
	public void SetSfxOn(bool on) {
		if (!on) {
			for (int i = 0; i < SfxSources.Length; ++i)
			{
				SfxSources[i].volume = 0;
			}
			for (int i = 0; i < SfxSourcesImportant.Length; ++i)
			{
				SfxSourcesImportant[i].volume = 0;
			}
			VfxSource.volume = 0;
			SfxVolume = 0;
		} else {
            SfxVolume = 1.0f;
            for (int i = 0; i < SfxSources.Length; ++i)
            {
                SfxSources[i].volume = sfxVolume * SfxVolumes[i];
            }
            for (int i = 0; i < SfxSourcesImportant.Length; ++i)
            {
                SfxSourcesImportant[i].volume = sfxVolume;
            }          
            VfxSource.volume = 1;
        }
	}

    
}
