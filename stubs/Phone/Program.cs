// Stand-in phone's start: what launching the app on a phone does, then the user's gestures from
// standard input, one a line, until it ends.
//   dotnet run --project stubs/Phone -- [--documents DIR] [--service URL]
//   --documents  the phone's documents folder, where App.Database lives (created if missing;
//                by default $HOME/Documents)
//   --service    the results service's address (Constants.LottoApiUrl)
using System;
using System.IO;
using LottoQR;

namespace Phone
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string documents = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--documents": documents = Path.GetFullPath(args[i + 1]); break;
                    case "--service": Constants.LottoApiUrl = args[i + 1]; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            Directory.CreateDirectory(documents);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", documents);

            var output = TextWriter.Synchronized(Console.Out);
            var phone = new Phone(output);
            output.WriteLine(phone.Start());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                output.WriteLine("> " + line);
                output.WriteLine(phone.Gesture(line));
            }
            phone.Stop();
        }
    }
}
