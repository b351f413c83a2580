// Stands in for NAudio's Windows-only WaveOut sound device: it keeps the provider, playback state and volume; no sound is made.
using System;

namespace NAudio.Wave
{
    public class WaveOut : IWavePlayer
    {
        IWaveProvider provider;

        public PlaybackState PlaybackState { get; private set; }
        public WaveFormat OutputWaveFormat => provider?.WaveFormat;
        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public float Volume { get; set; } = 1f;

        public void Init(IWaveProvider waveProvider) => provider = waveProvider;

        /// <summary>
        /// This stub plays even without Init; NAudio's WaveOut throws InvalidOperationException
        /// unless Init was called first.
        /// </summary>
        public void Play() => PlaybackState = PlaybackState.Playing;

        public void Pause()
        {
            if (PlaybackState == PlaybackState.Playing) PlaybackState = PlaybackState.Paused;
        }

        public void Stop()
        {
            if (PlaybackState == PlaybackState.Stopped) return;
            PlaybackState = PlaybackState.Stopped;
            PlaybackStopped?.Invoke(this, new StoppedEventArgs());
        }

        public void Dispose()
        {
            Stop();
            provider = null;
        }
    }
}
