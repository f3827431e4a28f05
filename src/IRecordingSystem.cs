/*
 * Sets the contract a dictation recording back end must meet: concrete subclasses implement the
 * abstract device settings and stream operations, most of which name their target stream by a
 * string alias, while the base class itself owns the three events. C# lets only the declaring
 * class raise an event, so subclasses signal stop, seek and length changes through the protected
 * Raise helpers, and listeners subscribe to OnStop, OnSeek and OnLenghChange. Beyond these
 * signatures, no behaviour or call order is fixed here.
 */
using System;

namespace DictationControl
{
    /// <summary>
    /// The recording system that the dictation control loads as a plug-in. The control drives
    /// it through these members and listens to its events.
    /// </summary>
    public abstract class IRecordingSystem
    {
        /// <summary>
        /// Raised when the device has stopped.
        /// </summary>
        public event EventHandler OnStop;

        /// <summary>
        /// Raised when the position has moved.
        /// </summary>
        public event EventHandler OnSeek;

        /// <summary>
        /// Raised when the length of the stream has changed.
        /// </summary>
        public event EventHandler OnLenghChange;

        public abstract int Tone { get; set; }
        public abstract int PlaybackSpeed { get; set; }
        public abstract bool AcousticFeedback { get; set; }
        public abstract int InputMasterVolume { get; set; }
        public abstract int OutputWaveVolume { get; set; }
        public abstract int InputChannelVolume { get; set; }
        public abstract int VORLevel { get; set; }

        public abstract void StartAudioWizard();
        public abstract void StartInitialTraining();
        public abstract void initialize();
        public abstract bool isDirty(string aAlias);
        public abstract bool isAudioChanged(string aAlias);
        public abstract int getStreamLength(string aAlias);
        public abstract int getStreamPosition(string aAlias);
        public abstract RecordingFormat getRecordingFormat(string aAlias);
        public abstract void setRecordingFormat(string aAlias, RecordingFormat aRecordingFormat);
        public abstract void open(string aFilename, string aAlias);
        public abstract void openNew(string aFilename, string aAlias);
        public abstract void close(string aAlias);
        public abstract void save(string aFilename, string aAlias);
        public abstract void play(string aWaveAlias);
        public abstract void record(string aAlias);
        public abstract void overwrite(string aAlias);
        public abstract void stop(string aAlias);
        public abstract void seekToPos(int aPos, string aAlias);
        public abstract void rewind(string aAlias);
        public abstract void fastForward(string aAlias);
        /// <summary>
        /// The alias comes first here and the range follows, while seekToPos puts its position
        /// before the alias, so callers must mind the argument order.
        /// </summary>
        public abstract void delete(string aAlias, int aStartPosition, int aEndPosition);
        public abstract void ActivateDictation(string aAlias, decimal aStatusKey, string aReportFormat);
        public abstract void DeactivateDictation();
        public abstract bool isStopped();

        /// <summary>
        /// The null-conditional invoke makes raising a no-op when nobody is subscribed, and it
        /// reads the delegate only once, so a handler removed on another thread cannot cause a null
        /// call.
        /// </summary>
        protected void RaiseOnStopEvent()
        {
            OnStop?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseOnSeekEvent()
        {
            OnSeek?.Invoke(this, EventArgs.Empty);
        }

        protected void RaiseOnLenghChangeEvent()
        {
            OnLenghChange?.Invoke(this, EventArgs.Empty);
        }
    }
}
