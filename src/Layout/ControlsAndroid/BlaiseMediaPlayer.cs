using System;

using Android.Media;
using Android.Runtime;
using Android.Widget;

namespace PritaNor.Blaise.Layout.ControlsAndroid
{
    /// <summary>
    /// Wraps an Android MediaPlayer so a MediaController can drive it; every call forwards to the
    /// one player made in the constructor.
    /// </summary>
    public class BlaiseMediaPlayer : Java.Lang.Object, MediaController.IMediaPlayerControl
    {
        private MediaPlayer _mediaPlayer;

        public BlaiseMediaPlayer()
        {
            _mediaPlayer = new MediaPlayer();
        }

        /// <summary>
        /// Current Audio session id
        /// </summary>
        public int AudioSessionId
        {
            get
            {
                return _mediaPlayer.AudioSessionId;
            }
        }

        /// <summary>
        /// indicating what percentage of the media should be buffered at this time
        /// </summary>
        public int BufferPercentage
        {
            // Always 0, since buffering progress is not tracked.
            get { return 0; }
        }

        /// <summary>
        /// Gets the current playback position
        /// </summary>
        public int CurrentPosition
        {
            // Position and duration are in milliseconds, as reported by MediaPlayer.
            get { return _mediaPlayer.CurrentPosition; }
        }

        /// <summary>
        /// Gets the duration of the file
        /// </summary>
        public int Duration
        {
            get { return _mediaPlayer.Duration; }
        }

        /// <summary>
        /// Is media playing?
        /// </summary>
        public bool IsPlaying
        {
            get { return _mediaPlayer.IsPlaying; }
        }

        /// <summary>
        /// Pausing is allowed
        /// </summary>
        /// <returns></returns>
        public bool CanPause()
        {
            return true;
        }

        /// <summary>
        /// Seek backwards is allowed
        /// </summary>
        /// <returns></returns>
        public bool CanSeekBackward()
        {
            return true;
        }

        /// <summary>
        /// Seek forward is allowed
        /// </summary>
        /// <returns></returns>
        public bool CanSeekForward()
        {
            return true;
        }

        /// <summary>
        /// Releases the native player; the wrapper must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            _mediaPlayer.Dispose();
        }

        /// <summary>
        /// Pauses the playback
        /// </summary>
        public void Pause()
        {
            _mediaPlayer.Pause();
        }

        /// <summary>
        /// Moves to a particular place in the playback
        /// </summary>
        /// <param name="pos">Position.</param>
        public void SeekTo(int pos)
        {
            _mediaPlayer.SeekTo(pos);
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            _mediaPlayer.Start();
        }
    }
}
