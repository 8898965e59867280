using System;
using System.IO;
using System.Linq;
using MelsaVo.Player;
using UnityEngine;

namespace MelsaVo.Tests
{
    /// <summary>Drives the game as a user does through the player: its input lines, and what `show` lists.</summary>
    public static class Play
    {
        /// <summary>Starts the player on a profile folder of its own (a new one unless given).</summary>
        public static string Start(string dataFolder = null)
        {
            // Each run gets its own temp folder, so saved profiles never carry over between tests.
            dataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "solvolia-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);
            // Set before the program starts, so profile files are read from and written to this
            // folder.
            Application.persistentDataPath = dataFolder;
            Program.Start();
            return dataFolder;
        }

        /// <summary>Runs the input lines and returns what they print.</summary>
        public static string Run(params string[] lines) => string.Concat(lines.Select(Program.Execute));

        /// <summary>A first start: through the splash screens to the title, where the default profile is created.</summary>
        public static string StartWithProfile()
        {
            string folder = Start();
            // The 10 s wait gets through the splash screens to the title.
            Run("wait 10", "click Create", "wait 1");
            return folder;
        }

        public static GameObject Find(string path) => Program.Find(path);

        public static bool IsShown(string path) => Program.Find(path) != null;

        public static Profile Profile => ProfilesController.Instance.CurrentProfile;
    }
}
