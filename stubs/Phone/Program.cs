// The phone stand-in's start: `dotnet run --project stubs/Phone`. The app's stored properties live
// in the file that BIZBILLING_PHONE_DATA names, else under the user's local application data.
using System;
using System.IO;

namespace Phone
{
    static class Program
    {
        static int Main()
        {
            string dataFile = Environment.GetEnvironmentVariable("BIZBILLING_PHONE_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BizBillingPhone", "properties.json");
            try
            {
                var phone = new Phone(dataFile);
                Console.Write(phone.Screen());
                string line;
                while ((line = Console.In.ReadLine()) != null && line.Trim() != "quit")
                    Console.Write(phone.Run(line));
                phone.Quit();
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("CRASH: " + e);
                return 1;
            }
        }
    }
}
