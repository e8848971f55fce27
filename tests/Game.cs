using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Dalsaza.Compress.String;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One run of the game, as one start of the player: the host, the game and the engine stand-in are loaded into
    /// their own load context, so statics start fresh as on a new start, while the save folder can be kept for a
    /// restart. Commands are the host's typed commands.
    /// </summary>
    public sealed class Game : IDisposable
    {
        readonly Context context;
        readonly object player;
        readonly MethodInfo command;
        public readonly string Folder;
        readonly string serverUrl, remoteConfigs;
        readonly StringWriter output = new StringWriter();

        sealed class Context : AssemblyLoadContext
        {
            public Context() : base(isCollectible: true) { }
            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return name.Name is "Host" or "Game" or "Stubs" ? LoadFromAssemblyPath(path) : null;
            }
        }

        public Game(string folder = null, string serverUrl = null, string remoteConfigs = null)
        {
            Folder = folder ?? NewFolder();
            this.serverUrl = serverUrl; this.remoteConfigs = remoteConfigs;
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
            Environment.SetEnvironmentVariable("GA_REMOTE_CONFIGS", remoteConfigs);
            Console.SetOut(output);
            context = new Context();
            var stubs = context.LoadFromAssemblyName(new AssemblyName("Stubs"));
            stubs.GetType("UnityEngine.PlayerPrefs").GetField("Folder").SetValue(null, Folder);
            stubs.GetType("UnityEngine.Debug").GetField("Output").SetValue(null, TextWriter.Null);
            var host = context.LoadFromAssemblyName(new AssemblyName("Host"));
            var type = host.GetType("Host.Player");
            player = Activator.CreateInstance(type, new object[] { null });
            command = type.GetMethod("Command");
            type.GetMethod("Boot").Invoke(player, null);
        }

        public string Do(string line) => (string)command.Invoke(player, new object[] { line });
        public string Screen => Do("screen");
        /// <summary>What the stand-ins printed on the host's output since this start (ads shown, Android calls, URLs).</summary>
        public string Output => output.ToString();

        /// <summary>A static member of a type inside this run (e.g. the billing stand-in's test call).</summary>
        public object Call(string type, string method, params object[] args)
        {
            foreach (var a in context.Assemblies)
                if (a.GetType(type) is Type t) return t.GetMethod(method).Invoke(null, args);
            throw new ArgumentException(type);
        }
        public object Static(string type, string member)
        {
            foreach (var a in context.Assemblies)
                if (a.GetType(type) is Type t)
                    return (object)t.GetField(member)?.GetValue(null) ?? t.GetProperty(member, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
            throw new ArgumentException(type);
        }
        /// <summary>The billing stand-in's test call: pays a pending purchase; false when none is pending.</summary>
        public bool Pay(string id) => (bool)Call("MyketPlugin.MyketIAB", "MarkPaidForTest", id);
        /// <summary>A type inside this run, for a test's own reflection calls.</summary>
        public Type Type(string name)
        {
            foreach (var a in context.Assemblies) if (a.GetType(name) is Type t) return t;
            throw new ArgumentException(name);
        }
        public int Errors => ((System.Collections.ICollection)Static("UnityEngine.Engine", "Errors")).Count;

        /// <summary>Quits (saving as the game does) and starts again on the same save.</summary>
        public Game Restart()
        {
            Do("quit");
            Dispose();
            return new Game(Folder, serverUrl, remoteConfigs);
        }

        public void Dispose() => context.Unload();

        static string NewFolder()
        {
            var folder = Directory.CreateTempSubdirectory("game").FullName;
            AppDomain.CurrentDomain.ProcessExit += (_, _) => Directory.Delete(folder, true);
            return folder;
        }

        /// <summary>A game started on a save holding these PlayerPrefs.</summary>
        public static Game Seeded(object prefs)
        {
            var folder = NewFolder();
            File.WriteAllText(Path.Combine(folder, "playerprefs.json"), JObject.FromObject(prefs).ToString());
            return new Game(folder);
        }
        /// <summary>The PlayerPrefs "Data" value holding these int/float keys (a JSON list of {key, value}), compressed
        /// by the game's own compressor.</summary>
        public static string Blob(string keys) => JsonConvert.SerializeObject(new { saveData = StringCompressor.CompressString(keys) });
        public string PrefsText => File.ReadAllText(Path.Combine(Folder, "playerprefs.json"));
        public JObject Prefs => JObject.Parse(PrefsText);
        /// <summary>A saved currency amount (mantissa times 10 to the exponent), rounded to 6 decimals.</summary>
        public double Currency(string name)
        {
            var p = Prefs;
            return Math.Round((double)p["currencyMantissa_" + name] * Math.Pow(10, (double)p["currencyExponen_" + name]), 6);
        }
    }
}
