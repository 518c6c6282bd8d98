namespace XRoad
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the game.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game after Run returns.
            using (XRoadGame game = new XRoadGame())
            {
                game.Run();
            }
        }
    }
}
