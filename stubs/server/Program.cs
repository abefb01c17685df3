// Stand-in of the app's lesson server: console entry. Usage: LessonServer [PORT] (0 or none = any free port); stops on "quit", or when stdin ends after being open.
public static class Program
{
    public static void Main(string[] args)
    {
        var server = new LessonServer();
        server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine("Listening on " + server.Url);
        var started = DateTime.UtcNow;
        bool read = false;
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") read = true;
        if (line == null && !read && DateTime.UtcNow - started < TimeSpan.FromSeconds(1)) Thread.Sleep(Timeout.Infinite);
        server.Stop();
    }
}
