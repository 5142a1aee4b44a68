/// <summary>
/// Tallies one game: level (default 1), map, a difficulty set only inside the class, kill and
/// headshot counts starting at zero, finish type and time left.
/// </summary>
public class GameRecords {

    public int Level = 1;

    public int MapId { get; set; }

   
    public int LevelDiffcutly { get; private set; }

    public int EnemyKills
    {
        get
        {
            return _enemyKills;
        }
        set
        {
            _enemyKills = value;
        }
    }
    private int _enemyKills = 0;
    public int HeadShotCount
    {
        get
        {
            return _headShotCount;
        }
        set
        {
            _headShotCount = value;
        }
    }
    private int _headShotCount = 0;
    public GameFinishType FinishType { get; set; }

    public int TimeLeft { get; set; }
}
