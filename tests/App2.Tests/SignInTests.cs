/*
 * Checks sign-in and session handling of the phone app. It covers the start page, the sign-in
 * checks, the session keys stored in App.Properties, role choice, a remembered sign-in from a data
 * file, side-menu navigation, sign-out and leaving the app. Most tests drive an in-process phone.
 * Ending the app is tested in a child process running Phone.dll, because answering Yes ends the
 * process that hosts the app.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace App2.Tests
{
    /// <summary>Jobs 1 to 7: open the app, sign in, choose a role, remembered sign-in, side menu, sign out, leave.</summary>
    public class SignInTests
    {
        [Fact]
        public void OpenApp_WithoutSuccessfulStoredLogin_ShowsSignInPage()
        {
            Assert.StartsWith("== LoginPage", Session.Open().Screen());
            // A stored sign-in whose state is "failed" also starts on the sign-in page.
            Assert.StartsWith("== LoginPage", Session.Open(Session.RememberedSignIn(1, "failed")).Screen());
        }

        [Fact]
        public void SignIn_StoresSessionKeys_AndOpensRolePage()
        {
            var phone = Session.Open();
            phone.Run("type userid asha");
            phone.Run("type password asha123");
            string screen = phone.Run("click Login");

            Assert.StartsWith("== RolePage", screen);
            var properties = phone.App.Properties;
            // A successful sign-in as asha stores "success" under Login, along with her user id,
            // company id, company name and display name.
            Assert.Equal("success", properties["Login"]);
            Assert.Equal(1, properties["Userid"]);
            Assert.Equal(1, properties["CompId"]);
            Assert.Equal("Acme Traders", properties["CompName"]);
            Assert.Equal("Asha Rao", properties["Name"]);
        }

        [Fact]
        public void SignIn_RefusesEmptyFieldAndWrongPassword()
        {
            var phone = Session.Open();
            Assert.Contains("ALERT Alert: Value Required [OK]", phone.Run("click Login"));
            phone.Run("OK");
            phone.Run("type userid asha");
            // The user id alone still fails the required check, because the password is empty.
            Assert.Contains("ALERT Alert: Value Required [OK]", phone.Run("click Login"));
            phone.Run("OK");
            phone.Run("type password wrong");
            Assert.Contains("ALERT Alert: Invalid user id or password [OK]", phone.Run("click Login"));
            Assert.StartsWith("== LoginPage", phone.Run("OK"));
            // A refused sign-in must leave no Login key behind.
            Assert.False(phone.App.Properties.ContainsKey("Login"));
        }

        [Fact]
        public void ChooseRole_FillsPickerFromServer_AndStoresChosenRole()
        {
            var phone = Session.Open();
            phone.Run("type userid asha");
            phone.Run("type password asha123");
            // The role picker shows the server's roles, and "*" marks the one selected, here
            // Admin.
            Assert.Contains("rolepickeractivevalue picker: *Admin | Staff", phone.Run("click Login"));
            phone.Run("pick rolepickeractivevalue Staff");

            Assert.StartsWith("== HomePage: Dashboard", phone.Run("click Submit"));
            // Picking Staff stores role id 2 and its name.
            Assert.Equal(2, phone.App.Properties["RoleId"]);
            Assert.Equal("Staff", phone.App.Properties["RoleName"]);
        }

        [Fact]
        public void RememberedSignIn_OpensMainPageAtOnce_WithNamesInMenuHeader()
        {
            string data = Session.NewDataFile();
            // Signing in against this data file and then quitting stores the session. Opening the
            // same file again must skip the sign-in page.
            Session.SignedIn(dataFile: data).Quit();

            var phone = Session.Open(data);
            Assert.StartsWith("== HomePage: Dashboard", phone.Screen());
            string menu = phone.Run("menu");
            Assert.Contains("headername label: Asha Rao", menu);
            Assert.Contains("headerTitle label: Acme Traders", menu);
        }

        [Fact]
        public void SideMenu_OpensEachPageInDetail()
        {
            var phone = Session.SignedIn();
            // Each pair holds a side-menu row and the page title it must open. Row 0 comes last so
            // the loop ends back on the dashboard, and the counts are 0 because nothing was
            // created.
            string[][] entries = { new[] { "1", "== AddNewTask: New Task" }, new[] { "2", "== TaskList: Task List(0)" }, new[] { "3", "== GroupList: Groups(0)" }, new[] { "0", "== HomePage: Dashboard" } };
            foreach (var entry in entries)
            {
                phone.Run("menu");
                Assert.StartsWith(entry[1], phone.Run("row ListView " + entry[0]));
            }
        }

        [Fact]
        public void SignOut_RemovesSessionKeys_AndShowsSignInPage()
        {
            var phone = Session.SignedIn();
            phone.Run("menu");
            Assert.StartsWith("== LoginPage", phone.Run("row ListView 4"));
            // Each key signed in by SignIn_StoresSessionKeys must be gone after sign-out. The key
            // name is passed as the failure message.
            foreach (string key in new[] { "Login", "Userid", "CompId", "CompName", "Name" })
                Assert.False(phone.App.Properties.ContainsKey(key), key);
        }

        [Fact]
        public void LeaveApp_AsksFirst_NoKeepsIt_YesEndsIt()
        {
            var phone = Session.SignedIn();
            Assert.Contains("ALERT Exit!: Do you want to exit? [Yes/No]", phone.Run("back"));
            // No dismisses the prompt and leaves the home page in place.
            Assert.StartsWith("== HomePage", phone.Run("No"));

            string data = Session.RememberedSignIn(1);
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Phone.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
            // The child reads its stored state from this data file, so it starts signed in on the
            // home page, where "back" raises the exit prompt.
            start.Environment["BIZBILLING_PHONE_DATA"] = data;
            using var process = Process.Start(start);
            process.StandardInput.WriteLine("back");
            process.StandardInput.WriteLine("Yes");
            process.StandardInput.Flush();
            // Reading all output before waiting keeps the child from blocking on a full output
            // pipe. The 30-second wait then bounds the test.
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(30000));
            Assert.Contains("Do you want to exit?", output);
            // Yes must end the child with a non-zero exit code.
            Assert.NotEqual(0, process.ExitCode);
        }
    }
}
