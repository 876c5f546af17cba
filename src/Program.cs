namespace RhythmGame
{
#if WINDOWS || XBOX
    static class Program
    {
        static void Main(string[] args)
        {
            using (GamestateManager game = new GamestateManager())
            {
                game.Run();
            }
        }
    }
#endif
}
