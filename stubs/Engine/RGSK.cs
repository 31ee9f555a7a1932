// Stand-in for RGSK, a racing kit from the asset store: the race settings that the menu hands on.
namespace RGSK
{
    public class RaceManager
    {
        public enum RaceType { Circuit, Checkpoints, TimeTrial }
    }

    public class OpponentControl
    {
        public enum AiDifficulty { Easy, Medium, Hard }
    }
}
