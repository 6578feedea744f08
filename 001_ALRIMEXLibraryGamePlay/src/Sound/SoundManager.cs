/*
 * Plays one-shot sound effects and background songs through XNA audio. Each effect gets its own
 * SoundEffectInstance, which is kept in a list until Update finds it stopped or disposed and
 * releases it. Songs go through MediaPlayer with repeat on. CurrentSong and IsPlaying let PlaySong
 * skip restarting a song that is already playing, and the MediaStateChanged handler uses the same
 * two fields to request the song again or to mark playback as lost when the game loses control of
 * the player.
 */
using System;
using System.Collections.Generic;
using ALRIMEX.Library.GamePlay.GameElements;
using ALRIMEX.Library.GamePlay.Templates;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace ALRIMEX.Library.GamePlay.Sound
{
	public class SoundManager : GameElementService
	{
		#region Propriétés
		protected List<SoundEffectInstance> SoundEffectsInstances { get; set; }
		public float VolumeSoundEffects { get; set; }
		public float VolumeSongs { get; set; }
		protected string CurrentSong { get; set; }
		protected bool IsPlaying { get; set; }
		#endregion

		#region Constructeurs

		public SoundManager(NNGame game)
			: base(game)
		{
			SoundEffectsInstances = new List<SoundEffectInstance>();
			MediaPlayer.IsRepeating = true;
		

			VolumeSongs = 0.7f;
			VolumeSoundEffects = 0.8f;

			MediaPlayer.MediaStateChanged += MediaPlayer_MediaStateChanged;
		}
		#endregion

		#region Game methods
		public override void Update(GameTime gameTime)
		{
			
			if (SoundEffectsInstances != null && SoundEffectsInstances.Count > 0)
			{
				for (int i = 0; i < SoundEffectsInstances.Count; i++)
				{
					// After a removal, i is stepped back so the item that shifted into slot i is
					// checked too. With [stopped A, playing B], A is removed, i goes from 0 to -1
					// and then back to 0, and B is examined.
					if (SoundEffectsInstances[i].IsDisposed || SoundEffectsInstances[i].State == SoundState.Stopped)
					{						
						SoundEffectsInstances[i].Dispose();
						SoundEffectsInstances.RemoveAt(i);
						i--;
					}
				}
			}
		 
			base.Update(gameTime);
		}
		#endregion

		#region Méthodes
		
		public void PlaySoundEffect(string sound)
		{
			PlaySoundEffect(sound, VolumeSoundEffects);
		}
		public void PlaySoundEffect(string sound, float volume)
		{
			SoundEffectInstance instance = ContentManager.Get<SoundEffect>(sound).CreateInstance();		
			instance.IsLooped = false;
			instance.Volume = volume;
			instance.Play();
			SoundEffectsInstances.Add(instance);
		}

		public void PlaySong(string song)
		{
			PlaySong(song, VolumeSongs);
		}
		public void PlaySong(string song, float volume)
		{			
			// Playback restarts only for a different song or when IsPlaying is false. If the game
			// lacks MediaPlayer control, CurrentSong is still recorded but IsPlaying stays unset,
			// so a later call tries again.
			if(song != CurrentSong || !IsPlaying)
			{
				CurrentSong = song;
				if (MediaPlayer.GameHasControl)
				{
					IsPlaying = true;
					MediaPlayer.Volume = volume;
					MediaPlayer.Play(ContentManager.Get<Song>(song));
				} 
			} 
		}
		#endregion

		#region Events handler

		protected override void LoadContent()
		{
		}

		public override void Draw(GameTime gameTime)
		{
		}



		/// <summary>
		/// When the player stops while the game has control, the handler asks PlaySong for
		/// CurrentSong at VolumeSongs, and PlaySong plays it only if IsPlaying has been cleared.
		/// Losing control clears IsPlaying.
		/// </summary>
		void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
		{
			if (MediaPlayer.GameHasControl)
			{
				if (!string.IsNullOrEmpty(CurrentSong) && MediaPlayer.State == MediaState.Stopped)
				{
					PlaySong(CurrentSong);
				}
			}
			else
			{
				IsPlaying = false;
			}
		}

		#endregion
	}
}
