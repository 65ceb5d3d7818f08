/*
 * Lets the user choose an image or file for a task, previews it, sends it Base64-encoded to the
 * server as a task attachment, and shows the attachment list the server returns. Three selection
 * paths fill the same two fields, filename and signatureBaseString, and update the preview:
 * SwitchView(string), PickAndShowFile and TakeAPhotoTapped. Button_Clicked posts those fields and
 * clears them on success. Tapping a listed attachment asks for confirmation, posts a delete and
 * rebinds the list from the reply. The other buttons navigate away, passing TID to AssignMaster.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BizBillingApp.Business;
using BizBilling.Web.Models;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BizBillingApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadImageNewTask : ContentPage
    {
        /// <summary>
        /// Last path segment of the current selection; sent as Filename with the upload.
        /// </summary>
        string filename;
        public void SwitchView(System.IO.Stream file)
        {
         }
        /// <summary>
        /// Splits on backslashes, so "C:\docs\a.png" gives "a.png", and a path with no backslash is
        /// kept whole; the whole file is read into memory before encoding.
        /// </summary>
        public void SwitchView(String file)
        {
            string[] names = file.Split('\\');
            filename = names[names.Length - 1];
            selectedfilename.Text = filename;
            signatureImage.Source = ImageSource.FromFile(file);
            byte[] bytes = System.IO.File.ReadAllBytes(file);
            signatureBaseString = Convert.ToBase64String(bytes);
        }
        /// <summary>
        /// Base64 of the selected file; the empty string means nothing is selected, which
        /// Button_Clicked checks before sending.
        /// </summary>
        string signatureBaseString = "";
        private bool isTakePhoto;
        private bool isOpenGallery;
        ImageModel model;
        Int32 user_id;
        Int32 TID;
        /// <summary>
        /// tid identifies the task for every create and delete request and for the AssignMaster
        /// navigation.
        /// </summary>
        public UploadImageNewTask(Int32 userId, string title, Int32 tid)
        {
            InitializeComponent();
            model = new ImageModel();
            Title = "File Attachment";
            user_id = userId;
            tasktitle.Text = title;
            TID = tid;
        }

        void ExitBtn(object sender, EventArgs e)
        {
            Navigation.PushAsync(new TaskList());
        }
        private void Next_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new XF_Login.Pages.AssignMaster(TID,true));
        }
        void SkipBtn(object sender, EventArgs e)
        {
            Navigation.PushAsync(new XF_Login.Pages.AssignMaster(TID,true));
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            if (signatureBaseString == "")
            {
                await DisplayAlert("Alert", "Please Select Image File!", "Ok");
                return;
            }

            
            // Taid is sent as 0 here, while a delete sends the tapped item's own Taid.
            var JSONObj = JsonConvert.SerializeObject(new
            Taskattachment()
            { Taid = 0, Tid = TID, Attachment = signatureBaseString, Filename = filename });



            try
            {
                HttpClient client = new HttpClient();
                var response = await client.PostAsync(new Uri(BizBillingApp.Utils.ServerPath.Link + "/api/TaskAttachment_API_Create"),
                    new StringContent(JSONObj, Encoding.UTF8, "application/json"));
                var result = await response.Content.ReadAsStringAsync();


                // The reply is read as a response code, a message and the task's attachment list;
                // only the exact text "success" counts as success, and any other code is shown to
                // the user as it is.
                getTaskAttachment attachments = JsonConvert.DeserializeObject<getTaskAttachment>(result);
                string responsereceived = attachments.response;
                if (responsereceived == "success")
                {
                    await DisplayAlert("Alert", attachments.message, "Ok");

                    // Clearing the preview and the Base64 string after success makes the
                    // empty-string check block a resend until a new file is chosen.
                    urlImageListView.ItemsSource = attachments.Taskattachment;
                    signatureImage.Source = null;
                    signatureBaseString = "";
                    selectedfilename.Text = "-- File Name --";
                }
                else
                {
                    await DisplayAlert("Alert", responsereceived, "Ok");
                }
            }
            catch
            {
                // Any exception from sending, reading or parsing the reply ends here with the same
                // generic message.
                await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
            }
        }

                                             
        public void onItemTap(object sender, ItemTappedEventArgs e)
        {
            // Items come from the list bound to attachments.Taskattachment, so the cast expects
            // that element type.
            var receivedData = e.Item as TaskattachmentList;

            // The confirmation and the request run in a lambda queued on the main thread, because
            // the handler itself is not async.
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool answer = await DisplayAlert("Delete!", "Are you sure want to delete?", "Yes", "No"); //shows message box here.
                if (answer)
                {
                    // Only the two ids are sent, since deleting needs no file content.
                    var JSONObj = JsonConvert.SerializeObject(new
                    Taskattachment()
                    { Taid = receivedData.Taid, Tid = receivedData.Tid});


                    try
                    {
                        HttpClient client = new HttpClient();
                        var response = await client.PostAsync(new Uri(BizBillingApp.Utils.ServerPath.Link + "/api/TaskAttachment_API_Delete"),
                            new StringContent(JSONObj, Encoding.UTF8, "application/json"));
                        var result = await response.Content.ReadAsStringAsync();


                        getTaskAttachment attachments = JsonConvert.DeserializeObject<getTaskAttachment>(result);
                        string responsereceived = attachments.response;
                        if (responsereceived == "success")
                        {
                            // The server's reply replaces the whole list, so the view matches the
                            // server after the delete.
                            urlImageListView.ItemsSource = attachments.Taskattachment;
                        }
                        else
                        {
                            await DisplayAlert("Alert", responsereceived, "Ok");
                        }
                    }
                    catch
                    {
                        await DisplayAlert("Alert", "Server error. Please try again.", "Ok");
                    }
                }
            });

        }



        async void OpenGalleryTapped(object sender, EventArgs e)
        {
            // The flag flips on each tap; picking continues either way.
            if (!this.isOpenGallery)
                this.isOpenGallery = true;
            else
                this.isOpenGallery = false;
            // Passing null for the file types means PickFile applies no type filter.
            await PickAndShowFile(null);
        }

        async Task PickAndShowFile(string[] fileTypes)
        {
            try
            {
                Plugin.FilePicker.Abstractions.FileData fileData = await Plugin.FilePicker.CrossFilePicker.Current.PickFile(fileTypes);
                // A null result leaves the previous selection and preview untouched.
                if (fileData != null)
                {
                    filename = fileData.FileName;
                    selectedfilename.Text = filename;
                    byte[] bytes = System.IO.File.ReadAllBytes(fileData.FilePath);
                    signatureBaseString = Convert.ToBase64String(bytes);
                    signatureImage.Source = ImageSource.FromFile(fileData.FilePath);
                }
            }
            catch (Exception e)
            {
                // Reached on any failure, including reading the file at FilePath.
                await DisplayAlert("Alert", "Please select file form another file manager", "Ok");
            }

        }
        private void ImageTapped(object sender, EventArgs e)
        {
            LoadFromStream((sender as Image).Source);
        }
        /// <summary>
        /// Every platform branch pushes the same modal editor with the tapped image's source.
        /// </summary>
        private void LoadFromStream(ImageSource source)
        {
            if (Device.OS == TargetPlatform.iOS)
            { Navigation.PushModalAsync(new App2.SfImageEditorPage() { ImageSource = source }); }
            else if (Device.OS == TargetPlatform.Windows || Device.OS == TargetPlatform.WinPhone)
            {
                Navigation.PushModalAsync(new App2.SfImageEditorPage() { ImageSource = source });
            }
            else
            {
                Navigation.PushModalAsync(new App2.SfImageEditorPage()
                {
                    ImageSource = source
                });
            }
        }

        async void TakeAPhotoTapped(object sender, EventArgs e)
        {
            if (!this.isTakePhoto)
                this.isTakePhoto = true;
            else
                this.isTakePhoto = false;

            // Returns early without touching the current selection when picking photos is
            // unsupported.
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                return;
            }
            // Picks an existing photo rather than taking one, scaled to the medium size.
            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium
            });


            // A null result means no photo was chosen, so the previous selection stays.
            if (file == null)
                return;
            // Splits on '/', so "/storage/pics/IMG_1.jpg" gives "IMG_1.jpg".
            string[] names = file.Path.Split('/');
            filename = names[names.Length - 1];
            selectedfilename.Text = filename;
            signatureImage.Source = ImageSource.FromFile(file.Path);
            byte[] bytes = System.IO.File.ReadAllBytes(file.Path);
            signatureBaseString = Convert.ToBase64String(bytes);
        }
    }
}
