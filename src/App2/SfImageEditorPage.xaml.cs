/*
 * Hosts an image editor control named editor and loads a picture into it from one of three
 * properties: a file path, an ImageSource or a Stream. Each setter stores the value, raises a
 * property change notification, then converts the value and assigns it to the editor's Source.
 * Whichever property was set last decides the image shown. The three properties never update each
 * other, so the other two keep their old values.
 */
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace App2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SfImageEditorPage : ContentPage
    {
        string _fileName;
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                OnPropertyChanged("FileName");
                OpenImageEditor(_fileName);
            }
        }
        ImageSource _imageSource;
        public ImageSource ImageSource
        {
            get
            {
                return _imageSource;
            }
            set
            {
                _imageSource = value;
                OnPropertyChanged("ImageSource");
                OpenImageEditor(_imageSource);
            }
        }
        System.IO.Stream _stream;
        public System.IO.Stream Stream
        {
            get
            {
                return _stream;
            }
            set
            {
                _stream = value;
                OnPropertyChanged("Stream");
                OpenImageEditor(_stream);
            }
        }

        public SfImageEditorPage()
        {
            InitializeComponent();
        }

        private void OpenImageEditor(string file)
        {
            editor.Source = ImageSource.FromFile(file);
        }

        private void OpenImageEditor(System.IO.Stream stream)
        {
            // The factory lambda hands back the same captured stream instance on every call rather
            // than opening a new one.
            editor.Source = ImageSource.FromStream(() => { return stream; });
        }

        private void OpenImageEditor(ImageSource imageSource)
        {
            editor.Source = imageSource;
        }
    }
}
