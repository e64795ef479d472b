// Test helper: starts the game as the start does (Host.Scene, Host.Commands) on a fresh data folder.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Play
    {
        static Play()
        {
            // Every scene load draws the same random numbers, so a test runs the same way each time.
            Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "1");
        }

        public static string Data { get; private set; }

        public static void Start(string data = null)
        {
            // The yield table is static: a new process starts without it.
            ((System.Collections.Generic.List<double>)typeof(Engine.GameMath).GetField("minionsProduceList", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
            Data = data ?? Directory.CreateTempSubdirectory("game").FullName;
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Data);
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_WWW_HOST")))
            {
                // Offline unless a test names its server: a closed loopback port fails at once, with no DNS lookup.
                Environment.SetEnvironmentVariable("UNITY_WWW_HOST", ClosedPort());
            }
            Scene.Load();
        }

        /// <summary>http://127.0.0.1:PORT where nothing listens.</summary>
        public static string ClosedPort()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port;
        }

        /// <summary>Starts on a new data folder that holds a save (the coins Save writes) with these PlayerPrefs ints.</summary>
        public static void StartWith(params (string Key, int Value)[] prefs)
        {
            Data = Directory.CreateTempSubdirectory("game").FullName;
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Data);
            EngineLoop.Reset();
            PlayerPrefs.SetString("TotalCoins", "0");
            foreach ((string key, int value) in prefs)
            {
                PlayerPrefs.SetInt(key, value);
            }
            PlayerPrefs.Save();
            Start(Data);
        }

        /// <summary>What the game logs (Debug.Log) while the commands run.</summary>
        public static string Log(params string[] commands)
        {
            return Log(() => Run(commands));
        }

        public static string Log(Action action)
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        /// <summary>Runs the start's commands; returns what they printed. A refused command fails the test.</summary>
        public static string Run(params string[] commands)
        {
            string output = Output(commands);
            Assert.DoesNotContain("error:", output);
            return output;
        }

        /// <summary>Runs the start's commands; returns what they printed, refusals included.</summary>
        public static string Output(params string[] commands)
        {
            var output = new StringWriter();
            var input = new Commands(output);
            foreach (string command in commands)
            {
                input.Run(command);
            }
            return output.ToString();
        }

        public static void Restart()
        {
            Run("quit");
            Start(Data);
        }

        public static Cell Cell(int i)
        {
            return Get<Map>().Cells[i];
        }

        public static T Get<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        public static Minion[] Weapons()
        {
            return UnityEngine.Object.FindObjectsOfType<Minion>().OrderBy(m => m.GetCell().CellIndex).ToArray();
        }

        /// <summary>A private field of the game's, read as the inspector would show it.</summary>
        public static T Field<T>(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    return (T)f.GetValue(target);
                }
            }
            throw new ArgumentException(name);
        }

        public static void NoExceptions()
        {
            Assert.True(EngineLoop.Exceptions.Count == 0, string.Join(" | ", EngineLoop.Exceptions.Select(e => e.Message + " " + e.StackTrace.Split('\n').FirstOrDefault(l => !l.Trim().StartsWith("at System.")))));
        }
    }
}
