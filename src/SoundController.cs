/*
 * Plays background music and short effect clips through two child AudioSources named bg and but,
 * on one object that survives scene loads. Start finds both sources and loads a fixed set of clips
 * into a name-keyed dictionary. Four seconds later, Delay applies the player's saved music and
 * sound settings. The isMusic and isSound flags gate playback: BgSoundPlay and ButSoundPlay check
 * them, and the _IsMusic and _IsSound setters start or stop the matching source when the flag
 * changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

		public class SoundController : MonoBehaviour {

			/// <summary>
			/// Assigned in Awake and used by other scripts to reach this instance; a later
			/// SoundController's Awake would overwrite it.
			/// </summary>
			public static SoundController controller;
			/// <summary>
			/// Filled once in LoadSounds under each clip's asset name; BgSoundPlay and ButSoundPlay
			/// index it directly, so an unknown name throws KeyNotFoundException, while
			/// GetAudioClip returns null instead.
			/// </summary>
			private Dictionary<string, AudioClip> audioClipDic;

			private AudioSource bgSound;

			private AudioSource butSound;

			private Coroutine bgFade;

	
			/// <summary>
			/// Both flags stay true until Delay reads the saved settings.
			/// </summary>
			bool isMusic = true;
			bool isSound = true;


			void Awake()
			{
				controller = this;
				DontDestroyOnLoad(transform.gameObject);
			}


			void Start()
			{
				bgSound = transform.Find("bg").GetComponent<AudioSource>();
				butSound = transform.Find("but").GetComponent<AudioSource>();

				LoadSounds();

				// Until this runs four seconds after Start, music and sound count as on whatever
				// the player saved.
				Invoke("Delay",4);
			}
			void Delay()
			{
				// The saved settings use 1 for on; any other value turns the flag off.
				if(PlayerInfo.Info.GetPlayer().isMusic == 1)
				{
					_IsMusic = true;
					bgSound.Play();
				}
				else
				{
					_IsMusic = false;
				}
				if(PlayerInfo.Info.GetPlayer().isSound == 1)
				{
					_IsSound = true;
				}
				else
				{
					_IsSound = false;
				}

			}
			public bool _IsMusic{
				get{
					return isMusic;
				}
				// Unlike writing the field, this plays or stops bgSound at once, with whatever
				// clip it currently holds.
				set{
					isMusic = value;
					if(isMusic)
					{
						bgSound.Play();
					}
					else
					{
						bgSound.Stop();
					}
				}
			}
			public bool _IsSound{
				get{
					return isSound;
				}
				// Any change stops a clip already playing on butSound; later clips are held back
				// by ButSoundPlay checking the flag.
				set{
					isSound = value;
					butSound.Stop();
				}
			}

			void LoadSounds()
			{
				audioClipDic = new Dictionary<string, AudioClip>();
				// Resources.Load returns null for a missing asset, and the next line then throws
				// on sound.name.
				AudioClip sound = Resources.Load<AudioClip>("Sounds/inboss");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/ingame");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/inmenu");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/tgems");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/ttools");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/hit1");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/shot");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/theend");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/charge");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/reward");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/flying");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/end_tap");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/getreward");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/lvup");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/laser");
				audioClipDic[sound.name] = sound;

				sound = Resources.Load<AudioClip>("Sounds/shell");
				audioClipDic[sound.name] = sound;
				
				sound = Resources.Load<AudioClip>("Sounds/crash");
				audioClipDic[sound.name] = sound;

			}

			public void BgSoundPlay(string name)
			{
				// A request for the track already loaded does nothing, so it keeps playing instead
				// of restarting.
				if(bgSound.clip==null||!bgSound.clip.name.Equals(name))
				{
					bgSound.clip = audioClipDic[name];
					if(isMusic)
					{
						bgSound.Play();
						
						if(name=="inmenu")
						{
							// Menu music starts at 0.3 and rises 0.05 every 0.05 s, reaching full
							// volume after about 14 steps (0.7 s). A fade still running is stopped
							// first, so only one raises the volume.
							bgSound.volume = 0.3f;
							if(bgFade != null)
							{
								StopCoroutine(bgFade);
							}
							bgFade = StartCoroutine(AddBgValue(bgSound));
						}
					}
					else
					{
						// With music off the new clip is still assigned, so turning _IsMusic on
						// later plays it.
						bgSound.Stop();
					}
				}
			}
			public void StopBg()
			{
				bgSound.Stop();
			}
			/// <summary>
			/// WaitForSeconds follows Time.timeScale, so the fade halts while the game is paused at
			/// 0. AudioSource keeps volume within 0 to 1, so the check on 1 is met once the steps
			/// pass the top.
			/// </summary>
			IEnumerator AddBgValue(AudioSource audios)
			{
				while(true)
				{
					yield return new WaitForSeconds(0.05f);
					audios.volume += 0.05f;
					
					if(audios.volume >= 1.0f)
					{
						break;
					}
				}
				
				
			}
			public void ButSoundPlay(string name)
			{
				if(!isSound)
				{
					return;
				}
				// Assumes butSound already has a clip; a null clip throws. The clip is swapped
				// only when another is asked for, and played on each request.
				if(!butSound.clip.name.Equals(name))
				{
					butSound.clip = audioClipDic[name];
				}
				butSound.Play();
			}
			/// <summary>
			/// Replays the clip butSound already holds, behind the same sound flag as the named
			/// overload.
			/// </summary>
			public void ButSoundPlay()
			{
				if(_IsSound)
				{
					butSound.Play();
				}
			}

			public AudioClip GetAudioClip(string name)
			{
				if(audioClipDic.ContainsKey(name))
				{
					return audioClipDic[name];
				}
				return null;
			}
}
