// Stand-in for the TTSManager text-to-speech plug-in: the device's speech is left out; what it would
// say is written to the output.
public static class TTSManager
{
    public enum STREAM { MUSIC }

    public static void Initialize(string gameObjectName, string onInitCallback) { }

    public static void Speak(string text)
    {
        System.Console.WriteLine("[speech] " + text);
    }

    public static void Speak(string text, bool queue, STREAM stream, float volume, float pitch, string gameObjectName, string onStartCallback, string onDoneCallback)
    {
        Speak(text);
    }

    public static void Stop() { }
}
