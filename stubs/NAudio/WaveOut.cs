// Stands in for NAudio's Windows-only WaveOut sound device: it keeps the provider, playback state and volume; no sound is made.
using System;

namespace NAudio.Wave
{
    public class WaveOut : IWavePlayer
    {
        IWaveProvider provider;
        float volume = 1f;

        public PlaybackState PlaybackState { get; private set; }
        public WaveFormat OutputWaveFormat => provider?.WaveFormat;
        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public float Volume
        {
            get => volume;
            set
            {
                if (value < 0 || value > 1) throw new ArgumentOutOfRangeException(nameof(value), "Volume must be between 0.0 and 1.0");
                volume = value;
            }
        }

        public void Init(IWaveProvider waveProvider)
        {
            if (PlaybackState != PlaybackState.Stopped) throw new InvalidOperationException("Can't re-initialize during playback");
            provider = waveProvider;
        }

        public void Play()
        {
            if (provider == null) throw new InvalidOperationException("Must call Init first");
            PlaybackState = PlaybackState.Playing;
        }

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
