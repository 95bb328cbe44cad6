// Stand-ins for what the game reaches outside itself: Unity's Android bridge with the rewarded-video
// ad service, analytics, audio, and the game server's consent and cloud-save calls. Each prints
// what it is given; the servers also keep it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The activity's showVideo plays no video and reports it watched to the named GameObject.
public class AndroidJavaObject : System.IDisposable
{
    public void Dispose() { }

    public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() { return new T(); }

    public void Call(string methodName, params object[] args)
    {
        Debug.Log("[android] " + methodName + " " + string.Join(" ", args));
        if (methodName == "showVideo")
        {
            GameObject.Find((string)args[0]).SendMessage("SwapMissionVideoCallback");
        }
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) { }
}

namespace Core.Analytics
{
    public static class Dispatcher
    {
        public class Param
        {
            public readonly string name;
            public readonly object value;

            public Param(string name, object value) { this.name = name; this.value = value; }
        }

        public static void SendEvent(string eventName, params Param[] param)
        {
            Debug.Log("[event] " + eventName + string.Concat(param.Select(p => " " + p.name + "=" + p.value)));
        }

        public static void SendEvent(string eventName, string paramName, object value)
        {
            SendEvent(eventName, new Param(paramName, value));
        }
    }
}

namespace Core.Audio
{
    public class AudioManager
    {
        public static AudioManager Instance { get; } = new AudioManager();

        public void PlayOneShot(string sound, int channel, float volume) { Debug.Log("[sound] " + sound); }
    }
}

namespace EvrarioServer
{
    public class GDPRServer
    {
        public static readonly List<(int version, bool agreed, long time)> s_received = new List<(int, bool, long)>();

        public GDPRServer(MonoBehaviour owner) { }

        public void UpdateGDPRAgreed(int version, bool agreed, long time)
        {
            s_received.Add((version, agreed, time));
            Debug.Log("[server] gdpr version=" + version + " agreed=" + agreed + " time=" + time);
        }
    }

    public static class CloudSaveServer
    {
        public static readonly Dictionary<string, string> s_saved = new Dictionary<string, string>();

        public static void Upload(string bucketKey, string data)
        {
            s_saved[bucketKey] = data;
            Debug.Log("[server] cloud save " + bucketKey + ": " + data.Replace('\n', ' '));
        }
    }
}
