namespace ProjectExplore
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (ProjectExplore game = new ProjectExplore())
            {
                game.Run();
            }
        }
    }
#endif
}
