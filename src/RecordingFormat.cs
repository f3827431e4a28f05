namespace DictationControl
{
    /// <summary>
    /// The audio format of a stream: PCM sample layout and the device's format tag.
    /// </summary>
    public class RecordingFormat
    {
        public int BitsPerSample { get; set; }
        public int Channels { get; set; }
        public int SamplesPerSecond { get; set; }
        public string Format { get; set; }
    }
}
