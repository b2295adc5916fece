using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test: the engine stand-in is static, so each test starts from Engine.Reset()
    /// with a fresh persistent folder and the shipped Assets beside the test binary.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Persistent;

        protected EngineTest()
        {
            Engine.Reset();
            Persistent = Path.Combine(Path.GetTempPath(), "dordezo-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Persistent);
            Engine.PersistentDataPath = Persistent;
            Engine.DataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
            Engine.StreamingAssetsPath = null;
        }

        /// <summary>Test data folder copied beside the test binary.</summary>
        protected static string Data(string path)
        {
            return Path.Combine(AppContext.BaseDirectory, "data", path);
        }

        /// <summary>Runs frames until the condition holds, failing after the real-time limit.</summary>
        protected static void RunUntil(Func<bool> condition, double seconds = 10)
        {
            Assert.True(Engine.RunUntil(condition, seconds), "condition not reached in " + seconds + " s");
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            try { Directory.Delete(Persistent, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
