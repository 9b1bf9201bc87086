using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Plays the built Player as a user does: one fresh process, typed commands, printed lines back.</summary>
    public static class PlayerDriver
    {
        public static string Play(string scene, string commands, int seed = 1, string webRoot = null, string home = null)
        {
            home ??= NewHome();
            ProcessStartInfo info = new ProcessStartInfo("dotnet", $"Player.dll {scene} --seed {seed}")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Environment["HOME"] = home;
            info.Environment["UNITY_DATA_PATH"] = Path.Combine(home, "data");
            info.Environment["UNITY_WEB_ROOT"] = webRoot ?? "http://127.0.0.1:9";
            using Process process = Process.Start(info);
            process.StandardInput.Write(commands.Replace(';', '\n') + "\nquit\n");
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            if (!output.Wait(120000))
                process.Kill(true);
            return output.Result + errors.Result;
        }

        public const string Good = "[audio] play \"bine\"";
        public const string Bad = "[audio] play \"gresit\"";

        /// <summary>Plays a game's commands; it must ask for the Outro during the last wait. Item k is what command k printed.</summary>
        public static string[] PlayToEnd(string scene, string commands)
        {
            string output = Play(scene, commands, 1);
            After(output, "[scene] Outro", output.LastIndexOf("\n> wait"));
            return output.Split("\n> ");
        }

        /// <summary>The line of the first shown object of that name in a printed tree, or "".</summary>
        public static string Line(string tree, string name)
        {
            foreach (string line in tree.Split('\n'))
            {
                if (line.TrimStart().StartsWith(name + " ("))
                    return line;
            }
            return "";
        }

        public static string NewHome()
        {
            string home = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            return home;
        }

        /// <summary>Index of the line holding text at or after from; fails when there is none.</summary>
        public static int After(string output, string text, int from = 0)
        {
            int index = output.IndexOf(text, from, StringComparison.Ordinal);
            Assert.True(index >= 0, $"'{text}' not printed after {from} in:\n{output}");
            return index + text.Length;
        }
    }
}
