/*
 * Plays background music and sound effects for the game through one persistent singleton
 * component. GetAudioPath maps each soundEffectType to a row of the music CSV, LoadAudioClip loads
 * that resource path, and getAudioClip chains the two; loaded clips go into a static cache keyed
 * by path. Background music uses the AudioSource on this object, and Update moves to the next
 * playlist clip whenever it stops. UI, hit, collision and fire effects each use their own child
 * AudioSource, so effects of different kinds can overlap while each play method decides whether a
 * busy source is skipped or interrupted. Effect loudness comes from m_fEffectVol, which stays 0
 * until setSoundEffectVolum is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class soundManager : MonoSingleton<soundManager>
{
		/// <summary>
		/// Gates every effect play method and the turntable music; setSoundEffectVolum sets it from
		/// whether the volume is above 0.
		/// </summary>
		public bool isSoundEffectAble = true;
		/// <summary>
		/// Taken from this GameObject in Awake, so the object must already carry an AudioSource;
		/// both the playlist and the turntable loop use it.
		/// </summary>
		private AudioSource bgMusicSource;
		private AudioSource normalSoundSource;
		private AudioSource killFishSoundSource;
		private AudioSource collisionSoundSource;
		private AudioSource fireSoundSource;
		private List<AudioClip> bgMusic = new List<AudioClip>();
		private List<AudioClip> fire = new List<AudioClip>();
		/// <summary>
		/// Index of the next playlist clip; Update wraps it to 0 after the last clip, and
		/// StopTurntableSound leaves it unchanged.
		/// </summary>
		private int nextMusicClipIndex;
		private AudioClip currentSoundEffect;
		/// <summary>
		/// Starts at 0 and is written only by setBgMusicVolum; PlayTurntableSound and
		/// StopTurntableSound copy it onto the music source.
		/// </summary>
		private float m_fMusicVol = 0;//背景音乐音量
		private float m_fEffectVol = 0;//音效音量
		/// <summary>
		/// Static, so it is shared by every instance and survives scene loads; a path that failed
		/// to load is stored with a null clip.
		/// </summary>
		private static Dictionary<string, AudioClip> musics = new Dictionary<string, AudioClip>();

		public float MusicVol {
				get {
						return m_fMusicVol;
				}
		}

		public float EffectVol {
				get {
						return m_fEffectVol;
				}
		}

		//获取背景音乐
		void GetbgMusic ()
		{
				// Fills the playlist only once; Update plays these four entries in this order,
				// then starts again at the first.
				if (bgMusic.Count <= 0) {
						bgMusic.Add (getAudioClip (soundEffectType.Bg2));
						bgMusic.Add (getAudioClip (soundEffectType.Bg3));
						bgMusic.Add (getAudioClip (soundEffectType.Bg4));
						bgMusic.Add (getAudioClip (soundEffectType.Bg7));
				}
		}

		void getFireMusic ()
		{
				// The list index is the fire id, so GetFireAudio needs Fire0 to Fire7 in exactly
				// this order.
				if (fire.Count <= 0) {
						fire.Add (getAudioClip (soundEffectType.Fire0));
						fire.Add (getAudioClip (soundEffectType.Fire1));
						fire.Add (getAudioClip (soundEffectType.Fire2));
						fire.Add (getAudioClip (soundEffectType.Fire3));
						fire.Add (getAudioClip (soundEffectType.Fire4));
						fire.Add (getAudioClip (soundEffectType.Fire5));
						fire.Add (getAudioClip (soundEffectType.Fire6));
						fire.Add (getAudioClip (soundEffectType.Fire7));
				}
		}

		//获取音效名称
		public string GetAudioPath (soundEffectType soundEft)
		{
				// Each case reads one row of the music CSV by id; the mapping lives only in this
				// switch.
				string path = "";
				switch (soundEft) {
				case soundEffectType.Fire0:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1021);
						break;
				case soundEffectType.Fire1:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1022);
						break;
				case soundEffectType.Fire2:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1023);
						break;
				case soundEffectType.Fire3:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1024);
						break;
				case soundEffectType.Fire4:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1025);
						break;
				case soundEffectType.Fire5:
						// Fire5, Fire6 and Fire7 read the same row as Fire1, so those four cannon
						// ids share one clip.
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1022);
						break;
				case soundEffectType.Fire6:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1022);
						break;
				case soundEffectType.Fire7:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1022);
						break;
				case soundEffectType.Bg2:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1017);
						break;
				case soundEffectType.Bg3:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1018);
						break;
				case soundEffectType.Bg4:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1019);
						break;
				case soundEffectType.Bg7:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1020);
						break;
				case soundEffectType.NormalButton:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1001);
						break;
				case soundEffectType.EnterDesk:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1002);
						break;
				case soundEffectType.ChangeGunValue:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1003);
						break;
				case soundEffectType.GetProp:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1004);
						break;
				case soundEffectType.ComeGroupFish:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1005);
						break;
				case soundEffectType.BingoSound:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1006);
						break;
				case soundEffectType.Bomb:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1007);
						break;
				case soundEffectType.CoinTurnSound:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1008);
						break;
				case soundEffectType.TurnTable:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1009);
						break;
				case soundEffectType.UserLevelUp:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1010);
						break;
				case soundEffectType.WeaponLevelUp:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1011);
						break;
				case soundEffectType.KillPartBomb:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1012);
						break;
				case soundEffectType.KillScreenBomb:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1013);
						break;
				case soundEffectType.PopCoin:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1014);
						break;
				case soundEffectType.FishDeadParticleSound:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1015);
						break;
				case soundEffectType.CollisionSound:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1016);
						break;
				case soundEffectType.ChainDeadSound:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1031);
						break;
				case soundEffectType.SimilarDeadSound:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1034);
						break;
				case soundEffectType.qiyu:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1026);
						break;
				case soundEffectType.haigui:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1027);
						break;
				case soundEffectType.shiziyu:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1028);
						break;
				case soundEffectType.hetun:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1029);
						break;
				case soundEffectType.denglongyu:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1030);
						break;
				case soundEffectType.bianfuyu:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1032);
						break;;
				case soundEffectType.shayu:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1033);
						break;;
				case soundEffectType.dujiaojing:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1035);
						break;;
				case soundEffectType.slong:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1038);
						break;;
				case soundEffectType.jubuzhadan:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1036);
						break;;
				case soundEffectType.qupingzhadan:
						path = Singleton<CSVLoadMgr>.Instance.m_MusicCsv.GetString (1037);
						break;;
				// An unmapped type gives a null path, which LoadAudioClip then uses as a
				// dictionary key, and Dictionary throws on a null key.
				default:
						path = null;
						break;
				}
				return path;
		}

		public AudioClip LoadAudioClip (string strPath)
		{
				AudioClip prefabs = null;
				// A cached null entry is evicted and loaded again, so a clip that failed before,
				// or one Unity has since unloaded, gets another try on each request.
				if (musics.ContainsKey (strPath)) {
						prefabs = musics [strPath];
						if (prefabs == null) {
								musics.Remove (strPath);
								prefabs = Resources.Load<AudioClip> (strPath);
								musics.Add (strPath, prefabs);
						}
				} else {
						prefabs = Resources.Load<AudioClip> (strPath);
						musics.Add (strPath, prefabs);
				}
				return prefabs;
		}

		//创建AudioSource
		private AudioSource GetAudiosource (string name)
		{
				// The new object is parented to this manager so it lives and dies with it.
				GameObject go = new GameObject (name);
				AudioSource source = go.AddComponent<AudioSource> ();
				go.transform.parent = transform;
				return source;
		}
		//获取音乐
		public AudioClip getAudioClip (soundEffectType soundEft)
		{
				AudioClip prefabs = null;
				string soundPath = GetAudioPath (soundEft);
				prefabs = LoadAudioClip (soundPath);
				return prefabs;
		}

		protected override void Awake ()
		{
				base.Awake ();
				// Music uses the existing component, while each effect channel gets a child
				// source, so one channel's Stop never cuts another.
				bgMusicSource = GetComponent<AudioSource> ();
				normalSoundSource = GetAudiosource ("UI");
				killFishSoundSource = GetAudiosource ("killFish");
				collisionSoundSource = GetAudiosource ("collision");
				fireSoundSource = GetAudiosource ("fire");
		}

		void Update ()
		{
				// Runs only while the component is enabled; setBgMusicVolum disables it at volume
				// 0, so the playlist stops advancing.
				if (!bgMusicSource.isPlaying) {
						if (bgMusic.Count <= 0) {
								GetbgMusic ();
						}
						// With four clips the index goes 0, 1, 2, 3, then the check below resets
						// it to 0 for the next pass.
						bgMusicSource.clip = bgMusic [nextMusicClipIndex++];
						if (nextMusicClipIndex == bgMusic.Count)
								nextMusicClipIndex = 0;
						bgMusicSource.Play ();
				}
		}

		//设置背景音乐音量
		public  void setBgMusicVolum (float volum)
		{
				// Turning the component off halts Update, so a silent music source is not swapped
				// to the next clip each time it finishes.
				if (volum <= 0) 
						enabled = false;
				else 
						enabled = true;
				m_fMusicVol = volum;
				bgMusicSource.volume = volum;
		}

		//设置音效音量
		public  void setSoundEffectVolum (float volum)
		{
				// At 0 or below, every effect method returns before loading anything.
				if (volum <= 0) 
						isSoundEffectAble = false;
				else 
						isSoundEffectAble = true;
				m_fEffectVol = volum;
				normalSoundSource.volume = volum;
				killFishSoundSource.volume = volum;
				collisionSoundSource.volume = volum;
				fireSoundSource.volume = volum;
		}

		//播放普通音效
		public  void playNormalSound (soundEffectType type, float param = 1.0f)
		{
				if (isSoundEffectAble) {
						currentSoundEffect = getAudioClip (type);
						if (currentSoundEffect != null) {
								// The Equals(null) test catches a source whose GameObject Unity
								// has destroyed; a fresh child source is then made in its place.
								if (normalSoundSource == null || normalSoundSource.Equals (null)) {
										GameObject go = new GameObject ("UI");
										normalSoundSource = go.AddComponent<AudioSource> ();
										go.transform.parent = transform;
								}
								//通过逻辑判断如果改音效播放就不进行播放
								if (!normalSoundSource.isPlaying) {
										// The param factor scales the effect volume, so param 0.5
										// with effect volume 0.8 plays at 0.4.
										normalSoundSource.PlayOneShot (currentSoundEffect, param * m_fEffectVol);
								}
								// The repeat coroutine starts even when the first play was skipped
								// because the source was busy.
								if (type == soundEffectType.ComeGroupFish) {
										StartCoroutine (playSeriesWarning ());
								}
						}
				}
		}

		/// <summary>
		/// Waits 2 s, plays the warning if the UI source is idle, and does this twice, so it can
		/// sound up to three times in total with the first play.
		/// </summary>
		IEnumerator playSeriesWarning ()
		{
				int count = 0;
				while (count < 2) {
						yield return new WaitForSeconds (2.0f);
						// A UI sound still playing at that moment skips that repeat, but the count
						// still rises.
						if (!normalSoundSource.isPlaying) {
								AudioClip clip = getAudioClip (soundEffectType.ComeGroupFish);
								normalSoundSource.PlayOneShot (clip, m_fEffectVol);
						}
						count++;
				}
		}

		//播放击中物体的音效
		public  void playkillFishSound (soundEffectType type)
		{
				if (isSoundEffectAble) {
						currentSoundEffect = getAudioClip (type);
						if (currentSoundEffect != null) {
								if (killFishSoundSource == null || killFishSoundSource.Equals (null)) {
										GameObject go = new GameObject ("killFish");
										killFishSoundSource = go.AddComponent<AudioSource> ();
										go.transform.parent = transform;
								}
								// Regular hit sounds give way to one already playing; the three
								// bomb and particle types stop the current one and play at once.
								if (!killFishSoundSource.isPlaying)
										killFishSoundSource.PlayOneShot (currentSoundEffect, m_fEffectVol * 0.7f);
								else if (type == soundEffectType.KillPartBomb || type == soundEffectType.KillScreenBomb || type == soundEffectType.FishDeadParticleSound) {
										// Stop clears the earlier one-shot so the bomb sound is
										// not layered on it.
										killFishSoundSource.Stop ();
										killFishSoundSource.PlayOneShot (currentSoundEffect, m_fEffectVol * 0.7f);
								}
						}
				}
		}

		//播放指定音频的击中音效
		public  void playkillFishSound (AudioClip ac)
		{
				if (isSoundEffectAble) {
						currentSoundEffect = ac;
						if (currentSoundEffect != null) {
								if (killFishSoundSource == null || killFishSoundSource.Equals (null)) {
										GameObject go = new GameObject ("killFish");
										killFishSoundSource = go.AddComponent<AudioSource> ();
										go.transform.parent = transform;
								}
								// This overload never interrupts; it plays only when the hit
								// source is idle, at 0.7 of the effect volume.
								if (!killFishSoundSource.isPlaying) {
										killFishSoundSource.PlayOneShot (currentSoundEffect, m_fEffectVol * 0.7f);
								}
						}
				}
		}

		//播放碰撞音效
		public  void playCollisionSound ()
		{
				if (isSoundEffectAble) {
						currentSoundEffect = getAudioClip (soundEffectType.CollisionSound);
						if (currentSoundEffect != null) {
								if (collisionSoundSource == null || collisionSoundSource.Equals (null)) {
										GameObject go = new GameObject ("collision");
										collisionSoundSource = go.AddComponent<AudioSource> ();
										go.transform.parent = transform;
								}
						}
						// The collision sound is never layered; a hit during playback is dropped.
						if (!collisionSoundSource.isPlaying)
								collisionSoundSource.PlayOneShot (currentSoundEffect, m_fEffectVol);
				}
		}

		//播放开火音效
		public  void playFireSound (int param)
		{
				if (isSoundEffectAble) {
						AudioClip tempClip = GetFireAudio (param);
						if (tempClip != null) {
								if (fireSoundSource == null || fireSoundSource.Equals (null)) {
										GameObject go = new GameObject ("fire");
										fireSoundSource = go.AddComponent<AudioSource> ();
										go.transform.parent = transform;
								}
								// Fire sounds always take over, so fast shots restart the sound,
								// not stack it.
								if (fireSoundSource.isPlaying) {
										fireSoundSource.Stop ();
								}
								fireSoundSource.PlayOneShot (tempClip, m_fEffectVol);
						}
				}
		}

		AudioClip GetFireAudio (int param)
		{
				// Special shell ids are turned into a normal shell id before the lookup, so they
				// reuse its clip.
				if (Util.IsSpecialBattery (param))//如果是特殊炮弹则转化为普通炮弹的Id
						param = Util.ChangeSpecialBatteryIndex (param);
				if (fire.Count <= 0) {
						getFireMusic ();
				}
				// The id must be 0 to 7 after conversion; any other value throws
				// ArgumentOutOfRangeException from the list.
				return fire [param];
		}
		//播放转盘音乐
		public  void PlayTurntableSound ()
		{
				// The turntable clip takes over the music source and loops until
				// StopTurntableSound is called.
				if (bgMusicSource.isPlaying) {
						bgMusicSource.Stop ();
				}
				bgMusicSource.clip = getAudioClip (soundEffectType.TurnTable);
				bgMusicSource.loop = true;
				bgMusicSource.volume = m_fMusicVol;
				// Playback depends on the effect flag, not on the music volume, so muting effects
				// also keeps the turntable music silent.
				if (isSoundEffectAble)
						bgMusicSource.Play ();
		}
		//播放捕鱼背景音乐
		public  void StopTurntableSound ()
		{
				if (bgMusicSource.isPlaying) {
						bgMusicSource.Stop ();
				}
				if (bgMusic.Count <= 0) {
						GetbgMusic ();
				}
				// Always resumes with the first playlist clip; nextMusicClipIndex is kept, so
				// Update then picks up wherever it had stopped.
				bgMusicSource.clip = bgMusic [0];
				// Looping is cleared so the clip ends and Update can go on to the next track.
				bgMusicSource.loop = false;
				bgMusicSource.volume = m_fMusicVol;
				if (isSoundEffectAble)
						bgMusicSource.Play ();
		}
}
