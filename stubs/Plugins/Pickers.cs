// Stand-in for Xamarin.Plugin.FilePicker and Xam.Plugin.Media (not served here): the phone's file
// and photo pickers. Each prints a one-line prompt and takes the path typed on the next line of
// standard input; an empty line (or the end of input) cancels and gives null, and so does a path to
// no file, as the phone's pickers only offer files that exist.
using System;
using System.Threading.Tasks;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}

namespace Plugin.FilePicker
{
    using Plugin.FilePicker.Abstractions;

    public class CrossFilePicker
    {
        public static CrossFilePicker Current { get; } = new CrossFilePicker();

        public Task<FileData> PickFile(string[] allowedTypes = null)
        {
            string path = Prompt.Ask("Pick a file: type its path (empty line cancels)");
            return Task.FromResult(path == null ? null : new FileData { FileName = System.IO.Path.GetFileName(path), FilePath = path });
        }
    }

    static class Prompt
    {
        public static string Ask(string question)
        {
            Console.Out.WriteLine(question);
            string line = Console.In.ReadLine();
            if (string.IsNullOrEmpty(line)) return null;
            if (System.IO.File.Exists(line)) return line;
            Console.Out.WriteLine("No such file: " + line);
            return null;
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
    }
}

namespace Plugin.Media
{
    using Plugin.Media.Abstractions;

    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        public bool IsPickPhotoSupported => true;

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            string path = Plugin.FilePicker.Prompt.Ask("Pick a photo: type its path (empty line cancels)");
            return Task.FromResult(path == null ? null : new MediaFile(path));
        }
    }
}
