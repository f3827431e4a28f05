// Does the dictation control's part: records a new dictation into the wave file named on the
// command line, then opens it again, plays, seeks, overwrites, deletes and saves it.
using System;
using System.Diagnostics;
using System.Threading;
using DictationControl;
using Velneto.RISr2.mciRecodingSystem;

// The exit codes keep the cases apart: 2 for a usage error, 1 for a device error and 0 for
// success.
if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <wave file>");
    return 2;
}
string path = args[0];
const string alias = "dictation";
// Sends Trace output, including the messages Logger writes, to the console.
Trace.Listeners.Add(new ConsoleTraceListener());
var recorder = new mciRecordingSystem();
recorder.OnStop += (sender, e) => Console.WriteLine("event: OnStop");
recorder.OnSeek += (sender, e) => Console.WriteLine("event: OnSeek");
recorder.OnLenghChange += (sender, e) => Console.WriteLine("event: OnLenghChange");
try
{
    recorder.openNew(path, alias);
    // The format is set on the new stream before recording: 16-bit mono at 11025 samples a second.
    recorder.setRecordingFormat(alias, new RecordingFormat { BitsPerSample = 16, Channels = 1, SamplesPerSecond = 11025 });
    recorder.record(alias);
    // The sleep sets the recording to about 1000 ms.
    Thread.Sleep(1000);
    recorder.stop(alias);
    Console.WriteLine($"recorded: length {recorder.getStreamLength(alias)} ms, isDirty {recorder.isDirty(alias)}");
    recorder.save(path, alias);
    Console.WriteLine($"saved: isDirty {recorder.isDirty(alias)}");
    recorder.close(alias);

    // Reopening reads back the format and length that the save wrote.
    recorder.open(path, alias);
    RecordingFormat format = recorder.getRecordingFormat(alias);
    Console.WriteLine($"opened: {format.BitsPerSample} bits, {format.Channels} channel(s), {format.SamplesPerSecond} samples/s, " +
        $"format {format.Format}, length {recorder.getStreamLength(alias)} ms");
    recorder.play(alias);
    Thread.Sleep(200);
    recorder.stop(alias);
    // Overwriting then replaces audio starting at 300 ms.
    recorder.seekToPos(300, alias);
    Console.WriteLine($"sought: position {recorder.getStreamPosition(alias)} ms");
    recorder.overwrite(alias);
    Thread.Sleep(200);
    recorder.stop(alias);
    // Removes the stretch from 100 to 200 ms.
    recorder.delete(alias, 100, 200);
    Console.WriteLine($"edited: length {recorder.getStreamLength(alias)} ms, isAudioChanged {recorder.isAudioChanged(alias)}");
    recorder.save(path, alias);
    recorder.close(alias);
    return 0;
}
catch (InvalidOperationException e)
{
    // Device failures arrive as InvalidOperationException carrying the device's text.
    Console.Error.WriteLine("device error: " + e.Message);
    return 1;
}
