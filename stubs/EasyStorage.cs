// Replacement for the EasyStorage library (not served by NuGet): the one storage device of a PC,
// a save folder on disk. The folder is the EXPLORE_SAVE_FOLDER setting, or ProjectExplore under
// the user's local application data.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public delegate void FileAction(Stream stream);

    public enum SaveDeviceEventResponse { Prompt, Handled }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public class SaveDevicePromptEventArgs : EventArgs { }

    public class SaveDevice : GameComponent
    {
        public static string RootFolder = Environment.GetEnvironmentVariable("EXPLORE_SAVE_FOLDER") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ProjectExplore");

        enum State { None, Prompting, Selected }
        State state = State.None;

        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDevicePromptEventArgs> DeviceReselectPromptClosed;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        public SaveDevice() : base(null) { }

        public string StringState => state.ToString();

        public bool HasValidStorageDevice => state == State.Selected;

        /// <summary>The folder is selected on the next Update, which raises DeviceSelected.</summary>
        public void PromptForDevice()
        {
            if (state == State.None)
                state = State.Prompting;
        }

        public override void Update(GameTime gameTime)
        {
            if (state == State.Prompting)
            {
                Directory.CreateDirectory(RootFolder);
                state = State.Selected;
                DeviceSelected?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool FileExists(string container, string file) => File.Exists(PathOf(container, file));

        public void Save(string container, string file, FileAction saveAction)
        {
            Directory.CreateDirectory(Path.Combine(RootFolder, container));
            using (FileStream stream = File.Create(PathOf(container, file)))
                saveAction(stream);
        }

        public void Load(string container, string file, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(PathOf(container, file)))
                loadAction(stream);
        }

        static string PathOf(string container, string file) => Path.Combine(RootFolder, container, file);
    }

    /// <summary>One device shared by every player.</summary>
    public class SharedSaveDevice : SaveDevice { }
}
