/*
 * Drives mciRecordingSystem end to end on real wave files in a temporary folder. A helper writes a
 * known 16-bit mono PCM file, the recorder opens, edits and saves it under an alias, and a second
 * helper reads the header fields and samples back for comparison. The input is five seconds long,
 * so a millisecond position maps to a sample index by multiplying by eight. Each test closes every
 * alias it opened successfully, and device failures are checked through the messages of
 * InvalidOperationException.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using DictationControl;
using Velneto.RISr2.mciRecodingSystem;
using Xunit;

// Each test goes through mciRecordingSystem on the winmm stand-in, with an alias of its own.
public class mciRecordingSystemTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test gets its own folder and
    /// recorder.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly mciRecordingSystem recorder = new mciRecordingSystem();

    /// <summary>
    /// Removes the folder recursively, with every wave file a test wrote into it.
    /// </summary>
    public void Dispose() => Directory.Delete(folder, true);

    // Five seconds of 16-bit mono at 8000 samples a second, no sample silent.
    private static readonly short[] original = Enumerable.Range(0, 40000).Select(i => (short)(i % 1000 + 1)).ToArray();

    /// <summary>
    /// Writes a canonical 44-byte header and then the samples, always to in.wav, so a second call
    /// in one test replaces the file written by the first.
    /// </summary>
    private string WriteWave(short[] samples)
    {
        string path = Path.Combine(folder, "in.wav");
        using var writer = new BinaryWriter(File.Create(path));
        writer.Write("RIFF"u8);
        // The RIFF size is the file size minus eight: the 36 header bytes after this field plus
        // two bytes per sample, so 80036 for 40000 samples.
        writer.Write(36 + samples.Length * 2);
        writer.Write("WAVEfmt "u8);
        // The fmt chunk is 16 bytes long: tag 1 for PCM, one channel, 8000 samples a second, a
        // byte rate of 16000 (8000 times 2), a block align of 2 and 16 bits.
        writer.Write(16);
        writer.Write((short)1);
        writer.Write((short)1);
        writer.Write(8000);
        writer.Write(16000);
        writer.Write((short)2);
        writer.Write((short)16);
        writer.Write("data"u8);
        writer.Write(samples.Length * 2);
        foreach (short sample in samples)
            writer.Write(sample);
        return path;
    }

    // The format fields (format tag, channels, rate, bits) and the samples of a 16-bit wave file.
    private static (int[] format, short[] samples) ReadWave(string path)
    {
        byte[] bytes = File.ReadAllBytes(path);
        // The offsets assume the same 44-byte layout with no extra chunks: tag at 20, channels at
        // 22, rate at 24, bits at 34, data size at 40 and samples from 44.
        int[] format = { BitConverter.ToInt16(bytes, 20), BitConverter.ToInt16(bytes, 22), BitConverter.ToInt32(bytes, 24), BitConverter.ToInt16(bytes, 34) };
        short[] samples = new short[BitConverter.ToInt32(bytes, 40) / 2];
        Buffer.BlockCopy(bytes, 44, samples, 0, samples.Length * 2);
        return (format, samples);
    }

    [Fact]
    public void RecordNewDictation()
    {
        int stops = 0, seeks = 0, lengthChanges = 0;
        recorder.OnStop += (sender, e) => stops++;
        recorder.OnSeek += (sender, e) => seeks++;
        recorder.OnLenghChange += (sender, e) => lengthChanges++;
        string path = Path.Combine(folder, "new.wav");

        recorder.openNew(path, "new");
        recorder.setRecordingFormat("new", new RecordingFormat { BitsPerSample = 16, Channels = 1, SamplesPerSecond = 8000 });
        recorder.record("new");
        Thread.Sleep(300);
        recorder.stop("new");

        int length = recorder.getStreamLength("new");
        // The wide range allows for timing jitter around the 300 ms sleep.
        Assert.InRange(length, 200, 5000);
        // A single record and stop cycle must raise each of the three events exactly once.
        Assert.Equal((1, 1, 1), (stops, seeks, lengthChanges));
        Assert.True(recorder.isDirty("new"));
        recorder.save(path, "new");
        Assert.False(recorder.isDirty("new"));
        recorder.close("new");

        var (format, samples) = ReadWave(path);
        Assert.Equal(new[] { 1, 1, 8000, 16 }, format);
        // At 8000 samples a second one millisecond is eight samples, so the saved file must match
        // the reported length.
        Assert.Equal(length, samples.Length / 8);
    }

    [Fact]
    public void OpenReadsFormatAndLength()
    {
        recorder.open(WriteWave(original), "existing");
        RecordingFormat format = recorder.getRecordingFormat("existing");
        Assert.Equal((16, 1, 8000, "pcm"), (format.BitsPerSample, format.Channels, format.SamplesPerSecond, format.Format));
        // 40000 samples at 8000 a second give 5000 ms.
        Assert.Equal(5000, recorder.getStreamLength("existing"));
        recorder.close("existing");
    }

    [Fact]
    public void PlayThenStop()
    {
        int stops = 0;
        recorder.OnStop += (sender, e) => stops++;
        recorder.open(WriteWave(original), "play");
        recorder.play("play");
        Thread.Sleep(100);
        recorder.stop("play");
        Assert.Equal(1, stops);
        // Playing and stopping must leave the length unchanged.
        Assert.Equal(5000, recorder.getStreamLength("play"));
        recorder.close("play");
    }

    [Fact]
    public void SeekMovesThePosition()
    {
        recorder.open(WriteWave(original), "seek");
        recorder.seekToPos(1234, "seek");
        Assert.Equal(1234, recorder.getStreamPosition("seek"));
        recorder.close("seek");
    }

    [Fact]
    public void DeleteRemovesTheStretch()
    {
        string path = WriteWave(original);
        recorder.open(path, "delete");
        // The stretch from 1000 to 2000 ms covers samples 8000 to 16000, so the length drops from
        // 5000 to 4000 ms.
        recorder.delete("delete", 1000, 2000);
        Assert.Equal(4000, recorder.getStreamLength("delete"));
        recorder.save(path, "delete");
        recorder.close("delete");

        short[] saved = ReadWave(path).samples;
        // The saved samples are the first 8000 followed directly by everything from sample 16000
        // on.
        Assert.Equal(original[..8000].Concat(original[16000..]), saved);
    }

    [Fact]
    public void OverwriteReplacesFromThePosition()
    {
        string path = WriteWave(original);
        recorder.open(path, "overwrite");
        // Overwriting starts at 1000 ms, which is sample 8000.
        recorder.seekToPos(1000, "overwrite");
        recorder.overwrite("overwrite");
        Thread.Sleep(300);
        recorder.stop("overwrite");
        recorder.save(path, "overwrite");
        recorder.close("overwrite");

        short[] saved = ReadWave(path).samples;
        Assert.Equal(original[..8000], saved[..8000]);
        // Every original sample lies between 1 and 1000, so zeros in the 800 samples (100 ms)
        // after the position can only come from overwritten audio.
        Assert.All(saved[8000..8800], sample => Assert.Equal(0, sample));
    }

    [Fact]
    public void DeviceErrorsCarryTheDeviceText()
    {
        var missing = Assert.Throws<InvalidOperationException>(() => recorder.open(Path.Combine(folder, "missing.wav"), "missing"));
        Assert.Equal("The file cannot be found.", missing.Message);

        recorder.open(WriteWave(original), "errors");
        // The file ends at 5000 ms, so 5001 is the first position past the end.
        var pastEnd = Assert.Throws<InvalidOperationException>(() => recorder.seekToPos(5001, "errors"));
        Assert.Equal("The value is out of range.", pastEnd.Message);
        recorder.close("errors");

        // On a German system the device's texts are German, and success is still success.
        string language = Environment.GetEnvironmentVariable("LANG") ?? "C";
        // The previous value is restored in the finally block so that a failing assertion cannot
        // leave later tests with German device texts.
        setenv("LANG", "de_DE.UTF-8", 1);
        try
        {
            recorder.open(WriteWave(original), "german");
            recorder.seekToPos(1000, "german");
            // A successful call must still succeed when the device reports in German.
            Assert.Equal(1000, recorder.getStreamPosition("german"));
            pastEnd = Assert.Throws<InvalidOperationException>(() => recorder.seekToPos(5001, "german"));
            Assert.Equal("Der Wert liegt außerhalb des Bereichs.", pastEnd.Message);
            recorder.close("german");
        }
        finally
        {
            setenv("LANG", language, 1);
        }
    }

    // The stand-in reads the process environment, which Environment.SetEnvironmentVariable leaves alone.
    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);

    [Fact]
    public void ChangesAreTrackedUntilSaveOrClose()
    {
        string path = WriteWave(original);
        recorder.open(path, "changes");
        // A start after the end is rejected and must not mark the stream as changed.
        Assert.Throws<InvalidOperationException>(() => recorder.delete("changes", 2000, 1000));
        Assert.False(recorder.isDirty("changes"));

        recorder.delete("changes", 0, 100);
        Assert.True(recorder.isDirty("changes"));
        Assert.True(recorder.isAudioChanged("changes"));
        // A save into a folder that does not exist fails and keeps the unsaved state.
        Assert.Throws<InvalidOperationException>(() => recorder.save(Path.Combine(folder, "no", "such.wav"), "changes"));
        Assert.True(recorder.isDirty("changes"));
        recorder.save(path, "changes");
        Assert.False(recorder.isDirty("changes"));

        recorder.delete("changes", 0, 100);
        recorder.close("changes");
        // Closing drops the unsaved delete, so the alias no longer reports itself dirty.
        Assert.False(recorder.isDirty("changes"));
    }
}
