using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One run of the game as a new process would find it: the game's static holders reset, the Player booted.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly Player Player;
        readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        public GameRun()
        {
            Environment.SetEnvironmentVariable("GAME_DATA", dataFolder);
            ResetStatics(typeof(Model.GameStart).Assembly);
            Player = new Player(Output);
            Player.Boot();
        }

        /// <summary>Runs one command and returns what it printed.</summary>
        public string Do(string command)
        {
            int start = Output.GetStringBuilder().Length;
            Player.Execute(command);
            return Output.ToString().Substring(start);
        }

        static void ResetStatics(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                type.TypeInitializer?.Invoke(null, null);
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
        }
    }
}
